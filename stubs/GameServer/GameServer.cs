// Stand-in for the game's gateway and login server: it answers the library's HTTP RPC packs on
// 127.0.0.1 with Rpc_get_meta (a named server's address) and Rpc_timestamp (its clock).
namespace BraroNia.Stubs
{
    using System;
    using System.IO;
    using System.Net;
    using System.Threading.Tasks;
    using BraroNia.Net;
    using BraroNia.Net.NetData;
    using BraroNia.Utils;

    public class GameServer
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// "NAME=IP:PORT" each; a name's server id is its place here, from 1.
        /// </summary>
        private readonly string[] servers;

        public GameServer(ushort port, string[] servers)
        {
            this.servers = servers;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            Console.WriteLine($"{request.HttpMethod} {request.Url}");
            INetPack reply = null;
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/rpc")
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                reply = Reply(new NetPack(body.ToArray()));
            }
            else if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/timestamp")
            {
                reply = Reply(new NetPack { OpCode = (ushort)RpcEnum.Rpc_timestamp });
            }
            if (reply == null)
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                context.Response.OutputStream.Write(reply.Pack);
            }
            context.Response.Close();
        }

        /// <summary>
        /// The reply keeps the request's OpCode and ReqIdx; null for an opcode it does not serve.
        /// </summary>
        private INetPack Reply(INetPack request)
        {
            var reply = new NetPack { OpCode = request.OpCode, ReqIdx = request.ReqIdx };
            switch ((RpcEnum)request.OpCode)
            {
                case RpcEnum.Rpc_get_meta:
                    var name = request.ReadString();
                    int id = Array.FindIndex(servers, s => s.Split('=')[0] == name) + 1;
                    var address = id > 0 ? IPUtil.ParseToIP_Port(servers[id - 1].Substring(name.Length + 1)) : default;
                    reply.WriteInt32(id);
                    reply.WriteString(address.ip ?? string.Empty);
                    reply.WriteUInt16(address.port);
                    return reply;
                case RpcEnum.Rpc_timestamp:
                    reply.WriteInt64(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                    return reply;
                default:
                    return null;
            }
        }
    }
}
