/*
 * Records a four-seat game round as a replay text file in Application.persistentDataPath. Execute
 * receives the registered messages by name, parses each byte body into a CmdXueLiu struct and
 * passes it to a handler. Each handler writes one or more records: a numeric tag, fields joined by
 * "&" and a closing "#". OnQueDingPaiDun creates the file with the tag 0 record. Every other
 * handler returns at once unless that file already exists, so nothing is recorded before it.
 * CurBankUser carries the banker from OnHuanSanZhang to OnGameEnd, and writelog holds the latest
 * status text for OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class PlayerBackManager : MonoBehaviour,DFICommand
{
    /// <summary>
    /// Set only by OnHuanSanZhang from wBankerUser; OnGameEnd reads it to give the banker seat 14
    /// hand cards and every other seat 13. If no exchange record came first, it stays 0 and seat 0
    /// is taken as the banker.
    /// </summary>
    private ushort CurBankUser = 0; //当前庄家
    private static Dictionary<string, int> dn;
    /// <summary>
    /// The same array is passed to RegMultiCmd and RemoveMultiCmd. Any name here without a matching
    /// case in Execute falls to default and writes nothing.
    /// </summary>
    private string[] m_Messages = { 
        //游戏消息
        "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG",      //换三张                                
        "MDM_GF_GAME_SUB_S_GAME_START",          //游戏开始                       
        "MDM_GF_GAME_SUB_S_SEND_CARD",           //用户发牌                       
        "MDM_GF_GAME_SUB_S_OPERATE_NOTIFY",      //操作提示                       
        "MDM_GF_GAME_SUB_S_OPERATE_RESULT",      //操作命令                       
        "MDM_GF_GAME_SUB_S_OUT_CARD",            //用户出牌                       
        "MDM_GF_GAME_SUB_S_GAME_END",            //游戏结束  

        "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU",

        //0。3新增
        "Game_Event_Show_Operate_Notify",
        "Game_Event_Card_SendCard",
        //xueliu
        "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN",
        "Game_Event_Card_HuCard",
        "MDM_GF_GAME_SUB_S_CARD_EXCHANGER",
        "Game_Event_ClearScene"
    };
    /// <summary>
    /// Holds the text of the last record type handled; OnGUI shows it, and it starts empty.
    /// </summary>
    string writelog = string.Empty;

    private void Awake()
    {
        // Registered in Awake, so this object can receive messages from the moment it is created.
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Unregisters with the same name list, so the destroyed object gets no further Execute
        // calls.
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }
    void OnGUI()
    {
        GUILayout.TextArea(writelog);
    }
    public void Execute(Message message)
    {
        // Each handled case casts message.Body to byte[], fills a fresh struct with Init and calls
        // its handler; a body that is not a byte[] throws at the cast.
        switch (message.Name)
        {
            case "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN":
                {
                    CmdXueLiu.CMD_S_QueDingPaiDun data = new CmdXueLiu.CMD_S_QueDingPaiDun();
                    data.Init((byte[])(message.Body));
                    // The only handler that creates the log, so this message has to arrive before
                    // any other record can be written.
                    OnQueDingPaiDun(data);//log0创建//换三张发两副
                }
                break;
            case "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG":
                {
                    CmdXueLiu.CMD_S_HuanSanZhang data = new CmdXueLiu.CMD_S_HuanSanZhang();
                    data.Init((byte[])(message.Body));
                    OnHuanSanZhang(data);
                }
                break;
            case "MDM_GF_GAME_SUB_S_CARD_EXCHANGER":
                {
                    CmdXueLiu.CMD_S_CardExchanger data = new CmdXueLiu.CMD_S_CardExchanger();
                    data.Init((byte[])(message.Body));
                    OnCardExchanger(data);
                }
                break;
            case "MDM_GF_GAME_SUB_S_GAME_START":
                {
                    CmdXueLiu.CMD_S_GameStart data= new CmdXueLiu.CMD_S_GameStart();
                    data.Init((byte[])(message.Body));
                    OnGameStart(data);
                }
                break;
            case "MDM_GF_GAME_SUB_S_SEND_CARD":
                {
                    CmdXueLiu.CMD_S_SendCard data= new CmdXueLiu.CMD_S_SendCard();
                    data.Init((byte[])(message.Body));
                    OnSendCard(data);
                }
                break;
            case "MDM_GF_GAME_SUB_S_OPERATE_RESULT":
                {
                    CmdXueLiu.CMD_S_OperateResult data= new CmdXueLiu.CMD_S_OperateResult();
                    data.Init((byte[])(message.Body));
                    OnOperateResult(data);
                }
                break;
            case "MDM_GF_GAME_SUB_S_OUT_CARD":
                {
                    CmdXueLiu.CMD_S_OutCard data= new CmdXueLiu.CMD_S_OutCard();
                    data.Init((byte[])(message.Body));
                    OnOutCard(data);
                }
                break;
            case "MDM_GF_GAME_SUB_S_GAME_END":
                {
                    CmdXueLiu.CMD_S_GameEnd data= new CmdXueLiu.CMD_S_GameEnd();
                    data.Init((byte[])(message.Body));
                    OnGameEnd(data);
                }
                break; 
            case "MDM_GF_GAME_SUB_S_NOTIFY_USER_HU":
                {
                    CmdXueLiu.CMD_S_NotifyUserHu data = new CmdXueLiu.CMD_S_NotifyUserHu();
                    data.Init((byte[])(message.Body));
                    OnUserHu(data);
                }
                break;
            // These cases write no record.
            case "Game_Event_Set_Zhuang_User":
                {
                }
                break;
            case "Game_Event_ClearScene":
                {
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 创建回放记录(log0)
    /// </summary>
    /// <param name="data"></param>
    void OnQueDingPaiDun(CmdXueLiu.CMD_S_QueDingPaiDun data)
    {
      
        writelog = "创建回放记录";
        StreamWriter sr;
        string path = GetPath(0);

        // File.CreateText overwrites an existing file, so a repeat of this message with the same
        // path discards the records already written for that round.
        sr = File.CreateText(path);

        TablePlayer[] palyers = GameManager.Instance.GetTableUser();
        // Writes the tag 0 header with four nicknames and then four user IDs, for example
        // "0&a&b&c&d&11&12&13&14#"; the table array must hold at least four players.
        sr.WriteLine(0 + "&" + palyers[0].Nickname + "&" + palyers[1].Nickname
            + "&" + palyers[2].Nickname + "&" + palyers[3].Nickname
            + "&" + palyers[0].UserID + "&" + palyers[1].UserID
            + "&" + palyers[2].UserID + "&" + palyers[3].UserID + "#"
            );
        sr.Close();
        sr.Dispose();
    }
    void OnHuanSanZhang(CmdXueLiu.CMD_S_HuanSanZhang data)
    {
        // Same guard as every later handler: with no tag 0 file at this path, the event is dropped
        // rather than starting a new file.
        if (!File.Exists(GetPath(0))) 
        {
            return;
        }
        writelog = "开始换三张";
        StreamWriter sr = File.AppendText(GetPath(0));

        string cardData = string.Empty;

        // With cbCardCount 3 and cards 17, 18 and 19, cardData becomes "&17&18&19", giving the
        // record "1&banker&dice&3&17&18&19#".
        for (int i = 0; i < data.cbCardCount; i++)
        {
           
            cardData += "&" + data.cbCardData[i];
        }
        // Kept for OnGameEnd, which needs the banker to know how many cards each seat's hand
        // holds.
        CurBankUser = data.wBankerUser;
        sr.WriteLine(1
                    + "&" + data.wBankerUser
                    + "&" + data.wSiceCount
                    + "&" + data.cbCardCount
                    + cardData + "#"
                    );
        sr.Close();
        sr.Dispose();
    }
    void OnCardExchanger(CmdXueLiu.CMD_S_CardExchanger data)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = string.Format("玩家{0}", data.wChairID) + "换三张";
        StreamWriter sr = File.AppendText(GetPath(0));
        // Only the local player's exchanged cards are known here; they come from the PlayerPrefs
        // key "Change3CardData". Other seats get a tag 2 record with just the chair.
        if (data.wChairID == GameLogic.GetMeChair())
        {
            sr.WriteLine(2 + "&" + data.wChairID + "&" + PlayerPrefs.GetString("Change3CardData") + "#");
        }
        else
        {
            sr.WriteLine(2
                     + "&" + data.wChairID
                     + "#"
                     );
        }
        sr.Close();
        sr.Dispose();
    }
    void OnGameStart(CmdXueLiu.CMD_S_GameStart start)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = "游戏开始";
        string cardData = string.Empty;
        // The local hand has 14 cards when the banker is the local chair and 13 otherwise;
        // cbCardData must hold at least that many entries.
        int len = start.wBankerUser == GameLogic.GetMeChair() ? 14 : 13;
        for (int i = 0; i < len; i++)
        {//庄家14,其他13
            cardData += "&" + start.cbCardData[i];
        }
        StreamWriter sr = File.AppendText(GetPath(0));
        sr.WriteLine(3
                    + "&" + start.wBankerUser
                    + "&" + len
                    + cardData
                    + "#");
        sr.Close();
        sr.Dispose();
    }
    void OnSendCard(CmdXueLiu.CMD_S_SendCard sendcard)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = "发牌";
        StreamWriter sr = File.AppendText(GetPath(0));
        // Tag 5 records the current user and the card dealt to them.
        sr.WriteLine(5
              + "&" + sendcard.wCurrentUser
              + "&" + sendcard.cbCardData
              + "#"
              );
        sr.Close();
        sr.Dispose();
    }
    void OnOperateResult(CmdXueLiu.CMD_S_OperateResult result)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = "操作";
        StreamWriter sr = File.AppendText(GetPath(0));
        // Tag 6 records who acted, who provided the card, the card and the operation code.
        sr.WriteLine(6
               + "&" + result.wOperateUser
               + "&" + result.wProvideUser
               + "&" + result.cbOperateCard
               + "&" + result.cbOperateCode
               + "#"
               );
        sr.Close();
        sr.Dispose();
    }
    void OnOutCard(CmdXueLiu.CMD_S_OutCard outcard)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = "出牌";
        StreamWriter sr = File.AppendText(GetPath(0));
        // Tags are not written in handler order: an out-card record is tag 4, while dealing is tag
        // 5.
        sr.WriteLine(4
              + "&" + outcard.wOutCardUser
              + "&" + outcard.cbOutCardData
              + "#"
              );
        sr.Close();
        sr.Dispose();
    }

    void OnUserHu(CmdXueLiu.CMD_S_NotifyUserHu userhu)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = "胡牌";
        // The winner and provider are written as GameLogic.GetPlayerNum results, while the other
        // records write the raw chair values.
        int iHuUser = GameLogic.GetPlayerNum(userhu.wHuUser);
        int iProvideUser = GameLogic.GetPlayerNum(userhu.wProvideUser);
        byte cbChiHuCard = userhu.cbChiHuCard;
        // Each flag is written as 1 or 0; bWinUser must hold at least four entries.
        int bWinUser0 = userhu.bWinUser[0] == true ? 1 : 0;
        int bWinUser1 = userhu.bWinUser[1] == true ? 1 : 0;
        int bWinUser2 = userhu.bWinUser[2] == true ? 1 : 0;
        int bWinUser3 = userhu.bWinUser[3] == true ? 1 : 0;
        int bRobingGangHU = userhu.bRobingGangHU == true ? 1 : 0;
        StreamWriter sr = File.AppendText(GetPath(0));
        sr.WriteLine(8
              + "&" + iHuUser
              + "&" + iProvideUser
              + "&" + cbChiHuCard
              + "&" + bWinUser0
              + "&" + bWinUser1
              + "&" + bWinUser2
              + "&" + bWinUser3
              + "&" + bRobingGangHU
              + "#"
              );
        sr.Close();
        sr.Dispose();
    }

    void OnGameEnd(CmdXueLiu.CMD_S_GameEnd gameend)
    {
        if (!File.Exists(GetPath(0)))
        {
            return;
        }
        writelog = "游戏结束";
        StreamWriter sr = File.AppendText(GetPath(0));
        // Writes one tag 9 record per seat. The seat's hand is read from cbCardDataSrc with a
        // stride of 14; for example, seat 2 when it is not the banker reads indexes 28 to 40.
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            string cardData = string.Empty;
            int num = CurBankUser == i ? 14 : 13;
            for(int j = 0; j < num; j++)
            {
                cardData += "&" + gameend.cbCardDataSrc[i*14+j];
            }

            sr.WriteLine(9
                + "&" + i
                + "&" + num
               + cardData
                + "#"
              );
        }
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            string outCard = string.Empty;
            // Writes a tag 10 record per seat with its three exchanged cards, read from
            // cbExchangeCard at i*3 through i*3+2.
            for (int j = 0; j < 3; j++)
            {
                outCard += "&" + gameend.cbExchangeCard[i*3 + j];
            }
            sr.WriteLine(10 +
                "&"+i
                +outCard
                + "#");
        }

        // Tag 7 is the final record of the round and carries no fields.
        sr.WriteLine(7
              + "#"
              );
        sr.Close();
        sr.Dispose();
    }


    /// <summary>
    /// Builds the file name from the log code, the server id, the four user IDs run together with
    /// no separator, and the round. For example, code 0, server 5, users 11, 12, 13 and 14, and
    /// round 3 give "log0_5_11121314_3". The path is rebuilt on every call, so a change of players
    /// or round sends later records to a different file.
    /// </summary>
    string GetPath(int logcod)
    {
        int[] serverIdGameRound = GameInfoManager.Instance.GetServerIDAndGameRound();
        string serverId = serverIdGameRound[0].ToString();
        string gameRound = serverIdGameRound[1].ToString();
        TablePlayer[] palyers = GameManager.Instance.GetTableUser();
        string uIds = string.Empty + palyers[0].UserID + palyers[1].UserID + palyers[2].UserID + palyers[3].UserID;
        string Name = "log" + logcod + "_" 
            + serverId + "_" + uIds + "_" 
            + gameRound;
        string path = Application.persistentDataPath + "/" + Name;
        return path;
    }
    void ClearLog()
    {
        // Deletes the current round's tag 0 file if it exists; afterwards, every append handler
        // drops its events until OnQueDingPaiDun creates the file again.
        string path = GetPath(0);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
