/*
 * Loads a tip text from Define.OSS_ADD + "DiamondTip.txt" into a label when the panel starts, and
 * hides the panel when the exit button is pressed.
 */
using UnityEngine;
using System.Collections;

public class getDiamondManager : MonoBehaviour
{
    public GameObject btn_Exit;
    public UILabel lb_Content;

    // Use this for initialization
    void Start()
    {
        if (btn_Exit != null)
        {
            UIEventListener.Get(btn_Exit).onClick = ExitEvent;
        }
        StartCoroutine(LoadText());
	}
	
	// Update is called once per frame
	void Update () {
	}

    IEnumerator LoadText()
    {
        string url = Define.OSS_ADD + "DiamondTip.txt";
        Debug.Log("url:" + url);
        WWW www = new WWW(url);
        yield return www;

        // On a download error the label keeps its existing text.
        if (www.error == null)
        {
            byte[] text = www.bytes;
            lb_Content.text = Utility.GetPlatfromEncodingString(text);
        }
    }

    void ExitEvent(GameObject btn)
    {
        // The button sound plays before the panel is hidden.
        SoundManager.Instance.PlayButtonSound();

        UIManage.Instance.HidePanel(gameObject);
    }
}
