/*
 * Runs a chat panel built on NGUI text lists. Start binds the send and exit buttons, and exit
 * hides this panel through UIManage. An incoming chat becomes one colored line of sender and
 * message in the message list. The user list gains a name for each arriving player, and it is
 * rebuilt from the room's player table when a status equal to Global.US_NULL arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class ChatRoomManager : MonoBehaviour
{


    public UITextList list;
    public UITextList userlist;

    public UIInput input;

    public GameObject btn_Send;
    public GameObject btn_Exit;

    private string Content
    {
        get { return input.value; }
    }

    void Awake()
    {

    }

    void Start()
    {
        if (btn_Send != null)
        {
            UIEventListener.Get(btn_Send).onClick = SendCallback;
        }
        if (btn_Exit != null)
        {
            UIEventListener.Get(btn_Exit).onClick = ExitCallback;
        }
    }


    void Update()
    {

    }

    void OnDestroy()
    {

    }

    void SendCallback(GameObject go)
    {
        SendChat();
    }
    void ExitCallback(GameObject go)
    {
        UIManage.Instance.HidePanel(this.gameObject);
    }


    private void SendChat()
    {
    }

    private void EventUserChat(CMD_GR_UserChat chat)
    {
        uint userID = chat.dwSendUserID;
        // GetPlayer returns null for a user not tracked by the room; such a sender is named by id.
        GamePlayer player = DataManager.Instance.RoomData.GetPlayer(userID);
        string userName = player != null ? Utility.GetPlatfromEncodingString(player.szName) : userID.ToString();
        string message = Utility.GetPlatfromEncodingString(chat.szChatMessage);
        string content = String.Empty;
        // NGUI color markup: the name is grey, the message is a pale gold, and each [-] closes the
        // color opened before it.
        content += "[a6a6a6]" + userName + ":[-][faeba8]" + message + "[-]";
        // The line is built first, but chat from the local user is dropped here, so only other
        // players' messages are appended.
        if (userID == DataManager.Instance.UserData.userID)
        {
            return;
        }
        list.Add(content);
    }


    void UserComeEvent(GamePlayer player)
    {
        string userName = Utility.GetPlatfromEncodingString(player.szName);
        userlist.Add(userName);

    }


    void UserStatusEvent(CMD_GR_UserStatus userStatus)
    {
        // On a US_NULL status the whole list is cleared and refilled from the room's current
        // players instead of removing a single name.
        if (userStatus.cbUserStatus == Global.US_NULL)
        {
            userlist.Clear();
            Dictionary<uint, GamePlayer> datas = DataManager.Instance.RoomData.GetRoomPlayers();
            // The List constructor copies the dictionary's values, so the loop runs over a
            // snapshot.
            List<GamePlayer> playerlist = new List<GamePlayer>(datas.Values);
            foreach (GamePlayer player in playerlist)
            {
                string userName = Utility.GetPlatfromEncodingString(player.szName);
                userlist.Add(userName);
            }
        }
        Debug.Log("用户状态");
    }

}
