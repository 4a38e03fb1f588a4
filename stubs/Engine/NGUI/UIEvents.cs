// Stands in for NGUI's event side: UIEventListener (per-object delegates) and UICamera (hovered
// object, the UI camera), plus the helpers the player and tests use in place of touches.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The object under the touch (set by Click, or by the player for touches).</summary>
    public static GameObject hoveredObject;

    /// <summary>The camera of the first UICamera in the scene, else Camera.main.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = FindObjectOfType<UICamera>();
            Camera cam = ui != null ? ui.GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }

    /// <summary>Clicks an active object as NGUI does: hovers it and sends OnClick to its scripts
    /// (UIEventListener.onClick, UIButton.onClick, UIToggle...). False if the object is not active.</summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        hoveredObject = go;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
