namespace BraroNia.Base
{
    using System;
    using System.Threading.Tasks;
    using BraroNia.Common;
    using BraroNia.Net;
    using BraroNia.Net.Http;

    /// <summary>
    /// 调用服务器的基础接口
    /// </summary>
    public class BaseApi
    {
        /// <summary>
        /// 登录服地址
        /// </summary>
        public static (string ip, ushort port) LoginSvr = default;

        /// <summary>
        /// Asks the login server for its clock, in up to tryCount tries; each failure goes to exp.
        /// </summary>
        public async Task<(bool success, DateTime datetimeNow)> GetNetTimeByLoginSvr(Action<Exception> exp, int tryCount)
        {
            for (int i = 0; i < tryCount; i++)
            {
                try
                {
                    var client = Singleton<HttpRpcClientFactory>.Instance.Create(LoginSvr.ip, LoginSvr.port);
                    var pack = await client.CallRpc((ushort)RpcEnum.Rpc_timestamp, buf => { }).ConfigureAwait(false);
                    if (pack != null)
                    {
                        // The reply holds the server's clock as Unix milliseconds.
                        return (true, DateTimeOffset.FromUnixTimeMilliseconds(pack.ReadInt64()).LocalDateTime);
                    }
                }
                catch (Exception ex)
                {
                    exp?.Invoke(ex);
                }
            }
            return (false, DateTime.Now);
        }
    }
}
