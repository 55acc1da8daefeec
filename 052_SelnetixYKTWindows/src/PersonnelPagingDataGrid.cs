/*
 * Lists the personnel under the personnel tree's focused node and filters them in memory by name,
 * code, location, sex or creation time. QueryPersonnelAction converts each personnel node found
 * below that focus into a PersonnelInfoRecord while holding queryLock. StopQuery can cut the load
 * short through IsStop. A search builds IncludeList from CacheList and then refreshes, so filters
 * apply only to what the last load put into CacheList.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class PersonnelPagingDataGrid : BasePagingDataGrid
    {
        /// <summary>
        /// Serialises QueryPersonnelAction calls, so two loads never rebuild CacheList at the same
        /// time.
        /// </summary>
        private object queryLock = new object();
        /// <summary>
        /// Checked between items during a load; StopQuery sets it without taking queryLock, so it
        /// can be set while a load holds the lock.
        /// </summary>
        private bool IsStop = false;
        public PersonnelPagingDataGrid()
        {
            UseFilter = true;
        }

        /// <summary>
        /// Builds a new list on each read; the SexType entry carries one EnumList item per SexType
        /// value, which GetIncludeList compares with SelectedEnum.
        /// </summary>
        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                var list = new ObservableCollection<FilterItem>();
                list.Add(new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text));
                var item = new FilterItem("SexType", LanguageManager.GetString(CommKey.Comm_Key89), FilterType.Enum);
                var dic = CommHelper.Fill<SexType>();
                foreach (var d in dic)
                {
                    item.EnumList.Add(new KeyValuePair<int, string>((int)d.Key, d.Value));
                }
                list.Add(item);
                list.Add(new FilterItem("PCode", LanguageManager.GetString(CommKey.Comm_Key1791), FilterType.Text));
                list.Add(new FilterItem("Location", LanguageManager.GetString(CommKey.Comm_Key1845), FilterType.Text));
                list.Add(new FilterItem("CreateDateTime", LanguageManager.GetString(CommKey.Comm_Key862), FilterType.Time));
                return list;
            }
        }

        public override void OnSearchClick()
        {
            GetIncludeList();
            Refresh();
        }

        /// <summary>
        /// node is only checked for null; the personnel loaded are found from the tree's FocusNode.
        /// The load runs on the calling thread while holding queryLock.
        /// </summary>
        public void QueryPersonnelAction(BaseViewNode node)
        {
            lock (queryLock)
            {
                if (node == null)
                    return;

                IsStop = false;
                IsInProcessOfLoading = true;
                Init();
                CacheList = new List<BaseNotifyPropertyChanged>();
                RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();

                #region 加载人员数据
                var selectedNode = PersonnelTreeHelper.Single.TreeView.FocusNode;
                var nodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(selectedNode, ObjectType.Personnel, true);
                var tmpList = new List<PersonnelInfoRecord>();
                nodeList.ForEach(c =>
                {
                    // Once StopQuery has run, the remaining nodes are skipped. The check after the
                    // loop keeps the partial list out of CacheList, leaving the grid empty.
                    if (IsStop)
                    {
                        return;
                    }
                    var newPersonnel = PersonnelInfoRecord.ConvertToPersonnelInfo(c);
                    tmpList.Add(newPersonnel);
                });
                if (!IsStop)
                {
                    CacheList.AddRange(tmpList);
                    Refresh();
                }
                #endregion
                // Cleared on both the finished and the stopped path; a null node returns before
                // the flag is ever set.
                IsInProcessOfLoading = false;
            }
        }

        public void StopQuery()
        {
            IsStop = true;
        }

        /// <summary>
        /// Rebuilds IncludeList from CacheList on each call, according to the selected field's
        /// type. Text fields need non-blank SearchText, the enum field matches SexType against
        /// SelectedEnum, and the time field keeps records created between StartTime and EndTime,
        /// both ends included.
        /// </summary>
        public void GetIncludeList()
        {
            IncludeList = new List<BaseNotifyPropertyChanged>();
            if (CacheList != null && SelectedFilterField != null)
            {
                switch (SelectedFilterField.Type)
                {
                    case FilterType.Text:
                        {
                            CacheList.ForEach(c =>
                            {
                                var personnel = c as PersonnelInfoRecord;
                                if (!string.IsNullOrWhiteSpace(SearchText))
                                {
                                    var isOk = false;
                                    switch (SelectedFilterField.DBField)
                                    {
                                        case "Name":
                                            // A null field never matches; Contains is ordinal and
                                            // case-sensitive.
                                            isOk = personnel.Name != null && personnel.Name.Contains(SearchText);
                                            break;
                                        case "PCode":
                                            isOk = personnel.PCode != null && personnel.PCode.Contains(SearchText);
                                            break;
                                        case "Location":
                                            isOk = personnel.Location != null && personnel.Location.Contains(SearchText);
                                            break;
                                    }

                                    if (isOk)
                                    {
                                        IncludeList.Add(personnel);
                                    }
                                }
                            });
                            break;
                        }
                    case FilterType.Enum:
                        {
                            CacheList.ForEach(c =>
                            {
                                var personnel = c as PersonnelInfoRecord;
                                switch (SelectedFilterField.DBField)
                                {
                                    case "SexType":
                                        if ((int)personnel.SexType == SelectedEnum)
                                        {
                                            IncludeList.Add(personnel);
                                        }
                                        break;
                                }
                            });
                            break;
                        }
                    case FilterType.Time:
                        {
                            CacheList.ForEach(c =>
                            {
                                var personnel = c as PersonnelInfoRecord;
                                if (personnel.CreateDateTime >= StartTime && personnel.CreateDateTime <= EndTime)
                                {
                                    IncludeList.Add(personnel);
                                }
                            });
                            break;
                        }
                }
            }
        }
    }
}
