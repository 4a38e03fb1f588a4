/*
 * Turns one quick-chat row into a button. SetInfo takes the phrase at an index in
 * GameChatPanelManager.easychat, and a click sends that index wrapped in braces, then closes the
 * panel.
 */
using UnityEngine;

public class ChatItemManager : MonoBehaviour {

    public int chattype;
    private string Content;
    public UILabel lable;
	// Use this for initialization
	void Start () {
        if (gameObject != null)
        {
            UIEventListener.Get(gameObject).onClick = Callback;
        }
	}

    public void SetInfo(int type){
        chattype = type;
        Content = GameChatPanelManager.easychat[chattype];
        lable.text = Content;
    }

    private void Callback(GameObject go){
        GameChatPanelManager.Instance.SendGameChat("{" + chattype + "}");
        GameChatPanelManager.Instance.HideSelf();
    }
}
