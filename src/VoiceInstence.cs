/*
 * Push-to-talk button that enters the gotye room on Start and records while a touch that began on
 * it is held. A touch that ends on the button sends the clip through GotyeManager.StopTalk; a
 * touch that ends elsewhere, or is cancelled, discards it. A 0.3-second timer shows the recording
 * panel and cycles the label through zero to three dots.
 */
using UnityEngine;

public class VoiceInstence : MonoBehaviour
{
	public UILabel Label;
	public GameObject GotyePanel;
	private bool IsRecoding;
	private int count;
	private static VoiceInstence _instance;
	public static VoiceInstence Instance
    {
        get { return _instance; }
    }
	
   void Awake()
   {
		_instance = this;
   }
	
	void Start()
	{
        GotyeManager.Instance.EnterRoom();

		InvokeRepeating("TimeUpdate", 0, 0.3f);
		// The button is hidden on the CIC360 channel when the server control value is lower than
		// the client's.
		if(Global.ServerContral < Global.ClientContral && Global.ChannelID == (int)ChannelIDCode.CIC360)
		{
		    this.gameObject.SetActive(false);
		}
	}
	
	
	   void Update() 
		{
			if(!IsRecoding && Input.touchCount > 0 && UICamera.hoveredObject == this.gameObject )
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Debug.Log("gotye msg 开始录音了");
					// Only touch 0 is checked, and only while not already recording, so a second
					// touch cannot start a new take.
					count = 0;
					Label.gameObject.SetActive(true);
					IsRecoding = true;
					GotyeManager.Instance.StartTalk();
				}
			}
			
			if(IsRecoding && Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					Debug.Log("gotye msg 停止录音了");
					IsRecoding = false;
					Label.gameObject.SetActive(false);
					if(Input.GetTouch(0).phase == TouchPhase.Ended && UICamera.hoveredObject == this.gameObject )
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
		

	private void TimeUpdate()
	{
		if(IsRecoding)
		{
		    GotyePanel.SetActive(true);
			if(count == 0)
			{
				Label.text = string.Empty;
			}
			if(count == 1)
			{
			    Label.text = ".";
			}
			if(count == 2)
			{
				Label.text = "..";
			}
			if(count == 3)
			{
				Label.text = "...";
			}
			// count runs through 0, 1, 2, 3, giving empty, one, two and three dots, then wraps
			// back to 0.
			count ++;
			if(count > 3)
			{
				count = 0;
			}
		}
		else 
		{
		    GotyePanel.SetActive(false);
		}
	}
	
	public void ShowTip(string tip)
	{
	    
	}
}
