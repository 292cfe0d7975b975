namespace BraroNia.Net.NetData
{
    /// <summary>
    /// Little-endian reads and writes of a pack's body; reads go in the order of the writes.
    /// A string is its UTF-8 byte count as a ushort, then those bytes.
    /// </summary>
    public interface IByteBuff
    {
        void WriteInt32(int value);
        void WriteUInt16(ushort value);
        void WriteInt64(long value);
        void WriteString(string value);
        int ReadInt32();
        ushort ReadUInt16();
        long ReadInt64();
        string ReadString();
    }
}
