/*
 * Polls a PublicCmdInfo table on a timer and runs each pending command found there. StartCheckTime
 * creates or reuses the timer. On each tick the timer is stopped. Rows with Status 0 are loaded
 * oldest first and gathered by ID into CmdRequestDic. They are then run one after another. Each
 * record is written back as Processed with its result code. When the batch finishes, or a query
 * fails, or nothing is found, the dictionary is cleared where filled and StartCheckTime arms the
 * timer again, so ticks never overlap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selnetix.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Comm;
using Selnetix.Config;
using Selnetix.DataBase;

namespace Selnetix.YKT.Handler
{
    public class PublicCmdInfoHelper
    {
        private static PublicCmdInfoHelper m_Single;

        /// <summary>
        /// Lazy singleton. The dictionary is created along with the instance, so CmdRequestDic is
        /// non-null when reached through Single.
        /// </summary>
        public static PublicCmdInfoHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new PublicCmdInfoHelper();
                    m_Single.CmdRequestDic = new Dictionary<int, CmdInfo>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Holds the current batch keyed by command ID. It is filled in one tick and cleared when
        /// that batch completes.
        /// </summary>
        public Dictionary<int, CmdInfo> CmdRequestDic { get; set; }

        private System.Timers.Timer m_CheckTimer;

        /// <summary>
        /// 启动命令表定时器
        /// </summary>
        public void StartCheckTime()
        {
            Log.WriteLog("准备启动查询中间表定时器", LogLevel.Info);
            // The Elapsed handler is attached only when the timer is first created, so calling
            // this again after a tick does not add duplicate handlers.
            if (m_CheckTimer == null)
            {
                m_CheckTimer = new System.Timers.Timer();
                m_CheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
            }

            // The interval has a floor of 10 seconds. For example, a TableDelaySecond of 3 gives
            // 10000 ms, while 30 gives 30000 ms.
            if (SystemSettingConfig.Single.TableDelaySecond < 10)
            {
                m_CheckTimer.Interval = 10000;
            }
            else
            {
                m_CheckTimer.Interval = SystemSettingConfig.Single.TableDelaySecond * 1000;
            }

            m_CheckTimer.Start();
        }

        /// <summary>
        /// 执行中间表公开命令事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Log.WriteLog("正在查询中间表", LogLevel.Info);
                
                // The timer is stopped before the asynchronous query. Otherwise it would fire
                // again while the previous batch is still running; it is restarted only from the
                // completion paths below.
                StopCheckTimer();

                var sql = string.Format("SELECT * FROM PublicCmdInfo WHERE Status={0} ORDER BY CreateDateTime ASC", 0);
                DBHandler.Single.DBService.ExcuteSqlQuery(sql, delegate(DataTable table, Exception seleceExc)
                {
                    if (seleceExc == null)
                    {
                        if (table != null && table.Rows.Count > 0)
                        {
                            Log.WriteLog("已查询中间表未处理记录：" + table.Rows.Count, LogLevel.Info);

                            foreach (DataRow dr in table.Rows)
                            {
                                var cmd = CmdInfo.Create(dr);
                                //如果已有该命令则不重复处理
                                if (!CmdRequestDic.ContainsKey(cmd.ID))
                                {
                                    CmdRequestDic.Add(cmd.ID, cmd);
                                }
                            }

                            if (CmdRequestDic.Count > 0)
                            {
                                Log.WriteLog("开始执行相关命令", LogLevel.Info);
                                // The values are copied to a list first, so the iteration runs
                                // over a snapshot rather than over the dictionary itself.
                                var cmdList = CmdRequestDic.Values.ToList();
                                // The item delegate receives nextAction and must call it on every
                                // branch to move to the next command. The second delegate runs
                                // after the list is done.
                                CommFunction.AsynForeachList(cmdList, delegate(CmdInfo cmd, Action nextAction)
                                {
                                    BaseCmdInfo cmdInfoObj = null;
                                    switch (cmd.Key)
                                    {
                                        case PublicCmdKey.AddAuthorize:
                                            cmdInfoObj = new AddAuthorize(cmd);
                                            break;
                                        case PublicCmdKey.RemoveAuthorize:
                                            cmdInfoObj = new RemoveAuthorize(cmd);
                                            break;
                                        // An unknown key leaves cmdInfoObj null. Its record is
                                        // never updated, so it keeps Status 0 and is selected
                                        // again on later polls.
                                        default:
                                            Log.WriteLog(string.Format("转换命令信息为命令对象失败 类型：{0} 原因：未找到该类型", cmd.Key), LogLevel.Error);
                                            break;
                                    }

                                    if (cmdInfoObj != null)
                                    {
                                        // Analyze is handed the record's Value before ExcuteCmd,
                                        // so the command object is prepared from that field first.
                                        cmdInfoObj.Analyze(cmdInfoObj.Info.Value);
                                        cmdInfoObj.ExcuteCmd(delegate(YKTResultCode resultCode)
                                        {
                                            // Status and ResultCode are set on the shared CmdInfo
                                            // before Update persists them.
                                            cmdInfoObj.Info.Status = CmdStatus.Processed;
                                            cmdInfoObj.Info.ResultCode = resultCode;
                                            cmdInfoObj.Info.Update(delegate(bool isOK, string errorStr)
                                            {
                                                if (!isOK)
                                                {
                                                    Log.WriteLog(string.Format("更新公开命令记录失败 原因：{0}", errorStr), LogLevel.Error);
                                                }

                                                // nextAction is called even when Update fails. A
                                                // failed write is only logged and does not halt the
                                                // batch.
                                                nextAction();
                                            });
                                        });
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                },
                                delegate
                                {
                                    // Clearing here means the next poll rebuilds the batch from
                                    // the table. The ID check above only prevents duplicates
                                    // within one batch.
                                    CmdRequestDic.Clear();

                                    StartCheckTime();
                                });
                            }
                            else
                            {
                                StartCheckTime();
                            }
                        }
                        else
                        {
                            StartCheckTime();
                        }
                    }
                    else
                    {
                        StartCheckTime();
                    }
                }, false);
            }
            catch (Exception exc)
            {
                // Only exceptions raised synchronously in this handler reach this catch. The timer
                // is restarted so polling continues.
                Log.WriteLog(string.Format("执行公开命令定时器异常 原因：{0}", exc.Message), LogLevel.Error);
                StartCheckTime();
            }
        }

        /// <summary>
        /// This is called only from the Elapsed handler, so m_CheckTimer has already been created
        /// by StartCheckTime.
        /// </summary>
        private void StopCheckTimer()
        {
            m_CheckTimer.Stop();
        }
    }
}
