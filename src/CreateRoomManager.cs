/*
 * Lets the player choose a round count and a "Piao" option with NGUI toggles, then sends that
 * choice as a create-room request. Start wires the two buttons and subscribes every toggle in the
 * scene to OnToggleValueChange, which only switches between two notice objects. The choice itself
 * is read from the toggle groups only when OK is clicked; it is then stored in PlayerPrefs and
 * sent as "Room_Event_CreateRoom" with the list [round, GameKind].
 */
using UnityEngine;
using System.Collections;

public class CreateRoomManager : MonoBehaviour {

	/// <summary>
	/// The btn_ ok.
	/// </summary>
	public GameObject btn_OK;
	
	/// <summary>
	/// The btn_ cancel.
	/// </summary>
	public GameObject btn_Cancel;

    public GameObject RoundGroup;

    public GameObject PiaoGroup;

    public GameObject Remove2Dia;

    public GameObject Remove4Dia;

    /// <summary>
    /// Kept as a byte because the receiver unboxes the list items with a (byte) cast, which only
    /// succeeds on a boxed byte; an int here would make that cast throw.
    /// </summary>
    public byte round = 3;

    public byte GameKind = 1;

	// Use this for initialization
	void Start () {
        round = 3;
		UIEventListener.Get(btn_OK).onClick = BtnOKOnClick;
		if (btn_Cancel != null){
			UIEventListener.Get(btn_Cancel).onClick = BtnCancelOnClick;
		}

        // This is set before the handlers are added below, so the default selection does not reach
        // OnToggleValueChange.
        PiaoGroup.transform.FindChild("Piao1").gameObject.GetComponent<UIToggle>().value = true;
        
        // Finds every active UIToggle in the scene, not only the children of RoundGroup and
        // PiaoGroup, so each of them plays the button sound when it changes.
        UIToggle[] allToggles = FindObjectsOfType<UIToggle>();

        foreach (UIToggle ti in allToggles)
            EventDelegate.Add(ti.onChange, new EventDelegate.Callback(OnToggleValueChange));
	}
	
	// Update is called once per frame
	void Update () {
	}

    void BtnCancelOnClick(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        UIManage.Instance.HidePrefabs(this.gameObject);
    }

    void BtnOKOnClick(GameObject go)
    {
        // If several children are on, the last one in child order wins. If none is on, or the name
        // is not recognised, GameKind keeps its previous value, which is 1 by default.
        for (int i = 0; i < PiaoGroup.transform.childCount; i++)
        {
            GameObject toggle = PiaoGroup.transform.GetChild(i).gameObject;
            if (toggle.GetComponent<UIToggle>().value == true)
            {
                string name = toggle.transform.name;

                switch (name)
                {
                    case "Piao1":
                        GameKind = 1;
                        break;
                    case "Piao2":
                        GameKind = 2;
                        break;
                    case "Piao3":
                        GameKind = 3;
                        break;
                }

            }
        }

        // Same scan for rounds; with no recognised selection, round stays at the 3 set in Start.
        for (int i = 0; i < RoundGroup.transform.childCount; i++)
        {
            GameObject toggle = RoundGroup.transform.GetChild(i).gameObject;
            if (toggle.GetComponent<UIToggle>().value == true)
            {
                string name = toggle.transform.name;
                switch (name)
                {
                    case "Round3":
                        round = 3;
                        break;
                    case "Round6":
                        round = 6;
                        break;
                    case "Round4":
                        round = 4;
                        break;
                    case "Round8":
                        round = 8;
                        break;
                }

            }
        }
        PlayerPrefs.SetInt("gamekind", GameKind);
        PlayerPrefs.SetInt("gameround", round);
        Debug.LogWarning("round：" + round);
        SoundManager.Instance.PlayButtonSound();
        // Order matters: the handler reads index 0 as the round count and index 1 as the Piao
        // value.
        ArrayList list = new ArrayList();
        list.Add(round);
        list.Add(GameKind);
        MessageEvent.Instance.SendMessage("Room_Event_CreateRoom", list);
		UIManage.Instance.HidePrefabs(this.gameObject);
    }

    bool isCanCreateRoom()
    {
        return true;
    }

    void OnToggleValueChange()
    {
        SoundManager.Instance.PlayButtonSound();
        Transform trans = UIToggle.current.transform;

        // When both conditions hold, both notices are hidden whichever toggle changed.
        if (Global.ServerContral < Global.ClientContral && Global.ChannelID == (int)ChannelIDCode.CIC360)
        {
            Remove2Dia.SetActive(false);
            Remove4Dia.SetActive(false);
            return;
        }

        // Only a toggle turning on changes the notices. For example, checking Round6 shows
        // Remove4Dia and hides Remove2Dia, while the unchecking event of Round3 matches no branch.
        if (((trans.name.Equals("Round3")) && UIToggle.current.value) || ((trans.name.Equals("Round4")) && UIToggle.current.value))
	   {
            Remove2Dia.SetActive(true);
	        Remove4Dia.SetActive(false);
	   }
	   else if (((trans.name.Equals("Round6")) && UIToggle.current.value) || ((trans.name.Equals("Round8")) && UIToggle.current.value) )
	   {
	        Remove2Dia.SetActive(false);
	        Remove4Dia.SetActive(true);
	   }
    }
}
