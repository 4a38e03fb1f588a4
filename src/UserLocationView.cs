/*
 * Shows each seat's GPS status and the pairwise distances between the four seats. A location event
 * carries a position packet. A seat whose X or Y is not positive gets a grey, blinking icon; a
 * valid seat gets a lit icon and its user id is recorded. Distances are shown only between two lit
 * seats, and a sliding title warning appears for very close pairs. In round 1, a status event for
 * a free or empty player greys that seat and resets its distances.
 */
using UnityEngine;
using System.Collections;
using System;

public class UserLocationView : MonoBehaviour , DFICommand
{
	public GameObject[] UserGPSIcon;
	public GameObject[] UserDistance;
	public GameObject Ttile;
	public GameObject TitleAnim;
	
	/// <summary>
	/// User ids captured per seat when its location is valid; OnUserStatus compares status packets
	/// with the right, opposite and left ones.
	/// </summary>
	private uint MeUserID;
    private uint RightUserID;
    private uint DuiUserID;
    private uint LeftUserID;
	
    /// <summary>
    /// Registered in Awake and removed in OnDestroy; Execute dispatches on the same strings.
    /// </summary>
    private string[] m_Events = new string[]
    {
       "Game_Event_Get_User_Location",
       "MDM_GR_USER_SUB_GR_USER_STATUS"
    };
    
	private void Awake()
	{
		MessageEvent.Instance.RegMultiCmd(this, m_Events);
	}
	
	private void Start () 
	{
		
	}
	
	private void Update () 
	{
	
	}
	
	private void OnDestroy()
	{
		MessageEvent.Instance.RemoveMultiCmd(this, m_Events);
	}

    public void Execute(Message msg)
    {
        switch (msg.Name)
        {
        case "Game_Event_Get_User_Location":
            {
                GetUserPosition((byte[])msg.Body);
                break;
            }
        case "MDM_GR_USER_SUB_GR_USER_STATUS":
            {
                 OnUserStatus((CMD_GR_UserStatus)msg.Body);
                break;
            }
        default:
        break;
        }
    }
	
	public void GetUserPosition(byte[] data)
	{
		
        CmdBaofang.CMD_S_Position DataCmd = new CmdBaofang.CMD_S_Position();
        DataCmd.Init(data);
		
		CmdBaofang.CPosition[] cPosition = DataCmd.cpPosition;
		
		
		// Seats 0 to 3 are this player, left, opposite and right as given by
		// GameLogic.GetPlayerChair; the icon slots use the same order.
		int iMeChairID = GameLogic.GetPlayerChair(0);
		int iLeftChirID = GameLogic.GetPlayerChair(1);
		int iDuiChirID = GameLogic.GetPlayerChair(2);
		int iRightChirID = GameLogic.GetPlayerChair(3);
		
	    // Icons must be updated before distances, because GetUserDistance reads each icon's sprite
	    // name to tell whether both positions are valid.
	    GPSIconAnim(iMeChairID,0,UserGPSIcon[0],cPosition);
		GPSIconAnim(iLeftChirID,1,UserGPSIcon[1],cPosition);
		GPSIconAnim(iDuiChirID,2,UserGPSIcon[2],cPosition);
		GPSIconAnim(iRightChirID,3,UserGPSIcon[3],cPosition);
		
		
		float Distance0 = 0;
		float Distance1 = 0;
		float Distance2 = 0;
		float Distance3 = 0;
		float Distance4 = 0;
		float Distance5 = 0;
		
		
		// Labels 0 to 3 hold the neighbour pairs around the table (me-right, right-opposite,
		// opposite-left, left-me), and labels 4 and 5 hold the diagonals me-opposite and
		// left-right.
		Distance0 = GetUserDistance(UserGPSIcon[0],UserGPSIcon[3],cPosition[iMeChairID],cPosition[iRightChirID]);
		InstanceUserDisUI(UserDistance[0],Distance0);
		
		Distance1 = GetUserDistance(UserGPSIcon[3],UserGPSIcon[2],cPosition[iRightChirID],cPosition[iDuiChirID]);
		InstanceUserDisUI(UserDistance[1],Distance1);
		
		Distance2 = GetUserDistance(UserGPSIcon[2],UserGPSIcon[1],cPosition[iDuiChirID],cPosition[iLeftChirID]);
		InstanceUserDisUI(UserDistance[2],Distance2);
		
		Distance3 = GetUserDistance(UserGPSIcon[1],UserGPSIcon[0],cPosition[iLeftChirID],cPosition[iMeChairID]);
		InstanceUserDisUI(UserDistance[3],Distance3);
		
		Distance4 = GetUserDistance(UserGPSIcon[0],UserGPSIcon[2],cPosition[iMeChairID],cPosition[iDuiChirID]);
		InstanceUserDisUI(UserDistance[4],Distance4);
		
		Distance5 = GetUserDistance(UserGPSIcon[1],UserGPSIcon[3],cPosition[iRightChirID],cPosition[iLeftChirID]);
		InstanceUserDisUI(UserDistance[5],Distance5);
		
	}
	
	
	private void GPSIconAnim(int chair , int PlayerNumber , GameObject Target , CmdBaofang.CPosition[] Position)
	{
		string keys = string.Empty;
		// A zero or negative coordinate is treated as no location for that seat.
		if(Position[chair].fX <= 0 || Position[chair].fY <= 0)
		{		
				switch(PlayerNumber)
				{
				    case 0:
				    {
						keys = "ShowMeAnim";
					    break;
					}
					case 1:
					{
						keys = "ShowLeftAnim";
						break;
					}
					case 2:
					{
						keys = "ShowDuiAnim";
					    break;
					}
					case 3:
					{
						keys = "ShowRightAnim";
					    break;
					}
					default:
					break;
				}
				
				// Cancelling first keeps one repeating blink per seat, so repeated location events
				// do not stack timers.
				if(IsInvoking(keys))
				{
				    CancelInvoke(keys);
				}
				Target.GetComponent<UISprite>().spriteName = "icon_gps_gray";
				// The named method toggles the icon's active state every 0.6 seconds until a valid
				// position cancels it.
				InvokeRepeating(keys, 0.1f, 0.6f);
		}
		else
		{
			// A blink may have left the icon hidden, so it is reactivated before the timer is
			// cancelled.
			Target.SetActive(true);
			Target.GetComponent<UISprite>().spriteName = "icon_gps_light";
			switch(PlayerNumber)
		    {
		    case 0:
				{
						TablePlayer[] mTableusers = GameManager.Instance.GetTableUser();
                        MeUserID = mTableusers[chair].UserID;
						keys = "ShowMeAnim";
						break;
				}
			case 1:
				{
					TablePlayer[] mTableusers = GameManager.Instance.GetTableUser();
                    LeftUserID = mTableusers[chair].UserID;
					keys = "ShowLeftAnim";
					break;
				}
			case 2:
				{
					TablePlayer[] mTableusers = GameManager.Instance.GetTableUser();
                    DuiUserID = mTableusers[chair].UserID;
					keys = "ShowDuiAnim";
					break;
				}
			case 3:
				{
					TablePlayer[] mTableusers = GameManager.Instance.GetTableUser();
                    RightUserID = mTableusers[chair].UserID;
					keys = "ShowRightAnim";
					break;
				}
			}
			
			if(IsInvoking(keys))
			{
			    CancelInvoke(keys);
			}
		}		
	}
	
	/// <summary>
	/// Each Show*Anim method toggles one icon slot and is invoked by name through InvokeRepeating,
	/// so renaming one breaks its blink.
	/// </summary>
	private void ShowMeAnim()
	{
		UserGPSIcon[0].SetActive(!UserGPSIcon[0].activeSelf);
	}
	
	private void ShowRightAnim()
	{
		UserGPSIcon[3].SetActive(!UserGPSIcon[3].activeSelf);
	}
	
	private void ShowDuiAnim()
	{
		UserGPSIcon[2].SetActive(!UserGPSIcon[2].activeSelf);
	}
	
	private void ShowLeftAnim()
	{
		UserGPSIcon[1].SetActive(!UserGPSIcon[1].activeSelf);
	}
	
	private float GetUserDistance(GameObject Target1 , GameObject Target2 , CmdBaofang.CPosition User1Position , CmdBaofang.CPosition User2Position)
	{
		// The icon_gps_light sprite marks a seat with a valid position; otherwise this returns 0,
		// which InstanceUserDisUI shows as "?".
		if(Target1.GetComponent<UISprite>().spriteName.Equals("icon_gps_light") && Target2.GetComponent<UISprite>().spriteName.Equals("icon_gps_light"))
		{
			return LocationHelp.GetPlayerDistance(User1Position,User2Position);
		}
		return 0;
		
	}
	
	private void InstanceUserDisUI(GameObject Target , float distance)
	{
		if(distance > 0)
		{
			// distance is treated as kilometres and scaled by 1000. For example, 0.05 gives 50,
			// which is below 100, so the short-range text is shown; 1.5 gives 1500 and shows 1.5
			// with a kilometre suffix.
			Target.GetComponent<UILabel>().text = (distance*1000) < 100 ? "小于100米" : distance + "公里" ;
			// A value below 10 after scaling, such as 0.008 giving 8, also slides in the title
			// warning.
			if(distance*1000 < 10)
			{
				ShowTitleTipAnim();
			}
		}
		else
		{
			Target.GetComponent<UILabel>().text = "?";
		}
	}
	
	private void ShowTitleTipAnim()
	{
		// The static title hides while TitleAnim slides to local y 706 over 0.7 seconds; when it
		// finishes, iTween calls AnimFinish on this object with TitleAnim as the argument.
		Ttile.SetActive(false);
		Hashtable args = new Hashtable();
		args.Add("position",new Vector3(0,706,0));
		args.Add("islocal",true);
		args.Add("time",0.7f);
		args.Add("oncomplete","AnimFinish");
		args.Add("oncompletetarget",this.gameObject);
		args.Add("oncompleteparams",TitleAnim);
		args.Add("EaseType",iTween.EaseType.linear);
		iTween.MoveTo(TitleAnim,args);
	}
	
	private void AnimFinish(GameObject tar)
	{
		StartCoroutine(TitleAnimCallBack());
	}
	
	
	System.Collections.IEnumerator TitleAnimCallBack()
	{
		// After a 3-second hold, TitleAnim slides back to y 819 and the static title is shown
		// again.
		yield return new WaitForSeconds(3.0f);
		Hashtable args = new Hashtable();
		args.Add("position",new Vector3(0,819,0));
		args.Add("islocal",true);
		args.Add("time",0.7f);
		args.Add("EaseType",iTween.EaseType.linear);
		iTween.MoveTo(TitleAnim,args);
		Ttile.SetActive(true);
	}
	
	private void OnUserStatus(CMD_GR_UserStatus status)
	{
		 if(status.cbUserStatus == Global.US_NULL 
			|| status.cbUserStatus == Global.US_FREE)
		 {  
		
			 // Only in round 1, according to BaoFangManager.m_CurRound, does a free or empty
			 // status reset a seat, and only when that icon is currently lit.
			 if(BaoFangManager.m_CurRound == 1)
			 {
				 if(status.dwUserID == RightUserID)
				 {
				     if(UserGPSIcon[3].GetComponent<UISprite>().spriteName.Equals("icon_gps_light"))
					 {
						 UserFreeAnim(UserGPSIcon[3],3);
					 }
				 }
				 if(status.dwUserID == DuiUserID)
				 {
				     if(UserGPSIcon[2].GetComponent<UISprite>().spriteName.Equals("icon_gps_light"))
					 {
						 UserFreeAnim(UserGPSIcon[2],2);
					 }
				 }
				 if(status.dwUserID == LeftUserID)
				 {
				     if(UserGPSIcon[1].GetComponent<UISprite>().spriteName.Equals("icon_gps_light"))
					 {
						 UserFreeAnim(UserGPSIcon[1],1);
					 }
				 }
			 } 
		 }
	}
	
	private void UserFreeAnim(GameObject target , int PlayerNumber)
	{
		string keys = string.Empty;
		// Greying the sprite also makes GetUserDistance return 0 for this seat until a new
		// location event lights it again.
		target.GetComponent<UISprite>().spriteName = "icon_gps_gray";
		switch(PlayerNumber)
		{
			case 1:
			{
				 keys = "ShowLeftAnim";
				 // The cleared labels are the three pairs that include this seat; for the left
				 // seat those are 2, 3 and 5.
				 UserDistance[2].GetComponent<UILabel>().text = "?"; 
				 UserDistance[3].GetComponent<UILabel>().text = "?";
				 UserDistance[5].GetComponent<UILabel>().text = "?";
				break;
			}
			case 2:
			{
				 keys = "ShowDuiAnim";
				 UserDistance[1].GetComponent<UILabel>().text = "?"; 
				 UserDistance[2].GetComponent<UILabel>().text = "?";
				 UserDistance[4].GetComponent<UILabel>().text = "?";
				break;
			}
			case 3:
			{
				 keys = "ShowRightAnim";
				 UserDistance[0].GetComponent<UILabel>().text = "?"; 
				 UserDistance[1].GetComponent<UILabel>().text = "?";
				 UserDistance[5].GetComponent<UILabel>().text = "?";
				break;
			}
			default:
			break;
		}
		
		if(IsInvoking(keys))
		{
	    	 CancelInvoke(keys);
		}
		InvokeRepeating(keys, 0.8f, 0.6f);
	}
}
