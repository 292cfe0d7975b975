/*
 * Checks that "ip:port" parses into its pair, while a missing port, an IPv6-style address, a port
 * above 65535, an empty string and null all give the default tuple, and that localhost resolves to
 * an IPv4 address.
 */
namespace BraroNia.Tests
{
    using BraroNia.Utils;
    using Xunit;

    public class IPUtilTests
    {
        [Fact]
        public void ParsesIpPortAndRefusesTheRest()
        {
            Assert.Equal(("127.0.0.1", (ushort)80), IPUtil.ParseToIP_Port("127.0.0.1:80"));
            foreach (var bad in new[] { "127.0.0.1", "::1:80", "127.0.0.1:65536", "", null })
            {
                Assert.Equal(default, IPUtil.ParseToIP_Port(bad));
            }
        }

        [Fact]
        public void ResolvesLocalhostToIPv4()
        {
            Assert.Equal("127.0.0.1", IPUtil.GetHostAddresses("localhost"));
        }
    }
}
