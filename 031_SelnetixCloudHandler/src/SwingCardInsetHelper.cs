/*
 * Buffers swing card records per service ID and writes them to the SwingCard table in batches. Add
 * appends under InsertLock, and a timer started by the lazily created singleton fires every 5
 * seconds. Each tick takes and clears everything buffered under that same lock and joins one
 * INSERT per record with semicolons. The batch is handed to LKNotificationManager and then run as
 * a single non-query. Failures are only logged, and a cleared batch is not put back.
 */
using Selnetix.DataStructure;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Selnetix.Comm;

namespace Selnetix.Cloud.Handler
{
    public class SwingCardInsetHelper
    {

        private static SwingCardInsetHelper m_Single;
        /// <summary>
        /// Guards InsertDic together with its inner lists; the ConcurrentDictionary alone does not
        /// make List.Add or the take-and-clear step atomic.
        /// </summary>
        private object InsertLock = new object();
        private Timer m_insertTimer;

        public static SwingCardInsetHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    // InsertDic is assigned and the timer started right after construction, so Add
                    // can be called on the returned instance at once.
                    m_Single = new SwingCardInsetHelper();
                    m_Single.InsertDic = new ConcurrentDictionary<int, List<SwingCardInfo>>();
                    m_Single.StartInsertTimer();
                }
                return m_Single;
            }
        }

        public ConcurrentDictionary<int, List<SwingCardInfo>> InsertDic
        {
            get;
            set;
        }

        public void Add(SwingCardInfo cardInfo)
        {
            lock (InsertLock)
            {
                List<SwingCardInfo> list;
                // Under the lock, lookup and add form one step, so two records for a new service
                // ID cannot each create a list and lose one record.
                if (InsertDic.TryGetValue(cardInfo.ServiceID, out list))
                {
                    list.Add(cardInfo);
                }
                else
                {
                    InsertDic.TryAdd(cardInfo.ServiceID, new List<SwingCardInfo>() { cardInfo });
                }
            }
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles single quotes for values placed inside '...' literals, so it's becomes
            // it''s; null stays null, and string.Format writes it as an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        private string CreateSql(SwingCardInfo cardInfo)
        {
            string sql = string.Empty;
            // Placeholders 0 to 20 follow the 21 columns in order: text values are quoted and
            // escaped, numeric and enum values are written bare, and the timestamp keeps
            // milliseconds. A CardNo of "0" is stored as empty, and the assignment also writes
            // that empty value back onto cardInfo, which is later passed to the notifier.
            sql = string.Format(@"INSERT INTO [SwingCard]
           ([Name]
           ,[PersonnelID]
           ,[PhoneNumber]
           ,[CredentialsNum]
           ,[Sex]
           ,[NativePlace]
           ,[Nation]
           ,[CardNo]
           ,[CardType]
           ,[State]
           ,[MonitorType]
           ,[AccessSign]
           ,[DevLocation]
           ,[PerLocation]
           ,[DeviceID]
           ,[DeviceTypeID]
           ,[DoorID]
           ,[DoorTypeID]
           ,[SDID]
           ,[CreateDateTime]
           ,[ServiceID])
     VALUES
           ('{0}'
           ,{1}
           ,'{2}'
           ,'{3}'
           ,{4}
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,{8}
           ,{9}
           ,{10}
           ,{11}
           ,'{12}'
           ,'{13}'
           ,{14}
           ,{15}
           ,{16}
           ,{17}
           ,{18}
           ,'{19}'
           ,{20})"
                , EscapeSqlText(cardInfo.Name), cardInfo.PersonnelID, EscapeSqlText(cardInfo.PhoneNumber), EscapeSqlText(cardInfo.CredentialsNum), (int)cardInfo.Sex
                , EscapeSqlText(cardInfo.NativePlace), EscapeSqlText(cardInfo.Nation)
                , EscapeSqlText(cardInfo.CardNo = cardInfo.CardNo == "0" ? string.Empty : cardInfo.CardNo)
                , cardInfo.CardType, cardInfo.State
                , (int)cardInfo.MonitorType, cardInfo.AccessSign, EscapeSqlText(cardInfo.DevLocation), EscapeSqlText(cardInfo.PerLocation)
                , cardInfo.DeviceGuid.ID, (int)cardInfo.DeviceGuid.TypeID, cardInfo.DoorGuid.ID, (int)cardInfo.DoorGuid.TypeID
                , cardInfo.SDID, cardInfo.CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), cardInfo.ServiceID);
            return sql;
        }

        private void StartInsertTimer()
        {
            m_insertTimer = new Timer();
            // The interval is in milliseconds and the timer repeats by default, which gives a
            // flush every 5 seconds.
            m_insertTimer.Interval = 5000;
            m_insertTimer.Elapsed += new ElapsedEventHandler(m_InsertTimer_Elapsed);
            m_insertTimer.Start();
        }

        void m_InsertTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // This check runs outside the lock; a record added just after it waits for the
                // next tick.
                if (InsertDic.Count == 0)
                {
                    return;
                }
                List<SwingCardInfo> insertSwingCardList;
                lock (InsertLock)
                {
                    // Taking the snapshot and clearing happen in one lock hold, so no record added
                    // in between is dropped.
                    insertSwingCardList = InsertDic.SelectMany(c => c.Value).ToList();
                    InsertDic.Clear();
                }
                // The SQL text is built outside the lock, so Add calls are not held up by string
                // building.
                StringBuilder sb = new StringBuilder();
                insertSwingCardList.ForEach(c =>
                    {
                        sb.Append(string.Format("{0};", CreateSql(c)));
                    });
                string sql = sb.ToString();
                // Add calls block while the notification and the database call are being invoked.
                lock (InsertLock)
                {
                    LKNotificationManager.SingleInstance.NotifyActualTimeState(insertSwingCardList);

                    Cloud.DBManager.DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (count, exception) =>
                    {
                        if (exception != null)
                        {
                            Log.WriteLog(string.Format("插入数据失败 原因：{0}", exception.Message), LogLevel.Warn);
                        }
                    },false);
                }
            }
            catch(Exception x)
            {
                Log.WriteLog(string.Format("插入失败, 原因: {0}", x.Message), LogLevel.Warn);
            }
        }
    }
}
