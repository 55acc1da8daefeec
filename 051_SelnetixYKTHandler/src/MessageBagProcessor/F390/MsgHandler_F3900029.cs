/*
 * Asks the F390 device found by a string key to download its event records into a given file path.
 * It answers the client with the device's result code and the records turned into SwingCardInfo
 * items. ConverToSwingCardInfo fills in each record from the device tree, the personnel tree and
 * the cards bound to the person. The connection state is not checked here, so only a missing
 * handler gives a DeviceOffline reply. A client that is not logged in gets no reply.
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
    /// 下载事件记录
    /// </summary>
    public class MsgHandler_F3900029 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x03900029; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2260); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            rndMsgID = YKTMessageID.YKT_0x04900029;
            // Position 0 is the device key and position 1 the file path handed on to the device
            // handler.
            string str_while = (string)messageBag.MessageData[0];
            string filePath = (string)messageBag.MessageData[1];

            if (yktClientHandler.HasLogin)
            {
                F390ServerHandler handler;
                Action<YKTResultCode, List<SwingRecord>> resultHandler = null;

                handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(str_while);
                if (handler != null && handler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if (handler != null)
                {
                    // The device's own result code becomes the reply status, so a failed download
                    // reaches the client as that code.
                    handler.Msg0x00000029Handler(filePath, resultHandler ?? (resultHandler = delegate (YKTResultCode resultCode, List<SwingRecord> resultList)
                    {
                        // isFinish is computed but not sent; the client gets the raw code and
                        // the records.
                        bool isFinish = YKTResultCodeHelper.IsOK(resultCode);
                        // The SwingRecord list goes out converted to SwingCardInfo, the items the
                        // reply carries; no records give null.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { ConverToSwingCardInfo(resultList) } );
                    }));
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }

        /// <summary>
        /// Returns null for a null or empty list. Otherwise it makes one SwingCardInfo for each
        /// record whose personnel ID and device both resolve to tree nodes, so the result can be
        /// shorter than the input or even empty.
        /// </summary>
        private List<SwingCardInfo> ConverToSwingCardInfo(List<SwingRecord> swingRecordList)
        {
            if (swingRecordList == null || swingRecordList.Count == 0)
            {
                return null;
            }
            List<SwingCardInfo> swingList = new List<SwingCardInfo>();
            // GetNode is looked up by the first record's machine ID as text; with no such device
            // node every record is left out.
            BaseViewNode deviceNode = DeviceTree.Single.GetNode(swingRecordList[0].MachineID.ToString());
            foreach (SwingRecord sr in swingRecordList)
            {
                // The person is found by the personnel ID that the device stored in the record.
                BaseViewNode person = PersonnelTree.Single.GetNodeMachine(sr.PersonnelID);
                if (person == null || deviceNode == null)
                {
                    continue;
                }
                // When the person has bound cards, the first one supplies the card number and
                // type; a null list leaves both unset.
                List<Card> cards = CardHelper.Single.GetBindingCardInfo(person.Identity.ID);
                SwingCardInfo swingCard = new SwingCardInfo();
                swingCard.CreateDateTime = sr.DTime;
                swingCard.DeviceGuid = deviceNode.Identity;
                // State is the record's mode as an int. MonitorType, AccessSign and SDID are fixed
                // values, and the door is the device node's first child.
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
                // Nation is used as a language key, so the item carries the localized text rather
                // than the stored value.
                swingCard.Nation = LanguageManager.GetString(p.Nation);
                swingCard.PerLocation = person.Location;
                // Keeps only the last 190 characters: a 250-character location becomes
                // Substring(60), which is characters 60 to 249. A location of 190 or fewer
                // characters passes unchanged.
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
