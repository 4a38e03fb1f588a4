using System;
using System.Collections;
using System.Net;
using System.Text;
using UnityEngine;

class Utility
{
    private static readonly Encoding GB2312;

    static Utility()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        GB2312 = Encoding.GetEncoding((int)GameEncoding.GB_2312);
    }

    /// <summary>
    /// GB2312 text up to the first zero byte.
    /// </summary>
    public static string GetPlatfromEncodingString(byte[] data)
    {
        if (data == null)
            return string.Empty;
        int length = Array.IndexOf(data, (byte)0);
        return GB2312.GetString(data, 0, length < 0 ? data.Length : length);
    }

    public static byte[] UTF8ToGBKBytes(string text)
    {
        return GB2312.GetBytes(text ?? string.Empty);
    }

    /// <summary>
    /// A coroutine that calls callback (if any) after the given seconds.
    /// </summary>
    public static IEnumerator Wait(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Dotted IPv4 text of an address whose first part is in the lowest byte.
    /// </summary>
    public static string Int2IP(int ip)
    {
        return new IPAddress((uint)ip).ToString();
    }

    /// <summary>
    /// The game servers of every station run on the login server's host.
    /// </summary>
    public static string GetGameServerHost(ushort stationID)
    {
        return Define.LOGIN_SERVER_HOST;
    }
}
