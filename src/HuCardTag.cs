/*
 * Tags a winning card with a sprite and stores whether it was self-drawn; GetLeftCardCount reads
 * that flag.
 */
using UnityEngine;

public class HuCardTag : MonoBehaviour
{
    public GameObject Tag;

    public bool m_IsZiMo;

    public void SetInfo(int player, bool IsZiMo)
    {
        m_IsZiMo = IsZiMo;
        int tagIndex = player;
        // Under HuCard1, index 3 is shown as logo_hu_1. Self-drawn cards always use logo_hu_4.
        if (base.transform.parent.name == "HuCard1" && tagIndex == 3)
        {
            tagIndex = 1;
        }
        Tag.SetActive(true);
        if (IsZiMo)
        {
            Tag.GetComponent<UISprite>().spriteName = "logo_hu_4";
        }
        else
        {
            Tag.GetComponent<UISprite>().spriteName = "logo_hu_" + tagIndex;
        }
    }
}
