namespace BraroNia.Net.Http
{
    using BraroNia.Common;

    /// <summary>
    /// Http RPC 客户端的工厂方法：Create(ip, port) 给出连到该服务器的客户端
    /// </summary>
    public class HttpRpcClientFactory : Singleton<HttpRpcClientFactory>, IFactory<IAsyncRpcHttpAgent>
    {
        protected HttpRpcClientFactory()
        {
        }

        public virtual IAsyncRpcHttpAgent Create(params object[] data)
        {
            // data is (string ip, ushort port).
            return new AsyncHttpAgent((string)data[0], (ushort)data[1]);
        }
    }
}
