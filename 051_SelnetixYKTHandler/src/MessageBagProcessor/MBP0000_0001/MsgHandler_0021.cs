/*
 * Wipes the personnel and device data from the database and then rebuilds the in-memory state from
 * the emptied tables. A logged-in client's request first runs one batch of deletes. The server
 * then reloads object IDs, instance managers, service objects, organization objects and the super
 * administrator, each from the callback of the step before. Once the whole chain succeeds, it
 * switches to the configured database, replies OK, and re-initializes the location, device, camera
 * and capture managers and the device and personnel trees. Every failure along the way replies
 * DBError and stops the rebuild. Because each step is asynchronous, the reply can arrive long
 * after this method returns.
 */
using System;
using System.Linq;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataBase;
using Selnetix.YKT.DBManager;
using Selnetix.Config;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 清除人员数据
    /// </summary>
    public class MsgHandler_0021 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // The reply ID is 0x10021, which is this value plus 0x10000.
                return 0x0021;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2095); //"清除人员数据";
            }
        }

        /// <summary>
        /// 响应客户端消息
        /// </summary>
        /// <param name="yktClientHandler">客户端对象</param>
        /// <param name="communicator">通讯对象</param>
        /// <param name="messageBag">具体的消息内容对象</param>
        /// <param name="operatorLog">操作日志对象</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message there is nothing to reply on, so the request is
            // dropped before any data is touched.
            if ((null == communicator) || (null == messageBag))
            {
                return;
            }
            int rndMsgID = 0x10021;//设备返回的消息ID

            // A client that is not logged in gets no reply, and no table is cleared.
            if (false == yktClientHandler.HasLogin)
            {
                return;
            }

            // The twenty deletes are sent as one batch, with the Operator and OperatorLog tables
            // among them. Every table listed is emptied, and only after that does the rebuild
            // begin.
            String deleteDataSql = @"delete from AskForLeaveRecord;
  delete from AttendanceArrange;
  delete from AttendanceDayRecord;
  delete from CardAuthorize;
  delete from CardInfo;
  delete from Door;
  delete from NetDevice;
  delete from ObjectInfo;
  delete from Operator;
  delete from OperatorLog;
  delete from Personnel;
  delete from Relation;
  delete from PublicCmdInfo;
  delete from SignCardRecord;
  delete from SPDevice;
  delete from SwingCard;
  delete from TripRecord;
  delete from YKTService;
delete from TypeEx;
delete from AreaManager;";

            // The row count from the delete is not checked. If the delete raises an exception, the
            // client is told of the failure and the reload chain does not start.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(deleteDataSql,new Action<int,Exception>(
                (count,exception)=>
                {
                    // Only the exception decides the branch. A delete that affected zero rows
                    // still continues into the reload.
                    if (null != exception)
                    {
                        //响应客户端消息
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                            messageBag.Head.OrderID, operatorLog);
                        return;
                    }

            // Each step below starts only after the one before it succeeds: object IDs, instance
            // managers, service objects, organization objects, then the super administrator. Any
            // failure ends the chain with DBError.
            DataStructure.ObjectIDManager.Single.InitObjectID(new Action<Boolean, string>((isOK, errorMsg) =>
            {
                // A false here replies DBError at once, and the later steps never run.
                if (isOK)
                {
                    //初始化内存中的实例化对象管理器表。
                    DataStructure.BaseObjectManager.InitInstanceManagers(
                        new Action<Boolean, string>((isOK2, errorMsg2) =>
                    {
                        // Instance managers are set up only after object IDs have loaded, because
                        // this call is made from inside the previous callback.
                        if (isOK2)
                        {
                            //从数据中查询业务数据对象。
                            DataStructure.BaseObjectManager.InitServiceObject(null,
                            new Action<Boolean, string>((isOK3, errorMsg3) =>
                            {
                                // A passed null is the first argument to both this call and the
                                // next one.
                                if (isOK3) //从数据库中读取成功
                                {
                                    //从数据中查询组织机构数据对象。
                                    DataStructure.BaseObjectManager.InitOrganizeObject(null,
                                        new Action<Boolean, string>((isOK4, errorMsg4) =>
                                        {
                                            // Organization objects load only after service objects
                                            // succeed. A failure replies DBError without loading
                                            // the super administrator.
                                            if (isOK4)
                                            {
                                                // This is the last load in the chain, so its success
                                                // is the only path that leads to an OK reply.
                                                DataStructure.BaseObjectManager.InitSuperAdministrator(null,
                                                    (isOK5, errorMsg5) =>
                                                    {
                                                        if (isOK5)
                                                        {
                                                            // The configured database name is put straight into
                                                            // a "use" statement, so the following statements run
                                                            // against that database.
                                                            string sql = string.Format("use {0}", YKTServiceConfig.Single.DBName);
                                                            // This callback does not look at its count or
                                                            // exception. The client gets OK whatever this
                                                            // statement returns.
                                                            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql,
                                                                 new Action<int, Exception>((erc2, ex2) =>
                                                                 {
                                                                     //响应客户端消息
                                                                     yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                                                     messageBag.Head.OrderID, operatorLog);

                                                                     //初始化位置
                                                                     Selnetix.DataStructure.LocationManager.Single.InitLocation();
                                                                     // Device servers, cameras and capture are
                                                                     // re-initialized after the OK reply has been sent.
                                                                     // The client can therefore hear of success before
                                                                     // these managers finish.
                                                                     Selnetix.YKT.Devices.DeviceServerManager.Single.Init();
                                                                     Selnetix.YKT.Devices.IPCameraManager.Single.Init();
                                                                     Selnetix.YKT.Devices.CaptureManager.Single.Init();

                                                                     //重新初始化设备树和人员树结构。
                                                                     DeviceTree.Single.LoadTreeNode();
                                                                     // The trees are rebuilt last, after the managers
                                                                     // they rely on have been re-initialized.
                                                                     PersonnelTree.Single.LoadTreeNode();

                                                                 }), false);
                                                        }
                                                        else
                                                        {
                                                            //响应客户端消息
                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                                                messageBag.Head.OrderID, operatorLog);
                                                        }
                                                    });
                                            }
                                            else //从数据库中读取失败
                                            {
                                                //响应客户端消息
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                                    messageBag.Head.OrderID, operatorLog);
                                            }
                                        }));
                                }
                                else //从数据库中读取失败
                                {
                                    //响应客户端消息
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                        messageBag.Head.OrderID, operatorLog);
                                }
                            }));
                        }
                        else //从数据库中读取失败
                        {
                            //响应客户端消息
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                messageBag.Head.OrderID, operatorLog);
                        }
                    }));
                }
                else //从数据库中读取失败
                {
                    //响应客户端消息
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                        messageBag.Head.OrderID, operatorLog);
                }
            }));
                }),false);
        }
    }
}
