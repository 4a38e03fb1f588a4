/*
 * Fills the end-of-round result panel for four seats. Each row gets the player's nickname and user
 * ID, plus the game score, which is green when zero or above and red when negative. The panel
 * listens for Game_Event_Send_UserReady through MessageEvent, registered in Awake and removed in
 * OnDestroy. When that message arrives, the panel hides itself through UIManage.
 */
using UnityEngine;

public class GameEndManager : MonoBehaviour, DFICommand {

    public GameObject Label0;
    public GameObject Label1;
    public GameObject Label2;
    public GameObject Label3;
    //放置成绩的版子
    public UILabel lb_Score0;
    public UILabel lb_Score1;
    public UILabel lb_Score2;
    public UILabel lb_Score3;
    public static GameEndManager Instance { get { return _instance; } }
    private static GameEndManager _instance;

    private string[] m_Messages = new string[]{
        "Game_Event_Send_UserReady",
    };

    void Awake() {
        _instance = this;
        MessageEvent.Instance.RegMultiCmd(this, m_Messages);
    }

    void OnDestroy() {
        MessageEvent.Instance.RemoveMultiCmd(this, m_Messages);
    }

    /// <summary>
    /// Expects at least four players and four entries in lGameScore. Seat i's name and score go to
    /// row i.
    /// </summary>
    public void SetInfo(CmdXueLiu.CMD_S_GameEnd end, TablePlayer[] player){
        //显示玩家的名字
        Label0.GetComponent<UILabel>().text = player[0].Nickname + "  ID:" + player[0].UserID;
        Label1.GetComponent<UILabel>().text = player[1].Nickname + "  ID:" + player[1].UserID;
        Label2.GetComponent<UILabel>().text = player[2].Nickname + "  ID:" + player[2].UserID;
        Label3.GetComponent<UILabel>().text = player[3].Nickname + "  ID:" + player[3].UserID;
        string color0 = string.Empty;
        string color1 = string.Empty;
        string color2 = string.Empty;
        string color3 = string.Empty;
        // A score of 0 gets the green tag, while -5 gets the red one.
        if (end.lGameScore[0] >= 0)
        {
            color0 = "[48FF00FF]";
        }else
        {
            color0 = "[F31A1AFF]";
        }
         if (end.lGameScore[1] >= 0)
        {
            color1 = "[48FF00FF]";
        }else
        {
            color1 = "[F31A1AFF]";
        }
         if (end.lGameScore[2] >= 0)
        {
            color2 = "[48FF00FF]";
        }else
        {
            color2 = "[F31A1AFF]";
        }
         if (end.lGameScore[3] >= 0)
        {
            color3 = "[48FF00FF]";
        }else
        {
            color3 = "[F31A1AFF]";
        }
        //显示成绩
        lb_Score0.text = color0 + end.lGameScore[0].ToString() + "[-]";
        lb_Score1.text = color1 + end.lGameScore[1].ToString();
        lb_Score2.text = color2 + end.lGameScore[2].ToString();
        lb_Score3.text = color3 + end.lGameScore[3].ToString();
    }

    public void Execute(Message message){
        switch (message.Name)
        {
            case "Game_Event_Send_UserReady":
                // Readying for the next round closes this panel.
                HideSelf();
                break;
            default:
                break;
        }
    }

    public void HideSelf(){
        UIManage.Instance.HidePrefabs(gameObject);
    }
}
