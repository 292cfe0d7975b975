/*
 * Fetches and caches server addresses for each IPModule type. GetIP_Port creates one module
 * instance per type on first use and stores it in a static dictionary together with the last raw
 * address text. It then either reuses that text or refreshes it through the module's Reflesh and
 * GetIPData, and finally has the module parse the text into a host and port. A failure in either
 * step is logged, passed to the exp callback, and produces the default pair.
 */
namespace BraroNia.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BraroNia.Common;
    using BraroNia.Log;
    using Timer = System.Timers.Timer;
    public static class IPManager
    {
        public static Dictionary<Type, (IPModule module, string ipData)> cache = new Dictionary<Type, (IPModule module, string ipData)>();
        public static Random random = new Random();
        public static async Task<(string ip, ushort port)> GetIP_Port<T>(string orginIP_Port = "", bool ping = false, bool foceNet = true, string extra = "", Action<Exception> exp = null) where T : class, IPModule, new()
        {
            (string, ushort) result = default;
            var type = typeof(T);
            T module;
            Singleton<LogHelper>.Instance.Log("-=1, thread: " + Thread.CurrentThread.ManagedThreadId);
            string getedIpdata = string.Empty;
            if (cache.TryGetValue(type, out var moduleInfo))
            {
                module = moduleInfo.module as T;
            }
            else
            {
                module = new T();
                cache[type] = (module, string.Empty);
            }

            // Only a type that is already in the cache can use stored text. On first use
            // moduleInfo is default, so the network path runs even when foceNet is false.
            if (!foceNet && (moduleInfo.module != null || moduleInfo.ipData != null))
            {
                Singleton<LogHelper>.Instance.Log("use cache " + getedIpdata);
                getedIpdata = cache[type].ipData;
            }
            else
            {
                //强制刷新
                module.Reflesh();
                try
                {
                    getedIpdata = await module.GetIPData(extra).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Singleton<LogHelper>.Instance.LogError("----" + ex?.ToString());
                    exp?.Invoke(ex);
                    // On a fetch failure the cache keeps the text it held before (empty on first
                    // use), and the default (null, 0) pair is returned.
                    return result;
                }
                Singleton<LogHelper>.Instance.Log($"-=2, thread: {Thread.CurrentThread.ManagedThreadId} data: {getedIpdata}");
                // The cache stores the raw text rather than the parsed pair, so each call parses
                // it again with the caller's orginIP_Port.
                cache[type] = (module, getedIpdata);
            }

            try
            {
                result = await module.GetIP_Port(getedIpdata, orginIP_Port, ping, extra).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Singleton<LogHelper>.Instance.LogError("---" + ex?.ToString());
                exp?.Invoke(ex);
                return result;
            }

            Singleton<LogHelper>.Instance.Log($"-=3, thread: {Thread.CurrentThread.ManagedThreadId} result: {result}");

            return result;
        }
    }
}
