/*
 * A popup showing given text with two buttons. The continue button just hides it, while the
 * dismiss button first sends Game_Event_OnClick_Dissmission and then hides it.
 */
using UnityEngine;

public class ShowUserIPView : MonoBehaviour
{
    [SerializeField]
    private UILabel UI_Content;
    [SerializeField]
    private GameObject UI_BtnGoon;
    [SerializeField]
    private GameObject UI_BtnDismiss;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(UI_BtnGoon).onClick = (GameObject go) =>
        {
            UIManage.Instance.HidePrefabs(gameObject);
        };
        UIEventListener.Get(UI_BtnDismiss).onClick = (GameObject go) =>
        {
            MessageEvent.Instance.SendMessage("Game_Event_OnClick_Dissmission", null);
            UIManage.Instance.HidePrefabs(gameObject);
        };
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Replaces the label text; it can be called before or after Start.
    /// </summary>
    public void SetContent(string content)
    {
        UI_Content.text = content;
    }
}
