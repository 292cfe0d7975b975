/*
 * A singleton factory that builds INetPack instances by reflection from one injectable concrete
 * type, which the protected constructor sets to NetPack. Create passes its arguments to
 * Activator.CreateInstance, so they must match a constructor of the injected type. Inject refuses
 * types that are not assignable to INetPack: it logs an error and keeps the previously set type.
 */
namespace BraroNia.Net.NetData
{
    using System;
    using BraroNia.Common;
    using BraroNia.Log;

    /// <summary>
    /// 网络包的工厂方法
    /// 放在框架层是为了给 udp协议 tcp协议 websocket协议使用
    /// </summary>
    public class NetPackFactory : Singleton<NetPackFactory>, Inject<Type>, IFactory<INetPack>
    {
        private Type netPack;

        protected NetPackFactory()
        {
            this.Inject(typeof(NetPack));
        }

        public virtual INetPack Create(params object[] data)
        {
            return (INetPack)Activator.CreateInstance(netPack, data);
        }

        public void Inject(Type data)
        {
            if (typeof(INetPack).IsAssignableFrom(data))
            {
                netPack = data;
            }
            else
            {
                Singleton<LogHelper>.Instance.LogError("NetPackFactory get no concrete INetPack");
            }
        }
    }
}
