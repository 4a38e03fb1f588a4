/*
 * Queues announcement strings and shows them one at a time. AddMsg appends to the list. ShowMsg
 * runs by InvokeRepeating 1 s after Start and then every 3 s. It moves the oldest message into
 * curMsg with BG shown, or hides BG when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

//公告，跑马灯
public class MsgPanelManager : MonoBehaviour {

    public GameObject BG;
    public UILabel curMsg;

    List<string> MesssgeList = new List<string>();
    string CurrentMsg = string.Empty;

    private static MsgPanelManager _instance;

    public static MsgPanelManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // Only the first instance to wake becomes Instance; later ones never replace it.
        if (_instance == null)
        {
            _instance = this;
        }
    }

	// Use this for initialization
    void Start()
    {
        InvokeRepeating("ShowMsg", 1f,3f);
    }

    public void AddMsg(string msg)
    {
        MesssgeList.Add(msg);
    }

    void ShowMsg()
    {
        if (MesssgeList.Count > 0)
        {
            BG.SetActive(true);
            CurrentMsg = MesssgeList[0];
            // Remove deletes the first equal string, which is the head just read, so duplicate
            // messages each get their own turn.
            MesssgeList.Remove(CurrentMsg);
            curMsg.text = CurrentMsg;
        }
        else
        {
            BG.SetActive(false);
        }
    }
}
