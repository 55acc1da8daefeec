/*
 * Loads the card authorisations stored for one door of a controller and shows them as
 * SwingCardRecord rows. QuerySwingCardAction takes the door node, sets CurrentNode and sends
 * Cmd0x402000A for the door's SDID. Each reply batch is converted through CreateSwingCardRecord,
 * which relies on CurrentNode for the door identity and location. Holder names are looked up in
 * the personnel tree by card number.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selnetix.YKT.Windows
{
    public class DKSwingCardPagingDataGrid : SwingCardPagingDataGrid
    {
        /// <summary>
        /// param[0] must be the door's BaseViewNode: its Parent holds the device and its Door.Tag
        /// is the door's SDID on that device. Any other first argument makes the method return
        /// without ever calling callback.
        /// </summary>
        public override void QuerySwingCardAction(Action callback, params object[] param)
        {
            var devNode = param[0] as BaseViewNode;
            if (devNode == null)
                return;

            CurrentNode = devNode;
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
            var types = new List<CardUserType>();
            foreach (var type in Enum.GetValues(typeof(CardUserType)))
            {
                types.Add((CardUserType)type);
            }
            var baseInfo = new DevBaseInfo();
            baseInfo.Device = devNode.Parent.ObjectInfo;
            baseInfo.SDID = (devNode.ObjectInfo as Door).Tag;
            // The reply may arrive in several batches; each batch appends to CacheList, and only
            // the first ShowCount records also go straight into RecordList before Refresh.
            YKTCmdHelper.Cmd0x402000A(baseInfo, (resultCode, resultList, isFollowUp) =>
            {
                if (YKT.Comm.YKTResultCodeHelper.IsOK(resultCode) && resultList.Count > 0)
                {
                    if (resultList != null && resultList.Count > 0)
                    {
                        resultList.ForEach(c =>
                        {
                            var newRecord = CreateSwingCardRecord(c);
                            CacheList.Add(newRecord);
                            if (RecordList.Count < ShowCount)
                            {
                                RecordList.Add(newRecord);
                            }
                        });
                        Refresh();
                    }
                }
                // callback runs once, on the batch without isFollowUp, whether it held records,
                // was empty or failed (a failed reply never has follow-ups).
                if (!isFollowUp)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// baseInfo must be a DK402CommInfo, and CurrentNode must already be set by
        /// QuerySwingCardAction, since its Door supplies DoorGuid and its Location supplies
        /// DevLocation.
        /// </summary>
        public override SwingCardRecord CreateSwingCardRecord(DevBaseInfo baseInfo)
        {
            var authority = baseInfo as DK402CommInfo;
            var record = new SwingCardRecord();
            record.SDID = authority.SDID;
            record.CardNo = authority.CardNo1;
            record.State = authority.State;
            record.CreateDateTime = authority.StartTime;
            var node = PersonnelTreeHelper.Single.GetBindingPersonnel(record.CardNo);
            record.DoorGuid = (CurrentNode.ObjectInfo as Door).Identity;
            record.DevLocation = CurrentNode.Location;
            // Without a bound personnel node, Name stays unset. With one, NodeName is used, unless
            // the Personnel found by ID in AllNodeDic supplies its Name instead.
            if (node != null)
            {
                record.Name = node.NodeName;
                Dictionary<int, BaseViewNode> d;
                if (node.ObjectInfo.ID > 0
                    && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out d)
                    && d.ContainsKey(node.ObjectInfo.ID))
                {
                    var personnel = d[node.ObjectInfo.ID].ObjectInfo as Personnel;
                    record.Name = personnel.Name;
                }
            }
            return record;
        }
    }
}
