/*
 * Writes one person to an F396 device and, when the device accepts, stores the matching card
 * authorization. A photo shorter than 100 characters triggers a lookup of the person's head image
 * through PersonnelTree and Personnel. On that path the image bytes replace the photo before the
 * record is sent. When there is no tree node or the lookup has no entry for the person, the record
 * goes out as received. Every branch ends in the same step: call MsgF396014Handler, call
 * CardAuthorize.AddCardAuthorizeV2 on an OK result and log a storage failure, then reply to the
 * client with the result code and an empty payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.F396.Struct;
using Selnetix.DataStructure;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    public class MsgHandler_F3960014 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x396014; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key3207); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x496014;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            String devID = (String)messageBag.MessageData[0];
            // Both are 'as' casts. perRecord and its Photo must not be null, since Photo.Length is
            // read below, and cardAuthorize's fields are read in the failure log message.
            PersonnelRecordF396 perRecord = messageBag.MessageData[1] as PersonnelRecordF396;
            CardAuthorize cardAuthorize = messageBag.MessageData[2] as CardAuthorize;
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            F396ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(devID);
            if (getHandler != null && getHandler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
            }
            if (getHandler == null || !getHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
            else
            {
                // The test is on the string length of Photo: a 60-character value takes the
                // head-image branch, while a 200-character one is sent unchanged.
                if (perRecord.Photo.Length < 100) //这是一个非常极限的判断
                {
                    //没有证件照，从人员头像里面取
                    BaseViewNode perNode = PersonnelTree.Single.GetNodeMachine(perRecord.UserId);
                    // A null node means no person is found in the tree for this user ID, so the
                    // record is sent without any image lookup.
                    if (perNode != null)
                    {
                        List<int> idList = new List<int>() { perNode.ObjectInfo.ID };
                        // The rest of the work, including the device call and the client reply,
                        // happens inside this callback. Nothing is sent to the client until the
                        // head-image lookup answers.
                        Personnel.GetPersonnelHeadByID(idList, (resultDic) =>
                        {
                            if (resultDic != null && resultDic.ContainsKey(perNode.ObjectInfo.ID))
                            {
                                // Face is cleared on this path, so after the blank checks below it
                                // is always sent as null.
                                perRecord.Face = "";
                                perRecord.Photo = "";
                                // This threshold is on the byte count of the image. A 5000-byte
                                // image becomes a 6668-character Base64 Photo with PhotoEnroll 1.
                                // An image of 100 bytes or fewer leaves Photo empty and
                                // PhotoEnroll 0.
                                if (resultDic[perNode.ObjectInfo.ID].Length > 100)
                                {
                                    perRecord.Photo = Convert.ToBase64String(resultDic[perNode.ObjectInfo.ID]);
                                    perRecord.Update = 0;
                                    perRecord.PhotoEnroll = 1;
                                }
                                else
                                {
                                    perRecord.Update = 0;
                                    perRecord.PhotoEnroll = 0;
                                }
                                // Blank or whitespace-only strings are turned into null for all
                                // five fields before sending. This happens only on this path; the
                                // other three calls send the record with whatever values it
                                // arrived with.
                                if (String.IsNullOrWhiteSpace(perRecord.Card))
                                    perRecord.Card = null;
                                if (String.IsNullOrWhiteSpace(perRecord.Palm))
                                    perRecord.Palm = null;
                                if (String.IsNullOrWhiteSpace(perRecord.Pwd))
                                    perRecord.Pwd = null;
                                if (String.IsNullOrWhiteSpace(perRecord.Face))
                                    perRecord.Face = null;
                                if (String.IsNullOrWhiteSpace(perRecord.Photo))
                                    perRecord.Photo = null;
                                getHandler.MsgF396014Handler(perRecord, ((resultCode) =>
                                {
                                    // The authorization record is stored only for an OK result
                                    // code. A storage failure is only logged and does not change
                                    // the result code sent to the client.
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        CardAuthorize.AddCardAuthorizeV2(cardAuthorize, (isOK) =>
                                        {
                                            if (!isOK)
                                            {
                                                Log.WriteLog($"插入F396授权记录失败 设备：{cardAuthorize.DeviceGuid.ToString()}，人员：{cardAuthorize.PersonnelName}");
                                            }
                                        });
                                    }
                                    // Reached for every result code, so the client gets an answer
                                    // once the device handler calls back.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                                        operatorLog, new List<object>());
                                }));
                            }
                            else
                            {
                                // When the head-image lookup fails or has no entry for this
                                // person, the record is sent as received. The authorization
                                // record is still stored on success.
                                getHandler.MsgF396014Handler(perRecord, ((resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        CardAuthorize.AddCardAuthorizeV2(cardAuthorize, (isOK) =>
                                        {
                                            if (!isOK)
                                            {
                                                Log.WriteLog($"插入F396授权记录失败 设备：{cardAuthorize.DeviceGuid.ToString()}，人员：{cardAuthorize.PersonnelName}");
                                            }
                                        });
                                    }
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                                        operatorLog, new List<object>());
                                }));
                            }
                        });
                    }
                    else
                    {
                        // With no tree node, the short photo is sent as it is, followed by the
                        // same authorization and reply step.
                        getHandler.MsgF396014Handler(perRecord, ((resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                CardAuthorize.AddCardAuthorizeV2(cardAuthorize, (isOK) =>
                                {
                                    if (!isOK)
                                    {
                                        Log.WriteLog($"插入F396授权记录失败 设备：{cardAuthorize.DeviceGuid.ToString()}，人员：{cardAuthorize.PersonnelName}");
                                    }
                                });
                            }
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                                operatorLog, new List<object>());
                        }));
                    }
                }
                else
                {
                    // With a Photo of 100 characters or more, no lookup is made and the record is
                    // sent as received.
                    getHandler.MsgF396014Handler(perRecord, ((resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            CardAuthorize.AddCardAuthorizeV2(cardAuthorize, (isOK) =>
                            {
                                if (!isOK)
                                {
                                    Log.WriteLog($"插入F396授权记录失败 设备：{cardAuthorize.DeviceGuid.ToString()}，人员：{cardAuthorize.PersonnelName}");
                                }
                            });
                        }
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                            operatorLog, new List<object>());
                    }));
                }
            }
        }
    }
}
