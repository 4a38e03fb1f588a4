/*
 * Runs the in-game chat panel. Quick-chat rows built from a phrase list, free-text input and
 * emotion buttons all go through SendGameChat, which destroys the panel and posts the content as a
 * Send_Game_Chat message. Quick phrases are sent as their index in braces, and emotions as their
 * ChatID value plus 10 in braces. Awake sets the shared easychat list that each ChatItemManager
 * reads, and Start then creates those items. Two tab buttons switch between the sprite and text
 * panels, and the exit button or a click on the panel itself destroys it.
 */
using UnityEngine;

public class GameChatPanelManager : MonoBehaviour {
    private static GameChatPanelManager _instance;
    public static GameChatPanelManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject btn_Send;
    public UIInput input;
    public GameObject grid;

    public GameObject btn_Spr;
    public GameObject btn_Tex;
    public GameObject btn_exit;
    public GameObject SprPanel;
    public GameObject TexPanel;

    public GameObject[] btn_Emotion;

    /// <summary>
    /// Phrase list read by ChatItemManager.SetInfo. Every Awake points it at easychat_male.
    /// </summary>
    public static string[] easychat = null;

    public static readonly string[] easychat_male = {
            "出牌这么慢，你属蜗牛的！",
            "我打错牌了，整个一悲剧啊！",
            "我了个去的，我的牌太奇葩了！",
            "快点呀，都等的我花都谢了",
            "土豪，我们做个朋友吧！",
            "你这是要逆天的节奏啊！",
            "强烈鄙视不出牌的！",
            "你要耽误人家约会了",
            "我有事离开一会儿",
            "我回来了"
        };
    private static readonly string[] easychat_female = {
            "你这是要逆天的节奏啊！",
            "我打错牌了，整个一悲剧啊！",
            "我了个去的，我的牌太奇葩了！",
            "我得意的笑，我得意的笑！",
            "我一秒钟几十万上下的，你快点！",
            "土豪，我们做个朋友吧！",
            "我有事离开一会,马上回来",
            "回来了"
        };

    private string Content
    {
        get
        {
            return input.value;
        }
    }

    void Awake(){
        // Only the first panel to wake is kept as Instance.
        if(_instance == null)
        {
            _instance = this;
        }
       easychat = easychat_male;
    }
    	// Use this for initialization
	void Start () {
        UIEventListener.Get(btn_Spr).onClick = BtnSprOnClick;
        UIEventListener.Get(btn_Tex).onClick = BtnTexOnClick;
        UIEventListener.Get(btn_exit).onClick = ExitEvent;

        // Wires the btn_Emotion entries from index ChatBtnID.btn_1 to ChatBtnID.btn_12, so the
        // array needs an entry at each of those indices.
        for (int i = (int)ChatBtnID.btn_1; i <= (int)ChatBtnID.btn_12; i++)
        {
            UIEventListener.Get(btn_Emotion[i]).onClick = EmotionBtnOnClick;
        }

        string[] eachat = easychat_male;


        if (btn_Send != null)
        {
            UIEventListener.Get(btn_Send).onClick = SendCallBack;
        }
        if (gameObject != null)
        {
            UIEventListener.Get(gameObject).onClick = SelfCallback;
        }
        // One ChatItem prefab is added for each phrase except index 4. With the ten male phrases,
        // nine items are made, for indices 0 to 3 and 5 to 9.
        for (int i = 0; i < eachat.Length; i++)
        {
            if (i == 4) continue;
            GameObject chatItem = Resources.Load("Prefabs/UI/GameChat/ChatItem") as GameObject;
            chatItem = NGUITools.AddChild(grid, chatItem);
            chatItem.GetComponent<ChatItemManager>().SetInfo(i);
        }

        // Marks the grid for repositioning and lays out the new children at once.
        grid.GetComponent<UIGrid>().repositionNow = true;
        grid.GetComponent<UIGrid>().Reposition();
	}

	// Update is called once per frame
	void Update () {
	}

    private void SendCallBack(GameObject go){
        // Empty input sends nothing. Otherwise newlines are replaced by spaces before sending, and
        // the input is cleared afterwards.
        if (string.IsNullOrEmpty(Content))
        {
            return;
        }
        string text = Content.Replace("\n", " ");
        SendGameChat(text);
        input.value = string.Empty;

 }

    private void SelfCallback(GameObject go){
        HideSelf();
    }

    private void ExitEvent(GameObject btn)
    {
        NGUITools.Destroy(gameObject);
    }

    public void SendGameChat(string content)
    {
        // The panel destroys itself before the content is posted under Send_Game_Chat.
        HideSelf();
        MessageEvent.Instance.SendMessage("Send_Game_Chat", content);
    }

    public void HideSelf()
    {
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// 点击了表情按钮 action
    /// </summary>
    /// <param name="go"></param>
    private void EmotionBtnOnClick(GameObject go)
    {
        // The button is identified by its game object name, so btn_3 maps to ChatID.Cid_3.
        string btnid = go.name;
        int num = -1;
        switch (btnid)
        {
            case "btn_1":
                num = (int)ChatID.Cid_1;
                break;
            case "btn_2":
                num = (int)ChatID.Cid_2;
                break;
            case "btn_3":
                num = (int)ChatID.Cid_3;
                break;
            case "btn_4":
                num = (int)ChatID.Cid_4;
                break;
            case "btn_5":
                num = (int)ChatID.Cid_5;
                break;
            case "btn_6":
                num = (int)ChatID.Cid_6;
                break;
            case "btn_7":
                num = (int)ChatID.Cid_7;
                break;
            case "btn_8":
                num = (int)ChatID.Cid_8;
                break;
            case "btn_9":
                num = (int)ChatID.Cid_9;
                break;
            case "btn_10":
                num = (int)ChatID.Cid_10;
                break;
            case "btn_11":
                num = (int)ChatID.Cid_11;
                break;
            case "btn_12":
                num = (int)ChatID.Cid_12;
                break;
            default:
                break;
        }

        // Sends the ChatID value plus 10 in braces. A name outside btn_1 to btn_12 leaves num at
        // -1, so {9} is sent.
        SendGameChat("{" + (num + 10) + "}");
    }

    private void BtnSprOnClick(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        SprPanel.SetActive(true);
        TexPanel.SetActive(false);
    }
    private void BtnTexOnClick(GameObject go)
    {
        SoundManager.Instance.PlayButtonSound();
        SprPanel.SetActive(false);
        TexPanel.SetActive(true);
    }

}
