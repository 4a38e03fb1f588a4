/*
 * Voice panel with a mic button and an exit button that destroys the panel. A touch that begins on
 * the mic starts recording. When that touch ends, the clip is sent if the finger is still over the
 * mic and discarded otherwise. FixedUpdate animates the recording label using the count and
 * contral counters.
 */
using UnityEngine;

public class VoicePanelManager : MonoBehaviour {
	
	public GameObject btn_Mic;
	public GameObject btn_Exit;
	public UILabel Label;
	public UILabel Label2;
	private int contral = 0;
	private int count;
	private bool IsRecoding = false;
	private static VoicePanelManager _instance;
	public static VoicePanelManager Instance
    {
        get { return _instance; }
    }
	
   void Awake()
   {
		_instance = this;
   }
	
	void Start()
	{
	    if(btn_Exit != null)
		{
		    UIEventListener.Get(btn_Exit).onClick = ExitCallBack;
		}
		ShowTip("按住开始说话");
	}

	
   void Update()
	{
		if(!IsRecoding && Input.touchCount > 0 && UICamera.hoveredObject == btn_Mic)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				IsRecoding = true;
				ShowTip("滑动取消录音");
				Debug.Log("gotye msg 开始录音了");
				count = 1;
				GotyeManager.Instance.StartTalk();
			}
		}
		
		if(IsRecoding && Input.touchCount > 0)
		{
			// Only the Ended phase stops recording, and the hovered object at that moment decides
			// between sending and discarding.
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				Debug.Log("gotye msg 停止录音了");
				count = 0;
				IsRecoding = false;
				if(UICamera.hoveredObject == btn_Mic)
				{
	                GotyeManager.Instance.StopTalk(true);
				}
				else
				{
	                GotyeManager.Instance.StopTalk(false);
				}
			}
		}
	}
	
	void FixedUpdate()
	{

		if(count == 0)
		{
        	Label2.text = string.Empty;
		}
		else
		{
			// count climbs from 1 on each fixed step. At 5 the label moves to the next dot state
			// through contral, which runs 0 to 3 and then wraps. Above 10, count returns to 1, so
			// the text changes once every 10 fixed steps.
			count ++;
			if(count == 5)
			{
				if(contral == 0)
				{
					Label2.text = "正在录音";
				}
				if(contral == 1)
				{
			    	Label2.text = "正在录音.";
				}
				if(contral == 2)
				{
			    	Label2.text = "正在录音..";
				}
				if(contral == 3)
				{
			    	Label2.text = "正在录音...";
				}
				contral ++;
				if(contral > 3)
				{
					contral = 0;
				}
			}
			if(count > 10)
			{
				count = 1;
			}
		}
	}
	
	public void ShowTip(string tip)
	{
	    Label.text = tip;
	}
	
	private void ExitCallBack(GameObject go)
	{
		NGUITools.Destroy(this.gameObject);
	}
	
	private void ContralCallback(GameObject go)
	{

	}
}
