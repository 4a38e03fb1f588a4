using UnityEngine;

/// <summary>
/// The download progress bar of the LoadBar panel.
/// </summary>
public class BarManager : MonoBehaviour
{
    public static BarManager Instance;

    public UIProgressBar Bar;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void SetBar(float progress)
    {
        Bar.value = progress;
    }

    public void HideSelf()
    {
        NGUITools.Destroy(gameObject);
    }
}
