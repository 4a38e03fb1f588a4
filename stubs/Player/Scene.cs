// Stand-in for the Unity player's scene: the root objects the scene file holds ("UI Root",
// "Manager" with AppManager, and the objects the native plugins call by name). The player and the
// tests build the scene through this one class.
using UnityEngine;

public static class Scene
{
    public static GameObject Build()
    {
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>();
        new GameObject("AndroidBridge").AddComponent<AndroidBridge>();
        new GameObject("AndroidCallback").AddComponent<AndroidCallback>();
        new GameObject("Manager").AddComponent<AppManager>();
        return uiRoot;
    }

    /// <summary>The app gains or loses focus, as Unity tells every script.</summary>
    public static void Focus(bool focus)
    {
        foreach (GameObject go in new[] { GameObject.Find("Manager"), GameObject.Find("UI Root") })
        {
            if (go != null) go.BroadcastMessage("OnApplicationFocus", focus, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Finds an active object by name, or by a path from UI Root.</summary>
    public static GameObject Find(string path)
    {
        GameObject root = GameObject.Find("UI Root");
        Transform t = root == null ? null : root.transform.Find(path);
        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
        if (root != null)
        {
            foreach (Transform c in root.GetComponentsInChildren<Transform>())
            {
                if (c.name == path && c.gameObject.activeInHierarchy) return c.gameObject;
            }
        }
        return GameObject.Find(path);
    }

    /// <summary>The active UI under UI Root, one object a line, with label texts and input values.</summary>
    public static string Show()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        GameObject root = GameObject.Find("UI Root");
        if (root != null) Show(root.transform, 0, sb);
        return sb.ToString();
    }

    static void Show(Transform t, int depth, System.Text.StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text).Append('"');
        UIInput input = t.GetComponent<UIInput>();
        if (input != null) sb.Append(" [").Append(input.value).Append(']');
        UISlider slider = t.GetComponent<UISlider>();
        if (slider != null) sb.Append(" <").Append(slider.value).Append('>');
        UITextList list = t.GetComponent<UITextList>();
        if (list != null) sb.Append(" {").Append(list.Lines.Count).Append(" lines}");
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }
}
