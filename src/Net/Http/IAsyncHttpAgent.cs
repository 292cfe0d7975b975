/*
 * Declares async HTTP client contracts: a base agent that returns raw response bytes, and an RPC
 * extension whose calls yield INetPack results.
 */
using System;
using System.Threading.Tasks;
using BraroNia.Net.NetData;

namespace BraroNia.Net.Http
{
    public interface IAsyncHttpAgent
    {
        string IP { get; }
        ushort Port { get; }
        Task<byte[]> PostAsync(string urlkey, byte[] data, string extra = "");
        Task<byte[]> GetAsync(string urlkey, string extra = "");
    }
    public interface IAsyncRpcHttpAgent : IAsyncHttpAgent
    {
        Task<INetPack> RpcPostAsync(string urlkey, byte[] data);
        Task<INetPack> RpcGetAsync(string urlkey);
        /// <summary>
        /// rpcId is a ushort, the underlying type of RpcEnum.
        /// </summary>
        Task<INetPack> CallRpc(ushort rpcId, Action<INetPack> writeNetPackAction);
    }
}
