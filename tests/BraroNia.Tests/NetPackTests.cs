/*
 * Checks NetPack through NetPackFactory. A filled pack turned into bytes and parsed back gives the
 * same header fields and body values, read in write order. Reading past the end, or parsing fewer
 * bytes than the 8-byte header, throws. Clear restores an empty pack. The factory's Inject
 * switches the created type to a NetPack subclass, but a type that is not a pack leaves it
 * unchanged.
 */
namespace BraroNia.Tests
{
    using System;
    using BraroNia.Common;
    using BraroNia.Net.NetData;
    using Xunit;

    public class NetPackTests
    {
        [Fact]
        public void PackRoundTripsThroughItsBytesAndClears()
        {
            var pack = Singleton<NetPackFactory>.Instance.Create();
            pack.Version = 2;
            pack.OpCode = 300;
            pack.NetPackType = 5;
            pack.ReqIdx = 70000;
            pack.WriteInt32(-7);
            pack.WriteString("网关 gate");
            pack.WriteUInt16(65535);
            pack.WriteInt64(long.MinValue);
            Assert.Equal(pack.HeaderSize + pack.BodySize, pack.PackSize);
            // 300 is 0x012C, giving 44, 1, and 70000 is 0x00011170, giving 112, 17, 1, 0, both
            // little-endian.
            Assert.Equal(new byte[] { 2, 44, 1, 5, 112, 17, 1, 0 }, pack.Header);

            var read = Singleton<NetPackFactory>.Instance.Create(pack.Pack);
            Assert.Equal((2, 300, 5, 70000u), (read.Version, read.OpCode, read.NetPackType, read.ReqIdx));
            Assert.Equal(pack.Body, read.Body);
            Assert.Equal(-7, read.ReadInt32());
            Assert.Equal("网关 gate", read.ReadString());
            Assert.Equal(65535, read.ReadUInt16());
            Assert.Equal(long.MinValue, read.ReadInt64());
            // The four reads above use up the whole body (4 + 2 + 11 + 2 + 8 bytes), so one more
            // read throws.
            Assert.Throws<IndexOutOfRangeException>(() => read.ReadInt32());

            read.Clear();
            Assert.Equal(new NetPack().Pack, read.Pack);
        }

        [Fact]
        public void ShortPackThrows()
        {
            Assert.Throws<IndexOutOfRangeException>(() => new NetPack(new byte[7]));
        }

        private class OtherPack : NetPack
        {
        }

        [Fact]
        public void InjectSwapsOnlyToAnINetPackType()
        {
            var factory = Singleton<NetPackFactory>.Instance;
            try
            {
                // The factory is a process-wide singleton, so the finally block puts NetPack back;
                // otherwise OtherPack would leak into later tests.
                factory.Inject(typeof(string));
                Assert.IsType<NetPack>(factory.Create());
                factory.Inject(typeof(OtherPack));
                Assert.IsType<OtherPack>(factory.Create());
            }
            finally
            {
                factory.Inject(typeof(NetPack));
            }
        }
    }
}
