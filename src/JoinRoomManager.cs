/*
 * Collects a six-digit room number from an on-screen keypad and sends it as "Room_Event_JoinRoom".
 * Digits fill the NumberLabels children from left to right, tracked by m_RoomIDLength; delete,
 * clear and OK are keypad buttons told apart by their names. The last accepted number is kept in
 * PlayerPrefs under "RoomID" and filled in again on the next Start.
 */
using UnityEngine;

public class JoinRoomManager : MonoBehaviour {

	/// <summary>
	/// The btn_ cancel.
	/// </summary>
	public GameObject btn_Exit;

    public Transform NumberLabels;

    public Transform NumberBtns;
	
    /// <summary>
    /// Count of filled label slots, from 0 to 6. It is also the index of the next slot to fill, so
    /// NumberLabels needs at least six children.
    /// </summary>
    private int m_RoomIDLength = 0;

    public static JoinRoomManager Instance
    {
        get { return _instance; }
    }
    private static JoinRoomManager _instance;
    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
	void Start () {
		if (btn_Exit != null){
			UIEventListener.Get(btn_Exit).onClick = ExitEvent;
		}

        for (int i = 0;i < NumberBtns.childCount;i++)
        {
            if (NumberBtns.GetChild(i).gameObject != null)
            {
                UIEventListener.Get(NumberBtns.GetChild(i).gameObject).onClick = NumBtnCallback;
            }
        }

        for (int i = 0; i < NumberLabels.childCount; i++)
        {
            NumberLabels.GetChild(i).FindChild("Label").gameObject.GetComponent<UILabel>().text = string.Empty;
        }

        string roomid = PlayerPrefs.GetString("RoomID");
        ReSetRoomID(roomid);
	}

    private void NumBtnCallback(GameObject btn)
    {
        SoundManager.Instance.PlayButtonSound();
        // Digit buttons are named by their digit, so int.Parse succeeds for them. Any other name
        // throws and is dispatched by name in the catch; names other than the three below do
        // nothing.
        try
        {
            AddNumber(int.Parse(btn.name));
        }
        catch (System.Exception)
        {
            switch (btn.name)
            {
                case "delete":
                    DeleteNumeber();
                    break;
                case "OK":
                    SureEvent();
                    break;
                case "clear":
                    ResetNumber();
                    break;
            }
        }
    }

    private void ExitEvent(GameObject btn)
    {
        UIManage.Instance.HidePanel(this.gameObject);
        SoundManager.Instance.PlayButtonSound();
    }

    private void SureEvent()
    {
        // Exactly six digits, e.g. "031245", are required; after the alert the panel stays open.
        if (m_RoomIDLength != 6)
        {
            UIManage.Instance.ShowAlert("提示", "请输入正确的6位房号", true, "确定", null);
            return;
        }
        string roomnum = string.Empty;
        for (int i = 0; i < NumberLabels.childCount; i++)
        {
            // Empty slots add nothing, so the result is exactly the digits typed.
            roomnum += NumberLabels.GetChild(i).FindChild("Label").gameObject.GetComponent<UILabel>().text;
        }
        PlayerPrefs.SetString("RoomID", roomnum);
        MessageEvent.Instance.SendMessage("Room_Event_JoinRoom", roomnum);
        NGUITools.Destroy(this.gameObject);
    }

    private void AddNumber(int number)
    {
        // Input past six digits is ignored.
        if (m_RoomIDLength >= 6) return;
        NumberLabels.GetChild(m_RoomIDLength).FindChild("Label").gameObject.GetComponent<UILabel>().text = number.ToString();
        m_RoomIDLength++;
    }

    private void DeleteNumeber()
    {
        if (m_RoomIDLength <= 0) return;
        m_RoomIDLength--;
        NumberLabels.GetChild(m_RoomIDLength).FindChild("Label").gameObject.GetComponent<UILabel>().text = string.Empty;
    }

    private void ResetNumber()
    {
        m_RoomIDLength = 0;
        for (int i = 0; i < NumberLabels.childCount; i++)
        {
            NumberLabels.GetChild(i).FindChild("Label").gameObject.GetComponent<UILabel>().text = string.Empty;
        }
    }

    private void ReSetRoomID(string roomid)
    {
        if (string.IsNullOrEmpty(roomid)) return;
        // Shorter saved values are ignored; for longer ones, only the first six characters are
        // shown.
        if (roomid.Length < 6) return;
        m_RoomIDLength = 6;
        for (int i = 0; i < 6; i++)
        {
            NumberLabels.GetChild(i).FindChild("Label").gameObject.GetComponent<UILabel>().text = roomid[i].ToString();
        }
    }

}
