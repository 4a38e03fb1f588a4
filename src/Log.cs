/// <summary>
/// Debug output of the framework, to the engine's log.
/// </summary>
class Log
{
    public static void Debug(object message)
    {
        UnityEngine.Debug.Log(message);
    }
}
