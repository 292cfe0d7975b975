using System.Threading.Tasks;

namespace BraroNia.Utils
{
    public interface IPModule
    {
        Task<string> GetIPData(string extra = "");
        /// <summary>
        /// Returns a host and port pair; ping requests a reachability check before choosing.
        /// </summary>
        Task<(string, ushort)> GetIP_Port(string ipdata, string orginIP_Port = "", bool ping = false, string extra = "");
        void Reflesh();
    }
}
