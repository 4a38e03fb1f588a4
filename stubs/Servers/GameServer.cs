// Stands in for the game's game server (rooms and play). For now it accepts and keeps connections
// and echoes the client's connection probe; rooms, seats and rounds are added here later.
namespace Servers
{
    public class GameServer : TcpServer
    {
        public const int MDM_GR_LOGON = 201;
        public const int SUB_GR_DETECT_SOCKET = 200;

        public GameServer(ServerState state) : base(state) { }

        protected override void Handle(Connection c, int main, int sub, byte[] data)
        {
            if (main == MDM_GR_LOGON && sub == SUB_GR_DETECT_SOCKET)
                c.Send(MDM_GR_LOGON, SUB_GR_DETECT_SOCKET);
        }
    }
}
