using UnityEngine;
using gotye;

/// <summary>
/// Only logs login, logout and reconnect results.
/// </summary>
public class ListenerLogin : gotye.LoginListener
{
	/** <summary> 登陆结果回调 </summary>
	  * 
	  * <param name="code">结果码，GotyeStatus.GotyeStatusOK表示登陆成功，其他为失败，错误码描述参阅GotyeStatusCode的注释</param>
	  *  当code为GotyeStatus.GotyeStatusKickedOff时表示用户收到了服务器的踢掉消息，此时登陆状态也变成未登陆了。
	  * <param name="user"> 当用户自己成功登陆的时候携带的用户自己的信息，此时User.ID的非0的 </param>
	  * <returns> 无 </returns>
	  */

	public void onLogin(GotyeStatusCode code, GotyeUser user)
	{
		Debug.Log("gotye msg 用户登录：" + user.Name + " code = " + code);
	}

	/** <summary> Logout结果回调 </summary>
	  * 
	  * <returns> 无 </returns>
	  */

	public void onLogout(GotyeStatusCode code)
	{
		Debug.Log("gotye msg 用户登出：code = " + code);
	}

	public void onReconnecting(GotyeStatusCode code, GotyeUser currentUser)
	{
		// currentUser is dereferenced, so a null user here would throw.
		Debug.Log("gotye msg 用户重新连接：code = " + code + " id = " + currentUser.Name);
	}
}
