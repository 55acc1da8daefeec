/*
 * Runs device-information and function-setting commands for a BM604 device. Each command is a
 * MessageBagBM request built with the handler's SN and Password and sent through CmdHandler. Every
 * public method checks IsConnect first; when it is false, the method reports through its callback
 * without sending anything. Single queries use the asynchronous SendMessageBag, whose delegate
 * gets either the reply or a timeout flag. The multi-setting methods instead make a fixed series
 * of SendMessageBagWait calls, each returning a reply or null before the next is sent, and gather
 * the outcomes into a dictionary of YKTResultCode keyed by command ID. Results go to the caller
 * through the supplied Action, not through return values.
 */
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Devices
{
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// Fixed key, 77, for the read-card-interval entry in the result dictionary built by
        /// Msg0xBL804008Handler. The other entries in that dictionary use command ID constants as
        /// keys.
        /// </summary>
        private const int ReadCardIntervalResultKey = 77;

        /// <summary>
        /// Sends a new password to the device with command 0x02 and adopts it locally only after
        /// the device accepts it. The request is built with the current Password, because the field
        /// is not changed until the reply arrives in the callback. A timeout or a rejected change
        /// leaves Password as it was.
        /// </summary>
        public override void Msg0xBL804002Handler(string pwd, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                MessageBagBM backBM = new MessageBagBM(MessageIDBM.RST_BM_0x00000002, SN, Password);
                backBM.MessageData.Add(pwd);

                // Only msgRnd and timeout are read in this callback. The other delegate parameters
                // are not used.
                this.CmdHandler.SendMessageBag(backBM,
                    delegate(Communication.Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, Object data)
                    {
                        if (!timeout)
                        {
                            // On an OK code, Password is updated so that later requests are built
                            // with the new value. A non-OK code skips the update but still reaches
                            // the report below.
                            if (SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                            {
                                //密码修改成功
                                this.Password = pwd;
                            }

                            // Runs for both success and failure, so the caller always gets the
                            // converted device code when any reply arrived.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                        }
                        else
                        {
                            // Timeouts use the FC8800 无应答 code run through the same
                            // converter, so all handlers report one timeout value.
                            resultAction(ResultCodeConverter.ToYKTResultCode(FC8800.Protocol.ResultCodeFC8800.无应答));
                        }
                    }
                );
            }
            else
            {
                // No request is built or sent when the device is offline.
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Queries the device's network settings with command 0x03 and passes back the first reply
        /// item as IPInfo. The item is converted with 'as', so a first item of another type arrives
        /// as null alongside an OK code.
        /// </summary>
        public override void Msg0xBL804003Handler(Action<YKTResultCode, IPInfo> resultAction)
        {
            if (this.IsConnect)
            {
                MessageBagBM backBM = new MessageBagBM(MessageIDBM.RST_BM_0x00000003, 
                    SN, Password);
                this.CmdHandler.SendMessageBag(backBM,
                    delegate(Communication.Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, Object data)
                    {
                        if (!timeout)
                        {
                            if (SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                            {
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), msgRnd.MessageData[0] as IPInfo);
                                }
                            }
                            else
                            {
                                // With a non-OK code the IPInfo is null, so callers should check
                                // the code before using the info.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                            }
                        }
                        else
                        {
                            // A timeout also delivers null info, with the same converted timeout
                            // code that the other handlers use.
                            resultAction(ResultCodeConverter.ToYKTResultCode(FC8800.Protocol.ResultCodeFC8800.无应答), null);
                        }
                    }
                );
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Writes new network settings by a different path from the other commands. The bag is
        /// serialized and passed to SearchToBL.Single.Send instead of CmdHandler, and OK is
        /// reported immediately without waiting for a reply. The OK result therefore reflects only
        /// that Send returned, not that the device applied the settings.
        /// </summary>
        public override void Msg0xBL804004Handler(Selnetix.FC8800.Struct.IPInfo info, Action<YKTResultCode> resultAction)
        {
            if (this.IsConnect)
            {
                MessageBagBM backBM = new MessageBagBM(MessageIDBM.RST_BM_0x00000004,
                    SN, Password);
                backBM.MessageData.Add(info);

                // Serialized here because SearchToBL.Single.Send is given raw bytes rather than a
                // MessageBagBM.
                byte[] buff = backBM.ToBytes();
                SearchToBL.Single.Send(buff);
                resultAction(YKTResultCode.OK);


            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// Reads running information with command 0x06. Unlike Msg0xBL804003Handler, it does not
        /// check the result code before reading data: the caller gets the converted code plus the
        /// first item as RunInfo, or null when the reply has no data.
        /// </summary>
        public override void Msg0xBL804006Handler(Action<YKTResultCode, RunInfo> resultAction)
        {
            if (this.IsConnect)
            {
                MessageBagBM backBM = new MessageBagBM(MessageIDBM.RST_BM_0x00000006,
                   SN, Password);
                this.CmdHandler.SendMessageBag(backBM,
                    delegate(Communication.Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, Object data)
                    {
                        if (!timeout)
                        {
                            // Data and code are reported together whatever the code is, so a
                            // failing reply that still carries an item passes that item on.
                            if (msgRnd.MessageData.Count > 0)
                            {
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), msgRnd.MessageData[0] as RunInfo);
                            }
                            else
                            {
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
                            }
                        }
                        else
                        {
                            resultAction(ResultCodeConverter.ToYKTResultCode(FC8800.Protocol.ResultCodeFC8800.无应答), null);
                        }
                    }
                );
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Collects the full function configuration in two phases. First, nine blocking queries run
        /// in order: general settings, the card value, then seven flags. Each variable is filled
        /// only when its reply is non-null and has data, so a missing reply leaves the default
        /// false, empty or null. Then command 0x76 is sent asynchronously, and its callback gathers
        /// open-door time intervals until a closing message triggers the report.
        /// </summary>
        public override void Msg0xBL804007Handler(Action<YKTResultCode, FC8800.Struct.AllFunctionInfo, bool, bool, bool, bool, bool, bool, bool, Dictionary<int, List<TimeIntervalInfoV2>>, List<FC8800.Struct.HolidayInfo>> resultAction)
        {
            if (this.IsConnect)
            {
                string card = string.Empty;
                bool isCardExpire = false;
                bool isMonitor = false;
                bool blacklistAlarm = false;
                bool isSurvey = false;
                bool is485 = false;
                bool fireState = false;
                bool smogState = false;

                // Stays null if the 0x07 reply is missing or empty, and is passed to the caller as
                // it stands.
                AllFunctionInfo m_AllFunctionInfo = null;
                

                MessageBagBM backBM_AllFunctionInfo = new MessageBagBM(MessageIDBM.RST_BM_0x00000007, SN, Password);
                MessageBagBM backBM_103 = new MessageBagBM(MessageIDBM.RST_BM_0x00000067, SN, Password);
                MessageBagBM backBM_35 = new MessageBagBM(MessageIDBM.RST_BM_0x00000023, 
                   SN, Password);
                MessageBagBM backBM_42 = new MessageBagBM(MessageIDBM.RST_BM_0x0000002A, 
                    SN, Password);

                MessageBagBM backBM_149 = new MessageBagBM(MessageIDBM.RST_BM_0x00000095,
                     SN, Password);
                MessageBagBM backBM_151 = new MessageBagBM(MessageIDBM.RST_BM_0x00000097, 
                    SN, Password);

                MessageBagBM backBM_153 = new MessageBagBM(MessageIDBM.RST_BM_0x00000099, 
                    SN, Password);

                MessageBagBM backBM_45 = new MessageBagBM(MessageIDBM.RST_BM_0x0000002D, 
                    SN, Password);
                MessageBagBM backBM_48 = new MessageBagBM(MessageIDBM.RST_BM_0x00000030, 
                    SN, Password);
                MessageBagBM backBM_118 = new MessageBagBM(MessageIDBM.RST_BM_0x00000076, SN, Password);


                // Each call returns its reply or null before the next request goes out. A device
                // that does not answer therefore adds one full wait per query before the
                // asynchronous phase begins.
                MessageBagBM backBM_AllFunctionInfo_Rnd = this.CmdHandler.SendMessageBagWait(backBM_AllFunctionInfo);

                MessageBagBM backBM_103_Rnd = this.CmdHandler.SendMessageBagWait(backBM_103);

                MessageBagBM backBM_35_Rnd = this.CmdHandler.SendMessageBagWait(backBM_35);

                MessageBagBM backBM_42_Rnd = this.CmdHandler.SendMessageBagWait(backBM_42);

                MessageBagBM backBM_149_Rnd = this.CmdHandler.SendMessageBagWait(backBM_149);

                MessageBagBM backBM_151_Rnd = this.CmdHandler.SendMessageBagWait(backBM_151);

                MessageBagBM backBM_153_Rnd = this.CmdHandler.SendMessageBagWait(backBM_153);

                MessageBagBM backBM_45_Rnd = this.CmdHandler.SendMessageBagWait(backBM_45);

                MessageBagBM backBM_48_Rnd = this.CmdHandler.SendMessageBagWait(backBM_48);

            

                List<HolidayInfo> holidayInfoList = new List<HolidayInfo>();
                // Shared with the 0x76 callback, which can run several times, once per reply
                // message. The same instance is handed to the caller in the final report.
                Dictionary<int, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic=new Dictionary<int, List<TimeIntervalInfoV2>>();

                // The 0x07 reply is converted with 'as', so an item of another type gives null
                // rather than an exception.
                if (backBM_AllFunctionInfo_Rnd != null && backBM_AllFunctionInfo_Rnd.MessageData.Count > 0)
                {
                    m_AllFunctionInfo = backBM_AllFunctionInfo_Rnd.MessageData[0] as AllFunctionInfo;
                    
                }

                if (backBM_103_Rnd != null && backBM_103_Rnd.MessageData.Count > 0)
                {
                    // Unlike the 'as' conversion above, this cast and the bool casts below throw
                    // if the first item is not of the expected type or is null.
                    card = (string)backBM_103_Rnd.MessageData[0];
                }

                if (backBM_35_Rnd != null && backBM_35_Rnd.MessageData.Count > 0)
                {
                    isCardExpire = (bool)backBM_35_Rnd.MessageData[0];
                }

                if (backBM_42_Rnd != null && backBM_42_Rnd.MessageData.Count > 0)
                {
                    isMonitor = (bool)backBM_42_Rnd.MessageData[0];
                }

                if (backBM_149_Rnd != null && backBM_149_Rnd.MessageData.Count > 0)
                {
                    blacklistAlarm = (bool)backBM_149_Rnd.MessageData[0];
                }

                if (backBM_151_Rnd != null && backBM_151_Rnd.MessageData.Count > 0)
                {
                    isSurvey = (bool)backBM_151_Rnd.MessageData[0];
                }

                if (backBM_153_Rnd != null && backBM_153_Rnd.MessageData.Count > 0)
                {
                    is485 = (bool)backBM_153_Rnd.MessageData[0];
                }

                if (backBM_45_Rnd != null && backBM_45_Rnd.MessageData.Count > 0)
                {
                    fireState = (bool)backBM_45_Rnd.MessageData[0];
                }

                if (backBM_48_Rnd != null && backBM_48_Rnd.MessageData.Count > 0)
                {
                    smogState = (bool)backBM_48_Rnd.MessageData[0];
                }

                // The callback for this one request can fire more than once. Each RND 0x1075
                // message adds one interval list, and RND 0x1076 ends the exchange by reporting
                // everything gathered so far. 10000 is passed as an extra argument, which the
                // other SendMessageBag calls in this file do not pass.
                this.CmdHandler.SendMessageBag(backBM_118,
                    delegate(Communication.Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, Object data)
                    {
                        // Both the null check and the data check guard the switch. A closing
                        // message with no data is therefore reported as Timeout, even after some
                        // intervals were collected.
                        if (msgRnd != null && msgRnd.MessageData.Count > 0)
                        {
                            // Message IDs other than the two cases match no case and are ignored,
                            // and nothing is reported for them.
                            switch (msgRnd.Head.MsgID)
                            {
                                case MessageIDBM.RND_BM_0x00001075:
                                {
                                    // The index is unboxed from a ushort and used as an int key.
                                    // The interval list is converted with 'as', so an item of
                                    // another type is stored as null.
                                    ushort index = (ushort)msgRnd.MessageData[0];
                                    List<TimeIntervalInfoV2> openDoorTimeList = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;
                                    // Only the first list for each index is kept, and a later
                                    // message with the same index is dropped without overwriting.
                                    // Example: messages for indexes 1, 2, 1 leave two entries,
                                    // with index 1 holding the list from the first message.
                                    if (!openDoorTimeIntervalDic.ContainsKey(index))
                                    {
                                        openDoorTimeIntervalDic.Add(index,openDoorTimeList);
                                    }
                                }
                                break;
                                case MessageIDBM.RND_BM_0x00001076:
                                // Reports OK without looking at the closing message's own result
                                // code or at whether the earlier blocking queries got replies.
                                resultAction(YKTResultCode.OK, m_AllFunctionInfo,
                                        isCardExpire, isMonitor, blacklistAlarm, isSurvey, is485, fireState, smogState, openDoorTimeIntervalDic, holidayInfoList);

                                break;
                            }
                        }
                        else
                        {
                            // A null or empty reply is reported as Timeout, with null
                            // collections and every flag false.
                            resultAction(YKTResultCode.Timeout, null, false, false, false, false, false, false, false, null, null);

                        }
                    },
                     10000
                );

            }
            else
            {
                // Offline gives the same shape of arguments as a timeout, but with DeviceOffline,
                // and none of the ten requests is sent.
                resultAction(YKTResultCode.DeviceOffline, null, false, false, false, false, false, false, false,null, null);
            }
        }
        /// <summary>
        /// Lighter overload that fetches only the general function settings with command 0x07,
        /// making no flag queries and no interval exchange.
        /// </summary>
        public override void Msg0xBL804007Handler(Action<YKTResultCode, AllFunctionInfo> resultAction)
        {
            if (this.IsConnect)
            {
                AllFunctionInfo m_AllFunctionInfo = null;
                MessageBagBM backBM_AllFunctionInfo = new MessageBagBM(MessageIDBM.RST_BM_0x00000007,
                     SN, Password);




                // This overload waits for a single reply. A null reply becomes Timeout, and
                // any other reply passes on the device code even when the info is null.
                MessageBagBM backBM_AllFunctionInfo_Rnd = this.CmdHandler.SendMessageBagWait(backBM_AllFunctionInfo);

                if (backBM_AllFunctionInfo_Rnd != null && backBM_AllFunctionInfo_Rnd.MessageData.Count > 0)
                {
                    m_AllFunctionInfo = backBM_AllFunctionInfo_Rnd.MessageData[0] as AllFunctionInfo;

                }

                resultAction(backBM_AllFunctionInfo_Rnd != null ? ResultCodeConverter.ToYKTResultCode(backBM_AllFunctionInfo_Rnd.Head.ResultCode) : YKTResultCode.Timeout, m_AllFunctionInfo);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }
        /// <summary>
        /// Writes ten function settings to the device, one blocking command per setting, in a fixed
        /// order. It returns one result per setting in a dictionary. The parameters map onto
        /// commands 0x08, 0x20, 0x12, 0x16, 0x18, 0x22, 0x26 or 0x28, 0x94, 0x96 and 0x98
        /// respectively.
        /// </summary>
        public override void Msg0xBL804008Handler(Selnetix.FC8800.Struct.SaveRecordMode m_SaveRecordMode, Selnetix.FC8800.Struct.FQHMode m_FQHMode, ushort readCardIntervalSec,
                                            Selnetix.FC8800.Struct.ReadCardDataValidataMode readCardValidata, bool mainBoardBuzzer, bool isCardExpire, bool isMonitor, bool blacklistAlarm,
                                            bool isSurvey, bool is485, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            // Every setting starts as Timeout. A command with no reply keeps that code, and a
            // disconnected device returns the whole dictionary unchanged.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            // Keys are the command ID constants themselves, so callers look up each setting by the
            // ID of the command that wrote it.
            resultDic.Add(MessageIDBM.RST_BM_0x00000008, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000020, YKTResultCode.Timeout);
            // The interval result sits under ReadCardIntervalResultKey, not under
            // the 0x12 command ID. Callers must look it up with the same constant.
            resultDic.Add(ReadCardIntervalResultKey, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000016, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000018, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000022, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000026, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000094, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000096, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000098, YKTResultCode.Timeout);

            if (this.IsConnect)
            {
                MessageBagBM bagBackBM_SetSaveRecordMode = new MessageBagBM(MessageIDBM.RST_BM_0x00000008, 
                    SN, Password);
                bagBackBM_SetSaveRecordMode.MessageData.Add(m_SaveRecordMode);

                MessageBagBM bagBackBM_SetFQHMode = new MessageBagBM(MessageIDBM.RST_BM_0x00000020, 
                    SN, Password);
                bagBackBM_SetFQHMode.MessageData.Add(m_FQHMode);

                MessageBagBM bagBackBM_SetReadCardTimeInterval = new MessageBagBM(MessageIDBM.RST_BM_0x00000012, 
                     SN, Password);
                bagBackBM_SetReadCardTimeInterval.MessageData.Add(readCardIntervalSec);

                MessageBagBM bagBackBM_SetUseReadCardValidata = new MessageBagBM(MessageIDBM.RST_BM_0x00000016, 
                    SN, Password);
                bagBackBM_SetUseReadCardValidata.MessageData.Add(readCardValidata);

                MessageBagBM bagBackBM_SetMainBoardBuzzer = new MessageBagBM(MessageIDBM.RST_BM_0x00000018, 
                    SN, Password);
                bagBackBM_SetMainBoardBuzzer.MessageData.Add(mainBoardBuzzer);

                MessageBagBM bagBackBM_SetCardExpiry = new MessageBagBM(MessageIDBM.RST_BM_0x00000022, 
                   SN, Password);
                bagBackBM_SetCardExpiry.MessageData.Add(isCardExpire);

                // The monitor flag selects between two commands instead of being sent as a value.
                // True sends 0x26 and false sends 0x28, and neither request carries data.
                MessageBagBM bagBackBM_SetAntiDetectionMonState;
                if (isMonitor)
                {
                    bagBackBM_SetAntiDetectionMonState = new MessageBagBM(MessageIDBM.RST_BM_0x00000026, 
                        SN, Password);
                }
                else
                {
                    bagBackBM_SetAntiDetectionMonState = new MessageBagBM(MessageIDBM.RST_BM_0x00000028, 
                        SN, Password);
                }

                MessageBagBM bagBackBM_SetWhiteListAlarmConfig = new MessageBagBM(MessageIDBM.RST_BM_0x00000094,
                     SN, Password);
                bagBackBM_SetWhiteListAlarmConfig.MessageData.Add(blacklistAlarm);

                MessageBagBM bagBackBM_SetSurvey = new MessageBagBM(MessageIDBM.RST_BM_0x00000096, 
                    SN, Password);
                bagBackBM_SetSurvey.MessageData.Add(isSurvey);

                MessageBagBM bagBackBM_OpenRs485 = new MessageBagBM(MessageIDBM.RST_BM_0x00000098, 
                    SN, Password);
                bagBackBM_OpenRs485.MessageData.Add(is485);



                // Sent strictly in this order, and each call returns before the next begins. A
                // failed or unanswered setting does not stop the later ones from being sent.
                MessageBagBM backBM_SetSaveRecordMode_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetSaveRecordMode);

                MessageBagBM backBM_SetFQHMode_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetFQHMode);

                MessageBagBM backBM_SetReadCardTimeInterval_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetReadCardTimeInterval);

                MessageBagBM backBM_SetUseReadCardValidata_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetUseReadCardValidata);

                MessageBagBM backBM_SetMainBoardBuzzer_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetMainBoardBuzzer);

                MessageBagBM backBM_SetCardExpiry_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetCardExpiry);

                MessageBagBM backBM_SetAntiDetectionMonState_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetAntiDetectionMonState);

                MessageBagBM backBM_SetWhiteListAlarmConfig_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetWhiteListAlarmConfig);

                MessageBagBM backBM_SetSurvey_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetSurvey);

                MessageBagBM backBM_OpenRs485_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_OpenRs485);

                // A null reply means the command got no answer, so that entry stays Timeout.
                // Any reply, success or failure, replaces it with the converted device code.
                if (backBM_SetSaveRecordMode_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000008] = ResultCodeConverter.ToYKTResultCode(backBM_SetSaveRecordMode_Rnd.Head.ResultCode);
                }

                if (backBM_SetFQHMode_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000020] = ResultCodeConverter.ToYKTResultCode(backBM_SetFQHMode_Rnd.Head.ResultCode);
                }

                if (backBM_SetReadCardTimeInterval_Rnd != null)
                {
                    resultDic[ReadCardIntervalResultKey] = ResultCodeConverter.ToYKTResultCode(backBM_SetReadCardTimeInterval_Rnd.Head.ResultCode);
                }

                if (backBM_SetUseReadCardValidata_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000016] = ResultCodeConverter.ToYKTResultCode(backBM_SetUseReadCardValidata_Rnd.Head.ResultCode);
                }

                if (backBM_SetMainBoardBuzzer_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000018] = ResultCodeConverter.ToYKTResultCode(backBM_SetMainBoardBuzzer_Rnd.Head.ResultCode);
                }

                if (backBM_SetCardExpiry_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000022] = ResultCodeConverter.ToYKTResultCode(backBM_SetCardExpiry_Rnd.Head.ResultCode);
                }

                // Whichever of 0x26 or 0x28 was sent, its result is stored under the 0x26 key.
                // Callers read a single entry for the monitor setting.
                if (backBM_SetAntiDetectionMonState_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000026] = ResultCodeConverter.ToYKTResultCode(backBM_SetAntiDetectionMonState_Rnd.Head.ResultCode);
                }

                if (backBM_SetWhiteListAlarmConfig_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000094] = ResultCodeConverter.ToYKTResultCode(backBM_SetWhiteListAlarmConfig_Rnd.Head.ResultCode);
                }

                if (backBM_SetSurvey_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000096] = ResultCodeConverter.ToYKTResultCode(backBM_SetSurvey_Rnd.Head.ResultCode);
                }

                if (backBM_OpenRs485_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000098] = ResultCodeConverter.ToYKTResultCode(backBM_OpenRs485_Rnd.Head.ResultCode);
                }


                // The dictionary always holds all ten keys here, each with either Timeout or a
                // converted device code.
                resultAction(resultDic);
            }
            else
            {
                resultAction(resultDic);
            }
        }


        /// <summary>
        /// Reads current settings back from the device with five blocking queries and copies them
        /// into the caller's BHCommDevice. That object is changed in place and returned through the
        /// callback together with the result for each query. The 0x07 reply fills six fields from
        /// AllFunctionInfo, and 0x2A, 0x95, 0x97 and 0x99 each fill one boolean field.
        /// </summary>
        public override void Msg0xBL804008HandlerV2(Selnetix.DataStructure.BHCommDevice commDevice, Action<Dictionary<int, YKTResultCode>, Selnetix.DataStructure.BHCommDevice> resultAction)
        {
            if (this.IsConnect)
            {
                // Entries start as Timeout. An entry is overwritten only when its reply
                // carries data, so a reply with no data also reads as a timeout.
                Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();

                // Keys are the query command IDs, one for each request sent below.
                resultDic.Add(MessageIDBM.RST_BM_0x00000007, YKTResultCode.Timeout);

                resultDic.Add(MessageIDBM.RST_BM_0x0000002A, YKTResultCode.Timeout);
                resultDic.Add(MessageIDBM.RST_BM_0x00000095, YKTResultCode.Timeout);
                resultDic.Add(MessageIDBM.RST_BM_0x00000097, YKTResultCode.Timeout);
                resultDic.Add(MessageIDBM.RST_BM_0x00000099, YKTResultCode.Timeout);

                AllFunctionInfo m_AllFunctionInfo = null;


                MessageBagBM backBM_GetDefaultSetting = new MessageBagBM(MessageIDBM.RST_BM_0x00000007,
                     SN, Password);

                MessageBagBM backBM_GetMonitor = new MessageBagBM(MessageIDBM.RST_BM_0x0000002A, 
                    SN, Password);
                MessageBagBM backBM_GetWhiteListAlarmConfig = new MessageBagBM(MessageIDBM.RST_BM_0x00000095,
                     SN, Password);
                MessageBagBM backBM_GetAntiDetectionMonState = new MessageBagBM(MessageIDBM.RST_BM_0x00000097,
                     SN, Password);
                MessageBagBM backBM_IsOpenRs485 = new MessageBagBM(MessageIDBM.RST_BM_0x00000099, 
                    SN, Password);


                MessageBagBM backBM_GetDefaultSetting_Rnd = this.CmdHandler.SendMessageBagWait(backBM_GetDefaultSetting);

                MessageBagBM backBM_GetMonitor_Rnd = this.CmdHandler.SendMessageBagWait(backBM_GetMonitor);

                MessageBagBM backBM_GetWhiteListAlarmConfig_Rnd = this.CmdHandler.SendMessageBagWait(backBM_GetWhiteListAlarmConfig);

                MessageBagBM backBM_GetAntiDetectionMonState_Rnd = this.CmdHandler.SendMessageBagWait(backBM_GetAntiDetectionMonState);

                MessageBagBM backBM_IsOpenRs485_Rnd = this.CmdHandler.SendMessageBagWait(backBM_IsOpenRs485);


                if (backBM_GetDefaultSetting_Rnd != null && backBM_GetDefaultSetting_Rnd.MessageData.Count > 0)
                {
                    m_AllFunctionInfo = backBM_GetDefaultSetting_Rnd.MessageData[0] as AllFunctionInfo;

                    // The six fields are set together from one reply. When the 0x07 reply is
                    // missing or empty, they all keep whatever values the caller passed in.
                    commDevice.SaveRecordMode = (Int32)m_AllFunctionInfo.RecordMode;
                    commDevice.FQHMode = (Int32)m_AllFunctionInfo.FQH;
                    commDevice.ReadCardTimeIntervalSecond = (Int32)m_AllFunctionInfo.ReadCardIntervalSecond;
                    commDevice.UseReadCardValidata = (Int32)m_AllFunctionInfo.ReadCardValidata;
                    commDevice.UseMainBoardBuzzer = m_AllFunctionInfo.MainBoardBuzzer;
                    commDevice.UseCardBecomeDueRemind = m_AllFunctionInfo.CardBecomeDueRemind;
                    // The code is recorded only after the fields have been copied, so a
                    // non-Timeout entry means the matching fields on commDevice were updated.
                    resultDic[MessageIDBM.RST_BM_0x00000007] = ResultCodeConverter.ToYKTResultCode(backBM_GetDefaultSetting_Rnd.Head.ResultCode);
                }

                if (backBM_GetMonitor_Rnd != null && backBM_GetMonitor_Rnd.MessageData.Count > 0)
                {
                    commDevice.UseMonitor = (bool)backBM_GetMonitor_Rnd.MessageData[0];
                    resultDic[MessageIDBM.RST_BM_0x0000002A] = ResultCodeConverter.ToYKTResultCode(backBM_GetMonitor_Rnd.Head.ResultCode);
                }

                if (backBM_GetWhiteListAlarmConfig_Rnd != null && backBM_GetWhiteListAlarmConfig_Rnd.MessageData.Count > 0)
                {
                    commDevice.UseBlackListAlarm = (bool)backBM_GetWhiteListAlarmConfig_Rnd.MessageData[0];
                    resultDic[MessageIDBM.RST_BM_0x00000095] = ResultCodeConverter.ToYKTResultCode(backBM_GetWhiteListAlarmConfig_Rnd.Head.ResultCode);
                }

                if (backBM_GetAntiDetectionMonState_Rnd != null && backBM_GetAntiDetectionMonState_Rnd.MessageData.Count > 0)
                {
                    // The 0x97 reply sets UseAntiDetection. UseMonitor comes only from the 0x2A
                    // reply above.
                    commDevice.UseAntiDetection = (bool)backBM_GetAntiDetectionMonState_Rnd.MessageData[0];
                    resultDic[MessageIDBM.RST_BM_0x00000097] = ResultCodeConverter.ToYKTResultCode(backBM_GetAntiDetectionMonState_Rnd.Head.ResultCode);
                }

                if (backBM_IsOpenRs485_Rnd != null && backBM_IsOpenRs485_Rnd.MessageData.Count > 0)
                {
                    commDevice.UseChecked485 = (bool)backBM_IsOpenRs485_Rnd.MessageData[0];
                    resultDic[MessageIDBM.RST_BM_0x00000099] = ResultCodeConverter.ToYKTResultCode(backBM_IsOpenRs485_Rnd.Head.ResultCode);
                }

                // commDevice is the same object that was passed in, now updated only for the
                // queries whose replies carried data.
                resultAction(resultDic, commDevice);

            }
            else
            {
                // Offline returns an empty dictionary rather than entries preset to Timeout, as
                // Msg0xBL804008Handler and Msg0xBL804009Handler do. Callers must not assume any
                // key exists.
                resultAction(new Dictionary<int, YKTResultCode>(), commDevice);
            }
        }
        /// <summary>
        /// Sets the FireFightingAlarmType, SmogAlarmType and BanditAlarmType values with commands
        /// 0x0E, 0x1A and 0x10. Each request carries its parameter as its only data item.
        /// </summary>
        public override void Msg0xBL804009Handler(FireFightingAlarmType fireType, SmogAlarmType somgType, BanditAlarmType bangitType, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            // All three alarm results start as Timeout. Each stays that way unless its own
            // reply arrives.
            Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
            // Keys are the command ID constants, in the same order as the requests sent below.
            resultDic.Add(MessageIDBM.RST_BM_0x0000000E, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x0000001A, YKTResultCode.Timeout);
            resultDic.Add(MessageIDBM.RST_BM_0x00000010, YKTResultCode.Timeout);

            if (this.IsConnect)
            {
                MessageBagBM bagBackBM_SetFireAlarmSupport = new MessageBagBM(MessageIDBM.RST_BM_0x0000000E, SN, Password);
                bagBackBM_SetFireAlarmSupport.MessageData.Add(fireType);

                MessageBagBM bagBackBM_SetSmogAlarmSupport = new MessageBagBM(MessageIDBM.RST_BM_0x0000001A, SN, Password);
                bagBackBM_SetSmogAlarmSupport.MessageData.Add(somgType);

                MessageBagBM bagBackBM_SetBanditAlarmSupport = new MessageBagBM(MessageIDBM.RST_BM_0x00000010, SN, Password);
                bagBackBM_SetBanditAlarmSupport.MessageData.Add(bangitType);

                // The three blocking sends run in this order whatever the earlier replies were. A
                // failed first setting still lets the other two be sent.
                MessageBagBM backBM_SetFireAlarmSupport_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetFireAlarmSupport);

                MessageBagBM backBM_SetSmogAlarmSupport_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetSmogAlarmSupport);

                MessageBagBM backBM_SetBanditAlarmSupport_Rnd = this.CmdHandler.SendMessageBagWait(bagBackBM_SetBanditAlarmSupport);

                // Any reply, OK or error, replaces the preset Timeout with the converted device
                // code for that command.
                if (backBM_SetFireAlarmSupport_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x0000000E] = ResultCodeConverter.ToYKTResultCode(backBM_SetFireAlarmSupport_Rnd.Head.ResultCode);
                }

                if (backBM_SetSmogAlarmSupport_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x0000001A] = ResultCodeConverter.ToYKTResultCode(backBM_SetSmogAlarmSupport_Rnd.Head.ResultCode);
                }

                if (backBM_SetBanditAlarmSupport_Rnd != null)
                {
                    resultDic[MessageIDBM.RST_BM_0x00000010] = ResultCodeConverter.ToYKTResultCode(backBM_SetBanditAlarmSupport_Rnd.Head.ResultCode);
                }
                // The dictionary always holds exactly three entries when it is reported here.
                resultAction(resultDic);
            }
            else
            {
                // When not connected, all three entries are Timeout, not DeviceOffline.
                resultAction(resultDic);
            }
        }
    }
}
