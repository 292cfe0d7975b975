/*
 * Resolves a server address by asking a gateway over HTTP RPC, then turns the returned "ip:port"
 * text into a host and port pair. GetIPData makes the network call and returns the raw text.
 * GetIP_Port only parses that text, and Reflesh just logs, so the module keeps no state between
 * calls.
 */
namespace BraroNia.Utils
{
    using System;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using BraroNia.Common;
    using BraroNia.Log;
    using BraroNia.Net;
    using BraroNia.Net.Http;

    public class CommonSvrIPModule : IPModule
    {
        /// <summary>
        /// 获取 ip 或者端口
        /// </summary>
        /// <param name="extra">get  shortUserID gateway ip</param>
        public async Task<string> GetIPData(string extra = "")
        {
            Singleton<LogHelper>.Instance.Log("CommonSvrIPModule GetIPData extra:" + extra);
            string[] datas = extra.Split(' ');
            var gateway = IPUtil.ParseToIP_Port(datas[1]);
            var client = Singleton<HttpRpcClientFactory>.Instance.Create(gateway.ip, gateway.port);
            var pack = await client.CallRpc(
                (ushort)RpcEnum.Rpc_get_meta,
                buf =>
                {
                    buf.WriteString(datas[0]);
                }
                );
            if (pack != null)
            {
                // The fields are read in the order the reply carries them: an Int32 id, then a
                // string, then a UInt16 port.
                int svrId = pack.ReadInt32();
                string ip = pack.ReadString();
                ushort port = pack.ReadUInt16();
                Singleton<LogHelper>.Instance.Log(string.Format("CommonSvrIPModule GetIPData pack data {0},{1},{2}", svrId, ip, port));
                string ipData = string.Format("{0}:{1}", ip, port);
                // An empty ip with port 0 formats as ":0". It is logged as a failure but still
                // returned, and GetIP_Port then treats it as no address.
                if (ipData == ":0")
                {
                    Singleton<LogHelper>.Instance.LogError($"cannot get {datas[0]} svr from {gateway}");
                }
                return ipData;
            }
            Singleton<LogHelper>.Instance.LogError($"cannot get {datas[0]} svr from {gateway}");
            return string.Empty;
        }

        /// <summary>
        /// 解析 ip 数据为 IP 和端口
        /// </summary>
        /// <param name="ipdata"></param>
        /// <param name="orginIP_Port">原本赋值的想要更新的</param>
        /// <param name="ping"></param>
        /// <param name="extra"></param>
        /// <returns></returns>
        public Task<(string ip, ushort port)> GetIP_Port(string ipdata, string orginIP_Port = "", bool ping = false, string extra = "")
        {
            Singleton<LogHelper>.Instance.Log("CommonSvrIPModule GetIP_Port " + ipdata+ "|||" + orginIP_Port);
            // Returns the default pair (null, 0) when the data equals the caller's current address
            // or is ":0", so callers can tell that no new address was found.
            if (orginIP_Port != ipdata && ipdata != ":0")
            {
                return Task.Run(() => IPUtil.ParseToIP_Port(ipdata));
            }
            else
            {
                return Task.Run(() => default((string ip, ushort port)));
            }
        }

        public void Reflesh()
        {
            Singleton<LogHelper>.Instance.Log("CommonSvrIPModule Reflesh");
        }

    }
}
