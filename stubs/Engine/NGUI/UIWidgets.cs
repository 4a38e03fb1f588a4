// Stands in for NGUI's display widgets (UIWidget, UILabel, UISprite, UITexture, UITextList, UIRoot):
// they keep the values the code sets (nothing is drawn), so the player and tests can read them.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>NGUI's scrolling text list: keeps its lines, shown as the text of a UILabel on the same object if any.</summary>
public class UITextList : MonoBehaviour
{
    public readonly List<string> Lines = new List<string>();

    public void Add(string text) { Lines.Add(text); Show(); }
    public void Clear() { Lines.Clear(); Show(); }

    void Show()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.text = string.Join("\n", Lines);
    }
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}
