/*
 * Asks the device handler found by a string key, looked up as an F370AServerHandler, to download
 * generic group records into a given file path. It replies with the reported result code as status
 * and the returned string as the only payload item. A client that is not logged in gets no reply;
 * a missing handler gets DeviceOffline. The private ConverToSwingCardInfo maps SwingRecord lists
 * to SwingCardInfo items, filled in from the device and personnel trees and the bound cards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.CustomControl;
using System.Windows;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 下载通用组记录
    /// </summary>
    public class MsgHandler_F390002B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x0390002B; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2453); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            rndMsgID = YKTMessageID.YKT_0x0490002B;
            string str_while = (string)messageBag.MessageData[0];
            string filePath = (string)messageBag.MessageData[1];

            if (yktClientHandler.HasLogin)
            {
                F370AServerHandler handler;
                Action<YKTResultCode, string> resultHandler = null;

                handler = DeviceServerManager.Single.GetServerHander<F370AServerHandler>(str_while);
                if (handler != null && handler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if (handler != null)
                {
                    handler.Msg0x0000002BHandler( filePath, resultHandler ?? (resultHandler = delegate(YKTResultCode resultCode,string resultStr)
                    {
                        // The result string is sent as the only payload item, whether or not the
                        // result code reports success.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultStr });
                    }));
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }

        /// <summary>
        /// Returns null for a null or empty list. Every record uses the device node of the first
        /// record's machine ID, and records whose personnel ID has no node in the personnel tree
        /// are skipped.
        /// </summary>
        private List<SwingCardInfo> ConverToSwingCardInfo(List<SwingRecord> swingRecordList)
        {
            if (swingRecordList == null || swingRecordList.Count == 0)
            {
                return null;
            }
            List<SwingCardInfo> swingList = new List<SwingCardInfo>();
            BaseViewNode deviceNode = DeviceTree.Single.GetNode(swingRecordList[0].MachineID.ToString());
            foreach (SwingRecord sr in swingRecordList)
            {
                BaseViewNode person = PersonnelTree.Single.GetNodeMachine(sr.PersonnelID);
                if (person == null)
                {
                    continue;
                }
                // When the person has bound cards, only the first supplies the card number and
                // type; a null list leaves them unset.
                List<Card> cards = CardHelper.Single.GetBindingCardInfo(person.Identity.ID);
                SwingCardInfo swingCard = new SwingCardInfo();
                swingCard.CreateDateTime = sr.DTime;
                swingCard.DeviceGuid = deviceNode.Identity;
                // The record's mode becomes State as an int. Monitor type, access sign and SDID
                // are fixed values, and the door is the device node's first child.
                swingCard.State = (int)sr.Mode;
                swingCard.MonitorType = MonitorType.Device;
                swingCard.AccessSign = 1;
                swingCard.DoorGuid = deviceNode.FirstChild.Identity;
                swingCard.SDID = 1;
                if (cards != null)
                {
                    swingCard.CardNo = cards[0].CardNo;
                    swingCard.CardType = cards[0].CardType;
                }
                Personnel p = person.ObjectInfo as Personnel;
                swingCard.Name = p.Name;
                swingCard.PersonnelID = p.ID;
                swingCard.PhoneNumber = p.PhoneNumber;
                swingCard.CredentialsNum = p.CredentialsNum;
                swingCard.Sex = p.Sex;
                // Nation is treated as a language key and stored as its localized text.
                swingCard.Nation = LanguageManager.GetString(p.Nation);
                swingCard.PerLocation = person.Location;
                // Keeps the last 190 characters: a 300-character location becomes Substring(110),
                // while shorter values stay whole.
                if (swingCard.PerLocation.Length > 190)
                {
                    swingCard.PerLocation = swingCard.PerLocation.Substring(swingCard.PerLocation.Length - 190); 
                }
                swingList.Add(swingCard);
            }
            return swingList;
        }
    }
}
