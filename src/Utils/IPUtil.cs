/*
 * Address helpers. GetHostAddresses resolves a name through DNS and returns the first IPv4 address
 * as text, or an empty string if there is none. ParseToIP_Port splits "ip:port" text into a host
 * and port pair.
 */
namespace BraroNia.Utils
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using BraroNia.Log;

    public static class IPUtil
    {
        public static string GetHostAddresses(string hostNameOrAddress)
        {
            var ipAddr = Dns.GetHostAddresses(hostNameOrAddress)
                .FirstOrDefault(e => e.AddressFamily == AddressFamily.InterNetwork);

            return ipAddr == null ? string.Empty : ipAddr.ToString();
        }

        /// <summary>
        /// 解析IP数据为 IP和Port
        /// </summary>
        /// <param name="data">127.0.0.1:80->IP:127.0.0.1  Port:80</param>
        /// <returns></returns>
        public static (string ip, ushort port) ParseToIP_Port(string data)
        {
            if (!string.IsNullOrEmpty(data))
            {
                //试着简单解析 ip:port
                var tdatas = data.Split(':');
                if (tdatas.Length == 2)
                {
                    if (ushort.TryParse(tdatas[1], out var porttemp))
                    {
                        return (tdatas[0], porttemp);
                    }
                }
            }
            return default;
        }
    }
}
