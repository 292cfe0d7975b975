/*
 * Static, process-wide HTTP client settings: a timeout in milliseconds, _308RedirctiveCount, and a
 * proxy host and port pair.
 */
namespace BraroNia.Net.Http
{
    /// <summary>
    /// Http客户端配置
    /// </summary>
    public class AsyncHttpAgentConfig
    {
        public static int TimeOutMilliseconds = 10000;// 10000

        public static byte _308RedirctiveCount = 20;
        // 代理
        public static (string ip, ushort port) ProxySetting = default;
    }
}
