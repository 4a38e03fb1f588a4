// Stands in for the Gotye voice/IM SDK's data types and listener interfaces (namespace gotye):
// only the members and callbacks the game's ListenerLogin/ListenerRoom/ListenerChat use.
namespace gotye
{
    public enum GotyeStatusCode { GotyeStatusCodeOK = 0, GotyeStatusCodeNotLoginYet = 1 }
    public enum GotyeMessageType { Text, Audio }
    public enum GotyeWhineMode { GotyeWhineModeDefault }
    public enum GotyeChatTargetType { }

    public class GotyeChatTarget
    {
        public long ID;
        public string Name;
    }

    public class GotyeUser : GotyeChatTarget
    {
        public GotyeUser(string name) { Name = name; }
    }

    public class GotyeRoom : GotyeChatTarget
    {
        public GotyeRoom(long id) { ID = id; }
    }

    public class GotyeGroup : GotyeChatTarget { }

    public class GotyeGroupMsgConfig { }

    public class GotyeMessage
    {
        public GotyeMessageType Type;
        public GotyeUser Sender;
        public GotyeChatTarget Receiver;
    }

    /// <summary>Common base of the listeners accepted by GotyeAPI.AddListener.</summary>
    public interface GotyeListener { }

    // The listener interfaces declare only the callbacks this stand-in delivers; the game's
    // listeners implement more (the SDK's full set), which is harmless.
    public interface LoginListener : GotyeListener
    {
        void onLogin(GotyeStatusCode code, GotyeUser user);
        void onLogout(GotyeStatusCode code);
    }

    public interface RoomListener : GotyeListener
    {
        void onEnterRoom(GotyeStatusCode code, GotyeRoom room);
        void onLeaveRoom(GotyeStatusCode code, GotyeRoom room);
    }

    public interface ChatListener : GotyeListener
    {
        void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime);
        void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message);
        void onSendMessage(GotyeStatusCode code, GotyeMessage message);
        void onReceiveMessage(GotyeMessage message);
        void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message);
    }
}
