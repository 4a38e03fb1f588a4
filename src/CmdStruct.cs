/// <summary>
/// Pads short receive buffers up to a struct's fixed size; longer buffers are returned unchanged
/// and never trimmed.
/// </summary>
class CmdStruct
{
    public CmdStruct()
    {
    }

    //补齐数据到某个大小
    public static byte[] PolishingStruct(byte[] data, int size)
    {
        if (data.Length < size)
        {
            data = Memory.Polishing(data, size - data.Length).ToArray();
        }
        return data;
    }
}
