/*
 * Answers request 0x1007 with card-swipe records read from the SwingCard table and returns them to
 * the client as SwingCardInfo lists in reply 0x2007. The records are for one device and one record
 * type, optionally limited to a creation-time range. ProcessMessageBag checks the inputs and the
 * SDK setting, builds the SQL text and runs it through DBHandler. On success the query callback
 * starts a task that calls RespondSqlQueryResult; on a database error it replies DBError at once.
 * RespondSqlQueryResult sends one reply for at most 50 rows, and otherwise splits the rows into
 * packs of 50, setting the high bit of the pack index on every pack but the last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.CustomControl;
using System.Data;
using System.Threading.Tasks;
using System.IO;
using Selnetix.Config;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取SDK流水--起始时间（SDK）
    /// </summary>
    public class MsgHandler_1007 : BaseMessageBagProcessor
    {
        #region 消息处理器 信息
        /// <summary>
        /// 报文类型ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x1007;
            }
        }
        /// <summary>
        /// 消息名称说明
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2236);
            }
        }
        #endregion

        #region 消息处理主方法
        /// <summary>
        /// 消息数据处理主方法
        /// 允许重载扩展
        /// </summary>
        /// <param name="yktClientHandler">客户端业务处理器</param>
        /// <param name="communicator">客户端通讯对象</param>
        /// <param name="messageBag">接收到的报文</param>
        /// <param name="operatorLog">服务端日志事件</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator or a message there is nowhere to reply, so the request is
            // dropped without an answer.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // With the SDK feature switched off, only a warning is logged and the client gets no
            // reply.
            if (!SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Warn);
                return;
            }
                //增加返回报文类型ID
                int rndMsgID = 0x2007; //报文类型
                List<SwingCardInfo> SwingCardList = new List<SwingCardInfo>();
                // The payload is read by position: device ID, record module type, an all-records
                // flag byte, a reserved string, then the start and end times.
                if (messageBag.MessageData.Count > 0)
                {
                    string filterDate = string.Empty;
                    IdentityGUID devId = (IdentityGUID)messageBag.MessageData[0];
                    Selnetix.FC8800.Struct.RecordModuleType MonitorType = (Selnetix.FC8800.Struct.RecordModuleType)messageBag.MessageData[1];
                    // Any nonzero byte means all records, so the time range is ignored.
                    bool isAll = (byte)messageBag.MessageData[2] != 0;
                    string reserved = (string)messageBag.MessageData[3];
                    DateTime timeStart = (DateTime)messageBag.MessageData[4];
                    DateTime timeEnd = (DateTime)messageBag.MessageData[5];
                    if (!isAll)//标志全部
                    {
                        // The dates are inserted with string.Format's default DateTime text for
                        // the current culture, so the literal in the SQL follows that culture's
                        // date format.
                        filterDate = string.Format("and CreateDateTime between '{0}' and '{1}'", timeStart, timeEnd);
                    }
                    // filterDate is either empty or the BETWEEN clause, and it is appended after
                    // the MonitorType condition.
                    string sql = string.Format("select * from SwingCard where DeviceID={0} and DeviceTypeID={1} and MonitorType = {2} {3}", devId.ID, (int)devId.TypeID, (int)MonitorType, filterDate);
                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                    {
                        if (exception == null)
                        {
                            // Building and sending the reply runs on a separate task rather than
                            // inside the database callback.
                            Task.Factory.StartNew(() =>
                            {
                                this.RespondSqlQueryResult(yktClientHandler, communicator, dataTable, messageBag.Head.OrderID, operatorLog);
                            });
                        }
                        else
                        {
                            // The SQL text and the exception message are written to the operator
                            // log before the DBError reply.
                            operatorLog.DetailContent = string.Format("{0}--------{1}", sql, exception.Message);
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                        }
                    }, false);
                }
                else
                {
                    // An empty payload is answered with ParamsError and an empty card list.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object> { SwingCardList });
                }
        }
        #endregion
        /// <summary>
        /// Turns a query result into one or more 0x2007 replies for orderID. Nothing is sent when
        /// communicator or dataTable is null, or when orderID is 0.
        /// </summary>
        internal void RespondSqlQueryResult(YKTClientHandler yktClientHandler, YKTCommunication communicator, DataTable dataTable, int orderID, OperatorLog operatorLog)
        {   
            List<SwingCardInfo> swingCardList = new List<SwingCardInfo>();
            //返回报文类型ID
            int rndMsgID = 0x2007;
            
            if (communicator != null && dataTable != null && orderID != 0)
            {
                YKTResultCode result = YKTResultCode.OK;
                List<object> resList;

                int maxCount = 50;
                int totalRecordCount = dataTable.Rows.Count;
                // Replaces swingCardList with a fresh list and fills it from tmpTable, leaving out
                // rows whose FillObject callback reports failure. The sending code reads the
                // captured swingCardList after each call, so each pack carries only its own rows.
                Action<DataTable> dealDataTable = (DataTable tmpTable) =>
                {
                    swingCardList = new List<SwingCardInfo>();
                    if (tmpTable != null && tmpTable.Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in tmpTable.Rows)
                        {
                            SwingCardInfo cardInfo = new SwingCardInfo();
                            cardInfo.FillObject(dataRow, (isOK, errStr) =>
                            {
                                if (isOK)
                                {
                                    swingCardList.Add(cardInfo);
                                }
                            });
                        }
                    }
                };

                if (totalRecordCount > maxCount)
                {
                    // The column schema is written into this stream once and read back for each
                    // new pack. This gives an empty table with the same columns, so ImportRow can
                    // copy source rows into it.
                    MemoryStream structStream = new MemoryStream();
                    dataTable.WriteXmlSchema(structStream, true);

                    DataTable resultDataTable = null;
                    int tmpCount = 0;
                    int packIndex = 0;
                    for (int i = 0; i < totalRecordCount; i++)
                    {
                        // A tmpCount of 0 starts a new pack, and the stream must be rewound before
                        // every ReadXmlSchema.
                        if (tmpCount == 0)
                        {
                            structStream.Seek(0, System.IO.SeekOrigin.Begin);
                            resultDataTable = new DataTable();
                            resultDataTable.ReadXmlSchema(structStream);
                        }
                        if (resultDataTable != null)
                        {
                            resultDataTable.ImportRow(dataTable.Rows[i]);
                        }
                        tmpCount = tmpCount + 1;

                        if (tmpCount >= maxCount)
                        {
                            packIndex = packIndex + 1;

                            dealDataTable(resultDataTable);
                            
                            resList = new List<object>();
                            resList.Add(swingCardList);

                            // Pack indexes start at 1, and 0x80000000 is ORed in when rows remain
                            // after row i. With 120 rows, packs 1 and 2 go out flagged at i=49 and
                            // i=99, and pack 3 carries the last 20 rows unflagged. With exactly
                            // 100 rows, pack 2 ends on the last row and is sent unflagged.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, result, orderID, operatorLog, resList, i < totalRecordCount - 1 ? (int)((0x80000000 | (uint)packIndex)) : packIndex);
                            tmpCount = 0;
                            // Clearing the table tells the code after the loop that no partial
                            // pack is waiting.
                            resultDataTable = null;
                        }
                    }

                    // A partial last pack is left when the row count is not a multiple of 50. It
                    // is sent with the plain index, without the high bit.
                    if (resultDataTable != null)
                    {
                        packIndex = packIndex + 1;
                        
                        dealDataTable(resultDataTable);

                        resList = new List<object>();
                        resList.Add(swingCardList);
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, result, orderID, operatorLog, resList, packIndex);
                    }
                }
                else
                {
                    // Fifty rows or fewer, including none, go out in a single reply with pack
                    // index 0.
                    dealDataTable(dataTable);

                    resList = new List<object>();
                    resList.Add(swingCardList);
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, result, orderID, operatorLog, resList, 0);
                }
            }
        }
    }
}
