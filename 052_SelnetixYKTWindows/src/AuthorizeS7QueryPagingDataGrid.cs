/*
 * Loads door authorisations through S7Authorize and keeps them in memory for paging and for
 * filtering by person name or card number. QueryAuthorizeAction resets the lists and passes the
 * node to the helper's Query, whose callback can run several times. Each OK batch is added to
 * CacheList, tops up RecordList to one page and triggers Refresh; the caller's callback fires on
 * the batch marked finished. The two CreateAuthorizeRecord overloads build a record from card info
 * or from comm info. Both attach the current door and device, plus the photo and name from the
 * personnel tree. OnSearchClick builds IncludeList from CacheList with GetIncludeList, then
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.HCC;
using System.Data;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 授权查询分页数据表格
    /// </summary>
    public class AuthorizeS7QueryPagingDataGrid : BasePagingDataGrid
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AuthorizeS7QueryPagingDataGrid()
            : base()
        {
            // The helper is created once per grid and reused by every query.
            AuthorizeHelper = new S7Authorize();
        }

        /// <summary>
        /// 授权帮助类
        /// </summary>
        public S7Authorize AuthorizeHelper { get; set; }

        /// <summary>
        /// 筛选条件集合
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<FilterItem> FilterFieldList
        {
            // Two filters are offered; GetIncludeList matches their DBField values "Name" and
            // "CardNo".
            get
            {
                return new System.Collections.ObjectModel.ObservableCollection<FilterItem>()
                {
                    new FilterItem("Name",LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key66),FilterType.Text),
                    new FilterItem("CardNo",LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key67),FilterType.Text)
                };
            }
        }

        /// <summary>
        /// 搜索按钮点击处理
        /// </summary>
        public override void OnSearchClick()
        {
            // Filtering runs first so that Refresh sees the new IncludeList.
            GetIncludeList();
            Refresh(null);
        }

        /// <summary>
        /// 查询授权动作
        /// </summary>
        /// <param name="node">搜索节点</param>
        /// <param name="callback">回调</param>
        public void QueryAuthorizeAction(BaseViewNode node, Action<YKTResultCode> callback)
        {
            // A null node returns without ever calling callback.
            if (node == null)
            {
                return;
            }
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();
            // This is cleared in the callback batch whose isFinished flag is set.
            IsInProcessOfLoading = true;
            AuthorizeHelper.Query(node, (resultCode, resultAuthorizeList, isFinished) =>
            {
                // The caller's callback runs with that batch's result code, before the batch's
                // records are added and before any error dialog.
                if (isFinished)
                {
                    IsInProcessOfLoading = false;
                    callback(resultCode);
                }
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (resultAuthorizeList != null && resultAuthorizeList.Count > 0)
                    {
                        resultAuthorizeList.ForEach((c) =>
                        {
                            CacheList.Add(c);
                            // Only the first ShowCount records go straight into RecordList; later
                            // ones stay in CacheList only. With ShowCount 20 and batches of 15 and
                            // 10, RecordList gets 15 and then 5.
                            if (RecordList.Count < ShowCount)
                            {
                                RecordList.Add(c);
                            }
                        });
                    }
                    // This runs after every OK batch, even an empty one.
                    Refresh(null);
                }
                else
                {
                    // A failing batch shows an error dialog with the localized result code, and
                    // none of its records are cached.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1001), LanguageManager.GetString(resultCode)), MessageBoxType.Error);
                }
            });
        }

        /// <summary>
        /// 创建授权记录
        /// </summary>
        /// <param name="cardInfo">卡信息</param>
        /// <returns>授权记录</returns>
        public AuthorizeRecord CreateAuthorizeRecord(Selnetix.S7.Struct.CardInfo cardInfo)
        {
            var record = new S7AuthorizeRecord();
            record.AuthorizeType = cardInfo.CardType;
            record.CardNo = cardInfo.CardNo;
            record.PermissionLimit = cardInfo.PassAuthority;
            record.UseHolidayLimit = cardInfo.UseHolidayLimit;

            // Door and device identities are set only when CurrentNode, its object and its parent
            // all exist.
            if (CurrentNode != null && CurrentNode.ObjectInfo != null && CurrentNode.Parent != null)
            {
                record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }

            // The card is looked up by number. Photo and name are set only when that card has a
            // positive PersonnelID found among the personnel nodes; otherwise they stay unset.
            var node = CardHelper.Single.GetCardInfo(cardInfo.CardNo);
            if (node != null)
            {
                var cardInfoTmp = (node.ObjectInfo as Card);
                var perDic = new Dictionary<int, BaseViewNode>();
                // The out argument replaces the dictionary created on the line above.
                if (cardInfoTmp.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out perDic))
                {
                    if (perDic.ContainsKey(cardInfoTmp.PersonnelID))
                    {
                        var personnInfo = (perDic[cardInfoTmp.PersonnelID].ObjectInfo as Personnel);
                        record.HeadPortrait = ImageHelper.GetBitmapImage(personnInfo.HeadPortraitBuff);
                        record.PersonnelName = personnInfo.Name;
                    }
                }
            }
            return record;
        }

        /// <summary>
        /// 创建授权记录
        /// </summary>
        /// <param name="commInfo">通讯信息</param>
        /// <returns>授权记录</returns>
        public AuthorizeRecord CreateAuthorizeRecord(S7CommInfo commInfo)
        {
            var record = new S7AuthorizeRecord();
            record.SDID = commInfo.SDID;
            // Comm values are cast to the S7 enum types; CardNo1 becomes the card number and is
            // also used for the lookup below.
            record.AuthorizeType = (Selnetix.S7.Struct.UserCardTypeS7)commInfo.CardType;
            record.CardNo = commInfo.CardNo1;
            record.Password = commInfo.Password;
            record.PermissionLimit = commInfo.AuthorityLimit;
            record.UseHolidayLimit = (Selnetix.S7.Struct.UseType)commInfo.HolidayTypeLimit;

            if (CurrentNode != null && CurrentNode.ObjectInfo != null && CurrentNode.Parent != null)
            {
                record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }

            // Same card-to-person lookup as in the card-info overload.
            var node = CardHelper.Single.GetCardInfo(commInfo.CardNo1);
            if (node != null)
            {
                var cardInfoTmp = (node.ObjectInfo as Card);
                var perDic = new Dictionary<int, BaseViewNode>();
                if (cardInfoTmp.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out perDic))
                {
                    if (perDic.ContainsKey(cardInfoTmp.PersonnelID))
                    {
                        var personnInfo = (perDic[cardInfoTmp.PersonnelID].ObjectInfo as Personnel);
                        record.HeadPortrait = ImageHelper.GetBitmapImage(personnInfo.HeadPortraitBuff);
                        record.PersonnelName = personnInfo.Name;
                    }
                }
            }
            return record;
        }

        /// <summary>
        /// 获取筛选结果集合
        /// </summary>
        public void GetIncludeList()
        {
            // A fresh list is built on every call, so empty search text or no selected filter
            // gives an empty IncludeList.
            IncludeList = new List<BaseNotifyPropertyChanged>();
            if (CacheList != null && SelectedFilterField != null)
            {
                switch (SelectedFilterField.Type)
                {
                    case FilterType.Text:
                        {
                            CacheList.ForEach((c) =>
                            {
                                var record = c as S7AuthorizeRecord;
                                var hasAdd = false;
                                if (!string.IsNullOrWhiteSpace(SearchText))
                                {
                                    switch (SelectedFilterField.DBField)
                                    {
                                        case "Name":
                                            // This is a case-sensitive substring match, and a
                                            // record with no name never matches.
                                            hasAdd = record.PersonnelName != null && record.PersonnelName.Contains(SearchText);
                                            break;
                                        case "CardNo":
                                            {
                                                ulong cardNo;
                                                // Numeric search text is normalised through ulong,
                                                // so "00123" becomes "123", and SearchText itself is
                                                // rewritten. Text that does not parse is matched as
                                                // typed.
                                                if (SelectedFilterField.DBField == "CardNo" && ulong.TryParse(SearchText, out cardNo))
                                                {
                                                    SearchText = cardNo.ToString();
                                                }
                                                // This is a substring match on the card number, so
                                                // "123" matches "45123".
                                                hasAdd = record.CardNo.Contains(SearchText);
                                                break;
                                            }
                                    }
                                    if (hasAdd)
                                    {
                                        this.IncludeList.Add(record);
                                    }
                                }
                            });
                            break;
                        }
                }
            }
            return;
        }
    }
}
