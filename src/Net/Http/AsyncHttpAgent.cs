/*
 * Sends HTTP requests to one fixed host and port and turns the reply bodies into net packs.
 * GetAsync and PostAsync build the URL and go through SendAsync, which gives null when the status
 * is not a success. RpcGetAsync and RpcPostAsync pass those bytes through ToNetPack. CallRpc
 * builds a numbered request pack, lets the caller fill its body, and posts the whole pack to the
 * rpc path. Each agent builds its own HttpClient from the static AsyncHttpAgentConfig values read
 * at construction, so later changes to that config reach only agents created afterwards.
 */
namespace BraroNia.Net.Http
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using BraroNia.Common;
    using BraroNia.Net.NetData;

    /// <summary>
    /// Http客户端：请求 http://IP:Port/urlkey，配置取自 AsyncHttpAgentConfig
    /// </summary>
    public class AsyncHttpAgent : IAsyncRpcHttpAgent
    {
        private readonly HttpClient client;
        /// <summary>
        /// Per-agent request counter starting at 0, so the first CallRpc on an agent numbers its
        /// pack 1, the next 2, and so on.
        /// </summary>
        private int reqIdx;

        public AsyncHttpAgent(string ip, ushort port)
        {
            IP = ip;
            Port = port;
            // The proxy is used whenever ProxySetting differs from the default tuple; the stored
            // ip and port then become the proxy address.
            var handler = new HttpClientHandler
            {
                MaxAutomaticRedirections = AsyncHttpAgentConfig._308RedirctiveCount,
                UseProxy = AsyncHttpAgentConfig.ProxySetting != default,
            };
            if (handler.UseProxy)
            {
                handler.Proxy = new WebProxy(AsyncHttpAgentConfig.ProxySetting.ip, AsyncHttpAgentConfig.ProxySetting.port);
            }
            // A request that runs past this timeout ends in a TaskCanceledException rather than in
            // a null result.
            client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(AsyncHttpAgentConfig.TimeOutMilliseconds) };
        }

        public string IP { get; }
        public ushort Port { get; }

        public Task<byte[]> PostAsync(string urlkey, byte[] data, string extra = "")
        {
            return SendAsync(new HttpRequestMessage(HttpMethod.Post, Url(urlkey, extra)) { Content = new ByteArrayContent(data) });
        }

        public Task<byte[]> GetAsync(string urlkey, string extra = "")
        {
            return SendAsync(new HttpRequestMessage(HttpMethod.Get, Url(urlkey, extra)));
        }

        public async Task<INetPack> RpcPostAsync(string urlkey, byte[] data)
        {
            return ToNetPack(await PostAsync(urlkey, data).ConfigureAwait(false));
        }

        public async Task<INetPack> RpcGetAsync(string urlkey)
        {
            return ToNetPack(await GetAsync(urlkey).ConfigureAwait(false));
        }

        public Task<INetPack> CallRpc(ushort rpcId, Action<INetPack> writeNetPackAction)
        {
            var pack = Singleton<NetPackFactory>.Instance.Create();
            pack.OpCode = rpcId;
            // Interlocked.Increment returns the new value and stays correct when several calls run
            // at once; past int.MaxValue it wraps to a negative int, which the cast turns into a
            // large uint.
            pack.ReqIdx = (uint)Interlocked.Increment(ref reqIdx);
            // The callback writes the request body after the header fields are set; the header is
            // only turned into bytes when Pack is read on the next line.
            writeNetPackAction(pack);
            return RpcPostAsync("rpc", pack.Pack);
        }

        private string Url(string urlkey, string extra)
        {
            return $"http://{IP}:{Port}/{urlkey}" + (string.IsNullOrEmpty(extra) ? string.Empty : "?" + extra);
        }

        /// <summary>
        /// The response body, or null when the status is not a success.
        /// </summary>
        private async Task<byte[]> SendAsync(HttpRequestMessage request)
        {
            // The response is disposed once its body has been read. A failed connection throws out
            // of this call instead of returning null.
            using (var response = await client.SendAsync(request).ConfigureAwait(false))
            {
                return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false) : null;
            }
        }

        private static INetPack ToNetPack(byte[] bytes)
        {
            // A null body (non-success status) and an empty body both become null, so RPC callers
            // see a single "no reply" value.
            return bytes == null || bytes.Length == 0 ? null : Singleton<NetPackFactory>.Instance.Create(bytes);
        }
    }
}
