/*
 * Shows three chosen cards on three child card objects.
 */
using UnityEngine;

public class Exchange3CardManager : MonoBehaviour
{
    public GameObject CardData1;

    public GameObject CardData2;

    public GameObject CardData3;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// cards needs at least three entries, and each byte also indexes GameLogic.CardSprite.
    /// </summary>
    public void SetInfo(byte[] cards)
    {
        CardData1.GetComponent<CardManager>().SetInfo(cards[0], GameLogic.CardSprite[cards[0]]);
        CardData2.GetComponent<CardManager>().SetInfo(cards[1], GameLogic.CardSprite[cards[1]]);
        CardData3.GetComponent<CardManager>().SetInfo(cards[2], GameLogic.CardSprite[cards[2]]);
    }
}
