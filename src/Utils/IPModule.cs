namespace BraroNia.Utils
{
    using System.Threading.Tasks;

    /// <summary>
    /// 复杂一点的获取 IP  Port 模块，与url 不同，使用时 需要先初始化
    /// </summary>
    public interface IPModule
    {
        /// 取 IP_Port
        /// Returns a host and port pair; ping requests a reachability check before choosing.
        /// <param name="ipdata">IP数据</param>
        /// <param name="orginIP_Port">原本的连接地址</param>
        /// <param name="ping">ping</param>
        /// <param name="extra">额外信息</param>
        /// <returns>包含了 IP 和 PORT </returns>
        Task<(string ip, ushort port)> GetIP_Port(string ipdata, string orginIP_Port = "", bool ping = false, string extra = "");


        /// 取IP数据
        /// <param name="extra">额外信息</param>
        Task<string> GetIPData(string extra = "");

        /// 刷新
        void Reflesh();
    }
}
