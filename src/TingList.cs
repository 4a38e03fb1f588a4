/*
 * Shows a row of card faces in Grid from lists that arrive as messages. Execute receives them
 * through MessageEvent. Game_Event_Show_TingList0 stores a list and shows or hides btn_Ting, and
 * Game_Event_Show_TingList draws cards at once. An out-card by the player numbered 0 clears the
 * drawn cards, while game end or ready clears everything and hides the button. Update watches the
 * first touch: a touch that begins over btn_Ting toggles the stored list on or off, and the end of
 * that touch clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TingList : MonoBehaviour, DFICommand {

    public GameObject BG;
    public GameObject Grid; //移动摆牌的父物体
    public GameObject BG0;
    public GameObject Grid0; //摆牌的父物体
    public GameObject btn_Ting; //显示查听按钮

    private string[] m_Messages = new string[]{
        "MDM_GF_GAME_SUB_S_OUT_CARD",
        "MDM_GF_GAME_SUB_S_GAME_END",
        "Game_Event_Show_TingList",
        "Game_Event_Show_TingList0",
        "Game_Event_Send_UserReady"
    };

    /// <summary>
    /// Cards to draw when btn_Ting is pressed. Each Game_Event_Show_TingList0 replaces them, and
    /// they are emptied at game end.
    /// </summary>
    private List<byte> TingCardList = new List<byte>();

    private bool IsShow = false;
    /// <summary>
    /// Set when a touch begins on btn_Ting, so that only that touch's end clears the drawn list.
    /// </summary>
    private bool isTouch = false;

    void Awake() {
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            // UICamera.hoveredObject gives the object under the touch. Only touch input is read
            // here.
            if (Input.GetTouch(0).phase == TouchPhase.Began && UICamera.hoveredObject == btn_Ting)
            {
                isTouch = true;
                OnBtnTingClick(gameObject);
            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && isTouch)
            {
                isTouch = false;
                ClearTingList();
            }
        }
	}

    void OnDestroy() {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }
    public void Execute(Message message){
        switch (message.Name)
        {
            //如果玩家手中只有一张牌断线重连，玩家出牌发现之前可以查听，故要清理自身
            case "MDM_GF_GAME_SUB_S_OUT_CARD":
                CmdXueLiu.CMD_S_OutCard outCard = new CmdXueLiu.CMD_S_OutCard();
                outCard.Init((byte[])message.Body);
                // Only an out-card whose user maps to player number 0 clears the drawn cards.
                if (GameLogic.GetPlayerNum(outCard.wOutCardUser) == 0)
                {
                    ClearTingList();
                }
                break;
            //游戏结束清除查听表
            case "MDM_GF_GAME_SUB_S_GAME_END":
                TingCardList.Clear();
                ClearTingList();
                btn_Ting.SetActive(false);
                Log.Debug("游戏结束 清除查听表 count = " + Grid.transform.childCount);
                ClearTingList0();
                break;
            case "Game_Event_Show_TingList":
                ShowTingList((List<byte>)message.Body);
                break;
            case "Game_Event_Show_TingList0":
                ShowTingList0((List<byte>)message.Body);
                break;
            case "Game_Event_Send_UserReady":
                btn_Ting.SetActive(false);
                ClearTingList0();
                break;
            default:
                break;
        }
    }
    //数据改变时 刷新查听列表
    private void ShowTingList(List<byte> list){
        ClearTingList();
        // Any non-null list is drawn. An empty list leaves the grid empty after the clear above.
        if(list != null&& list.Count >= 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Each card is a HandCard prefab marked as not in hand. Its face comes from
                // GameLogic.CardSprite, and its TingCount is set from the same card value.
                GameObject mGameObject = UIManage.Instance.ShowPrefabs("Prefabs/UI/Game/CardGroup/HandCard", Grid);
                mGameObject.GetComponent<CardManager>().SetInfo(list[i], GameLogic.CardSprite[list[i]]);
                mGameObject.GetComponent<CardManager>().IsHandeCard = false;
                mGameObject.GetComponent<TingCount>().SetInfo(list[i]);
            }
            Grid.GetComponent<UIGrid>().Reposition();
            Grid.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    //清理UI
    public void ClearTingList(){
        // Always removes child 0, so the loop relies on NGUITools.Destroy detaching that child
        // from Grid at once.
        while(Grid.transform.childCount > 0)
        {
            NGUITools.Destroy(Grid.transform.GetChild(0));
        }
    }

    /******************************************************普通游戏未出牌之前的查听表*****************************************************/

    private void ShowTingList0(List<byte> list){
        // Clears any drawn cards first. A null or empty list stores a fresh empty list and hides
        // the button.
        ClearTingList();
        if (list != null && list.Count > 0)
        {
            // Stores the caller's list object itself, not a copy.
            TingCardList = list;
            btn_Ting.SetActive(true);
        }else
        {
            TingCardList = new List<byte>();
            btn_Ting.SetActive(false);
        }
    }

    //清理UI(未出牌前查听列表)
    public void ClearTingList0(){
        while (Grid0.transform.childCount > 0)
        {
            NGUITools.Destroy(Grid0.transform.GetChild(0));
        }
    }

    private void OnBtnTingClick(GameObject go){
        // Works as a toggle: drawn cards are cleared, and otherwise the stored list is drawn if it
        // has any cards.
        if(Grid.transform.childCount > 0)
        {
            ClearTingList();
        }else
        {
            if(TingCardList != null && TingCardList.Count > 0)
            {
                ShowTingList(TingCardList);
            }
        }
    }
}
