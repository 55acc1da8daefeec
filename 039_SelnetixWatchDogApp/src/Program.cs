/*
 * Reads a URL and an interval from the command line and starts an ApplicationWatcher with them;
 * invalid arguments or exceptions are only logged as errors.
 */
using Selnetix.Comm;
using Selnetix.WatchDogLib;
using System;

namespace Selnetix.WatchDogApp
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // With fewer than two arguments, Main returns without logging anything.
                if (args.Length > 1)
                {
                    string url = args[0];
                    // Non-numeric or out-of-range text makes int.Parse throw, and the catch below
                    // logs that.
                    int interval = int.Parse(args[1]);

                    // The interval must exceed 1000, so exactly 1000 is rejected.
                    if (!string.IsNullOrWhiteSpace(url) && interval > 1000)
                    {
                        new ApplicationWatcher(url, "Selnetix.WatchDogApp", interval);
                    }
                    else
                    {
                        Log.WriteLog(string.Format("开始看门狗程序失败 原因：参数配置不符合"), LogLevel.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("开始看门狗程序异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
