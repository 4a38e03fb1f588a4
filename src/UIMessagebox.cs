/*
 * Sets a message box's text, wires its OK and cancel buttons, and shrinks the box in the Game
 * scene. UIManage.ShowMessageBox calls these setters right after creating the box.
 */
using UnityEngine;

public class UIMessagebox : MonoBehaviour {

    public GameObject BtnOk;
    public GameObject BtnCancel;
    public GameObject LabelContent;

    public string Content
    {
        set{LabelContent.GetComponent<UILabel>().text = value;}
    }

	// Use this for initialization
	void Start () {
        if (Application.loadedLevelName == "Game")
        {
            // x and y are scaled to 0.45 of their size; z is left as it is.
            transform.localScale = new Vector3(transform.localScale.x*0.45f, transform.localScale.y*0.45f, transform.localScale.z);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SetOkBtnClickFunc(UIEventListener.VoidDelegate func)
    {
        if (BtnOk != null && func != null)
        {
            UIEventListener.Get(BtnOk).onClick = func;
        }
    }

    public void SetCancelClickFunc(UIEventListener.VoidDelegate func)
    {
        if (BtnCancel != null && func != null)
        {
            UIEventListener.Get(BtnCancel).onClick = func;
        }

        if (BtnCancel != null && func == null)
        {
            // With no cancel callback the button closes the box through HideMessageBox. That
            // removes the first MessageBox(Clone) found by name, which need not be this one.
            UIEventListener.Get(BtnCancel).onClick = EventOnCloseBtnClick;
        }
    }

    private void EventOnCloseBtnClick(GameObject go)
    {
        UIManage.Instance.HideMessageBox();
    }
}
