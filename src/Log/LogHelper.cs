/*
 * Stateless helpers that write one line per message, so Console.SetOut or Console.SetError
 * redirects them.
 */
namespace BraroNia.Log
{
    using System;

    /// <summary>
    /// 日志：普通日志写到控制台，错误写到标准错误
    /// </summary>
    public class LogHelper
    {
        public void Log(string message)
        {
            Console.WriteLine(message);
        }

        public void LogError(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
