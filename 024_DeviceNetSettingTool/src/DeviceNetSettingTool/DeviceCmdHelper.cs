/*
 * Sends door and clock commands to a batch of network controllers described by
 * BaseControllerParams records. Every public command first runs InitBaseDeviceServerHandler, which
 * turns each new record into an MJNetDevice, builds and connects a matching server handler, and
 * caches it by serial number. Only after that pass does the command walk the same list again, look
 * up each cached handler, and dispatch by the handler's DeviceType to the matching message call.
 * Both passes are asynchronous chains: each item's callback hands control on through nextAction,
 * and the caller is told about each device through processAction and about the end of the batch
 * through finishedAction.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.Config;

namespace DeviceNetSettingTool
{
    /// <summary>
    /// 设备命令处理帮助类
    /// </summary>
    public class DeviceCmdHelper
    {
        /// <summary>
        /// Backing field for the lazily created shared instance.
        /// </summary>
        private static DeviceCmdHelper m_Single;
        /// <summary>
        /// Created on first read, and the handler cache is assigned at the same time, so the
        /// dictionary exists before any command uses it unless a caller replaces it through the
        /// public setter.
        /// </summary>
        public static DeviceCmdHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceCmdHelper();
                    m_Single.DevServerHandlerDic = new Dictionary<string, BaseDeviceServerHandler>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Keyed by the full SerialNumber from the params, not the model-stripped serial stored on
        /// the device. This class only adds entries and never removes them, so a handler cached
        /// once is reused by every later command.
        /// </summary>
        public Dictionary<string, BaseDeviceServerHandler> DevServerHandlerDic { get; set; }

        /// <summary>
        /// 开闸
        /// </summary>
        /// <param name="paramsList"></param>
        /// <param name="processAction"></param>
        /// <param name="finishedAction"></param>
        public void OpenDoor(List<BaseControllerParams> paramsList, Action<YKTResultCode, MJNetDevice> processAction, Action finishedAction)
        {
            // Commands need a cached handler, so the command loop only starts inside the callback
            // that runs after every record has had its connection attempt.
            InitBaseDeviceServerHandler(paramsList,
                () =>
                {
                    // Each path through this per-item callback ends in exactly one nextAction
                    // call, which is how the chain reaches the next record and finally
                    // finishedAction.
                    CommFunction.AsynForeachList<BaseControllerParams>(paramsList,
                        (item, nextAction) =>
                        {
                            if (DevServerHandlerDic.ContainsKey(item.SerialNumber))
                            {
                                var handler = DevServerHandlerDic[item.SerialNumber];
                                switch (handler.DeviceType)
                                {
                                    case ObjectType.DK402:
                                        // A DK402 device is created with a DK402ServerHandler in
                                        // Connect, so this cast matches that mapping.
                                        var dkHanlder = handler as DK402ServerHandler;
                                        // The result base info returned by the DK402 open is
                                        // ignored; only the result code is reported.
                                        dkHanlder.Msg0x00040226Handler(new DevBaseInfo() { SDID = 0x40 }, (resultCode,resultBaseInfo) =>
                                        {
                                            processAction(resultCode, dkHanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    case ObjectType.S7:
                                        var s7Hanlder = handler as OS_S7ServerHandler;
                                        // S7 open takes no argument, so null is passed.
                                        s7Hanlder.Msg0x00000074Handler(null, (resultCode) =>
                                        {
                                            processAction(resultCode, s7Hanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    // Connect gives every BHCommDevice model a BH804ServerHandler,
                                    // and that handler reports BH804 as its DeviceType whatever
                                    // the model, so this branch serves them all.
                                    case ObjectType.BH804:
                                        var bhHanlder = handler as BH804ServerHandler;
                                        // The door action and the four-byte list are the only
                                        // inputs that change between the BH804 open, close and
                                        // normally-open calls.
                                        bhHanlder.Msg0xBL804055Handler(DoorAction.OpenDoor, new List<byte>(){0x01,0x01,0x01,0x01}, bhHanlder.Device as BHCommDevice, (resultCode) =>
                                        {
                                            processAction(resultCode, bhHanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    // Handlers whose DeviceType has no case here get no command
                                    // and no processAction call; the chain just moves on.
                                    default:
                                        nextAction();
                                        break;
                                }
                            }
                            else
                            {
                                // Records with no cached handler are skipped without a report.
                                // This covers a blank serial, a record that could not be
                                // converted, and a device type for which Connect built no handler.
                                nextAction();
                            }
                        }, () => { finishedAction(); });
                });

        }

        /// <summary>
        /// 关闸
        /// </summary>
        /// <param name="paramsList"></param>
        /// <param name="processAction"></param>
        /// <param name="finishedAction"></param>
        public void CloseDoor(List<BaseControllerParams> paramsList, Action<YKTResultCode, MJNetDevice> processAction, Action finishedAction)
        {
            // Same two-pass order as OpenDoor: build and cache the handlers first, then send the
            // close command.
            InitBaseDeviceServerHandler(paramsList,
                () =>
                {
                    CommFunction.AsynForeachList<BaseControllerParams>(paramsList,
                        (item, nextAction) =>
                        {
                            if (DevServerHandlerDic.ContainsKey(item.SerialNumber))
                            {
                                var handler = DevServerHandlerDic[item.SerialNumber];
                                // Close is only sent to DK402 and BH804 handlers, so S7 handlers
                                // fall through to the default case here.
                                switch (handler.DeviceType)
                                {
                                    case ObjectType.DK402:
                                        var dkHanlder = handler as DK402ServerHandler;
                                        // Unlike the DK402 open, the DK402 close takes only a
                                        // callback.
                                        dkHanlder.Msg0x00040228Handler((resultCode) =>
                                        {
                                            processAction(resultCode, dkHanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    case ObjectType.BH804:
                                        var bhHanlder = handler as BH804ServerHandler;

                                        // Same byte list as the open call; only the DoorAction
                                        // value differs.
                                        bhHanlder.Msg0xBL804055Handler(DoorAction.CloseDoor, new List<byte>() { 0x01, 0x01, 0x01, 0x01 }, bhHanlder.Device as BHCommDevice, (resultCode) =>
                                        {
                                            processAction(resultCode, bhHanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    default:
                                        nextAction();
                                        break;
                                }
                            }
                            else
                            {
                                nextAction();
                            }
                        }, () => { finishedAction(); });
                });

        }

        /// <summary>
        /// 常开
        /// </summary>
        /// <param name="paramsList"></param>
        /// <param name="processAction"></param>
        /// <param name="finishedAction"></param>
        public void NormallyOpenDoor(List<BaseControllerParams> paramsList, Action<YKTResultCode, MJNetDevice> processAction, Action finishedAction)
        {
            InitBaseDeviceServerHandler(paramsList,
                () =>
                {
                    CommFunction.AsynForeachList<BaseControllerParams>(paramsList,
                        (item, nextAction) =>
                        {
                            if (DevServerHandlerDic.ContainsKey(item.SerialNumber))
                            {
                                var handler = DevServerHandlerDic[item.SerialNumber];
                                // Normally-open is only sent to BH804 handlers; every other type
                                // is skipped with no report.
                                switch (handler.DeviceType)
                                {
                                    case ObjectType.BH804:
                                        var bhHanlder = handler as BH804ServerHandler;

                                        bhHanlder.Msg0xBL804055Handler(DoorAction.NormallyOpen, new List<byte>() { 0x01, 0x01, 0x01, 0x01 }, bhHanlder.Device as BHCommDevice, (resultCode) =>
                                        {
                                            processAction(resultCode, bhHanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    default:
                                        nextAction();
                                        break;
                                }
                            }
                            else
                            {
                                nextAction();
                            }
                        }, () => { finishedAction(); });
                });

        }

        /// <summary>
        /// 修改时间
        /// </summary>
        /// <param name="paramsList"></param>
        /// <param name="oldAction"></param>
        /// <param name="processAction"></param>
        /// <param name="finishedAction"></param>
        public void ModifyTime(List<BaseControllerParams> paramsList, Action<YKTResultCode, MJNetDevice, DateTime> oldAction, Action<YKTResultCode, MJNetDevice> processAction, Action finishedAction)
        {
            // oldAction is only called for BH804 handlers, because only that branch reads the
            // current device time before writing.
            InitBaseDeviceServerHandler(paramsList,
                () =>
                {
                    CommFunction.AsynForeachList<BaseControllerParams>(paramsList,
                        (item, nextAction) =>
                        {
                            if (DevServerHandlerDic.ContainsKey(item.SerialNumber))
                            {
                                var handler = DevServerHandlerDic[item.SerialNumber];
                                switch (handler.DeviceType)
                                {
                                    case ObjectType.BH804:
                                        var bhHanlder = handler as BH804ServerHandler;

                                        // The BH804 write is sent whatever result code the read
                                        // returned. oldAction is called first, so the caller sees
                                        // the read result and time before the write result.
                                        bhHanlder.Msg0xBL804063Handler((resultCode2, dTime) =>
                                        {
                                            oldAction(resultCode2, bhHanlder.Device as MJNetDevice, dTime);

                                            // No time value is passed to the write, so the time
                                            // that gets set is chosen inside the handler.
                                            bhHanlder.Msg0xBL804064Handler((resultCode) =>
                                            {
                                                processAction(resultCode, bhHanlder.Device as MJNetDevice);
                                                nextAction();
                                            });
                                        });
                                        break;
                                    case ObjectType.DK402:
                                        var dkHanlder = handler as DK402ServerHandler;
                                        // DateTime.Now is taken when this device's turn comes, not
                                        // once for the batch. In a list of three devices where
                                        // each reply takes two seconds, the third device is sent a
                                        // time about four seconds later than the first.
                                        dkHanlder.Msg0x0004022CHandler(new DK402CommInfo() { StartTime = DateTime.Now }, (resultCode, resultBaseInfo) =>
                                        {
                                            processAction(resultCode, dkHanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    case ObjectType.S7:
                                        var s7Hanlder = handler as OS_S7ServerHandler;
                                        // S7 follows the same per-device DateTime.Now rule as
                                        // DK402, and its returned comm info is ignored.
                                        s7Hanlder.Msg0x0000001CHandler(new S7CommInfo() { StartTime = DateTime.Now }, (resultCode, commInfo) =>
                                        {
                                            processAction(resultCode, s7Hanlder.Device as MJNetDevice);
                                            nextAction();
                                        });
                                        break;
                                    default:
                                         nextAction();
                                        break;
                                }
                            }
                            else
                            {
                                nextAction();
                            }
                        }, () => { finishedAction(); });
                });

        }


        /// <summary>
        /// 初始化轮询指令处理器
        /// </summary>
        /// <param name="paramsList"></param>
        /// <param name="callBack"></param>
        public void InitBaseDeviceServerHandler(List<BaseControllerParams> paramsList, Action callBack)
        {
            // A null list makes no connection attempts and calls back straight away.
            if (paramsList != null)
            {
                CommFunction.AsynForeachList<BaseControllerParams>(paramsList,
                    (item, nextAction) =>
                    {
                        // A blank serial number cannot key the cache, so that record is skipped.
                        if (!string.IsNullOrWhiteSpace(item.SerialNumber))
                        {
                            // An already cached serial is not converted again. The handler keeps
                            // the device object built on the first call, so a changed IP or other
                            // field in later params is not applied here.
                            if (!DevServerHandlerDic.ContainsKey(item.SerialNumber))
                            {
                                var device = ConvertToMJNetDevice(item);

                                if (device != null)
                                {
                                    // isConnect is not checked. A handler is cached whenever
                                    // Connect supplies one, even if it reported a failed
                                    // connection, and later commands then go to that handler.
                                    Connect(device, (isConnect, baseDeviceServerHandler) =>
                                    {
                                        if (baseDeviceServerHandler != null)
                                        {
                                            // The key was checked just above and records are
                                            // handled one at a time in this chain, so Add is not
                                            // expected to meet a duplicate.
                                            DevServerHandlerDic.Add(item.SerialNumber, baseDeviceServerHandler);
                                        }
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    nextAction();
                                }
                            }
                            else
                            {
                                nextAction();
                            }
                        }
                        else
                        {
                            nextAction();
                        }
                    }, () =>
                    {
                        callBack();
                    });
            }
            else
            {
                callBack();
            }
        }

        /// <summary>
        /// 转换控制器类型
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        private MJNetDevice ConvertToMJNetDevice(BaseControllerParams record)
        {
            // The record's Model must be a key in the device configuration. Its TypeID picks the
            // ObjectType of the device object created next.
            var type = DeviceConfig.Single.DeviceInfoDic[record.Model].TypeID;
            // The rest of this method dereferences devInfo, so the configured type must create an
            // MJNetDevice.
            var devInfo = Selnetix.DataStructure.BaseObject.Create((ObjectType)type) as MJNetDevice;
            devInfo.Name = record.Model;
            devInfo.MAC = record.MAC;
            if (!string.IsNullOrWhiteSpace(record.SerialNumber))
            {
                //不保存类型及编号
                devInfo.SerialNumber = record.SerialNumber.Replace(record.Model, "");
            }

            devInfo.Model = record.Model;
            devInfo.IP = record.IP;
            devInfo.SubMask = record.SubMask;
            devInfo.Gateway = record.Gateway;

            // The extended network fields exist only on BHCommDevice and its subtypes, so they are
            // copied only for those types.
            if (BaseObject.IsSubclassOf((ObjectType)type, ObjectType.BHCommDevice))
            {
                var resultF390Info = record as BLControllerParams;
                // Assumes every subtype of BHCommDevice is created as a BHCommDevice.
                var commDevice = devInfo as BHCommDevice;
                // Only BLControllerParams records carry these fields. A BHCommDevice built from
                // any other params type keeps its default DNS, ports, mode and password.
                if (resultF390Info != null)
                {
                    commDevice.DNS = resultF390Info.DNS;
                    commDevice.DNS_Reserve = resultF390Info.ReserveDNS;
                    // Mode and TargetPort are cast to int to fit the device's fields.
                    commDevice.TcpMode = (int)resultF390Info.Mode;
                    commDevice.TargetPort = (int)resultF390Info.TargetPort;
                    commDevice.TargetIP = resultF390Info.TargetIP;
                    commDevice.TargetDomainName = resultF390Info.TargetDomainName;
                    commDevice.TcpListenPort = resultF390Info.LocalTcpPort;
                    commDevice.UdpListenPort = resultF390Info.LocalUdpPort;
                    commDevice.Password = resultF390Info.Password;
                    commDevice.UseAutoIP = resultF390Info.UseAutoIP;
                }

            }

            return devInfo;
        }


        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="device"></param>
        /// <param name="resultAction"></param>
        private void Connect(MJNetDevice device, Action<bool, BaseDeviceServerHandler> resultAction = null)
        {
            // Stays null for types with no handler, which the code after the switch reports as a
            // failed connection.
            BaseDeviceServerHandler m_BaseDeviceServerHandler = null;
            // The handler class is picked from the device's ObjectType. The whole BH, BL, BR, FC,
            // MC and BM family shares BH804ServerHandler, and F360 to F390 share
            // F390ServerHandler.
            switch (device.ObjectType)
            {
                case ObjectType.DK402:
                    m_BaseDeviceServerHandler = new DK402ServerHandler(device);
                    break;
                case ObjectType.S7:
                    m_BaseDeviceServerHandler = new OS_S7ServerHandler(device);
                    break;
                case ObjectType.BH801:
                case ObjectType.BH802:
                case ObjectType.BH804:
                case ObjectType.BL101:
                case ObjectType.BL201:
                case ObjectType.BL401:
                case ObjectType.BR101:
                case ObjectType.BR201:
                case ObjectType.BR401:
                case ObjectType.FC8810A:
                case ObjectType.FC8820A:
                case ObjectType.FC8840A:
                case ObjectType.MC5812T:
                case ObjectType.MC5824T:
                case ObjectType.MC5848T:
                case ObjectType.MC5812R:
                case ObjectType.MC5824R:
                case ObjectType.MC5848R:
                case ObjectType.FC8910A:
                case ObjectType.FC8920A:
                case ObjectType.FC8940A:
                case ObjectType.BM601:
                case ObjectType.BM602:
                case ObjectType.BM604:
                    m_BaseDeviceServerHandler = new BH804ServerHandler(device);
                    break;
                case ObjectType.F360:
                case ObjectType.F370:
                case ObjectType.F380:
                case ObjectType.F390:
                    m_BaseDeviceServerHandler = new F390ServerHandler(device);
                    break;
                // These three types, like any type not listed, get no handler. They are reported
                // as not connected and never cached, so each later command tries them again.
                case ObjectType.F390CommDevice:
                    break;
                case ObjectType.BHCommDevice:
                    break;
                case ObjectType.DK808:
                    break;
            }

            if (m_BaseDeviceServerHandler != null)
            {
                // A BH804ServerHandler whose device has TcpMode 1 is reported connected at once,
                // without calling Connect. The cast assumes every device that reaches this handler
                // is a BHCommDevice.
                if (m_BaseDeviceServerHandler is BH804ServerHandler && (device as BHCommDevice).TcpMode == 1)
                {
                    if (resultAction != null)
                    {
                        resultAction(true, m_BaseDeviceServerHandler);
                    }
                }
                else
                {
                    // Both the connection result and the handler are forwarded, including when the
                    // result is false.
                    m_BaseDeviceServerHandler.Connect((result) =>
                       {
                           if (resultAction != null)
                           {
                               resultAction(result, m_BaseDeviceServerHandler);
                           }
                       });
                }
            }
            else
            {
                // With no handler, the callback gets false and null, which
                // InitBaseDeviceServerHandler treats as nothing to cache.
                if (resultAction != null)
                {
                    resultAction(false, m_BaseDeviceServerHandler);
                }
            }
        }
    }


}
