/*
 * Shows on a label how many copies of a card remain unseen, taken from CardGroupView.Instance,
 * which must already exist.
 */
using UnityEngine;

public class TingCount : MonoBehaviour
{
    public GameObject lb_count;

    private byte carddata;

    private int count;

    public void SetInfo(byte card)
    {
        lb_count.SetActive(true);
        carddata = card;
        count = CardGroupView.Instance.GetLeftCardCount(carddata);
        lb_count.GetComponent<UILabel>().text = count.ToString();
    }
}
