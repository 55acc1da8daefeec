/*
 * Handles request 0x1009 for SDK records from a device, replying with 0x2009. ProcessMessageBag
 * reads the record module type and the device ID, finds the device node in DeviceTree and the
 * BH804ServerHandler for its IP. It then chains two device calls: Msg0xBL804066Handler first and,
 * when that succeeds, Msg0xBL804068Handler with the requested record type and a RecordHandleInfoV2
 * whose FirstIndex is 1. Replies sent from this file carry an empty list and report a missing
 * node, an offline handler, a failed device call or an empty payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取SDK流水--指定流水号（SDK）
    /// </summary>
    public class MsgHandler_1009 : BaseMessageBagProcessor
    {
        #region 消息处理器 信息
        /// <summary>
        /// 报文类型ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x1009;
            }
        }
        /// <summary>
        /// 消息名称说明
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2237);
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
            if (communicator == null || messageBag == null)
            {
                return;
            }
            if (!SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Warn);
                return;
            }
                //增加返回报文类型ID
                int rndMsgID = 0x2009; //报文类型
                List<SwingCardInfo> SwingCardList = new List<SwingCardInfo>();
                if (messageBag.MessageData.Count > 0)
                {
                    // Item 0 is unboxed as int before the cast to RecordModuleType, so it has to
                    // arrive as a boxed int.
                    RecordModuleType mode = (RecordModuleType)(int)messageBag.MessageData[0];
                    IdentityGUID devId = (IdentityGUID)messageBag.MessageData[1];
                    // Unlike 0x1008, a node without a parent is accepted here.
                    CustomControl.BaseViewNode node = DeviceTree.Single.GetNode(devId);
                    if (node == null)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ObjectNotFound, messageBag.Head.OrderID, operatorLog, new List<object> { });
                        return;
                    }
                    
                    if (node != null)
                    {
                        // The node's ObjectInfo is read as an MJNetDevice to get the IP that the
                        // server handler is looked up by.
                        BH804ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>((node.ObjectInfo as Selnetix.DataStructure.MJNetDevice).IP);
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            // The record list passed to this callback is not used; only its result
                            // code decides whether the second call is made.
                            getHandler.Msg0xBL804066Handler(delegate(YKTResultCode resultCode, List<RecordHandleInfo> resultHandleList)
                            {

                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {

                                    Selnetix.FC8800.Struct.RecordHandleInfoV2 recordHandle = new FC8800.Struct.RecordHandleInfoV2();
                                    // Reading starts at index 1.
                                    recordHandle.FirstIndex = 1;
                                    getHandler.Msg0xBL804068Handler(mode, recordHandle, (resultCode2) =>
                                    {
                                        // From this callback, a reply is sent only when the second
                                        // device call fails.
                                        if (!YKTResultCodeHelper.IsOK(resultCode2))
                                        {
                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode2, messageBag.Head.OrderID, operatorLog, new List<object> { });
                                        }
                                    });

                                }
                                else
                                {
                                    // A failure in the first call is returned with that call's own
                                    // result code.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { });
                                }
                            });
                        }
                        else
                        {
                            // A missing or disconnected handler is answered with DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object> { });
                            return;
                        }
                    }
                }
                else
                {
                    // An empty payload is answered with ParamsError and a list holding an empty
                    // SwingCardInfo list.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object> { SwingCardList });
                }
        }
        #endregion

    }
}
