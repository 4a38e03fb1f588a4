using System.Collections.Generic;
using UnityEngine; 
using gotye;

/// <summary>
/// Room callbacks are only logged. The list, member and realtime callbacks are not used.
/// </summary>
public class ListenerRoom : gotye.RoomListener {
	/** <summary> 进入房间结果回调 </summary>
	  * 
	  * <param name="code">结果码，GotyeStatus.GotyeStatusOK表示成功，其他为失败，错误码描述参阅GotyeStatusCode的注释</param>
	  * <returns> 无 </returns>
	  */

	public void onEnterRoom(GotyeStatusCode code, GotyeRoom room)
	{
		// Entering the room is not retried on failure; the code is only logged.
		Debug.Log("gotye msg 进入房间 code = " + code + " roomID = " +room.ID);
	}

	/** <summary> 离开房间结果回调 </summary>
	  * 
	  * <param name="code">结果码，GotyeStatus.GotyeStatusOK表示成功，其他为失败，错误码描述参阅GotyeStatusCode的注释</param>
	  * <returns> 无 </returns>
	  */
	public void onLeaveRoom(GotyeStatusCode code, GotyeRoom room)
	{
		// The room id is logged with the result so logs show which room was left.
		Debug.Log("gotye msg 离开房间 code = " + code + " roomID = " +room.ID);
	}

	/** <summary> 从服务器获取房间列表回调 </summary>
	  * 
	  * <param name="code">结果码，GotyeStatus.GotyeStatusOK表示成功，其他为失败，错误码描述参阅GotyeStatusCode的注释</param>
	  * <param name="pageIndex">页码（从1 开始）</param>
	  * <param name="curPageRoomList">当前页的房间列表</param>
	  * <param name="allRoomList">已经下载到的所有房间</param>
	  * <returns> 无 </returns>
	  */
	public void onGetRoomList(GotyeStatusCode code, int pageIndex, List<GotyeRoom> curPageRoomList, List<GotyeRoom> allRoomList)
	{

	}

	/** <summary> 从服务器获取房间里的人的列表回调 </summary>
	  * 
	  * <param name="code">结果码，GotyeStatus.GotyeStatusOK表示成功，其他为失败，错误码描述参阅GotyeStatusCode的注释</param>
	  * <param name="pageIndex">当页码在0的时候是即时状态，否则从1开始</param>
	  * <param name="currentPageMembers">当前页的成员列表</param>
	  * <param name="totalMembers">当前页面为0时，返回所有的人列表，否则为null</param>
	  * <returns> 无 </returns>
	  */
	public void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int pageIndex,  List<GotyeUser> currentPageMembers, List<GotyeUser> totalMembers)
	{

	}

	/** <summary> 获取本地之前下载到的房间列表回调 </summary>
	  * 
	  * <param name="curPageRoomList">房间列表</param>
	  * <returns> 无 </returns>
	  */
	public void onGetLocalRoomList(List<GotyeRoom> curPageRoomList)
	{

	}

	/** <summary> 获取房间详情回调 </summary>
	  * 
	  * <param name="code">结果码，GotyeStatus.GotyeStatusOK表示成功，其他为失败，错误码描述参阅GotyeStatusCode的注释</param>
	  * <param name="room">房间实例</param>
	  * <returns> 无 </returns>
	  */
	public void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room)
	{

	}

	/** <summary> 获取指定用户是否在指定Realtime房间中的状态的回调 也是进入Realtime房间后，当Realtime房间中的人数发生变化时会执行的回调 </summary>
	  * 
	  * <param name="room">所在房间</param>
	  * <param name="In">用户是否存在</param>
	  * <returns> 无 </returns>
	  */

	public void onGetRoomStatus(GotyeRoom room, bool In)
	{

	}

	/** <summary> 获取当前房间是否支持Realtime的实时消息收发功能 </summary>
	  * 
	  * <param name="room">所在房间</param>
	  * <param name="support">是否支持</param>
	  * <returns> 无 </returns>
	  */

	public void onGetRoomRealtimeStatus(GotyeRoom room, bool support)
	{
	
	}
}
