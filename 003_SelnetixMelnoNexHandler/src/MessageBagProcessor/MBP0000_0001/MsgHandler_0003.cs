/*
 * Answers a logged-in client's request for the door list. It reads ID, TypeID and Name from the
 * Door table and keeps rows whose TypeID parses to a type derived from Door. The reply has one
 * payload item: a dictionary mapping the TypeID and ID strings, joined together, to the door name.
 * It is sent from the query callback under the request's Head.OrderID. Clients that are not logged
 * in get no reply at all.
 */
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;
using System;
using System.Collections.Generic;
using Selnetix.MelnoNex.Protocol;
using Selnetix.MelnoNex.Cmd;
using Selnetix.Comm.Helper;
using System.Data;
using Selnetix.Comm;
using Selnetix.Config;

namespace Selnetix.MelnoNex.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 请求门信息
    /// </summary>
    public class MsgHandler_0003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return DHMessageID.DH_0x00000003; }
        }

        public override void ProcessMessageBag(DHClientHandler dhClientHandler, DHCommunication communicator,
            DHMessageBag messageBag)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            
            // DH_0x00010003 is 0x10000 plus this request's ID of 3. The login handler
            // uses the same pattern with 0x10001.
            int rndMsgID = DHMessageID.DH_0x00010003;

            //1.取出门信息

            string sql1 = string.Format(@"SELECT  ID ,TypeID ,Name FROM Door");

            // Without a login the request is dropped with no error reply.
            if (dhClientHandler.HasLogin)
            {
                DBHandler.Single.DBService.ExcuteSqlQuery(sql1, (personnelDataTable, exception) =>
                {
                    // Created before the exception check, so every branch replies with the same
                    // shape: filled, or empty when the query failed or returned no rows.
                    Dictionary<string, string> doorIDDic = new Dictionary<string, string>();
                    if (exception == null) //执行Sql没有异常
                    {
                        if (personnelDataTable != null && personnelDataTable.Rows.Count > 0)
                        {
                            int tmpInt = 0;
                            foreach (DataRow dataRow in personnelDataTable.Rows)
                            {
                                string id = DBHelper.GetData<string>(dataRow["ID"]);
                                string typeID = DBHelper.GetData<string>(dataRow["TypeID"]);
                                string name = DBHelper.GetData<string>(dataRow["Name"]);
                                // The key is the TypeID text followed by the ID text, matching the
                                // door key in DHNotificationManager notices. A repeated key keeps
                                // the first row's name, and rows whose TypeID is not numeric are
                                // skipped.
                                if (!doorIDDic.ContainsKey(typeID + id) && int.TryParse(typeID, out tmpInt) &&
                                    BaseObject.IsSubclassOf((ObjectType)tmpInt, ObjectType.Door))
                                {
                                    doorIDDic.Add(typeID + id, name);
                                }
                            }
                         

                            //发送响应数据；应答包
                            dhClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                DHResultCode.OK,
                                messageBag.Head.OrderID, messageData: new List<object>() { doorIDDic });
                        }
                        else
                        {
                            // A query that returns no rows is answered with the empty dictionary.
                            dhClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                               DHResultCode.OK,
                               messageBag.Head.OrderID, messageData: new List<object>() { doorIDDic });
                        }
                    }
                    else
                    {
                        // A query error is still reported as OK with an empty dictionary, so
                        // the client cannot tell it apart from having no doors.
                        dhClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                               DHResultCode.OK,
                               messageBag.Head.OrderID, messageData: new List<object>() { doorIDDic });
                    }

                }, false);

            }
        }
    }



}
