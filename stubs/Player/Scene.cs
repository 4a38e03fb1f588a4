// Stand-in for the Unity player's scene: the root objects the scene file holds ("UI Root",
// "Manager" with AppManager, and the objects the native plugins call by name). The player and the
// tests build the scene through this one class.
using System.Linq;
using UnityEngine;

public static class Scene
{
    public static GameObject Build()
    {
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>();
        new GameObject("AndroidBridge").AddComponent<AndroidBridge>();
        new GameObject("AndroidCallback").AddComponent<AndroidCallback>();
        new GameObject("PayObject").AddComponent<UnityInteractive>();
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

    /// <summary>Finds an active object by name, or by a path from UI Root; NAME#N (PATH#N) is the N-th (from 0) of those of that name.</summary>
    public static GameObject Find(string path)
    {
        GameObject root = GameObject.Find("UI Root");
        int hash = path.LastIndexOf('#'), nth;
        if (root != null && hash > 0 && int.TryParse(path.Substring(hash + 1), out nth))
            return root.GetComponentsInChildren<Transform>().Where(c => c.gameObject.activeInHierarchy && Ends(c, path.Substring(0, hash).Split('/'))).Select(c => c.gameObject).ElementAtOrDefault(nth);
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

    static bool Ends(Transform t, string[] parts)
    {
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) if (t == null || t.name != parts[i]) return false;
        return true;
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
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" <").Append(sprite.spriteName).Append('>');
        UIInput input = t.GetComponent<UIInput>();
        if (input != null) sb.Append(" [").Append(input.value).Append(']');
        UIProgressBar slider = t.GetComponent<UIProgressBar>();
        if (slider != null) sb.Append(" <").Append(slider.value).Append('>');
        UITextList list = t.GetComponent<UITextList>();
        if (list != null) sb.Append(" {").Append(list.Lines.Count).Append(" lines}");
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }
}
