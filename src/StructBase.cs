using System;
using System.Collections.Generic;
using System.Text;

namespace OGDF.NET
{
    /// <summary>
    /// Base of the packet structs: packed little-endian fields read one after another from the
    /// bytes given to Init (reads past the end give zeros), and written one after another by the
    /// Write calls that ToArray collects. Long is 4 bytes; strings are fixed-length GB2312.
    /// </summary>
    public class StructBase
    {
        private static readonly Encoding GB2312;

        private byte[] m_Data = new byte[0];
        private int m_Offset;
        private List<byte> m_Buffer = new List<byte>();

        static StructBase()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            GB2312 = Encoding.GetEncoding(936);
        }

        public static int Size
        {
            get { return 0; }
        }

        public virtual void Init(byte[] data)
        {
            m_Data = data ?? new byte[0];
            m_Offset = 0;
        }

        /// <summary>
        /// Returns the bytes written since the last call, in call order, and empties the buffer.
        /// </summary>
        public virtual byte[] ToArray()
        {
            byte[] result = m_Buffer.ToArray();
            m_Buffer.Clear();
            return result;
        }

        #region Read

        public byte[] ReadBytes(int count)
        {
            byte[] result = new byte[count];
            int available = Math.Min(count, m_Data.Length - m_Offset);
            if (available > 0)
                Array.Copy(m_Data, m_Offset, result, 0, available);
            m_Offset += count;
            return result;
        }

        public byte ReadByte() { return ReadBytes(1)[0]; }
        public bool ReadBoolean() { return ReadByte() != 0; }
        public ushort ReadWord() { return BitConverter.ToUInt16(ReadBytes(2), 0); }
        public uint ReadDWord() { return BitConverter.ToUInt32(ReadBytes(4), 0); }
        public int ReadINT() { return BitConverter.ToInt32(ReadBytes(4), 0); }
        public int ReadLong() { return ReadINT(); }
        public long ReadINT64() { return BitConverter.ToInt64(ReadBytes(8), 0); }
        public long ReadLongLong() { return ReadINT64(); }
        public float ReadFloat() { return BitConverter.ToSingle(ReadBytes(4), 0); }
        public uint ReadCOLORREF() { return ReadDWord(); }

        /// <summary>
        /// Consumes count bytes and decodes them as GB2312 up to the first zero byte.
        /// </summary>
        public string ReadString(int count)
        {
            byte[] bytes = ReadBytes(count);
            int length = Array.IndexOf(bytes, (byte)0);
            return GB2312.GetString(bytes, 0, length < 0 ? count : length);
        }

        public bool[] ReadBooleans(int count) { return ReadArray(count, ReadBoolean); }
        public ushort[] ReadWords(int count) { return ReadArray(count, ReadWord); }
        public uint[] ReadDwords(int count) { return ReadArray(count, ReadDWord); }
        public int[] ReadINTs(int count) { return ReadArray(count, ReadINT); }
        public long[] ReadLongLongs(int count) { return ReadArray(count, ReadLongLong); }

        private static T[] ReadArray<T>(int count, Func<T> read)
        {
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
                result[i] = read();
            return result;
        }

        #endregion

        #region Write

        /// <summary>
        /// Writes exactly count bytes: data cut to count, or padded with zeros (null writes zeros).
        /// </summary>
        public void WriteBytes(byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
                m_Buffer.Add(data != null && i < data.Length ? data[i] : (byte)0);
        }

        public void WriteByte(byte value) { m_Buffer.Add(value); }
        public void WriteBoolean(bool value) { m_Buffer.Add(value ? (byte)1 : (byte)0); }
        public void WriteWord(ushort value) { m_Buffer.AddRange(BitConverter.GetBytes(value)); }
        public void WriteDWord(uint value) { m_Buffer.AddRange(BitConverter.GetBytes(value)); }
        public void WriteINT(int value) { m_Buffer.AddRange(BitConverter.GetBytes(value)); }
        public void WriteScore(long value) { m_Buffer.AddRange(BitConverter.GetBytes(value)); }
        public void WriteFloat(float value) { m_Buffer.AddRange(BitConverter.GetBytes(value)); }
        public void WriteCOLORREF(uint value) { WriteDWord(value); }

        /// <summary>
        /// Writes exactly count bytes: the GB2312 text cut to count - 1 bytes, then zeros.
        /// </summary>
        public void WriteString(string value, int count)
        {
            byte[] bytes = GB2312.GetBytes(value ?? string.Empty);
            if (bytes.Length >= count)
                Array.Resize(ref bytes, Math.Max(count - 1, 0));
            WriteBytes(bytes, count);
        }

        #endregion
    }
}
