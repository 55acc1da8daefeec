/*
 * Pairs a small value holder, QueryDoorTag, with a processor that pushes a rule text to a device
 * through its BH804 server handler and returns what the device reports. The processor reads the
 * device and the rule string from the bag, finds the handler by the device's IP, and records the
 * device in the operator log. It then passes the rule to 804059 and sends the reply from that
 * operation's callback, with the request's OrderID and the fixed reply ID. On success, the single
 * object the callback yields is the whole payload. QueryDoorTag holds an object type, an ID, an
 * SDID and optionally a CardAuthorize.
 */
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Generic;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// A plain mutable holder; every property has a public setter, so values given to a constructor
    /// can be replaced later.
    /// </summary>
    public class QueryDoorTag
    {
        /// <summary>
        /// Leaves Authorize null; use the other constructor when an authorization must travel with
        /// the tag.
        /// </summary>
        public QueryDoorTag(ObjectType type, int id, int sdid)
        {
            this.Type = type;
            this.ID = id;
            this.SDID = sdid;
        }
        /// <summary>
        /// Sets all four properties, with the authorization first in the argument order.
        /// </summary>
        public QueryDoorTag(CardAuthorize m_CardAuthorize, ObjectType type, int id, int sdid)
        {
            this.Authorize = m_CardAuthorize;
            this.Type = type;
            this.ID = id;
            this.SDID = sdid;
        }
        public CardAuthorize Authorize
        {
            get;
            set;
        }
        public ObjectType Type
        {
            get;
            set;
        }
        public int ID
        {
            get;
            set;
        }
        public int SDID
        {
            get;
            set;
        }
    }
	public class MsgHandler_804036 : BaseMessageBagProcessor
	{
		public override int MsgID { get { return 8405046; } }
		public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2036); } }

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 9453622;
				MJNetDevice deviceObj = messageBag.MessageData[0] as MJNetDevice;
				// A direct cast: a non-string item throws InvalidCastException, while a null item
				// passes through as a null rule.
				string ruleContent = (string)messageBag.MessageData[1];
				if (yktClientHandler.HasLogin)
				{
					// The lookup key is the device's IP, so a device whose IP has no registered
					// BH804 handler ends up in the DeviceOffline branch.
					BH804ServerHandler deviceServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(deviceObj.IP);
                    if (null != deviceServerHandler && deviceServerHandler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceServerHandler.Device.Name, deviceServerHandler.Device.ObjectType, deviceServerHandler.Device.ID);
                    }
					// A missing handler or a disconnected handler yields DeviceOffline, and
					// the rule is never sent.
					if (null != deviceServerHandler && deviceServerHandler.IsConnect)
					{
                        BH804ServerHandler device = deviceServerHandler;
                        // The rule string is passed as given; the reply waits for this callback's
                        // code and authorization object.
                        device.Msg0xBL804059Handler(ruleContent, (resultCode, authorize) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The returned authorization is wrapped as the only payload
                                // element, and failures send null.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { authorize }, 0);
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                            }
                        });
					}
					else
					{
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
					}
				}
			}
		}
	}

}
