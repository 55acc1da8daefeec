/*
 * Lists the cards held in memory by CardHelper.Single.CardNodeDic and filters them by name or card
 * number without any SQL. QueryCardAction fills CacheList on a worker task and hands the result to
 * the UI thread. A search builds IncludeList from CacheList before Refresh runs, so the filter
 * only sees what the last load put into CacheList.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Selnetix.YKT.Windows
{
    public class CardPagingDataGrid : BasePagingDataGrid
    {
        public CardPagingDataGrid()
        {
            UseFilter = true;
        }

        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                return new ObservableCollection<FilterItem>()
                {
                    new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text),
                    new FilterItem("CardNo", LanguageManager.GetString(CommKey.Comm_Key67), FilterType.Text)
                };
            }
        }

        /// <summary>
        /// The include list is rebuilt first, then Refresh runs.
        /// </summary>
        public override void OnSearchClick()
        {
            GetIncludeList();
            Refresh();
        }

        /// <summary>
        /// 查询卡片
        /// </summary>
        public void QueryCardAction()
        {
            // The lists are replaced before the task starts, so the grid stays empty and marked as
            // loading until the dispatcher callback runs.
            IsInProcessOfLoading = true;
            Init();
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
            // Cards are converted off the UI thread; CacheList and Refresh are touched only inside
            // Dispatcher.BeginInvoke, back on the UI thread.
            Task.Factory.StartNew(() =>
            {
                #region 加载卡片信息
                var tmpList = new List<CardInfoRecord>();
                foreach (var dev in CardHelper.Single.CardNodeDic)
                {
                    var newCard = CardInfoRecord.Create(dev.Value.ObjectInfo as Card);
                    tmpList.Add(newCard);
                }

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CacheList.AddRange(tmpList);
                    IsInProcessOfLoading = false;
                    Refresh();
                }));
                #endregion
            });
        }

        /// <summary>
        /// Rebuilds IncludeList from CacheList on each call; with blank SearchText or a non-text
        /// filter field, it stays empty.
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
                                var card = c as CardInfoRecord;
                                var isOk = false;
                                if (!string.IsNullOrWhiteSpace(SearchText))
                                {
                                    switch (SelectedFilterField.DBField)
                                    {
                                        case "Name":
                                            // Contains is an ordinal, case-sensitive match.
                                            isOk = card.Name.Contains(SearchText);
                                            break;
                                        case "CardNo":
                                            ulong t;
                                            // A numeric search is normalised through ulong, so
                                            // "00123" becomes "123", and SearchText itself is
                                            // overwritten with that form before matching.
                                            if (SelectedFilterField.DBField == "CardNo"
                                                && ulong.TryParse(SearchText, out t))
                                            {
                                                SearchText = t.ToString();
                                            }
                                            isOk = card.CardNo.Contains(SearchText);
                                            break;
                                    }

                                    if (isOk)
                                    {
                                        IncludeList.Add(card);
                                    }
                                }
                            });

                            break;
                        }
                }
            }
        }
    }
}
