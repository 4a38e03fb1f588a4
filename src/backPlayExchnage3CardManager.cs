/*
 * Shows three cards from a byte array on three CardManager objects, each with its face looked up
 * in GameLogic.CardSprite by card value. The array needs at least three entries.
 */
using UnityEngine;

public class backPlayExchnage3CardManager : MonoBehaviour {

    public GameObject CardData1;
    public GameObject CardData2;
    public GameObject CardData3;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetInfo(byte[] cards){
        CardData1.GetComponent<CardManager>().SetInfo(cards[0], GameLogic.CardSprite[cards[0]]);
        CardData2.GetComponent<CardManager>().SetInfo(cards[1], GameLogic.CardSprite[cards[1]]);
        CardData3.GetComponent<CardManager>().SetInfo(cards[2], GameLogic.CardSprite[cards[2]]);
    }
}
