/*
 * Query grid for BL authorization records. QueryAuthorizeAction resets the cached and displayed
 * lists and asks the BLAuthorize helper created in the constructor to query the given tree node.
 * On an OK result it copies every returned record into CacheList and calls Refresh(null) to fill
 * the visible page; any other result code is shown as a hint dialog.
 */
#region << 引 用 >>

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;

#endregion

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 挂失授权记录的查询界面
    /// </summary>
    public class AuthorizeBLQueryPagingDataGrid : BasePagingDataGrid
    {
        #region << 构 造 函 数 声 明 区 >>

        /// <summary>
        /// 构造函数
        /// </summary>
        public AuthorizeBLQueryPagingDataGrid()
        {
            // AuthorizeHelper is public and settable, so a caller can replace it after
            // construction; the query uses whichever instance is set at call time.
            this.AuthorizeHelper = new BLAuthorize();
            this.CurrentDataGrid.Background = Brushes.Transparent;
        }

        #endregion

        #region << 属 性 声 明 区 >>

        /// <summary>
        /// 当前授权管理器
        /// </summary>
        public BaseAuthorize AuthorizeHelper { get; set; }


        #endregion

        #region << 方 法 声 明 区 >>

        #region > 专 用 方 法 <

        /// <summary>
        /// 根据挂失授权树节点查询授权数据的方法
        /// </summary>
        /// <param name="node">挂失授权树节点</param>
        /// <param name="callback"></param>
        public void QueryAuthorizeAction( BaseViewNode node, Action callback )
        {
            if (node == null)
            {
                return;
            }

            // The loading flag is raised before the asynchronous query and cleared first thing in
            // its result callback, whether the result is OK or not.
            this.IsInProcessOfLoading = true;
            // Both lists are replaced rather than cleared, so the grid empties at once and the new
            // query's results land in fresh collections.
            this.CacheList = new List<BaseNotifyPropertyChanged>();
            this.RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();
            this.AuthorizeHelper.Query(node, (resultCode, resultAuthorizeList) => {
                this.IsInProcessOfLoading = false;
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (resultAuthorizeList != null && resultAuthorizeList.Count > 0)
                    {
                        resultAuthorizeList.ForEach(c => {
                            this.CacheList.Add(c);
                        });
                        // RecordList is not filled here; Refresh(null) from the base grid is
                        // relied on to build the visible page from CacheList.
                        this.Refresh(null);
                    }
                    // This success message is shown for an OK result even when the returned list
                    // is null or empty.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1000)));
                }
                else
                {
                    // The result code is itself used as a language key, and its text is formatted
                    // into the failure message.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1001), LanguageManager.GetString(resultCode)), MessageBoxType.Hint);
                }
            });
        }
        #endregion

        #endregion

    }
}
