/*
 * Swing-card grid that gets its rows from a device command rather than from the database, and
 * filters them in memory. QuerySwingCardAction sends Cmd0xS700008 for the parent device of the
 * selected node, with an optional card number and a time range. Each result batch is turned into
 * SwingCardRecord rows through CreateSwingCardRecord and added to CacheList; only the first
 * ShowCount rows go straight into RecordList. CurrentNode is set by the query and read by
 * CreateSwingCardRecord, which returns null until a query has set it. OnSearchClick rebuilds
 * IncludeList from CacheList before refreshing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    public class S7SwingCardPagingDataGrid : SwingCardPagingDataGrid
    {
        /// <summary>
        /// Offers only Name and CardNo, the two fields that GetIncludeList can match.
        /// </summary>
        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                return new ObservableCollection<FilterItem>()
                {
                    new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text),
                    new FilterItem("CardNo", LanguageManager.GetString( CommKey.Comm_Key67),FilterType.Text)
                };
            }
        }

        public override void OnSearchClick()
        {
            // IncludeList has to be rebuilt before Refresh, because the refresh works from the
            // filtered set.
            GetIncludeList();

            Refresh(null);
        }

        /// <summary>
        /// 获取符合条件的记录集
        /// </summary>
        public void GetIncludeList()
        {
            // A new list is made on each call. If the search text is blank or no filter field is
            // selected, the list stays empty.
            IncludeList = new List<BaseNotifyPropertyChanged>();

            if (CacheList != null && SelectedFilterField != null)
            {
                switch (SelectedFilterField.Type)
                {
                    case FilterType.Text:
                        CacheList.ForEach(c =>
                        {
                            // The cast assumes that CacheList holds only SwingCardRecord rows,
                            // which QuerySwingCardAction is the one to fill.
                            SwingCardRecord record = c as SwingCardRecord;

                            bool matchFilter = false;

                            if (!string.IsNullOrWhiteSpace(SearchText))
                            {
                                switch (SelectedFilterField.DBField)
                                {
                                    case "Name":
                                        // String.Contains is an ordinal, case-sensitive match. For
                                        // example, "li" matches "Kali" but not "Li".
                                        matchFilter = record.Name.Contains(SearchText);
                                        break;
                                    case "CardNo":
                                        matchFilter = record.CardNo.Contains(SearchText);
                                        break;
                                }
                                if (matchFilter)
                                {
                                    IncludeList.Add(record);
                                }
                            }
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// The params must come in this order: query node, card-number string, start time, end
        /// time. The casts throw if a type does not match.
        /// </summary>
        public void QuerySwingCardAction(Action callback, params object[] param)
        {
            IsInProcessOfLoading = true;
            BaseViewNode queryNode = param[0] as BaseViewNode;
            string findCardNo = (string)param[1];
            DateTime startTime = (DateTime)param[2];
            DateTime endTime = (DateTime)param[3];

            // Returns before any list is reset or any command is sent, and callback is not called
            // on this path.
            if (queryNode == null)
            {
                return;
            }

            CurrentNode = queryNode;

            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();

            S7CommInfo qryInfo = new S7CommInfo();
            // The selected node is a door (CreateSwingCardRecord casts it to Door), so the command
            // goes to its parent device.
            qryInfo.Device = queryNode.Parent.ObjectInfo;
            qryInfo.CardNo1 = findCardNo;
            qryInfo.StartTime = startTime;
            qryInfo.EndTime = endTime;

            // The handler can run once per result batch. The loading flag is cleared and callback
            // called in three cases: a non-empty batch with isFollowUp true, an empty batch, or a
            // result code that is not OK.
            YKTCmdHelper.Cmd0xS700008(qryInfo, (resultCode, resultList, isFollowUp) =>
            {
                if (Selnetix.YKT.Comm.YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (resultList != null && resultList.Count > 0)
                    {
                        resultList.ForEach(c =>
                        {
                            SwingCardRecord record = CreateSwingCardRecord(c);
                            CacheList.Add(record);
                            // Caps the visible list at one page, so the first page appears while
                            // further batches are still arriving.
                            if (RecordList.Count < ShowCount)
                                RecordList.Add(record);

                        });
                        Refresh(null);
                        if (isFollowUp)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { IsInProcessOfLoading = false; }));
                            callback();
                        }
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(new Action(() => { IsInProcessOfLoading = false; }));
                        callback();
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(new Action(() => { IsInProcessOfLoading = false; }));
                    callback();
                }
            }
               );
        }

        /// <summary>
        /// Returns null when there is no current node or no info; a non-S7CommInfo argument makes
        /// info null.
        /// </summary>
        public override SwingCardRecord CreateSwingCardRecord(DevBaseInfo baseInfo)
        {
            if (CurrentNode == null || baseInfo == null)
            {
                return null;
            }

            S7CommInfo info = baseInfo as S7CommInfo;
            SwingCardRecord record = new SwingCardRecord();
            record.CardNo = info.CardNo1;
            record.State = info.State;
            record.CreateDateTime = info.StartTime;
            // Finds the personnel node bound to the card number. If none is found, Name is left
            // unset.
            BaseViewNode tmpNode = PersonnelTreeHelper.Single.GetBindingPersonnel(record.CardNo);
            record.DoorGuid = (CurrentNode.ObjectInfo as Door).Identity;
            record.DevLocation = CurrentNode.Location;
            if (tmpNode != null)
            {
                record.Name = tmpNode.NodeName;
                Dictionary<int, BaseViewNode> personnelDic;
                // When the bound node's ID is positive and it is present in the Personnel
                // dictionary, the name is taken from the Personnel object instead of the tree
                // node's label.
                if (tmpNode.ObjectInfo.ID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic) && personnelDic.ContainsKey(tmpNode.ObjectInfo.ID))
                {
                    record.Name = (personnelDic[tmpNode.ObjectInfo.ID].ObjectInfo as Personnel).Name;
                }
            }
            return record;
        }       
    }
}
