/*
 * Holds one network message as an 8-byte header followed by a growable body, and turns it to and
 * from bytes. Header fields are plain properties, and Header rebuilds their bytes on each read.
 * Writes append little-endian values to the end of the body. Reads take bytes from a separate
 * cursor that starts at the body's first byte. The parsing constructor reuses that cursor to pull
 * the header fields off the front, then strips the header and rewinds the cursor, so body reads
 * begin right after it.
 */
namespace BraroNia.Net.NetData
{
    using System;
    using System.Buffers.Binary;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 默认的网络包：8 字节包头（Version, OpCode, NetPackType, ReqIdx）加包体
    /// </summary>
    public class NetPack : INetPack
    {
        /// <summary>
        /// Writes append here; reads copy bytes out and advance readPos without removing anything,
        /// so Body and Pack still hold what was read.
        /// </summary>
        private readonly List<byte> body = new List<byte>();
        /// <summary>
        /// Index in body of the next byte to read; only Read moves it, and Clear and the parsing
        /// constructor set it back to 0.
        /// </summary>
        private int readPos;

        public NetPack()
        {
        }

        /// <summary>
        /// Takes the header fields from the first 8 bytes; the rest is the body, read from its start.
        /// </summary>
        public NetPack(byte[] pack)
        {
            // The whole array goes into body first so that the header can be read with the same
            // bounds-checked Read; an array shorter than 8 bytes throws there.
            body.AddRange(pack);
            Version = Read(1)[0];
            OpCode = ReadUInt16();
            NetPackType = Read(1)[0];
            ReqIdx = BinaryPrimitives.ReadUInt32LittleEndian(Read(4));
            // With the header removed, body index 0 is the first body byte, so the cursor, which
            // now stands at 8, has to be reset.
            body.RemoveRange(0, HeaderSize);
            readPos = 0;
        }

        public byte Version { get; set; }
        public ushort OpCode { get; set; }
        public byte NetPackType { get; set; }
        public uint ReqIdx { get; set; }
        /// <summary>
        /// Built fresh on each read, so changes to header fields after writing the body still show
        /// up in the bytes.
        /// </summary>
        public byte[] Pack => Header.Concat(body).ToArray();
        public uint PackSize => HeaderSize + BodySize;
        public ushort HeaderSize => 8;
        public byte[] Body => body.ToArray();
        public uint BodySize => (uint)body.Count;

        public byte[] Header
        {
            get
            {
                var header = new byte[HeaderSize];
                header[0] = Version;
                // For example, OpCode 300 (0x012C) is written as 44, 1, and ReqIdx 70000
                // (0x00011170) as 112, 17, 1, 0.
                BinaryPrimitives.WriteUInt16LittleEndian(header.AsSpan(1), OpCode);
                header[3] = NetPackType;
                BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(4), ReqIdx);
                return header;
            }
        }

        /// <summary>
        /// Afterwards the pack gives the same bytes as a new NetPack(): eight zero header bytes and
        /// no body.
        /// </summary>
        public void Clear()
        {
            Version = 0;
            OpCode = 0;
            NetPackType = 0;
            ReqIdx = 0;
            body.Clear();
            readPos = 0;
        }

        public void WriteInt32(int value)
        {
            var bytes = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(bytes, value);
            body.AddRange(bytes);
        }

        public void WriteUInt16(ushort value)
        {
            var bytes = new byte[2];
            BinaryPrimitives.WriteUInt16LittleEndian(bytes, value);
            body.AddRange(bytes);
        }

        public void WriteInt64(long value)
        {
            var bytes = new byte[8];
            BinaryPrimitives.WriteInt64LittleEndian(bytes, value);
            body.AddRange(bytes);
        }

        public void WriteString(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            // The prefix counts UTF-8 bytes, not characters: "网关 gate" is 11 bytes, two 3-byte
            // characters plus five ASCII ones.
            WriteUInt16((ushort)bytes.Length);
            body.AddRange(bytes);
        }

        public int ReadInt32() => BinaryPrimitives.ReadInt32LittleEndian(Read(4));

        public ushort ReadUInt16() => BinaryPrimitives.ReadUInt16LittleEndian(Read(2));

        public long ReadInt64() => BinaryPrimitives.ReadInt64LittleEndian(Read(8));

        /// <summary>
        /// Reads the 2-byte length first, then exactly that many bytes, mirroring WriteString.
        /// </summary>
        public string ReadString() => Encoding.UTF8.GetString(Read(ReadUInt16()));

        /// <summary>
        /// The next count bytes of the body; reading past its end throws.
        /// </summary>
        private byte[] Read(int count)
        {
            // The check runs before the cursor moves, so a failed read leaves readPos where it
            // was. For example, with a 22-byte body fully read, readPos is 22 and a ReadInt32 asks
            // for 26.
            if (readPos + count > body.Count)
            {
                throw new IndexOutOfRangeException($"NetPack read of {count} bytes at {readPos} passes the end, {body.Count}");
            }
            var bytes = body.GetRange(readPos, count).ToArray();
            readPos += count;
            return bytes;
        }
    }
}
