// Stands in for NGUI's NGUITools: adding children from prefabs, destroying, activating, sounds.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab (named "name(Clone)", awake at once) under the parent.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null) Attach(go, parent);
        return go;
    }

    static void Attach(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>Detaches the object from its parent at once, then destroys it (at the end of the frame).</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject ?? (obj is Transform ? ((Transform)obj).gameObject : null);
        if (go == null) { Object.Destroy(obj); return; }
        go.transform.parent = null;
        Object.Destroy(go);
    }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    /// <summary>No sound here: prints the clip played; always null.</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f)
    {
        if (clip != null) clip.Played(volume);
        return null;
    }
}
