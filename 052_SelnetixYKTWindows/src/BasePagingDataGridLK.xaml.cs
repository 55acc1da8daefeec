/*
 * A WPF user control that shows records a page at a time in a data grid, with a paging toolbar,
 * filter fields and a hover tooltip. Records come either from SQL text that derived classes
 * supply, sent through the cloud connection, or from in-memory lists (CacheList, or IncludeList
 * while a search is active), depending on Mode. Refresh first sets TotalCount and then loads the
 * current page into RecordList, chaining the two steps through callbacks; a page change from the
 * toolbar reloads only the page. Object create, modify and delete notifications arriving on the
 * connection are passed to virtual hooks for derived classes to handle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xaml;
using Selnetix.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// BasePagingDataGridLK.xaml 的交互逻辑
    /// </summary>
    public partial class BasePagingDataGridLK : UserControl
    {
        #region 依赖属性注册

        /// <summary>
        /// Columns is a staging list: columns put here before the control loads are moved into the
        /// inner grid by the Loaded handler.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(ObservableCollection<DataGridColumn>), typeof(BasePagingDataGridLK), new PropertyMetadata(null));
        public static readonly DependencyProperty RecordListProperty = DependencyProperty.Register("RecordList", typeof(ObservableCollection<BaseNotifyPropertyChanged>), typeof(BasePagingDataGridLK), new PropertyMetadata(null));
        public static readonly DependencyProperty UseDragDropProperty = DependencyProperty.Register("UseDragDrop", typeof(bool), typeof(BasePagingDataGridLK), new PropertyMetadata(false));
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(int), typeof(BasePagingDataGridLK), new PropertyMetadata(0));
        public static readonly DependencyProperty TotalPageProperty = DependencyProperty.Register("TotalPage", typeof(int), typeof(BasePagingDataGridLK), new PropertyMetadata(0));
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount", typeof(int), typeof(BasePagingDataGridLK), new PropertyMetadata(0));
        /// <summary>
        /// Page size used by the cache paging arithmetic; with the default of 20, page 3 covers
        /// items 40 to 59.
        /// </summary>
        public static readonly DependencyProperty ShowCountProperty = DependencyProperty.Register("ShowCount", typeof(int), typeof(BasePagingDataGridLK), new PropertyMetadata(20));
        /// <summary>
        /// Selects where records come from: DataBase pages through SQL queries sent over
        /// Communication, Cache pages through CacheList or IncludeList.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(DataMode), typeof(BasePagingDataGridLK), new PropertyMetadata(DataMode.DataBase));
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(BasePagingDataGridLK), new PropertyMetadata(false));
        public static readonly DependencyProperty UseFilterProperty = DependencyProperty.Register("UseFilter", typeof(bool), typeof(BasePagingDataGridLK), new PropertyMetadata(false));
        /// <summary>
        /// When the chosen filter field is of enum type, the second combo box is reset to its first
        /// entry so a value is always selected.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterFieldProperty = DependencyProperty.Register("SelectedFilterField", typeof(FilterItem), typeof(BasePagingDataGridLK), new PropertyMetadata(null, (o, e) =>
        {
            var pagingDataGrid = o as BasePagingDataGridLK;
            if (e.NewValue != null)
            {
                FilterItem filter = e.NewValue as FilterItem;
                if (filter.Type == FilterType.Enum)
                {
                    pagingDataGrid.cmbBox1.SelectedIndex = 0;
                }
            }
        }));

        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(BasePagingDataGridLK), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SelectedEnumProperty = DependencyProperty.Register("SelectedEnum", typeof(int), typeof(BasePagingDataGridLK), new PropertyMetadata(0));
        /// <summary>
        /// These defaults are computed once, when the dependency property is registered, so every
        /// instance starts from that same moment rather than its own creation time.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime", typeof(DateTime), typeof(BasePagingDataGridLK), new PropertyMetadata(DateTime.Now.AddDays(-1)));
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(BasePagingDataGridLK), new PropertyMetadata(DateTime.Now));

        #endregion  

        /// <summary>
        /// FilterFieldList returns null in this class, so the first-entry selection happens only
        /// when a derived class overrides it to return a list.
        /// </summary>
        public BasePagingDataGridLK()
        {
            InitializeComponent();
            Columns = new ObservableCollection<DataGridColumn>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
            SelectedFilterField = new FilterItem(string.Empty, string.Empty, FilterType.Text);
            if (FilterFieldList != null)
            {
                cmbBox.SelectedIndex = 0;
            }
            this.Loaded += BasePagingDataGrid_Loaded;
        }

        public BaseDataGrid CurrentDataGrid
        {
            get { return this.dataGrid; }
        }

        public BaseViewNode CurrentNode { get; set; }

        /// <summary>
        /// Setting the connection subscribes to its message event; unsubscribing first means
        /// assigning the same connection twice still leaves one handler attached.
        /// </summary>
        Cloud.Protocol.CloudCommunication m_Communication;
        public Cloud.Protocol.CloudCommunication Communication
        {
            get { return m_Communication; }

            set
            {
                m_Communication = value;
                m_Communication.MessageBagReceived -= m_Communication_MessageBagReceived;
                m_Communication.MessageBagReceived += m_Communication_MessageBagReceived;
            }
        }

        /// <summary>
        /// Full record list paged through in Cache mode when no search is active.
        /// </summary>
        public List<BaseNotifyPropertyChanged> CacheList { get; set; }

        /// <summary>
        /// Search result list; UseSearch makes both cache paging and the cache count read from this
        /// list instead of CacheList.
        /// </summary>
        public List<BaseNotifyPropertyChanged> IncludeList { get; set; }

        public ObservableCollection<DataGridColumn> Columns
        {
            get { return (ObservableCollection<DataGridColumn>)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public ObservableCollection<BaseNotifyPropertyChanged> RecordList
        {
            get { return (ObservableCollection<BaseNotifyPropertyChanged>)GetValue(RecordListProperty); }
            set { SetValue(RecordListProperty, value); }
        }

        public bool UseDragDrop
        {
            get { return (bool)GetValue(UseDragDropProperty); }
            set { SetValue(UseDragDropProperty, value); }
        }

        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public int TotalPage
        {
            get { return (int)GetValue(TotalPageProperty); }
            set { SetValue(TotalPageProperty, value); }
        }

        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        public int ShowCount
        {
            get { return (int)GetValue(ShowCountProperty); }
            set { SetValue(ShowCountProperty, value); }
        }

        public DataMode Mode
        {
            get { return (DataMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        public bool UseFilter
        {
            get { return (bool)GetValue(UseFilterProperty); }
            set { SetValue(UseFilterProperty, value); }
        }

        private void BasePagingDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so the column transfer runs only on the first load even
            // if the control is loaded again.
            this.Loaded -= BasePagingDataGrid_Loaded;
            this.pagingToolBar.PageChanged -= pagingToolBar_PageChanged;
            this.pagingToolBar.PageChanged += pagingToolBar_PageChanged;
            // Grid columns are rebuilt from the staging list, after which the staging list is
            // emptied so each column is held only by the grid.
            this.CurrentDataGrid.Columns.Clear();
            if (Columns != null && Columns.Count > 0)
            {
                foreach (var column in this.Columns)
                {
                    this.CurrentDataGrid.Columns.Add(column);
                }
                this.Columns.Clear();
            }
        } 
       
        /// <summary>
        /// A page change reloads only the current page, keeping TotalCount as it is;
        /// IsInProcessOfLoading stays true until the page callback runs.
        /// </summary>
        void pagingToolBar_PageChanged(PageChangedEventArgs e)
        {
            this.IsInProcessOfLoading = true;
            RefreshCurrentPage(() =>
                {
                    this.IsInProcessOfLoading = false;
                });
            
        }

        private void pagingSetting_Click(object sender, RoutedEventArgs e)
        {
            ColumnManagerDialog dialog = new ColumnManagerDialog(this.CurrentDataGrid.Columns);
            dialog.ShowDialog(null);
        }

        /// <summary>
        /// Returns the row under a point, or null. The hit test first looks for a Border whose
        /// direct visual parent is a BaseDataGrid; only when one is found is the point mapped to an
        /// item and then to its generated row container.
        /// </summary>
        public DataGridRow GetDraggingDataGridRow(Point draggingPoint)
        {
            BaseDataGrid dataGrid = null;
            DataGridRow row = null;
            // The filter callback lets every element be tested; the result callback stops at the
            // first matching Border.
            VisualTreeHelper.HitTest(this.CurrentDataGrid, dependencyObject =>
                {
                    return HitTestFilterBehavior.Continue;
                },
                    hitTestResult =>
                    {
                        if (hitTestResult.VisualHit is Border)
                        {
                            Border border = hitTestResult.VisualHit as Border;
                            DependencyObject parent = VisualTreeHelper.GetParent(border);
                            if (parent is BaseDataGrid)
                            {
                                dataGrid = parent as BaseDataGrid;
                                return HitTestResultBehavior.Stop;
                            }
                        }
                        return HitTestResultBehavior.Continue;
                    }, new PointHitTestParameters(draggingPoint));
            // The grid found by the hit test serves only as a flag here; item lookup always runs
            // on CurrentDataGrid.
            if (dataGrid != null)
            {
                // GetRow is given a point relative to the grid, as the mouse-move handler passes a
                // point relative to the sender.
                var recordSource = this.CurrentDataGrid.GetRow(this.CurrentDataGrid, draggingPoint);
                if (recordSource != null)
                {
                    var container = this.CurrentDataGrid.ItemContainerGenerator.ContainerFromItem(recordSource);
                    if (container != null)
                    {
                        row = container as DataGridRow;
                    }
                }
            }
            return row;
        }

        #region 云通信响应函数

        /// <summary>
        /// Dispatches cloud messages by MsgID to the virtual create, modify and delete hooks;
        /// messages with any other ID, or a null bag, are ignored.
        /// </summary>
        protected void m_Communication_MessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    // Needs at least two data entries; the first is passed on even if it is not a
                    // BaseObject, in which case the hook receives null.
                    case 0xF001://创建对象通知
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            BaseObject baseObject = e.MessageBag.MessageData[0] as BaseObject;
                            string requestUserID = e.MessageBag.MessageData[1] as string;
                            OnCreateBaseObjectNotify(baseObject);
                        }
                        break;
                    // The hook is called only when both the old and new entries are BaseObject
                    // instances.
                    case 0xF003://修改对象通知
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            BaseObject oldBaseObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject newBaseObject = e.MessageBag.MessageData[1] as BaseObject;
                            if (oldBaseObject != null && newBaseObject != null)
                            {
                                OnModifyBaseObjectNotify(oldBaseObject, newBaseObject);
                            }
                        }
                        break;
                    // One entry is enough here; it is cast directly to IdentityGUID before being
                    // passed to the delete hook.
                    case 0xF002://移除对象通知
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            IdentityGUID removeGuid = (IdentityGUID)e.MessageBag.MessageData[0];
                            OnDeleteBaseObjectNofify(removeGuid);
                        }
                        break;
                }
            }
        }

        #endregion

        public virtual void OnSearchClick()
        {

        }

        /// <summary>
        /// Count and page loads are chained: the page load starts only from the count step's
        /// callback, and the caller's callback runs after the page has been filled.
        /// </summary>
        public void Refresh(Action callBack = null)
        {
            RefreshTotalCount(() =>
                {
                    RefreshCurrentPage(callBack);
                });
        }

        /// <summary>
        /// Only the two Mode cases are handled; for any other value nothing is loaded and the
        /// callback is not called.
        /// </summary>
        public void RefreshCurrentPage(Action callback = null)
        {
            switch (this.Mode)
            {
                case DataMode.DataBase:
                    GetCurrentPageDataByDataBase(callback);
                    break;
                case DataMode.Cache:
                    GetCurrentPageDataByCache(callback);
                    break;
            }
        }

        private void RefreshTotalCount(Action callback = null)
        {
            switch (this.Mode)
            {
                case DataMode.DataBase:
                    GetTotalCountByDataBase(callback);
                    break;
                case DataMode.Cache:
                    GetTotalCountByCache(callback);
                    break;
            }
        }

        /// <summary>
        /// Fills RecordList with the slice of the active cache list that belongs to CurrentPage,
        /// then runs the callback.
        /// </summary>
        private void GetCurrentPageDataByCache(Action callBack = null)
        {
            // A negative page leaves RecordList untouched but still runs the callback so callers
            // can finish their loading state.
            if (this.CurrentPage < 0)
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            // Page numbers are 1-based: page 1 has skipNum 0, and with ShowCount 20 page 3 starts
            // at index 40. A CurrentPage of 0 is treated as page 1, so skipNum is never negative.
            RecordList.Clear();
            var sourceList = UseSearch ? IncludeList : CacheList;
            var skipNum = Math.Max(0, (this.CurrentPage - 1) * this.ShowCount);
            // With ShowCount 20 and 45 items: page 1 takes items 0 to 19 through this branch; page
            // 3 skips 40 and, since 45 is not above 60, the last branch takes items 40 to 44. With
            // 15 items the middle branch shows all 15 whatever the page.
            if (sourceList.Count > skipNum + this.ShowCount)
            {
                for (int i = skipNum; i < this.ShowCount + skipNum; i++)
                {
                    RecordList.Add(sourceList[i]);
                }
            }
            else if (sourceList.Count <= this.ShowCount)
            {
                for (int i = 0; i < sourceList.Count; i++)
                {
                    RecordList.Add(sourceList[i]);
                }
            }
            else
            {
                for (int i = skipNum; i < sourceList.Count; i++)
                {
                    RecordList.Add(sourceList[i]);
                }
            }
            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// Uses the same list choice as the cache page load, so TotalCount matches the list being
        /// paged.
        /// </summary>
        private void GetTotalCountByCache(Action callBack = null)
        {
            if (UseSearch)
            {
                this.TotalCount = IncludeList.Count;
            }
            else
            {
                this.TotalCount = CacheList.Count;
            }
            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// Builds RecordList from the rows returned for GetCurrentPageSql. RecordList is cleared at
        /// once; if there is no SQL text or no open connection it stays empty and the callback is
        /// still run.
        /// </summary>
        private void GetCurrentPageDataByDataBase(Action callBack = null)
        {
            string sqlstr = GetCurrentPageSql();
            this.RecordList.Clear();
            if (!string.IsNullOrWhiteSpace(sqlstr) && this.Communication != null && this.Communication.IsOpen)
            {
                Action<DataTable> action = dataTable =>
                {
                    // A new collection is assigned rather than refilling the cleared one, so
                    // anything bound to RecordList sees a fresh instance.
                    this.RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // Rows for which CreateRecord returns null are skipped; the base
                            // implementation returns null for every row.
                            var item = CreateRecord(row);
                            if (item != null)
                            {
                                RecordList.Add(item);
                            }
                        }
                    }
                    if (callBack != null)
                    {
                        callBack();
                    }
                };
                // The helper is handed the SQL text and the action that consumes the resulting
                // DataTable; the callback runs only from inside that action.
                CloudCmdHelper.Cmd0x0008(action, sqlstr);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        private void GetTotalCountByDataBase(Action callBack = null)
        {
            string sqlstr = GetTotalCountSql();
            // As with the page query, when there is no count query or no open connection the
            // callback is still called, so Refresh goes on to load the current page.
            if (!string.IsNullOrWhiteSpace(sqlstr))
            {
                if (this.Communication != null && this.Communication.IsOpen)
                {
                    Action<DataTable> action = dataTable =>
                    {
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            // The count is read from the first cell of the first row; an empty or
                            // null result leaves TotalCount at its previous value.
                            this.TotalCount = Convert.ToInt32(dataTable.Rows[0][0]);
                        }
                        if (callBack != null)
                        {
                            callBack();
                        }
                    };
                    CloudCmdHelper.Cmd0x0008(action, sqlstr);
                }
                else if (callBack != null)
                {
                    callBack();
                }
            }
            else if (callBack != null)
            {
                callBack();
            }
        }

        public string ConditionString { get; set; }

        /// <summary>
        /// The four SQL builders return empty text here, which makes database mode load nothing
        /// until a derived class overrides them.
        /// </summary>
        protected virtual String GetTotalCountSql()
        {
            return string.Empty;
        }

        protected virtual String GetCurrentPageSql()
        {
            return string.Empty;
        }

        protected virtual string GetAllPageSql()
        {
            return string.Empty;
        }

        protected virtual string GetOrderField()
        {
            return string.Empty;
        }

        /// <summary>
        /// Maps one result row to a record object; returning null drops the row from the page.
        /// </summary>
        protected virtual BaseNotifyPropertyChanged CreateRecord(DataRow row)
        {
            return null;
        }

        /// <summary>
        /// Notification hooks called from the message handler; they do nothing unless overridden.
        /// </summary>
        protected virtual void OnCreateBaseObjectNotify(BaseObject baseObject)
        {

        }

        protected virtual void OnModifyBaseObjectNotify(BaseObject oldObject, BaseObject newObject)
        {

        }

        protected virtual void OnDeleteBaseObjectNofify(IdentityGUID removeGuid)
        {

        }

        /// <summary>
        /// Selects the first filter field and clears the search text; for a text filter this makes
        /// UseSearch false again.
        /// </summary>
        protected void Init()
        {
            cmbBox.SelectedIndex = 0;
            SearchText = string.Empty;
        }

        /// <summary>
        /// True when a non-text filter field is selected, or when a text filter is selected and
        /// SearchText has non-blank content; false when no field is selected.
        /// </summary>
        public bool UseSearch
        {
            get
            {
                bool usesearch = false;
                if (SelectedFilterField != null)
                {
                    var type = SelectedFilterField.Type;
                    if (type == FilterType.Text)
                    {
                        if (!string.IsNullOrWhiteSpace(SearchText))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                return usesearch;
            }
        }


        /// <summary>
        /// Filter fields offered to the user; null here, so derived classes supply the list.
        /// </summary>
        public virtual ObservableCollection<FilterItem> FilterFieldList
        {
            get { return null; }
        }

        public FilterItem SelectedFilterField
        {
            get { return (FilterItem)GetValue(SelectedFilterFieldProperty); }
            set { SetValue(SelectedFilterFieldProperty, value); }
        }

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public int SelectedEnum
        {
            get { return (int)GetValue(SelectedEnumProperty); }
            set { SetValue(SelectedEnumProperty, value); }
        }

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            OnSearchClick();
        }

        #region 鼠标移动提示

        public bool DisplayToolTip
        {
            get { return (bool)GetValue(DisplayToolTipProperty); }
            set { SetValue(DisplayToolTipProperty, value); }
        }

        public static readonly DependencyProperty DisplayToolTipProperty = DependencyProperty.Register(nameof(DisplayToolTip), typeof(bool), typeof(BasePagingDataGridLK), new PropertyMetadata(false));


        /// <summary>
        /// Popup that follows the mouse; it is opened and closed through CurrentRowIndex.
        /// </summary>
        Popup CurrentToolTip = new Popup()
        {
            AllowsTransparency = true,
            Placement = PlacementMode.Mouse,
            PopupAnimation = PopupAnimation.Fade,
        };

        /// <summary>
        /// Reads and sets the popup's content, not the control's own tooltip.
        /// </summary>
        public UIElement ToolTip
        {
            get { return CurrentToolTip.Child; }
            set { CurrentToolTip.Child = value; }
        }

        /// <summary>
        /// Index of the row under the mouse, with -1 meaning no row.
        /// </summary>
        int m_CurrentRowIndex = -1;
        public int CurrentRowIndex
        {
            get { return m_CurrentRowIndex; }

            set
            {
                // Only a change of index reopens the popup, so moving within the same row leaves
                // it open; setting -1 closes it without reopening.
                if (m_CurrentRowIndex != value)
                {
                    CurrentToolTip.IsOpen = false;
                    m_CurrentRowIndex = value;
                    if (m_CurrentRowIndex != -1)
                        CurrentToolTip.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Runs only when DisplayToolTip is true. The mouse position relative to the sender is
        /// mapped to an item and then to its row; any exception from this lookup is caught and
        /// discarded, leaving the tooltip state as it was.
        /// </summary>
        private void dataGrid_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (DisplayToolTip)
                {
                    var item = dataGrid.GetRow(sender, e.GetPosition((IInputElement)sender));

                    var row = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row != null)
                    {
                        // The first time the mouse is over a row it receives a ToolTip shown at
                        // the mouse with a one-second initial delay (1 * 1000 ms); OnMouseEnterRow
                        // is called only on later moves over a row that already has one.
                        if (row.ToolTip == null)
                        {
                            ToolTip tt = new ToolTip();
                            tt.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                            row.ToolTip = tt;
                            ToolTipService.SetInitialShowDelay(row, 1 * 1000);
                        }
                        else
                        {
                            OnMouseEnterRow(row);
                        }
                        // Moving onto a different row changes the index, which closes the popup
                        // and opens it again for the new row.
                        CurrentRowIndex = row.GetIndex();
                    }
                    else
                    {
                        // A point that maps to no generated row clears the index and closes the
                        // popup.
                        CurrentRowIndex = -1;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Leaving the grid clears the index, which closes the popup.
        /// </summary>
        private void dataGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            CurrentRowIndex = -1;
        }

        /// <summary>
        /// Hook for derived classes to update per-row tooltip content; empty here.
        /// </summary>
        protected virtual void OnMouseEnterRow(DataGridRow rowItem)
        {

        }

        #endregion
    }
}
