/*
 * Handles client request 0x80403F, which carries a set of BH804 server IPs, by walking the set
 * with CommFunction.AsynForeachList and running the handler's 804065 operation on each connected
 * server. Each IP's result code is gathered into a dictionary. A server that is unknown or
 * disconnected is recorded as DeviceOffline. The client then gets one OK reply carrying that
 * dictionary. A null communicator or message, or a client not logged in, gets no reply.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Unlike the single-server handlers, this one sends one reply for the whole set rather than
    /// one per server.
    /// </summary>
    public class MsgHandler_80403F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x80403F;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(Language.CommKey.Comm_Key2045);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x100000: 0x80403F becomes 0x90403F.
                int rndMsgId = 0x90403F;
                // The set must not be null, because ToList throws ArgumentNullException on a null
                // source.
                HashSet<string> ipSet = messageBag.MessageData[0] as HashSet<string>;
                if (yktClientHandler.HasLogin)
                {
                    // The dictionary is keyed by IP and filled by the per-IP step before the
                    // completion lambda sends it. For example, {A: OK, B: DeviceOffline}.
                    Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
                    CommFunction.AsynForeachList(ipSet.ToList(), (ip, nextForeachAction) =>
                    {
                        var bh804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                        // Every server found with a device overwrites DetailContent. After the
                        // walk, the log holds the details of the last such server.
                        if (bh804ServerHander != null && bh804ServerHander.Device != null)
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(Language.CommKey.Comm_Key1989), bh804ServerHander.Device.Name,
                                                                        bh804ServerHander.Device.ObjectType, bh804ServerHander.Device.ID);
                        if (bh804ServerHander != null && bh804ServerHander.IsConnect)
                        {
                            bh804ServerHander.Msg0xBL804065Handler((resultCode) =>
                            {
                                // The ContainsKey guard keeps only the first code recorded for an
                                // IP.
                                if (!resultDic.ContainsKey(ip))
                                    resultDic.Add(ip, resultCode);

                                // Every branch records a result and then calls nextForeachAction,
                                // whether the server replied or was offline.
                                nextForeachAction();
                            });
                        }
                        else
                        {
                            // A missing or disconnected server is recorded without contacting any
                            // device.
                            if (!resultDic.ContainsKey(ip))
                                resultDic.Add(ip, YKTResultCode.DeviceOffline);

                            nextForeachAction();
                        }
                    }, () =>
                    {
                        // The overall code is always OK; failures are reported only per IP
                        // inside resultDic.
                        yktClientHandler.SendRespondMessageBag(
                                communicator,
                                rndMsgId,
                                YKTResultCode.OK,
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { resultDic });
                    });
                }
            }
        }
    }
}
