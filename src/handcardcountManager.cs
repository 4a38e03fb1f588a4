/*
 * Tracks how many copies of each card are still unseen and how many cards remain in the wall.
 * HandCardCount starts at 4 for each entry of GameLogic.CardIndex and drops, never below 0, as
 * discards, peng, gang and hu where winner and provider match become visible. getCardCount also
 * subtracts the local hand. CardCount starts at 108, falls by one per dealt card and is broadcast
 * as Show_Left_Card_Count after each change, with an animation at exactly 4.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class handcardcountManager : MonoBehaviour , DFICommand
{
   private static handcardcountManager _instance;
   
   /// <summary>
   /// Registered in Awake and removed in OnDestroy; Execute switches on the same names.
   /// </summary>
   private string[] m_Messages = new string[]
   {
      "MDM_GF_GAME_SUB_S_OUT_CARD",
      "Game_Event_Card_Operate",
      "Show_Anima_Hu",
      "Game_Event_Card_OutCards",
      "Game_Event_Card_ReConnect_Clear",
      "Game_Event_Show_Huan3Button",
      "Game_Event_Set_LeftCard_Count",
      "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG",
      "Game_Event_Card_SendCard",
      "Show_Panel_GameEnd",
      "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN",
      "Game_Event_PlayBack_SendCard",
      "MDM_GF_GAME_SUB_S_OPERATE_RESULT"
   };
   
   /// <summary>
   /// Keyed by card byte value; a card absent from CardIndex has no entry and is skipped by every
   /// update.
   /// </summary>
   private Dictionary<byte,int> HandCardCount = new Dictionary<byte,int>();
   
   private int CardCount = 108;
   
   public static handcardcountManager Instance
   {
       get{ return _instance; }    
   }
   
   private void Awake()
   {
       _instance = this;
	   MessageEvent.Instance.RegMultiCmd(this, m_Messages);
	   
   }
   private void Start()
   {
        // Fills the table before the first broadcast, so getCardCount has entries before any reset
        // message arrives.
        ClearHandCardCount();
       MessageEvent.Instance.SendMessage("Show_Left_Card_Count",CardCount);
   }
   
   private void Update()
   {
   
   }
   
   private void OnDestroy()
   {
       MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
   }
   
    public void Execute(Message message)
   {
       switch (message.Name)
        {
	      case "MDM_GF_GAME_SUB_S_OUT_CARD":
          {
		   
                 CmdXueLiu.CMD_S_OutCard outCard = new CmdXueLiu.CMD_S_OutCard();
                 outCard.Init((byte[])message.Body);
                 OnOutCardCor(outCard);
                 break;
	      }
        case "Game_Event_Card_Operate":
         {
             OnOperateResultCardCor((ArrayList)message.Body);
             break;
       
         }
         case "Show_Anima_Hu":
         {
             CmdXueLiu.CMD_S_NotifyUserHu NotiUserHu = (CmdXueLiu.CMD_S_NotifyUserHu)message.Body;
			 OnOperateHuCor(NotiUserHu);
             break;
         }
         case "Game_Event_Card_OutCards":
         {
              OutCard((ArrayList)message.Body);
              break;
         }
         case "Game_Event_Card_ReConnect_Clear":
         {
             ClearHandCardCount();
             break;
         }
         case "Game_Event_Card_SendCard":
         {
             OnSendCard();
             break;
         }
         case "Game_Event_PlayBack_SendCard":
         {
             OnSendCard();
             break;
         }
         case "MDM_GF_GAME_SUB_S_HUAN_SAN_ZHANG":
         {
		     Huan3Zhang();
             break;
         }
         case "Game_Event_Show_Huan3Button":
         {
		     Huan3Zhang();
             break;
         }          
         case "Game_Event_Set_LeftCard_Count":
         {
             // The body is a wall count supplied directly, and it replaces the running total.
             OnRepeatGame((int)message.Body);
             break;
         } 
         case "Show_Panel_GameEnd":
         {
             OnGameEnd();
             break;
         }  	 
	     case "MDM_GF_GAME_SUB_S_QUE_DING_PAI_DUN":
         {
             ClearHandCardCount();
             MessageEvent.Instance.SendMessage("Show_Left_Card_Count",CardCount);
             break;
         }  
       
        default:
        break;
        }
    }
	
	public void Huan3Zhang()
	{
		// A fixed 55 overrides whatever CardCount held, and later deals count down from there, for
		// example to 54 after the next one.
		CardCount = 55;
        MessageEvent.Instance.SendMessage("Show_Left_Card_Count",CardCount);
	}
	
	private void OnSendCard()
	{
		 // Clamped at 0. For example, 5 goes to 4 and triggers the last-four animation, while 4
		 // going to 3 does not.
		 CardCount -=1;
	     if(CardCount <= 0)
	     {
	         CardCount = 0;
	     }
		 if(CardCount == 4)
         {
             Left4CardAnim();
         }
         MessageEvent.Instance.SendMessage("Show_Left_Card_Count",CardCount);
	}
	
	private void OnRepeatGame(int LeftCount)
	{
	     CardCount = LeftCount;
		 // The check uses ==, so the animation appears only when the supplied count is exactly 4.
		 if(CardCount == 4)
         {
             Left4CardAnim();
         }
         MessageEvent.Instance.SendMessage("Show_Left_Card_Count",CardCount);
	}
	
	private void OnGameEnd()
	{
		ClearHandCardCount();
        MessageEvent.Instance.SendMessage("Show_Left_Card_Count",CardCount);
	}
	
	private void OnOutCardCor(CmdXueLiu.CMD_S_OutCard outCard)
	{
	    byte cbCardData = outCard.cbOutCardData;
        if(HandCardCount.ContainsKey(cbCardData) == false)
		{
		   return;
		}
        int iCardNumber = HandCardCount[cbCardData];
        iCardNumber -=1;
        if(iCardNumber <= 0)
        {
            iCardNumber = 0;
        }
        HandCardCount[cbCardData] = iCardNumber;
	}
	
	private void OnOperateResultCardCor(ArrayList list)
	{
		// The list layout is positional: index 2 holds the card, 3 the operation code and 4 a
		// restore flag.
		byte cbCardData = (byte)list[2];
        byte cbOpcode = (byte)list[3];
        bool isRestore = (bool)list[4];
        if(HandCardCount.ContainsKey(cbCardData) == false)
		{
		   return;
		}
		if(cbOpcode == GameLogic.WIK_PENG)
		{
		    int iCardNumber = HandCardCount[cbCardData];
		    // Peng removes 2 copies, or 3 when isRestore is set, so a count of 3 becomes 1 or 0.
		    // Gang clears the card outright, and other codes change nothing.
		    if(isRestore == false)
		    {
		    	iCardNumber -= 2;
		    }
		    else
		    {
		    	iCardNumber -= 3;
		    }
			
			if(iCardNumber <= 0)
            {
               iCardNumber = 0;
            }
            HandCardCount[cbCardData] = iCardNumber;
		}
		else if(cbOpcode == GameLogic.WIK_GANG)
		{
			HandCardCount[cbCardData] = 0;
		}
	}
	
	private void OnOperateHuCor(CmdXueLiu.CMD_S_NotifyUserHu NotiUserHu)
	{
		// A copy is deducted here only when the winning seat and the providing seat are the same.
		if (NotiUserHu.wHuUser == NotiUserHu.wProvideUser)
        {
			if(HandCardCount.ContainsKey(NotiUserHu.cbChiHuCard) == false)
		    {
		       return;
		    }
			int iCardNumber = HandCardCount[NotiUserHu.cbChiHuCard];
            iCardNumber -=1;
            if(iCardNumber <= 0)
            {
                iCardNumber = 0;
            }
            HandCardCount[NotiUserHu.cbChiHuCard] = iCardNumber;
        }
	}
	
	private void OutCard(ArrayList list)
	{
	   // Index 1 holds the cards being shown, and each known card loses one copy.
	   byte[] cbCardData = (byte[]) list[1];
	   for(int i = 0; i < cbCardData.Length; i++)
	   {
	       if(HandCardCount.ContainsKey(cbCardData[i]) == false)
		   {
		       continue;
		   }
	       int iCardNumber = HandCardCount[cbCardData[i]];
           iCardNumber -=1;
           if(iCardNumber <= 0)
           {
               iCardNumber = 0;
           }
           HandCardCount[cbCardData[i]] = iCardNumber;
	   }
	}
	
	private void Left4CardAnim()
	{
        UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/Anima/leftCardAnim",null);
	}
	
	private void ClearHandCardCount()
	{
	    // Resets the wall count and sets every card entry to 4; a duplicate byte in CardIndex
	    // would make Dictionary.Add throw.
	    CardCount = 108;
        HandCardCount.Clear();
        for(byte i = 0; i < GameLogic.CardIndex.Length;i++)
        {
            HandCardCount.Add(GameLogic.CardIndex[i],4);
        }
	}
	
	public int getCardCount(byte CardData)
	{   
	    if(HandCardCount.ContainsKey(CardData) == false)
		{
		   return 0;
		}
	    // The count drops once for each copy in the local hand and is clamped at 0, so 4 remaining
	    // with 2 in hand returns 2. Unknown cards return 0 before the hand is read.
	    int icount = HandCardCount[CardData];
        byte[] mHandCardData = CardGroupManager.Instance.GetHandCardData();
        for(int i = 0; i < mHandCardData.Length;i++)
        {
             if(CardData == mHandCardData[i])
             {
                 icount -=1;
             }
             if(icount <= 0)
             {
                icount = 0;
             }  
        }
        return icount;
	}
}
