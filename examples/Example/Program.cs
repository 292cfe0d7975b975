// A caller's part: finds the login server through the gateway given as "ip:port", asks it the
// time, and keeps the time in step with TimeFixer.
namespace BraroNia.Example
{
    using System;
    using System.Threading.Tasks;
    using BraroNia.Base;
    using BraroNia.Common;
    using BraroNia.Utils;

    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var login = await IPManager.GetIP_Port<CommonSvrIPModule>(extra: "login " + args[0], exp: ex => Console.WriteLine("lookup failed: " + ex.Message));
            Console.WriteLine($"login server: {login.ip}:{login.port}");

            BaseApi.LoginSvr = login;
            var time = await Singleton<BaseApi>.Instance.GetNetTimeByLoginSvr(ex => Console.WriteLine("time failed: " + ex.Message), 2);
            Console.WriteLine($"server time: {time.success} {time.datetimeNow.ToString(TimeUtil.EnCultureInfo)}");

            TimeFixer.Instance.Start();
            await Task.Delay(3000);
        }
    }
}
