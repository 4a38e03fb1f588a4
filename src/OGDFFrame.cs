using System;

/// <summary>
/// Main and sub command ids of a received packet.
/// </summary>
public class CmdCommand
{
    public UInt16 wMainCmdID;
    public UInt16 wSubCmdID;

    public CmdCommand(UInt16 main, UInt16 sub)
    {
        wMainCmdID = main;
        wSubCmdID = sub;
    }
}

/// <summary>
/// Receives every packet of both connections (CmdDispatch).
/// </summary>
public interface DFDispatch
{
    void Dispatch(CmdCommand cmdCommand, byte[] data);
}

/// <summary>
/// Pumps SocketManage from AppManager's frame calls: Update raises the connect events and hands
/// each received packet to the dispatcher on the main thread (if one throws, the rest wait for
/// the next frame); FixedUpdate writes the queued sends; OnDestroy closes both connections.
/// </summary>
public class OGDFFrame
{
    private DFDispatch m_Dispatch;

    public OGDFFrame(DFDispatch dispatch)
    {
        m_Dispatch = dispatch;
    }

    public void Update()
    {
        SocketManage socket = SocketManage.Instance;
        SocketManage.Received received;
        while (socket != null && socket.Receive(out received))
        {
            if (received.Event != null)
            {
                MessageEvent.Instance.SendMessage(received.Event, received.Code);
            }
            else
            {
                m_Dispatch.Dispatch(new CmdCommand(received.Main, received.Sub), received.Data);
            }
        }
    }

    public void FixedUpdate()
    {
        if (SocketManage.Instance != null)
        {
            SocketManage.Instance.Flush();
        }
    }

    public void OnDestroy()
    {
        if (SocketManage.Instance != null)
        {
            SocketManage.Instance.CloseSoket(SocketCode.LoginSever);
            SocketManage.Instance.CloseSoket(SocketCode.GameServer);
        }
    }
}
