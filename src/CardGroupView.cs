/*
 * Keeps the on-screen card layout for seats 0 to 3 in step with game events. Awake subscribes to a
 * fixed list of message names, and Execute unpacks each message body and hands it to a handler.
 * Each handler instantiates card prefabs under per-seat parent objects: hand, discards, claimed
 * groups, winning cards, drawn card and current-discard highlight. Seat 0's hand is face up and
 * sized from the background width, while seats 1 to 3 get face-down backs or face-up prefabs in _H
 * or _V orientation. Discards are also recorded in CardGroupManager's list, which GetLeftCardCount
 * reads together with the group children to count unseen copies of a card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardGroupView : MonoBehaviour, DFICommand
{
    public GameObject GameBG;

    /// <summary>
    /// Parents indexed by seat 0 to 3. HandCardGroup[0] holds seat 0's face-up hand; the other
    /// entries hold face-down backs, or revealed cards after the game ends.
    /// </summary>
    public GameObject[] HandCardGroup;

    public GameObject[] OutCardGrid;

    public GameObject[] OperateCardGrid;

    /// <summary>
    /// Holds the highlighted copy of the latest discard. Only seats other than 0 ever get one.
    /// </summary>
    public GameObject[] CurOutCardGroup;

    public GameObject[] HuCardGroup;

    /// <summary>
    /// Holds a freshly drawn card apart from the hand. GetLeftCardCount reads only the first child
    /// of SendCardGroup[0].
    /// </summary>
    public GameObject[] SendCardGroup;

    /// <summary>
    /// Seat 0's card width, one thirteenth of the GameBG widget width. It is recomputed whenever
    /// seat 0's hand or drawn card is built.
    /// </summary>
    private int HandWidth;

    private int HandHeight;

    private static CardGroupView _instance;

    /// <summary>
    /// The same array is passed to both register and unregister. A name added here also needs a
    /// case in Execute to have any effect.
    /// </summary>
    private string[] m_Messages = new string[16]
    {
        "MDM_GF_GAME_SUB_S_GAME_END",
        "Game_Event_Card_Update_HandCard",
        "Game_Event_Card_OutCard",
        "Game_Event_Card_SendCard",
        "Game_Event_Card_Operate",
        "Game_Event_Card_Remove_OutCard",
        "Game_Event_Send_UserReady",
        "Game_Event_Card_HuCard",
        "Game_Event_Card_OutCards",
        "Game_Event_Card_ReConnect_Clear",
        "Game_Event_Card_HandCard",
        "Game_Event_Operate_OnClick",
        "Game_Event_Card_HandCardData",
        "Game_Event_PlayBack_SendCard",
        "Game_Event_PlayBack_Clear",
        "Game_Event_Clear_CurOutCard"
    };

    public static CardGroupView Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Returns 0 when no GameManager exists, so every status comparison then fails.
    /// </summary>
    private int m_GameStatu
    {
        get
        {
            if (GameManager.Instance != null)
            {
                return GameManager.Instance.GetGameStatu();
            }
            return 0;
        }
    }

    private void Awake()
    {
        // Whichever CardGroupView wakes last becomes Instance; TingCount reads it through that
        // property.
        _instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    private void OnDestroy()
    {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    /// <summary>
    /// Message bodies are untyped, so each case casts Body to the layout its sender uses, for
    /// example an ArrayList of [seat, card] for a discard. A body of the wrong shape throws an
    /// invalid cast. Null or unlisted names fall through and do nothing.
    /// </summary>
    public void Execute(Message message)
    {
        string eventName = message.Name;
        if (eventName != null)
        {
            switch (eventName)
            {
                case "Game_Event_Card_Update_HandCard":
                    OnUpdateMyHandCards((byte[])message.Body);
                    return;
                case "Game_Event_Card_OutCard":
                    OnAddOutCard((ArrayList)message.Body);
                    return;
                case "Game_Event_Card_SendCard":
                    OnAddSendCard((ArrayList)message.Body);
                    return;
                case "Game_Event_PlayBack_SendCard":
                    OnAddPlayBackSendCard((ArrayList)message.Body);
                    return;
                case "Game_Event_Card_Operate":
                    OnAddOperateCard((ArrayList)message.Body);
                    return;
                case "Game_Event_Card_Remove_OutCard":
                    {
                        // Body is [seat as int, card as byte].
                        ArrayList removeArgs = (ArrayList)message.Body;
                        OnRemoveOutCard((int)removeArgs[0], (byte)removeArgs[1]);
                        return;
                    }
                case "Game_Event_Send_UserReady":
                    ClearAllCard();
                    return;
                case "Game_Event_Card_HuCard":
                    OnAddHuCard((ArrayList)message.Body);
                    return;
                case "MDM_GF_GAME_SUB_S_GAME_END":
                    {
                        // The raw game-end bytes are parsed into the struct before the hand counts
                        // and cards are read from it.
                        CmdXueLiu.CMD_S_GameEnd gameEnd = new CmdXueLiu.CMD_S_GameEnd();
                        gameEnd.Init((byte[])message.Body);
                        OnGameEnd(gameEnd);
                        return;
                    }
                case "Game_Event_Card_OutCards":
                    OnAddOutCards((ArrayList)message.Body);
                    return;
                case "Game_Event_Card_ReConnect_Clear":
                    OnReConnectClear();
                    return;
                case "Game_Event_Card_HandCard":
                    {
                        ArrayList handArgs = (ArrayList)message.Body;
                        ShowHandCard((int)handArgs[0], (int)handArgs[1]);
                        return;
                    }
                case "Game_Event_OutCard_OnClick":
                    return;
                case "Game_Event_Card_HandCardData":
                    {
                        // Body is [seat, card array, number of cards to use].
                        ArrayList dataArgs = (ArrayList)message.Body;
                        int player = (int)dataArgs[0];
                        byte[] cards = (byte[])dataArgs[1];
                        int count = (int)dataArgs[2];
                        SetPlayerHandCard(player, cards, count);
                        return;
                    }
                case "Game_Event_PlayBack_Clear":
                    ClearAllCard();
                    return;
                case "Game_Event_Clear_CurOutCard":
                    ClearCurOutCard();
                    return;
            }
        }
    }

    /// <summary>
    /// Reveals the remaining hands of seats 1 to 3 at game end. Before that, seat 0's ting markers
    /// are hidden and any raised card is lowered.
    /// </summary>
    private void OnGameEnd(CmdXueLiu.CMD_S_GameEnd gameend)
    {
        ClearCurOutCard();
        HandCardGroup[0].BroadcastMessage("HideTing");
        HandCardGroup[0].BroadcastMessage("UpsetSelf");
        // cbCardCount is indexed by chair, so each view seat is first mapped through
        // GameLogic.GetPlayerChair.
        int count1 = gameend.cbCardCount[GameLogic.GetPlayerChair(1)];
        int count2 = gameend.cbCardCount[GameLogic.GetPlayerChair(2)];
        int count3 = gameend.cbCardCount[GameLogic.GetPlayerChair(3)];
        byte[] cards1 = new byte[count1];
        byte[] cards2 = new byte[count2];
        byte[] cards3 = new byte[count3];
        // cbCardData reserves 14 bytes per chair. With chair 2 and a count of 5, bytes 28 to 32
        // are copied.
        for (int i = 0; i < count1; i++)
        {
            cards1[i] = gameend.cbCardData[GameLogic.GetPlayerChair(1) * 14 + i];
        }
        for (int i = 0; i < count2; i++)
        {
            cards2[i] = gameend.cbCardData[GameLogic.GetPlayerChair(2) * 14 + i];
        }
        for (int i = 0; i < count3; i++)
        {
            cards3[i] = gameend.cbCardData[GameLogic.GetPlayerChair(3) * 14 + i];
        }
        SetPlayerHandCard(1, cards1, count1);
        SetPlayerHandCard(2, cards2, count2);
        SetPlayerHandCard(3, cards3, count3);
    }

    /// <summary>
    /// Rebuilds seat 0's hand from scratch, laying cards from right to left, then announces the
    /// change with Game_Event_Card_On_UpdateHandCard.
    /// </summary>
    public void OnUpdateMyHandCards(byte[] Cards)
    {
        int width = GameBG.GetComponent<UIWidget>().width;
        int cardWidth = width / 13;
        HandWidth = cardWidth;
        ClearHandCard(0);
        for (int i = 0; i < Cards.Length; i++)
        {
            GameObject handCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/HandCard", HandCardGroup[0]);
            // HandWidth * 7 / 8 is integer arithmetic, so neighbouring cards overlap by about an
            // eighth. A 1300-wide background gives HandWidth 100 and a step of 87.
            float step = HandWidth * 7 / 8;
            // Card i sits i steps left of card 0, and a hand of any size other than 14 starts one
            // step further left. With a step of 87, card 0 of 14 lands at x 8.7 and card 0 of 13
            // at -78.3.
            float posX = ((Cards.Length != 14) ? (0f - ((float)(i + 1) * step) - 0.4f * step + step / 2f) : (0f - (float)i * step - 0.4f * step + step / 2f));
            handCard.transform.localPosition = new Vector3(posX, 0f, 0f);
            handCard.GetComponent<CardManager>().SetInfo(Cards[i], GameLogic.CardSprite[Cards[i]]);
            handCard.GetComponent<UIWidget>().width = HandWidth;
        }
        // When the game status is GS_AREADY_HU, every card in the rebuilt hand is greyed and
        // locked through ShowMask.
        if (m_GameStatu == Global.GS_AREADY_HU)
        {
            HandCardGroup[0].BroadcastMessage("ShowMask");
        }
        MessageEvent.Instance.SendMessage("Game_Event_Card_On_UpdateHandCard", null);
    }

    /// <summary>
    /// Body is [seat, card]. Seat 0's drawn card is shown face up at hand width. Other seats get a
    /// face-down back whose card value is never set.
    /// </summary>
    private void OnAddSendCard(ArrayList list)
    {
        int player = (int)list[0];
        byte card = (byte)list[1];
        if (player == 0)
        {
            int width = GameBG.GetComponent<UIWidget>().width;
            int cardWidth = width / 13;
            HandWidth = cardWidth;
            GameObject sendCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/HandCard", SendCardGroup[0]);
            sendCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
            sendCard.GetComponent<UIWidget>().width = HandWidth;
            MessageEvent.Instance.SendMessage("Game_Event_Card_On_SendCard", null);
        }
        else
        {
            // Seat 2 uses the vertical prefab; seats 1 and 3 use the horizontal one.
            string prefabName = ((player != 2) ? "HandCard_H" : "HandCard_V");
            UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, SendCardGroup[player]);
        }
    }

    /// <summary>
    /// Same as OnAddSendCard, except that other seats' draws are shown face up, with their value,
    /// using the discard prefabs.
    /// </summary>
    private void OnAddPlayBackSendCard(ArrayList list)
    {
        int player = (int)list[0];
        byte card = (byte)list[1];
        if (player == 0)
        {
            int width = GameBG.GetComponent<UIWidget>().width;
            int cardWidth = width / 13;
            HandWidth = cardWidth;
            GameObject sendCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/HandCard", SendCardGroup[0]);
            sendCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
            sendCard.GetComponent<UIWidget>().width = HandWidth;
            MessageEvent.Instance.SendMessage("Game_Event_Card_On_SendCard", null);
        }
        else
        {
            string prefabName = ((player != 2) ? "OutCard_H" : "OutCard_V");
            GameObject otherSendCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, SendCardGroup[player]);
            otherSendCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
        }
    }

    /// <summary>
    /// Handles a discard. Drawn cards are cleared, the card is recorded in CardGroupManager's list
    /// so GetLeftCardCount sees it, and it is appended to the seat's discard grid.
    /// </summary>
    private void OnAddOutCard(ArrayList list)
    {
        ClearSendCard();
        int player = (int)list[0];
        byte card = (byte)list[1];
        CardGroupManager.Instance.AddOutCardToList(card);
        HandCardGroup[0].BroadcastMessage("HideTing");
        string prefabName = ((player == 0 || player == 2) ? "OutCard_V" : "OutCard_H");
        GameObject outCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, OutCardGrid[player]);
        outCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
        // The grid is laid out before the card's world position is read, so the tip message
        // carries the card's placed spot.
        OutCardGrid[player].GetComponent<UIGrid>().Reposition();
        OutCardGrid[player].GetComponent<UIGrid>().repositionNow = true;
        float x = outCard.transform.position.x;
        float y = outCard.transform.position.y;
        // The Game_Out_Card_Tip body is [world x, world y, seat].
        ArrayList tipArgs = new ArrayList();
        tipArgs.Add(x);
        tipArgs.Add(y);
        tipArgs.Add(player);
        MessageEvent.Instance.SendMessage("Game_Out_Card_Tip", tipArgs);
        ShowCurOutCard(player, card);
    }

    /// <summary>
    /// Body is [seat, providing seat, card, operate code, from-hand flag], plus an isMingGang flag
    /// when the from-hand flag is true. A claimed discard is removed from both the tracked list and
    /// the provider's grid before the group is built.
    /// </summary>
    private void OnAddOperateCard(ArrayList list)
    {
        int player = (int)list[0];
        int provider = (int)list[1];
        byte card = (byte)list[2];
        byte operateCode = (byte)list[3];
        bool fromHand = (bool)list[4];
        bool isMingGang = false;
        if (!fromHand)
        {
            ClearSendCard();
        }
        else
        {
            isMingGang = (bool)list[5];
        }
        ClearCurOutCard();
        bool replacedPeng = false;
        if (!fromHand)
        {
            CardGroupManager.Instance.RemoveOutCardFromList(card);
            OnRemoveOutCard(provider, card);
        }
        // A gang on a card that already has a group at this seat replaces that group. Only the
        // first matching group is destroyed, and replacedPeng records that it happened.
        if (operateCode == GameLogic.WIK_GANG)
        {
            for (int i = 0; i < OperateCardGrid[player].transform.childCount; i++)
            {
                if (OperateCardGrid[player].transform.GetChild(i).GetComponent<CardManager>().CardData == card)
                {
                    replacedPeng = true;
                    NGUITools.Destroy(OperateCardGrid[player].transform.GetChild(i));
                    break;
                }
            }
        }
        // WIK_PENG gives PengGroup. Any other code gives GangGroup when another seat provided the
        // card. When the seat provided it itself, the result is AnGangGroup, unless it replaced a
        // group or is a from-hand isMingGang, which gives GangGroup. Seats 0 and 2 use _H and
        // seats 1 and 3 use _V, the reverse of the discard prefabs.
        string prefabName;
        if (operateCode == GameLogic.WIK_PENG)
        {
            prefabName = ((player == 0 || player == 2) ? "PengGroup_H" : "PengGroup_V");
        }
        else if (player == provider)
        {
            prefabName = ((player == 0 || player == 2) ? "AnGangGroup_H" : "AnGangGroup_V");
            if (replacedPeng)
            {
                prefabName = ((player == 0 || player == 2) ? "GangGroup_H" : "GangGroup_V");
            }
            if (fromHand && isMingGang)
            {
                prefabName = ((player == 0 || player == 2) ? "GangGroup_H" : "GangGroup_V");
            }
        }
        else
        {
            prefabName = ((player == 0 || player == 2) ? "GangGroup_H" : "GangGroup_V");
        }
        // Seat 1 has its own prefab variants, for example GangGroup_V1.
        if (player == 1)
        {
            prefabName += "1";
        }
        GameObject operateCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, OperateCardGrid[player]);
        operateCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
        if (operateCard.GetComponent<OperateCardTag>() != null)
        {
            operateCard.GetComponent<OperateCardTag>().SetInfo(player, provider, operateCode);
        }
        // Each group is counted as three cards out of a 13-card hand. With two groups, 13 - 6 = 7
        // face-down backs are shown.
        if (player != 0 && UIManage.Instance.IsHaveGameObject())
        {
            int count = 13 - 3 * OperateCardGrid[player].transform.childCount;
            ShowHandCard(player, count);
        }
        OperateCardGrid[player].GetComponent<UIGrid>().Reposition();
        OperateCardGrid[player].GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Removes only the seat's newest discard, and only when it matches the card. In every other
    /// case the grid is left untouched.
    /// </summary>
    private void OnRemoveOutCard(int player, byte card)
    {
        int childCount = OutCardGrid[player].transform.childCount;
        if (childCount != 0 && card == OutCardGrid[player].transform.GetChild(childCount - 1).GetComponent<CardManager>().CardData)
        {
            NGUITools.Destroy(OutCardGrid[player].transform.GetChild(childCount - 1));
        }
    }

    /// <summary>
    /// Body is [seat, card, tag index, self-drawn flag, keep-drawn-card flag]. The self-drawn flag
    /// is stored in HuCardTag, where GetLeftCardCount reads it.
    /// </summary>
    private void OnAddHuCard(ArrayList list)
    {
        int player = (int)list[0];
        byte card = (byte)list[1];
        int index = (int)list[2];
        bool isZiMo = (bool)list[3];
        bool keepSendCard = (bool)list[4];
        if (!keepSendCard)
        {
            ClearSendCard();
        }
        string prefabName = ((player == 0 || player == 2) ? "OutCard_V" : "OutCard_H");
        GameObject huCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, HuCardGroup[player]);
        huCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
        huCard.GetComponent<HuCardTag>().SetInfo(index, isZiMo);
        HuCardGroup[player].GetComponent<UIGrid>().Reposition();
        HuCardGroup[player].GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Places a whole array of discards for one seat, skipping bytes that fail
    /// GameLogic.IsValueInMap. Unlike OnAddOutCard, it adds nothing to CardGroupManager's list.
    /// </summary>
    private void OnAddOutCards(ArrayList list)
    {
        int player = (int)list[0];
        byte[] cards = (byte[])list[1];
        string prefabName = ((player == 0 || player == 2) ? "OutCard_V" : "OutCard_H");
        for (int i = 0; i < cards.Length; i++)
        {
            if (GameLogic.IsValueInMap(cards[i]))
            {
                GameObject outCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, OutCardGrid[player]);
                outCard.GetComponent<CardManager>().SetInfo(cards[i], GameLogic.CardSprite[cards[i]]);
            }
        }
        OutCardGrid[player].GetComponent<UIGrid>().Reposition();
        OutCardGrid[player].GetComponent<UIGrid>().repositionNow = true;
    }

    private void OnReConnectClear()
    {
        ClearAllCard();
    }

    /// <summary>
    /// Empties every card group for all seats. Ready, reconnect-clear and playback-clear messages
    /// all route here.
    /// </summary>
    private void ClearAllCard()
    {
        ClearOutCard();
        ClearOperateCard();
        ClearHandCard(0);
        ClearHandCard(1);
        ClearHandCard(2);
        ClearHandCard(3);
        ClearCurOutCard();
        ClearHuCard();
        ClearSendCard();
    }

    private void ClearOutCard()
    {
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            // The loop runs until the group has no children, so it depends on each
            // NGUITools.Destroy call lowering childCount. The other clear methods use the same
            // loop.
            while (OutCardGrid[i].transform.childCount > 0)
            {
                NGUITools.Destroy(OutCardGrid[i].transform.GetChild(0));
            }
        }
    }

    private void ClearOperateCard()
    {
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            while (OperateCardGrid[i].transform.childCount > 0)
            {
                NGUITools.Destroy(OperateCardGrid[i].transform.GetChild(0));
            }
        }
    }

    private void ClearHandCard(int player)
    {
        while (HandCardGroup[player].transform.childCount > 0)
        {
            NGUITools.Destroy(HandCardGroup[player].transform.GetChild(0));
        }
    }

    private void ClearCurOutCard()
    {
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            while (CurOutCardGroup[i].transform.childCount > 0)
            {
                NGUITools.Destroy(CurOutCardGroup[i].transform.GetChild(0));
            }
        }
    }

    private void ClearHuCard()
    {
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            while (HuCardGroup[i].transform.childCount > 0)
            {
                NGUITools.Destroy(HuCardGroup[i].transform.GetChild(0));
            }
        }
    }

    private void ClearSendCard()
    {
        for (int i = 0; i < Global.GAME_PLAYER; i++)
        {
            while (SendCardGroup[i].transform.childCount > 0)
            {
                NGUITools.Destroy(SendCardGroup[i].transform.GetChild(0));
            }
        }
    }

    /// <summary>
    /// Shows a seat's actual cards face up; seat 0 is skipped. Filling stops at the first byte that
    /// fails GameLogic.IsValueInMap, so every byte after it is dropped as well.
    /// </summary>
    private void SetPlayerHandCard(int player, byte[] cards, int count)
    {
        if (player == 0)
        {
            return;
        }
        ClearHandCard(player);
        for (int i = 0; i < count; i++)
        {
            if (!GameLogic.IsValueInMap(cards[i]))
            {
                break;
            }
            string prefabName = ((player == 2) ? "OutCard_V" : "OutCard_H");
            GameObject handCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, HandCardGroup[player]);
            handCard.GetComponent<CardManager>().SetInfo(cards[i], GameLogic.CardSprite[cards[i]]);
        }
        HandCardGroup[player].GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Replaces a seat's hand with count face-down backs. Seat 0 is ignored, and a count of 0 or
    /// less leaves the group empty.
    /// </summary>
    private void ShowHandCard(int player, int count)
    {
        if (player == 0)
        {
            return;
        }
        while (HandCardGroup[player].transform.childCount > 0)
        {
            NGUITools.Destroy(HandCardGroup[player].transform.GetChild(0));
        }
        string prefabName = ((player == 2) ? "HandCard_V" : "HandCard_H");
        for (int i = 0; i < count; i++)
        {
            UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/" + prefabName, HandCardGroup[player]);
        }
        HandCardGroup[player].GetComponent<UIGrid>().Reposition();
        HandCardGroup[player].GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// At most one discard highlight exists at a time. A discard by seat 0 clears the highlight but
    /// shows none.
    /// </summary>
    private void ShowCurOutCard(int player, byte card)
    {
        ClearCurOutCard();
        if (player != 0)
        {
            GameObject curOutCard = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/CurOutCard", CurOutCardGroup[player]);
            curOutCard.GetComponent<CardManager>().SetInfo(card, GameLogic.CardSprite[card]);
        }
    }

    /// <summary>
    /// Counts the copies of card still unseen from seat 0. It starts at 4 and subtracts tracked
    /// discards, every seat's self-drawn winning cards, 3 per peng group, cards in seat 0's hand
    /// and seat 0's drawn card. Example: two tracked discards plus one copy in hand leave 1.
    /// </summary>
    public int GetLeftCardCount(byte card)
    {
        int leftCount = 4;
        List<byte> outCardList = CardGroupManager.Instance.GetOutCardList();
        for (int i = 0; i < outCardList.Count; i++)
        {
            if (card == outCardList[i])
            {
                leftCount--;
            }
        }
        for (int j = 0; j < Global.GAME_PLAYER; j++)
        {
            int childCount = HuCardGroup[j].transform.childCount;
            for (int k = 0; k < childCount; k++)
            {
                byte cardData = HuCardGroup[j].transform.GetChild(k).GetComponent<CardManager>().CardData;
                // Only self-drawn winning cards are subtracted here; other winning cards are not
                // counted.
                bool isZiMo = HuCardGroup[j].transform.GetChild(k).GetComponent<HuCardTag>().m_IsZiMo;
                if (isZiMo && cardData == card)
                {
                    leftCount--;
                }
            }
        }
        for (int l = 0; l < Global.GAME_PLAYER; l++)
        {
            int childCount2 = OperateCardGrid[l].transform.childCount;
            for (int m = 0; m < childCount2; m++)
            {
                byte cardData2 = OperateCardGrid[l].transform.GetChild(m).GetComponent<CardManager>().CardData;
                string groupName = OperateCardGrid[l].transform.GetChild(m).name;
                if (cardData2 == card)
                {
                    // A group name starting with 'A' or 'G', as the AnGangGroup and GangGroup
                    // prefab names do, means all four copies are in use, so 0 is returned at once.
                    if (groupName[0] == 'A' || groupName[0] == 'G')
                    {
                        return 0;
                    }
                    leftCount -= 3;
                }
            }
        }
        int childCount3 = HandCardGroup[0].transform.childCount;
        for (int n = 0; n < childCount3; n++)
        {
            byte cardData3 = HandCardGroup[0].transform.GetChild(n).GetComponent<CardManager>().CardData;
            if (cardData3 == card)
            {
                leftCount--;
            }
        }
        if (SendCardGroup[0].transform.childCount > 0)
        {
            byte cardData4 = SendCardGroup[0].transform.GetChild(0).GetComponent<CardManager>().CardData;
            if (cardData4 == card)
            {
                leftCount--;
            }
        }
        // Clamped so that overlapping subtractions never produce a negative result.
        return (leftCount >= 0) ? leftCount : 0;
    }
}
