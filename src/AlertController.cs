/*
 * Fills and shows a one-button NGUI alert dialog. UIManage.ShowAlert creates the prefab and calls
 * SetAlert right away, before Start runs. So SetAlert's callback is attached before Start adds the
 * handler that closes the dialog, and on a click the custom callback runs first, then
 * UIManage.HideAlert destroys this object.
 */
using UnityEngine;

public class AlertController : MonoBehaviour {

	public UILabel alertTitle;
	public UILabel alertContent;
    public GameObject okButton;
	// Use this for initialization
	void Start () {
	    if (okButton != null)
        {
            UIEventListener.Get(okButton).onClick += EventOnOkBtnClick;
        }

	    // In the scene named Game the dialog is drawn at half size on every axis, so a scale of 1
	    // becomes 0.5.
	    if (Application.loadedLevelName == "Game")
	    {
            transform.localScale = new Vector3(transform.localScale.x * 0.5f, transform.localScale.y * 0.5f, transform.localScale.z * 0.5f);
	    }

	}
	
    void OnDestroy()
    {
        // Assigning null clears every click handler on the button, both the closing handler and
        // any callback added by SetAlert.
        UIEventListener.Get(okButton).onClick = null;
    }


    /// <summary>
    /// 通用弹框
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="okBtn">是否有确定按钮</param>
    /// <param name="okBtnStr">确定按钮文本</param>
    /// <param name="okFunc">确定按钮自定义回调</param>
    public void SetAlert(string title, string content, bool okBtn = true, string okBtnStr = "确定", UIEventListener.VoidDelegate okFunc = null)
    {
        this.alertTitle.text = title;
        this.alertContent.text = content;
        
        if (okBtn)
        {
            okButton.SetActive(true);
            Transform rightLabel = okButton.transform.FindChild("Label");
            // The caller's callback is attached only when the button has a direct child named
            // Label; without one, both the text and the callback are skipped.
            if (rightLabel != null)
            {
                rightLabel.gameObject.GetComponent<UILabel>().text = okBtnStr;
            
                UIEventListener.Get(okButton).onClick += okFunc;         
            }
        }
        else
        {
            okButton.SetActive(false);
        }
    }

    private void EventOnOkBtnClick(GameObject button)
    {
        UIManage.Instance.HideAlert(gameObject);
    }
}
