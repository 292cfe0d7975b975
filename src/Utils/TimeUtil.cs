namespace BraroNia.Utils
{
    using System.Globalization;

    public static class TimeUtil
    {
        /// <summary>
        /// en-US, so logged times read the same on every machine.
        /// </summary>
        public static readonly CultureInfo EnCultureInfo = new CultureInfo("en-US");
    }
}
