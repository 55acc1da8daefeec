/*
 * Sets up the program at startup: it installs exception monitoring, chooses and loads the UI
 * language, and then checks for other running instances of this program. On the first run the
 * language is picked from the thread culture and saved, together with an init flag, so later runs
 * only read the saved choice. The instance check hands its outcome to a callback, and the main
 * window opens only when that outcome is false.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.Language;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Monitoring is installed before the try block, so it is already active while the
        /// configuration and language steps below run.
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            Selnetix.Comm.ExceptionHelper.Single.Monitor(Application.Current,null);
            try
            {
                // The culture is only consulted while the init flag is false; after that a
                // language the user saved is kept, even if the system culture changes.
                if (InitConfig.Single.IsInit == false)
                {
                    var isChineseSimple = IsChineseSimple();
                    if (!isChineseSimple)
                    {
                        LanguageConfig.Single.CurrentLanguage = LanguageType.EN_US;
                    }
                    else
                    {
                        LanguageConfig.Single.CurrentLanguage = LanguageType.ZH_CN;
                    }
                    // The language is saved before the init flag is set, so a failure between the
                    // two saves leaves the flag false and the detection runs again on the next
                    // start.
                    LanguageConfig.Single.SaveConfig();


                    InitConfig.Single.IsInit = true;
                    InitConfig.Single.SaveConfig();
                }
                var language = LanguageConfig.Single.CurrentLanguage;
                // Any saved value other than EN_US loads the Chinese resources.
                if (language == LanguageType.EN_US)
                {
                    LanguageManager.InitLanguage(LanguageType.EN_US);
                }
                else
                {
                    LanguageManager.InitLanguage(LanguageType.ZH_CN);
                }

            }
            catch (Exception)
            { }

            // Exceptions in the language steps are swallowed, so the instance check still runs
            // after them.
            CheckServiceRuning(e, (result) =>
            {
                if (!result)
                {
                    Log.ClearLog(DateTime.Now);
                    MainWindow main = new MainWindow();
                    main.ShowDialog(null);
                }
            });

        }

        /// <summary>
        /// The test is a plain substring match on the culture name, so "zh-CN" and also "zh-TW"
        /// return true, while "en-US" returns false.
        /// </summary>
        public bool IsChineseSimple()
        {
            var cultureNmae = Thread.CurrentThread.CurrentCulture.Name;
            return cultureNmae.Contains("zh");
        }

        /// <summary>
        /// Decides whether this instance should go on, and passes false to resultAction to continue
        /// or true to stop. When a prompt is shown, the result arrives later from the dialog
        /// callback and the method returns early.
        /// </summary>
        private void CheckServiceRuning(StartupEventArgs e, Action<bool> resultAction)
        {
            Process current;
            int isFactoryKey;
            bool result = true;
            // A first argument that is missing or not numeric leaves isFactoryKey at 0; for
            // example "1" gives 1 and "abc" gives 0.
            isFactoryKey = 0;
            current = Process.GetCurrentProcess();
            if ((e.Args != null) && (e.Args.Length > 0))
            {
                int.TryParse(e.Args[0], out isFactoryKey);
            }

            // The list includes this process too, so more than one entry means another copy with
            // the same process name is running.
            var processes = Process.GetProcessesByName(current.ProcessName);
            if (processes.Length > 1 && isFactoryKey == 0)
            {
                string message = LanguageManager.GetString(CommKey.Comm_Key1431);
                MessageBoxButtons messageBoxButton = MessageBoxButtons.YesNO;
                Action<DialogResultEx> action = (diaLogResult) =>
                {
                    // Answering No kills every other copy and continues, so this instance takes
                    // over.
                    if (diaLogResult == DialogResultEx.NO)
                    {
                        foreach (Process item in processes)
                        {
                            if (item.Id != current.Id)
                            {
                                item.Kill();
                            }
                        }
                        resultAction.Invoke(false);
                    }
                    else
                    {
                        // Any other answer shuts the application down and reports true, so the
                        // main window is not opened.
                        Application.Current.Shutdown();
                        resultAction.Invoke(true);
                    }
                };
                MessageBoxEx.ShowDialog(message, messageBoxButton, action);
                return;
            }
            else
            {
                // With a nonzero key, or with no other copy running, startup blocks here until
                // each other copy has exited, then continues.
                result = false;
                foreach (Process process in processes)
                {
                    if (process.Id != current.Id)
                    {
                        if (!process.HasExited)
                        {
                            process.WaitForExit();
                        }
                    }
                }
            }

            resultAction.Invoke(result);
        }
    }
}
