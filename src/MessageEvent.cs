using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A listener of the message hub: Execute is called with each message whose name it registered.
/// </summary>
public interface DFICommand
{
    void Execute(Message message);
}

/// <summary>
/// One message of the hub. It also carries NotiConst's names, which the code reads as Message.X.
/// </summary>
public class Message : NotiConst
{
    public string Name;
    public object Body;

    public Message(string name, object body)
    {
        Name = name;
        Body = body;
    }

    public override string ToString()
    {
        return Name;
    }
}

/// <summary>
/// The message hub, added by AppManager. SendMessage calls the listeners of a name at once, on the
/// caller's (main) thread, over a copy of the list, so a listener may register or leave while a
/// message is being dispatched; one that left before its turn is skipped.
/// </summary>
public class MessageEvent : MonoBehaviour
{
    public static MessageEvent Instance;

    private Dictionary<string, List<DFICommand>> m_Listeners = new Dictionary<string, List<DFICommand>>();

    void Awake()
    {
        Instance = this;
    }

    public void RegMultiCmd(DFICommand command, string[] names)
    {
        foreach (string name in names)
        {
            List<DFICommand> list;
            if (!m_Listeners.TryGetValue(name, out list))
            {
                list = new List<DFICommand>();
                m_Listeners.Add(name, list);
            }
            if (!list.Contains(command))
            {
                list.Add(command);
            }
        }
    }

    public void RemoveMultiCmd(DFICommand command, string[] names)
    {
        foreach (string name in names)
        {
            List<DFICommand> list;
            if (m_Listeners.TryGetValue(name, out list))
            {
                list.Remove(command);
            }
        }
    }

    public void SendMessage(string name, object body)
    {
        List<DFICommand> list;
        if (!m_Listeners.TryGetValue(name, out list))
        {
            return;
        }
        Message message = new Message(name, body);
        foreach (DFICommand command in list.ToArray())
        {
            command.Execute(message);
        }
    }
}
