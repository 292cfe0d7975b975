[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BraroNia.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using BraroNia.Base;
    using BraroNia.Common;
    using BraroNia.Net;
    using BraroNia.Net.Http;
    using BraroNia.Net.NetData;
    using BraroNia.Stubs;
    using BraroNia.Utils;
    using Xunit;

    /// <summary>
    /// The jobs that talk to the game's servers, through the stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class ServerJobTests : IDisposable
    {
        private readonly ushort port = FreePort();
        private readonly string address;
        private readonly GameServer server;
        private readonly List<Exception> errors = new List<Exception>();

        public ServerJobTests()
        {
            address = "127.0.0.1:" + port;
            server = new GameServer(port, new[] { "login=" + address });
            server.Start();
            // Cleared so that lookups cached by an earlier test cannot answer this one.
            IPManager.cache.Clear();
        }

        public void Dispose()
        {
            server.Stop();
        }

        private static ushort FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var free = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return free;
        }

        [Fact]
        public async Task LooksUpAServerThroughTheGatewayAndItsCache()
        {
            string extra = "login " + address;
            Assert.Equal(default, await IPManager.GetIP_Port<CommonSvrIPModule>(extra: "shop " + address));
            Assert.Equal(("127.0.0.1", port), await IPManager.GetIP_Port<CommonSvrIPModule>(extra: extra));

            server.Stop();
            Assert.Equal(("127.0.0.1", port), await IPManager.GetIP_Port<CommonSvrIPModule>(foceNet: false, extra: extra, exp: errors.Add));
            Assert.Equal(default, await IPManager.GetIP_Port<CommonSvrIPModule>(address, foceNet: false, extra: extra));
            Assert.Empty(errors);
        }

        [Fact]
        public async Task LookupFailuresGoToExpAndGiveDefault()
        {
            // Nothing listens on a freshly probed port, so the connection fails and exp receives
            // an HttpRequestException.
            Assert.Equal(default, await IPManager.GetIP_Port<CommonSvrIPModule>(extra: "login 127.0.0.1:" + FreePort(), exp: errors.Add));
            Assert.Equal(default, await IPManager.GetIP_Port<CommonSvrIPModule>(extra: "login", exp: errors.Add));
            // errors holds the exceptions in call order, one from each failed lookup above.
            Assert.IsType<HttpRequestException>(errors[0]);
            Assert.IsType<IndexOutOfRangeException>(errors[1]);
        }

        [Fact]
        public async Task HttpAgentGetsPostsAndCallsRpc()
        {
            var agent = Singleton<HttpRpcClientFactory>.Instance.Create("127.0.0.1", port);
            var pack = Singleton<NetPackFactory>.Instance.Create(await agent.GetAsync("timestamp", "from=test"));
            Assert.Equal((ushort)RpcEnum.Rpc_timestamp, pack.OpCode);
            Assert.Equal((ushort)RpcEnum.Rpc_timestamp, (await agent.RpcGetAsync("timestamp")).OpCode);
            Assert.Null(await agent.GetAsync("nothing"));
            Assert.Null(await agent.RpcPostAsync("nothing", new byte[0]));

            var first = await agent.CallRpc((ushort)RpcEnum.Rpc_get_meta, buf => buf.WriteString("login"));
            var second = await agent.CallRpc((ushort)RpcEnum.Rpc_timestamp, buf => { });
            Assert.Equal((1u, 1, 2u), (first.ReqIdx, first.ReadInt32(), second.ReqIdx));
            Assert.Null(await agent.CallRpc((ushort)RpcEnum.Rpc_log, buf => { }));
        }

        [Fact]
        public async Task HttpAgentHonoursTimeoutAndProxy()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // Set before Create, because the agent reads the proxy setting only while it is being
            // constructed.
            AsyncHttpAgentConfig.ProxySetting = ("127.0.0.1", port);
            try
            {
                // Through the proxy, the unresolvable host is never looked up: the stand-in refuses it.
                Assert.Null(await Singleton<HttpRpcClientFactory>.Instance.Create("gateway.invalid", (ushort)80).GetAsync("timestamp"));
                AsyncHttpAgentConfig.ProxySetting = default;
                // The silent listener accepts TCP connections but never answers, so after 300 ms
                // the request is cancelled and GetAsync throws.
                AsyncHttpAgentConfig.TimeOutMilliseconds = 300;
                var agent = Singleton<HttpRpcClientFactory>.Instance.Create("127.0.0.1", (ushort)((IPEndPoint)silent.LocalEndpoint).Port);
                await Assert.ThrowsAsync<TaskCanceledException>(() => agent.GetAsync("timestamp"));
            }
            finally
            {
                // Puts the static config back, so agents created by other tests get the usual
                // timeout and no proxy.
                AsyncHttpAgentConfig.TimeOutMilliseconds = 10000;
                AsyncHttpAgentConfig.ProxySetting = default;
                silent.Stop();
            }
        }

        [Fact]
        public async Task FetchesServerTimeAndRetriesOnFailure()
        {
            BaseApi.LoginSvr = ("127.0.0.1", port);
            var result = await Singleton<BaseApi>.Instance.GetNetTimeByLoginSvr(errors.Add, 2);
            Assert.True(result.success);
            // The server's Unix-millisecond clock, converted to local time, should fall within 5
            // seconds of this machine's clock, since both run here.
            Assert.InRange((result.datetimeNow - DateTime.Now).Duration().TotalSeconds, 0, 5);

            BaseApi.LoginSvr = ("127.0.0.1", FreePort());
            // Every one of the 3 tries fails to connect, and each failure reaches exp. The earlier
            // successful call added nothing, so errors ends with exactly 3 entries.
            Assert.False((await Singleton<BaseApi>.Instance.GetNetTimeByLoginSvr(errors.Add, 3)).success);
            Assert.Equal(3, errors.Count);
        }

        [Fact]
        public async Task TimeFixerSyncsWithTheLoginServer()
        {
            BaseApi.LoginSvr = ("127.0.0.1", port);
            var log = new StringWriter();
            // Writes from TimeFixer, on any thread, go through this synchronized wrapper; locking
            // the same wrapper in synced keeps a read of log from running during one of those
            // writes.
            var writer = TextWriter.Synchronized(log);
            Func<bool> synced = () =>
            {
                lock (writer)
                {
                    return log.ToString().Contains("Reflesh NetTime result True");
                }
            };
            var console = Console.Out;
            Console.SetOut(writer);
            try
            {
                TimeFixer.Instance.Start();
                // Polls up to 100 times at 100 ms, giving TimeFixer about 10 seconds to log a
                // successful sync.
                for (int i = 0; i < 100 && !synced(); i++)
                {
                    await Task.Delay(100);
                }
            }
            finally
            {
                // In finally, so that a failed or slow sync still stops TimeFixer and restores the
                // console before the assertion runs.
                TimeFixer.Instance.Destroy();
                Console.SetOut(console);
            }
            Assert.True(synced());
        }
    }
}
