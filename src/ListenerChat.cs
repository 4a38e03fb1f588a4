/*
 * Handles gotye chat callbacks for room voice chat. On the outgoing side, when a recording stops
 * successfully, GotyeManager.IfSend decides whether the clip is sent and played locally or only
 * dropped with a tip. On the incoming side, audio from senders that RoomManager reports as on the
 * same table is downloaded, and a successful download shows the speaker indicator and plays the
 * clip. Text and other message types are only logged. The remaining callbacks satisfy the listener
 * interface and do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using gotye;

public class ListenerChat:ChatListener {
	/// <summary> 发送消息完成回调 </summary>
	/// <param name="code">结果码</param>
	/// <param name="message">消息对象</param>
	public void onSendMessage(GotyeStatusCode code, GotyeMessage message) {
        if(code == GotyeStatusCode.GotyeStatusCodeOK)
		{
			GotyeManager.Instance.ShowTip("gotye 发送成功");
		}
		
	}

	/// <summary> 接收消息回调 </summary>
	/// <param name="message">消息对象</param>
	public void onReceiveMessage (GotyeMessage message ){
		if (message.Type == GotyeMessageType.Text)
		{
			Debug.Log("gotye 接收文字信息");
		}
		else if (message.Type == GotyeMessageType.Audio)
		{
			Debug.Log("gotye 接收语音信息");
            // Audio from players not at this table is not downloaded, so it never reaches
            // onDownloadMediaInMessage and is not played.
            if(RoomManager.Instance.IsOnSameTable(message.Sender.Name))
			{
			    GotyeManager.Instance.api.DownloadMediaInMessage(message);
			}
		} 
		else 
		{
			Debug.Log("gotye 接收其他信息");
		}
	}


	/// <summary> 下载消息中二进制文件完成回调 </summary>
	/// <param name="code">结果码</param>
	/// <param name="message">消息对象</param>
	public void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message) {
		// A failed download is neither shown nor played; otherwise the speaker indicator is shown
		// first, then the clip is played.
		if(code != GotyeStatusCode.GotyeStatusCodeOK)
		{
			return;
		}
		// The sender's Name serves as the user id passed to the UI event.
		string userid = message.Sender.Name;
		Debug.Log("gotye 语音玩家 message.Sender.Name = "  + message.Sender.Name);
		GotyeManager.Instance.UserVoice(userid);
		GotyeManager.Instance.api.PlayMessage(message);
	}

	/// <summary> 举报消息回调 </summary>
	/// <param name="code">结果码</param>
	/// <param name="message">被举报的消息对象</param>
	public void onReport(GotyeStatusCode code, GotyeMessage message) {
		
	}

	/// <summary> 开始录制语音回调 </summary>
	/// <param name="code">结果码</param>
	/// <param name="target">聊天对象</param>
	/// <param name="isRealTime">是否支持实时传输模式</param>
	public void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime) {

	}

	/// <summary> 结束录制语音回调 </summary>
	/// <param name="code">结果码</param>
	/// <param name="message">消息对象</param>
	public void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message) {
        if(code != GotyeStatusCode.GotyeStatusCodeOK)
		{
			Debug.Log("gotye 录制失败");
			return;
		}

		// IfSend was set by GotyeManager.StopTalk just before stopping: true when the touch ended
		// on the talk button, false otherwise.
		if(GotyeManager.Instance.IfSend)
		{
		    Debug.Log("gotye 录制完成,正在发送...");
		    GotyeManager.Instance.api.SendMessage(message);
		    // The local player's clip is played here directly, without the download step used for
		    // incoming audio.
		    GotyeManager.Instance.api.PlayMessage(message);
		}
		else 
		{
		    GotyeManager.Instance.ShowTip("gotye 已取消录制");
		}
	}

	/// <summary>
	/// From here on the handlers are empty and only satisfy the ChatListener interface; nothing
	/// from these callbacks is used.
	/// </summary>
	public void onDecodeMessage(GotyeStatusCode code, GotyeMessage message) {

	}

	public void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list) {

	}

	public void onRequestCS(GotyeStatusCode code, GotyeUser user) {

	}

	public void onSetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig) {

	}

	public void onGetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig) {

	}

	public void onGetOfflineMessageList(GotyeStatusCode code, List<GotyeMessage> msgList) {

	}

	public void onGetHistoryMessageList(GotyeStatusCode code, List<GotyeMessage> msgList) {

	}

	public void onStartAPNS(GotyeStatusCode code) {

	}

	public void onStopAPNS(GotyeStatusCode code) {

	}

	public void onUpdateUnreadMessageCount(GotyeStatusCode code) {

	}

	public void onGetLastMessage(GotyeChatTarget target, GotyeMessage message) {

	}

	public void onGetSessionList(List<GotyeChatTarget> list) {

	}

	public void onGetUnreadMessageCount(GotyeChatTarget target, int count) {

	}

	public void onGetTotalUnreadMessageCount(int count) {

	}

	public void onGetTotalUnreadMessageCountOfTypes(List<GotyeChatTargetType> types, int count) {

	}
}
