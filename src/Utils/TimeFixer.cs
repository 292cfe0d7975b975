/*
 * Keeps a reference point that pairs the server time, fetched from the login server, with the
 * local clock at the moment it arrived. Start performs one fetch and then runs two timers. One
 * ticks every second, counts elapsed seconds and measures local clock progress since the
 * reference; the other periodically fetches the server time again. A successful fetch replaces the
 * reference pair and resets the second counter, while a failed one leaves both as they were.
 */
namespace BraroNia.Utils
{
    using System;
    using System.Threading.Tasks;
    using BraroNia.Base;
    using BraroNia.Common;
    using BraroNia.Log;
    using Timer = System.Timers.Timer;
    public class TimeFixer : Singleton<TimeFixer>, ILifeCycle
    {
        public DateTime Time => DateTime.Now;

        private static bool CanAdjustTime = false;
        //DateTime netDateNow, DateTime localDateNowTime
        private (DateTime netDateNow, DateTime localDateNowTime) Net2LocalTime;

        private Timer RunLocalTimer;
        private Timer FixLocalTimer;

        private static uint RunLocalIntervalSecond = 1;
        private static uint FixLocalTimeIntervalSecond = 1800;

        /// <summary>
        /// 经过的时间单位秒
        /// </summary>
        private ulong PassSeconds = 0;

        /// <summary>
        /// The timers are created only after the first fetch completes, whether or not it
        /// succeeded.
        /// </summary>
        public async void Start()
        {
            await this.GetNetTime();

            // Intervals are in milliseconds: 1 * 1000 = 1000 ms for this tick, and 1800 * 1000 =
            // 1,800,000 ms (thirty minutes) for the refetch timer below.
            RunLocalTimer = new Timer(RunLocalIntervalSecond * 1000);
            RunLocalTimer.Elapsed += RunLocalTime;
            RunLocalTimer.Enabled = true;

            FixLocalTimer = new Timer(FixLocalTimeIntervalSecond * 1000);
            FixLocalTimer.Elapsed += FixLocalTime;
            FixLocalTimer.Enabled = true;
        }

        public void Update()
        {
        }

        public void Destroy()
        {
            RunLocalTimer?.Dispose();
            FixLocalTimer?.Dispose();
        }

        private async void RunLocalTime(object source, System.Timers.ElapsedEventArgs e)
        {
            // Adds the interval on every tick, approximating the seconds elapsed since the last
            // successful sync.
            PassSeconds += RunLocalIntervalSecond;
            // This runs only after at least one successful sync has set the reference pair.
            if (Net2LocalTime.netDateNow != default|| Net2LocalTime.localDateNowTime != default)
            {
                var passTime = DateTime.Now - Net2LocalTime.localDateNowTime;
                if (passTime.TotalSeconds < 0 || (PassSeconds - passTime.TotalSeconds > 60))
                {
                }
                else
                {

                }
            }
        }
        private async void FixLocalTime(object source, System.Timers.ElapsedEventArgs e)
        {
            await GetNetTime();
        }

        /// <summary>
        /// 获取网络时间失败时记录日志
        /// </summary>
        private Action<Exception> exp = (Exception expception) =>
        {
            Singleton<LogHelper>.Instance.Log($"Reflesh NetTime fail: {expception}");
        };

        /// <summary>
        /// 从登录服获取服务器时间，并记录对应的本地时间
        /// </summary>
        private async Task<(bool success, DateTime datetimeNow)> GetNetTime()
        {
            var getTimeResult = await Singleton<BaseApi>.Instance.GetNetTimeByLoginSvr(exp,2);
            Singleton<LogHelper>.Instance.Log($"Reflesh NetTime result {getTimeResult.success}  {getTimeResult.datetimeNow.ToString(TimeUtil.EnCultureInfo)} ");

            if (getTimeResult.success)
            {
                Net2LocalTime = (getTimeResult.datetimeNow, DateTime.Now);
                // Resetting the counter here keeps PassSeconds measured from the same moment as
                // the stored local time.
                PassSeconds = 0;
                return getTimeResult;
            }
            // On failure, Net2LocalTime and PassSeconds stay unchanged, and the current local time
            // is returned in place of server time.
            return (false, DateTime.Now);
        }
    }
}
