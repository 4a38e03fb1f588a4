/*
 * Plays game sounds in answer to broadcast messages. Awake registers six message names with
 * MessageEvent and OnDestroy removes them. Execute casts each message body and sends it to a
 * player method. The discard, peng/gang and win sounds look up the player's chair through
 * GameLogic, read that seat's gender from GameManager's table, and choose a Girl or Boy clip
 * folder.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;

public class SoundMessage : MonoBehaviour, DFICommand
{
    /// <summary>
    /// The same array is used to register and unregister, and its strings must match the case
    /// labels in Execute.
    /// </summary>
    string[] m_Messages = new string[] {
        "Game_Event_Card_SendCard",
        "Game_Event_Card_OutCard",
        "Game_Event_Card_Operate",
        "Game_Event_Card_HuCard",
        "Show_Anima_Sice",
        "Game_Chat_Number",
    };


    public static SoundMessage Instance
    {
        get { return _instance; }
    }

    static SoundMessage _instance;


    // Use this for initialization
    void Awake()
    {
        _instance = this;
        // MessageEvent.Instance must already exist when this component awakens, or registration
        // throws.
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages); 
    }

    public void Execute(Message message)
    {
        switch (message.Name)
        {
            case "Game_Event_Card_SendCard":
                PlaySendCardSound();
                break;
            case "Game_Event_Card_OutCard":
                // Card events carry an ArrayList and Game_Chat_Number carries an int; a body of
                // another type makes the cast throw.
                PlayOutCardSound((System.Collections.ArrayList)message.Body);
                break;
            case "Game_Event_Card_Operate":
                PlayOperateCardSound((System.Collections.ArrayList)message.Body);
                break;
            case "Game_Event_Card_HuCard":
                PlayHuCardSound((System.Collections.ArrayList)message.Body);
                break;
            case "Show_Anima_Sice":
                PlaySiceSound();
                break;
            case "Game_Chat_Number":
                PlayGameChat((int)message.Body);
                break;
            default:
                break;
        }
    }


    public void PlaySendCardSound()
    {
        SoundManager.Instance.PlayMoPaiSound("pangbai/SEND_CARD");
    }
    /// <summary>
    /// list[0] is the player id as int and list[1] the card as byte. The clip name is the card's
    /// numeric value, e.g. card 17 for a boy plays "gameSound/Boy/17". A gender other than 0 or 1
    /// plays nothing.
    /// </summary>
    private void PlayOutCardSound(System.Collections.ArrayList list)
    {
        int mID = (int)list[0];
        byte byCard = (byte)list[1];
        int chair = GameLogic.GetPlayerChair(mID);
        TablePlayer[] table = GameManager.Instance.GetTableUser();
        int gender = table[chair].cbGender;
        if (gender == 0)
        {
            SoundManager.Instance.PlaySound("gameSound/Girl/" + byCard);
        }
        else if (gender == 1)
        {
            SoundManager.Instance.PlaySound("gameSound/Boy/" + byCard);
        }
    }
    private void PlayOperateCardSound(System.Collections.ArrayList list)
    {
        // The operate code is read from index 3, and only PENG and GANG have clips, so any other
        // code stays silent.
        byte operateCode = (byte)list[3];
        int mID = (int)list[0];
        int chair = GameLogic.GetPlayerChair(mID);
        TablePlayer[] table = GameManager.Instance.GetTableUser();
        // The chair from GameLogic indexes the table directly, so it must fall within the table
        // array.
        int gender = table[chair].cbGender;
        //0-Girl 1-Boy
        if (gender == 0)
        {
            //女
                if (operateCode == (byte)GameTableView.OperateType.OperateType_PENG)
                {
                    SoundManager.Instance.PlaySound("gameSound/Girl/pen03");
                }
                else if (operateCode == (byte)GameTableView.OperateType.OperateType_GANG)
                {
                    SoundManager.Instance.PlaySound("gameSound/Girl/gan02");
                }
        }
        else if (gender == 1)
        {
            //男
                    if (operateCode == (byte)GameTableView.OperateType.OperateType_PENG)
                    {
                        SoundManager.Instance.PlaySound("gameSound/Boy/peng");
                    }
                    else if (operateCode == (byte)GameTableView.OperateType.OperateType_GANG)
                    {
                        SoundManager.Instance.PlaySound("gameSound/Boy/gang04");
                    }
        }
    }
    private void PlayHuCardSound(System.Collections.ArrayList list)
    {
        int mID = (int)list[0];
        int chair = GameLogic.GetPlayerChair(mID);
        TablePlayer[] table = GameManager.Instance.GetTableUser();
        int gender = table[chair].cbGender;
        // A true zimo flag at index 3 picks the zimo clip, and false picks the hu clip.
        bool zimo = (bool)list[3];

        if (gender == 0)
        {

            if (zimo)
            {
                SoundManager.Instance.PlaySound("gameSound/Girl/zimo");
            }
            else
            {
                SoundManager.Instance.PlaySound("gameSound/Girl/hu03");

            }
        }
        else if (gender == 1)
        {

            if (zimo)
            {
                SoundManager.Instance.PlaySound("gameSound/Boy/zimo04");
            }
            else
            {
                SoundManager.Instance.PlaySound("gameSound/Boy/hu");
            }
        }
    }
    //骰子声音
    private void PlaySiceSound()
    {
        SoundManager.Instance.PlaySound("pangbai/dice");
    }
    //语音声音
    private void PlayGameChat(int Number)
    {
        // The number is appended to the path, e.g. 3 plays "Chat/f3".
        SoundManager.Instance.PlaySound("Chat/f" + Number);
    }
}
