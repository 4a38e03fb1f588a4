using System;
using System.Collections.Generic;

/// <summary>
/// Byte-buffer helpers for the packet code.
/// </summary>
class Memory
{
    public static void CopyMemory(byte[] source, int sourceIndex, byte[] destination, int destinationIndex, int length)
    {
        Array.Copy(source, sourceIndex, destination, destinationIndex, length);
    }

    /// <summary>
    /// The data followed by count zero bytes.
    /// </summary>
    public static List<byte> Polishing(byte[] data, int count)
    {
        List<byte> result = new List<byte>(data);
        result.AddRange(new byte[count]);
        return result;
    }
}
