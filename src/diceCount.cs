/*
 * Shows a die face on a sprite, reachable through a static instance.
 */
using UnityEngine;

public class diceCount : MonoBehaviour {
	static diceCount _instance;
	public GameObject DiceObject;

	public static diceCount Instance{
		get{
			return _instance;
		}
	}
	/// <summary>
	/// Instance is whichever diceCount ran Awake last, and it is null before any Awake runs.
	/// </summary>
	void Awake(){
		_instance = this;
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	public void setInfo(int Count){
		// Values 1–6 pick "dice_1" to "dice_6"; any other value leaves the current face.
		switch (Count) {
			case 1:
			DiceObject.GetComponent<UISprite>().spriteName = "dice_1";
				break;
			case 2:
			DiceObject.GetComponent<UISprite>().spriteName = "dice_2";
				break;
			case 3:
			DiceObject.GetComponent<UISprite>().spriteName = "dice_3";
				break;
			case 4:
			DiceObject.GetComponent<UISprite>().spriteName = "dice_4";
				break;
			case 5:
			DiceObject.GetComponent<UISprite>().spriteName = "dice_5";
				break;
			case 6:
			DiceObject.GetComponent<UISprite>().spriteName = "dice_6";
				break;
			default:
				break;
			}
	}
}
