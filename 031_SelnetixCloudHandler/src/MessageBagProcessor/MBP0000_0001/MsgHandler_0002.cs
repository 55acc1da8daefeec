/*
 * Handles a cloud service registration request and sends a single reply on each path that gets
 * past the null check. An already logged-in connection is answered with ServiceExist at once.
 * Otherwise the service is looked up by its GUID. If none is found, it is created and then its
 * service, organisation and administrator objects are initialised one after another, each step
 * inside the callback of the one before. Whichever step fails sends its own result code, and only
 * a run that gets through every step replies OK with the created object.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.Cloud.DBManager;
using Selnetix.Communication;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Processor for request ID 2, which registers the YKTService sent in the request's message
    /// data.
    /// </summary>
    public class MsgHandler_0002 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID this processor answers; the reply goes out under Cloud_0x00010002 rather than
        /// this value.
        /// </summary>
        public override int MsgID
        {
            get 
            {
                return 2;
            }
        }

        public override string Descript
        {
            get
            {
                return "注册云服务";
            }
        }

        /// <summary>
        /// Sends nothing when communicator or messageBag is null. Every other path ends in one
        /// SendRespondMessageBag carrying the request's OrderID.
        /// </summary>
        public override void ProcessMessageBag(YKTServiceHandler yktServiceHandler, CloudCommunication communicator, CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Reply message ID shared by every response this method sends.
                int rndMsgID = CloudMessageID.Cloud_0x00010002;
                // The first message data item is expected to be the YKTService being registered.
                YKTService service = messageBag.MessageData[0] as YKTService;
                // A connection that is already logged in is refused with ServiceExist and never
                // reaches the database lookup.
                if (yktServiceHandler.HasLogin)
                {
                    yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.ServiceExist, messageBag.Head.OrderID, operatorLog);
                }
                else
                {
                    // Three outcomes follow from the callback. A false result is treated as a
                    // query failure and answered with DBError. A non-null service means the GUID
                    // is already registered and gets ServiceExist. Only a successful lookup that
                    // finds nothing goes on to creation.
                    YKTService.GetServiceByServiceGuid(service.ServiceGuid,
                        (result, getService) =>
                        {
                            if (result)
                            {
                                if (getService == null)
                                {
                                    // Creates the service object. A non-OK code from creation is
                                    // answered with DBError and is not logged, unlike the later
                                    // init failures.
                                    yktServiceHandler.CreateServiceObject(service, delegate (CloudResultCode createResultCode, BaseObject createEntity)
                                    {
                                        if (CloudResultCodeHelper.IsOK(createResultCode))
                                        {
                                            YKTService createdService = createEntity as YKTService;

                                            // Initialisation order is service, then organisation,
                                            // then administrator, and each starts only after the
                                            // previous one reports success. A failure stops the
                                            // chain, so the later objects are never initialised.
                                            BaseObjectManagerCloud.InitServiceObject(createdService,
                                                (serviceInited, serviceError) =>
                                                {
                                                    if (serviceInited)
                                                    {
                                                        BaseObjectManagerCloud.InitOrganizeObject(createdService, (organizeInited, organizeError) =>
                                                        {
                                                            if (organizeInited)
                                                            {
                                                                BaseObjectManagerCloud.InitAdministratorToCloud(createdService, (administratorInited, administratorError) =>
                                                                {
                                                                    if (administratorInited)
                                                                    {
                                                                        // Only full success replies OK, and it carries the
                                                                        // entity returned by creation as the reply data.
                                                                        yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                            CloudResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<Object> { createEntity });
                                                                    }
                                                                    else
                                                                    {
                                                                        yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                        CloudResultCode.InitAdministratorError, messageBag.Head.OrderID, operatorLog);
                                                                        // The failure reason is logged after the error reply
                                                                        // has been sent. The organisation and service
                                                                        // branches below follow the same pattern.
                                                                        Log.WriteLog(string.Format("初始化一卡通管理员对象失败 原因：{0}", administratorError), LogLevel.Error);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                    CloudResultCode.InitOrganize, messageBag.Head.OrderID, operatorLog);
                                                                Log.WriteLog(string.Format("初始化一卡通组织对象失败 原因：{0}", organizeError), LogLevel.Error);
                                                            }
                                                        });
                                                    }
                                                    else
                                                    {
                                                        yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                        CloudResultCode.InitService, messageBag.Head.OrderID, operatorLog);
                                                        Log.WriteLog(string.Format("初始化一卡通服务对象失败 原因：{0}", serviceError), LogLevel.Error);
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                        }
                                    });
                                }
                                else
                                {
                                    yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                    CloudResultCode.ServiceExist, messageBag.Head.OrderID, operatorLog);
                                }
                            }
                            else
                            {
                                yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID,
                                CloudResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                            }
                    });
                }
                
                
            }
        }
    }
}
