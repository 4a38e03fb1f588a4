// Stands in for the Gotye SDK's GotyeAPI: an in-process stand-in of the voice/IM service.
// Calls queue their results; MainLoop delivers them to the listeners with GotyeStatusCodeOK.
// Rooms are shared by every GotyeAPI in the process (one process = one client, tests may make more).
using System;
using System.Collections.Generic;

namespace gotye
{
    /// <summary>
    /// Some calls check login when called (StartTalk, SendMessage) and others when their queued
    /// callback runs (EnterRoom). Since Login only sets the user once MainLoop runs it, a StartTalk
    /// or SendMessage made before then reports GotyeStatusCodeNotLoginYet. Room membership changes
    /// only when MainLoop runs a queued EnterRoom or LeaveRoom. SendMessage copies the room's
    /// member list under the lock and queues onReceiveMessage on every other member, who gets it at
    /// that member's next MainLoop.
    /// </summary>
    public class GotyeAPI
    {
        static GotyeAPI instance;
        static readonly Dictionary<long, List<GotyeAPI>> rooms = new Dictionary<long, List<GotyeAPI>>();

        readonly List<GotyeListener> listeners = new List<GotyeListener>();
        readonly List<Action> pending = new List<Action>();
        GotyeUser user;
        GotyeChatTarget talkTarget;
        bool talkRealtime;

        public static GotyeAPI GetInstance() { return instance ?? (instance = new GotyeAPI()); }

        /// <summary>Forgets the singleton and every room's members (for tests).</summary>
        public static void Reset() { lock (rooms) { instance = null; rooms.Clear(); } }

        public void Init(string appKey, string packageName) { }
        public void AddListener(GotyeListener listener) { if (!listeners.Contains(listener)) listeners.Add(listener); }
        public int IsOnLine() { return user != null ? 1 : 0; }

        public void Login(string name, string password)
        {
            Post(() => { user = new GotyeUser(name); Each<LoginListener>(l => l.onLogin(GotyeStatusCode.GotyeStatusCodeOK, user)); });
        }

        public void Logout()
        {
            Post(() =>
            {
                user = null;
                lock (rooms) foreach (List<GotyeAPI> members in rooms.Values) members.Remove(this);
                Each<LoginListener>(l => l.onLogout(GotyeStatusCode.GotyeStatusCodeOK));
            });
        }

        public void EnterRoom(GotyeRoom room)
        {
            Post(() =>
            {
                GotyeStatusCode code = Code();
                if (code == GotyeStatusCode.GotyeStatusCodeOK)
                    lock (rooms)
                    {
                        if (!rooms.ContainsKey(room.ID)) rooms[room.ID] = new List<GotyeAPI>();
                        if (!rooms[room.ID].Contains(this)) rooms[room.ID].Add(this);
                    }
                Each<RoomListener>(l => l.onEnterRoom(code, room));
            });
        }

        public void LeaveRoom(GotyeRoom room)
        {
            Post(() =>
            {
                lock (rooms) if (rooms.ContainsKey(room.ID)) rooms[room.ID].Remove(this);
                Each<RoomListener>(l => l.onLeaveRoom(GotyeStatusCode.GotyeStatusCodeOK, room));
            });
        }

        public void StartTalk(GotyeChatTarget target, GotyeWhineMode mode, bool realtime, int maxDurationMs)
        {
            GotyeStatusCode code = Code();
            if (code == GotyeStatusCode.GotyeStatusCodeOK) { talkTarget = target; talkRealtime = realtime; }
            Post(() => Each<ChatListener>(l => l.onStartTalk(code, target, realtime)));
        }

        /// <summary>Ends the recording: onStopTalk brings a new (empty) audio message to the talk target.</summary>
        public void StopTalk()
        {
            if (talkTarget == null) return;
            GotyeMessage message = new GotyeMessage { Type = GotyeMessageType.Audio, Sender = user, Receiver = talkTarget };
            bool realtime = talkRealtime;
            talkTarget = null;
            Post(() => Each<ChatListener>(l => l.onStopTalk(GotyeStatusCode.GotyeStatusCodeOK, realtime, message)));
        }

        /// <summary>Sends to a room: every other member receives it (the service does not echo to the sender).</summary>
        public void SendMessage(GotyeMessage message)
        {
            GotyeStatusCode code = Code();
            Post(() => Each<ChatListener>(l => l.onSendMessage(code, message)));
            if (code != GotyeStatusCode.GotyeStatusCodeOK || !(message.Receiver is GotyeRoom)) return;
            List<GotyeAPI> members;
            lock (rooms) members = rooms.ContainsKey(message.Receiver.ID) ? new List<GotyeAPI>(rooms[message.Receiver.ID]) : new List<GotyeAPI>();
            foreach (GotyeAPI member in members)
                if (member != this) member.Post(() => member.Each<ChatListener>(l => l.onReceiveMessage(message)));
        }

        public void DownloadMediaInMessage(GotyeMessage message)
        {
            Post(() => Each<ChatListener>(l => l.onDownloadMediaInMessage(GotyeStatusCode.GotyeStatusCodeOK, message)));
        }

        public void PlayMessage(GotyeMessage message)
        {
            Console.WriteLine("[gotye] playing " + message.Type + " message from " + (message.Sender != null ? message.Sender.Name : "?"));
        }

        public void ClearCache() { }

        /// <summary>Delivers the queued callbacks (the game calls it every 0.05 s on the main thread).</summary>
        public void MainLoop()
        {
            Action[] batch;
            lock (pending) { batch = pending.ToArray(); pending.Clear(); }
            foreach (Action a in batch) a();
        }

        GotyeStatusCode Code() { return user != null ? GotyeStatusCode.GotyeStatusCodeOK : GotyeStatusCode.GotyeStatusCodeNotLoginYet; }
        void Post(Action a) { lock (pending) pending.Add(a); }
        void Each<T>(Action<T> call) { foreach (GotyeListener l in listeners.ToArray()) if (l is T) call((T)l); }
    }
}
