/*
 * Searches the machine's serial ports for a U20C device on request 0x5001 (20481) and reports
 * progress with 0x6001 replies. Ports are tested one after another, each with a fresh U20C object
 * and SP_U20CServerHandler whose serial link is closed once the test answers. A failing port
 * produces a reply with its error text, and the scan moves on. The first port that answers ends
 * the scan: its number is written to the stored U20C, or a new U20C is created when none is
 * stored. If no port answers, a closing reply with an empty port name reports the last error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using Selnetix.Communication.SerialPorts;
using System.IO;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    using U20C = Selnetix.DataStructure.U20C;
    public class MsgHandler_5001 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 20481; } }

        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2655); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x6001;
                // A client that is not logged in receives no reply.
                if (!yktClientHandler.HasLogin) return;
                IdentityGUID identity = (IdentityGUID)messageBag.MessageData[0];
                // Holds the text of the most recent failed port test for the closing reply, and
                // stays empty if no test failed.
                string result = string.Empty;
                // Counts the ports started. Replies send it with the top bit set, so after two
                // ports it goes out as (int)0x80000002, which is -2147483646.
                int orderID = 0;
                string[] tmpPorts = SerialPort.GetPortNames();
                // When no serial ports are present, nothing is sent back.
                if (tmpPorts != null && tmpPorts.Length > 0)
                {
                    CommFunction.AsynForeachList(tmpPorts.ToList(), (portName, nextAction) =>
                    {
                        orderID++;
                        try
                        {
                            U20C tmpU20C = BaseObject.Create(ObjectType.U20C) as U20C;
                            tmpU20C.Name = "U20C";
                            SP_U20CServerHandler m_SP_U20CServerHandler = new SP_U20CServerHandler(tmpU20C);
                            m_SP_U20CServerHandler.TestPort(portName, (resultCode) =>
                            {
                                // Takes the trailing digits of the port name: "COM12" reversed is
                                // "21MOC", its leading digits "21" reversed again give "12", which
                                // parses to 12.
                                string tmpPortDigits = new string(portName.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
                                int tmpPortIndex = -1;
                                // The test handler's link is closed on every test result, before
                                // the result is examined.
                                m_SP_U20CServerHandler.U20CComm.Close();
                                m_SP_U20CServerHandler.U20CComm.CloseSerialPort();
                                // A name without trailing digits fails to parse, and the port is
                                // skipped without any reply.
                                if (int.TryParse(tmpPortDigits, out tmpPortIndex))
                                {
                                    tmpU20C.COM = tmpPortIndex;
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        Dictionary<int, BaseViewNode> tmpIDDevNodeDic;
                                        // Only the first stored U20C node is considered, and its
                                        // COM is rewritten and saved through ModifyObject only
                                        // when it differs.
                                        if (DeviceTree.Single.AllNodeDic.TryGetValue(ObjectType.U20C, out tmpIDDevNodeDic) && tmpIDDevNodeDic.Count > 0)
                                        {
                                            U20C tmpSaveU20C = tmpIDDevNodeDic.First().Value.ObjectInfo as U20C;
                                            if (tmpSaveU20C.COM != tmpPortIndex)
                                            {
                                                tmpSaveU20C.COM = tmpPortIndex;
                                                yktClientHandler.ModifyObject(yktClientHandler.LoginOperator, tmpSaveU20C, (resultCode2, newObj, oldObj) =>
                                                {
                                                    // No success path calls nextAction, so the scan
                                                    // stops at the first port that answers.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode2, messageBag.Head.OrderID, operatorLog, new List<object> { tmpPorts.Length, portName, LanguageManager.GetString(CommKey.Comm_Succeed), true }, (orderID > 0) ? (int)(orderID | 0x80000000) : orderID);
                                                });
                                            }
                                            else
                                            {
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { tmpPorts.Length, portName, LanguageManager.GetString(CommKey.Comm_Succeed), true }, (orderID > 0) ? (int)(orderID | 0x80000000) : orderID);
                                            }
                                        }
                                        else
                                        {
                                            // When no U20C is stored, the tested object itself is
                                            // created under the identity from the request.
                                            IdentityGUID tmpSaveIdentity = identity;
                                            U20C tmpSaveU20C = tmpU20C;
                                            yktClientHandler.CreateObject(tmpSaveIdentity, tmpSaveU20C, (resultCode2, newObj) =>
                                            {
                                                // orderID is cleared before this reply, so it is
                                                // sent as 0 rather than with the top bit set.
                                                orderID = 0;
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode2, messageBag.Head.OrderID, operatorLog, new List<object> { tmpPorts.Length, portName, LanguageManager.GetString(CommKey.Comm_Succeed), true }, (orderID > 0) ? (int)(orderID | 0x80000000) : orderID);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        tmpU20C = null;
                                        result = LanguageManager.GetString(resultCode);
                                        // A failed test is still answered with OK as the code; the
                                        // false flag and the error text in the payload mark the
                                        // failure, and then the next port is tested.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { tmpPorts.Length, portName, result, false }, (orderID > 0) ? (int)(orderID | 0x80000000) : orderID);
                                        nextAction();
                                    }
                                }
                                else
                                {
                                    nextAction();
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // An exception thrown while creating the handler or starting the test
                            // is logged, and the scan continues with the next port.
                            Log.WriteLog("连接U20C串口时异常 原因：" + ex.Message, LogLevel.Error);
                            nextAction();
                        }
                    }, () =>
                    {
                        // The closing reply after every port has failed or been skipped carries an
                        // empty port name, the last error text and false.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { tmpPorts.Length, string.Empty, result, false }, (orderID > 0) ? (int)(orderID | 0x80000000) : orderID);
                    });
                }
            }
        }
    }
}
