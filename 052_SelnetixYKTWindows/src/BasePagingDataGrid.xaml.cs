/*
 * Shows records in a paged grid, either read from the database through query text sent over the
 * connection or sliced from an in-memory list. Refresh first sets TotalCount and then fills
 * RecordList for the current page; each step dispatches on Mode and passes a callback along so
 * that the steps run in order. Derived classes supply the query text, turn each DataRow into a
 * record through CreateRecord, and react to create, delete and modify messages from the
 * connection. Columns declared on the control are moved into the inner grid when the control first
 * loads. A popup and row tooltips follow the mouse while DisplayToolTip is on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.CustomControl;
using System.Data;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using System.Windows.Controls.Primitives;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 设置Datagrid数据展示页,展示数据库或者本地缓存的数据，如果是数据库数据，可以做搜索查询并展示
    /// </summary>
    public partial class BasePagingDataGrid : UserControl
    {
        #region 属性

        /// <summary>
        /// Returns the inner grid named dataGrid; the page slices in RecordList are shown there.
        /// </summary>
        public BaseDataGrid CurrentDataGrid
        {
            get
            {
                return dataGrid;
            }
        }

        /// <summary>
        /// 当前经营单位节点
        /// </summary>
        public BaseViewNode CurrentNode { get; set; }           

        /// <summary>
        /// 当前与后台的连接
        /// </summary>
        YKTCommunication m_Communication;
        public YKTCommunication Communication
        {
            get
            {
                return m_Communication;
            }
            set
            {
                // The value must not be null, because the handler is detached from it at once;
                // removing before adding keeps a single subscription when the same connection is
                // assigned again.
                m_Communication = value;
                m_Communication.MessageBagReceived -= m_Communication_MessageBagReceived;
                m_Communication.MessageBagReceived += m_Communication_MessageBagReceived;
            }
        }

        /// <summary>
        /// 本地缓存数据（来自后台推送），本地生成表格数据
        /// </summary>
        public List<BaseNotifyPropertyChanged> CacheList { get; set; }

        /// <summary>
        /// 筛选结果列表
        /// </summary>
        public List<BaseNotifyPropertyChanged> IncludeList { get; set; }

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(ObservableCollection<DataGridColumn>),
           typeof(BasePagingDataGrid), new PropertyMetadata(null));
        public ObservableCollection<DataGridColumn> Columns
        {
            get { return (ObservableCollection<DataGridColumn>)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public static readonly DependencyProperty RecordListProperty = DependencyProperty.Register("RecordList", typeof(ObservableCollection<BaseNotifyPropertyChanged>),
          typeof(BasePagingDataGrid), new PropertyMetadata(null));
        public ObservableCollection<BaseNotifyPropertyChanged> RecordList
        {
            get { return (ObservableCollection<BaseNotifyPropertyChanged>)GetValue(RecordListProperty); }
            set { SetValue(RecordListProperty, value); }
        }

        public static readonly DependencyProperty RowHeightProperty = DependencyProperty.Register("RowHeight", typeof(double),
          typeof(BasePagingDataGrid), new PropertyMetadata(50.0));
        public double RowHeight
        {
            get { return (double)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }

        public static readonly DependencyProperty UseDragDropProperty = DependencyProperty.Register("UseDragDrop", typeof(bool),
          typeof(BasePagingDataGrid), new PropertyMetadata(false));
        public bool UseDragDrop
        {
            get { return (bool)GetValue(UseDragDropProperty); }
            set { SetValue(UseDragDropProperty, value); }
        }

        /// <summary>
        /// One-based page number: the cache path starts at (CurrentPage - 1) * ShowCount, so the
        /// default of 0 gives a negative start and the page stays empty.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(int), typeof(BasePagingDataGrid), new PropertyMetadata(0));
        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public static readonly DependencyProperty TotalPageProperty = DependencyProperty.Register("TotalPage", typeof(int), typeof(BasePagingDataGrid), new PropertyMetadata(0));
        public int TotalPage
        {
            get { return (int)GetValue(TotalPageProperty); }
            set { SetValue(TotalPageProperty, value); }
        }

        /// <summary>
        /// Set by the total-count step of Refresh, from the first cell of the count query or from
        /// the length of the active cache list.
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount", typeof(int), typeof(BasePagingDataGrid), new PropertyMetadata(0));
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        /// <summary>
        /// Page size, with a default of 20; it is used for the cache slicing below.
        /// </summary>
        public static readonly DependencyProperty ShowCountProperty = DependencyProperty.Register("ShowCount", typeof(int), typeof(BasePagingDataGrid), new PropertyMetadata(20));
        public int ShowCount
        {
            get { return (int)GetValue(ShowCountProperty); }
            set { SetValue(ShowCountProperty, value); }
        }

        /// <summary>
        /// Chooses which pair of loaders RefreshCurrentPage and RefreshTotalCount call; the default
        /// is DataBase.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(DataMode), typeof(BasePagingDataGrid), new PropertyMetadata(DataMode.DataBase));
        public DataMode Mode
        {
            get { return (DataMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// 是否正在加载数据
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(BasePagingDataGrid), new PropertyMetadata(false));
        /// <summary>
        /// Set to true before a load starts and cleared in the load's completion callback.
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// 是否使用数据筛选功能
        /// </summary>
        public static readonly DependencyProperty UseFilterProperty = DependencyProperty.Register("UseFilter", typeof(bool), typeof(BasePagingDataGrid), new PropertyMetadata(false));
        public bool UseFilter
        {
            get { return (bool)GetValue(UseFilterProperty); }
            set { SetValue(UseFilterProperty, value); }
        }

        /// <summary>
        /// 是否刷新功能
        /// </summary>
        public static readonly DependencyProperty UseFreshenProperty = DependencyProperty.Register("UseFreshen", typeof(bool), typeof(BasePagingDataGrid), new PropertyMetadata(false));
        public bool UseFreshen
        {
            get { return (bool)GetValue(UseFreshenProperty); }
            set { SetValue(UseFreshenProperty, value); }
        }

        /// <summary>
        /// 控制工具栏显示
        /// </summary>
        public static readonly DependencyProperty DisplayToolBarProperty = DependencyProperty.Register("DisplayToolBar", typeof(Visibility), typeof(BasePagingDataGrid), new PropertyMetadata(Visibility.Visible));
        public Visibility DisplayToolBar
        {
            get { return (Visibility)GetValue(DisplayToolBarProperty); }
            set { SetValue(DisplayToolBarProperty, value); }
        }

        /// <summary>
        /// 是否使用提示信息
        /// </summary>
        public static readonly DependencyProperty UseTipProperty = DependencyProperty.Register("UseTip", typeof(bool), typeof(BasePagingDataGrid), new PropertyMetadata(false));
        public bool UseTip
        {
            get { return (bool)GetValue(UseTipProperty); }
            set { SetValue(UseTipProperty, value); }
        }

        /// <summary>
        /// 提示信息内容
        /// </summary>
        public static readonly DependencyProperty TipTextProperty = DependencyProperty.Register("TipText", typeof(string), typeof(BasePagingDataGrid), new PropertyMetadata(string.Empty));
        public string TipText
        {
            get { return (string)GetValue(TipTextProperty); }
            set { SetValue(TipTextProperty, value); }
        }

        #endregion

        #region 刷新数据
        /// <summary>
        /// 加载完
        /// </summary>
        private void BasePagingDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so the column move below runs only on the first Loaded,
            // even if the control is later unloaded and loaded again.
            this.Loaded -= BasePagingDataGrid_Loaded;
            pagingToolBar.PageChanged -= pagingToolBar_PageChanged;
            pagingToolBar.PageChanged += pagingToolBar_PageChanged;

            // Columns works only as a staging list: its items go into the inner grid and it is
            // then emptied, so later column changes must go through CurrentDataGrid.Columns.
            CurrentDataGrid.Columns.Clear();
            if (Columns != null && Columns.Count > 0)
            {
                foreach (var column in Columns)
                {
                    CurrentDataGrid.Columns.Add(column);
                }
                //用完需清空临时集合
                Columns.Clear();
            }
        }

        /// <summary>
        /// 分页翻页事件
        /// </summary>
        private void pagingToolBar_PageChanged(PageChangedEventArgs e)
        {
            // Only the current page is reloaded here, not the total count; the slice reads
            // CurrentPage as it stands, and e is not used.
            IsInProcessOfLoading = true;
            RefreshCurrentPage(() =>
            {
                IsInProcessOfLoading = false;
            });
        }

        /// <summary>
        /// Passes the click to the virtual OnFreshenClick, which does nothing unless a derived
        /// class overrides it.
        /// </summary>
        private void pagingFreshen_Click(object sender, RoutedEventArgs e)
        {
            OnFreshenClick();
        }

        /// <summary>
        /// The dialog gets the inner grid's live column collection, not the emptied staging
        /// Columns.
        /// </summary>
        private void pagingSetting_Click(object sender, RoutedEventArgs e)
        {
            //参数对话框
            var dlg = new ColumnManagerDialog(CurrentDataGrid.Columns);
            dlg.ShowDialog(null);
        }

        /// <summary>
        /// 拖拽处理
        /// </summary>
        /// <param name="draggingPoint">拖拽对象的当前坐标</param>
        /// <returns></returns>
        public DataGridRow GetDraggingDataGridRow(Point draggingPoint)
        {
            // uiDataGridView serves only as a flag that the hit test reached a border owned
            // directly by a BaseDataGrid; the returned row is null when it did not.
            BaseDataGrid uiDataGridView = null;
            DataGridRow hoverDataGridRow = null;

            // The filter lets the test go into every visual, and the result callback stops at the
            // first Border whose visual parent is a BaseDataGrid.
            VisualTreeHelper.HitTest(CurrentDataGrid,
                dependencyObject =>
                {
                    return HitTestFilterBehavior.Continue;
                },
                hitTestResult =>
                {
                    if (hitTestResult.VisualHit is Border)
                    {
                        var border = hitTestResult.VisualHit as Border;
                        var parentControl = VisualTreeHelper.GetParent(border);
                        if (parentControl is BaseDataGrid)
                        {
                            uiDataGridView = parentControl as BaseDataGrid;
                            return HitTestResultBehavior.Stop;
                        }
                    }
                    return HitTestResultBehavior.Continue;
                },
                new PointHitTestParameters(draggingPoint));

            if (uiDataGridView != null)
            {
                // The point is given in grid coordinates, and GetRow is given that same point.
                var hoverNode = CurrentDataGrid.GetRow(CurrentDataGrid, draggingPoint);
                hoverDataGridRow = CurrentDataGrid.ItemContainerGenerator.ContainerFromItem(hoverNode) as DataGridRow;
            }

            return hoverDataGridRow;
        }
        #endregion

        #region 与后台的数据同步

        /// <summary>
        /// Only messages 0xF001, 0xF002 and 0xF003 are acted on, and each one needs enough items in
        /// MessageData; any other ID, or a null bag, is ignored.
        /// </summary>
        protected void m_Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    #region
                    // Create needs at least two data items; the first is passed on after an 'as'
                    // cast, so a non-BaseObject arrives at the hook as null.
                    case 0xF001:
                        //创建对象
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            var obj = e.MessageBag.MessageData[0] as BaseObject;
                            // The second item is read into reader but not passed to the hook.
                            var reader = e.MessageBag.MessageData[1];
                            this.OnCreateBaseObjectNotify(obj);
                        }
                        break;
                    case 0xF002:
                        //删除对象
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // This is a hard cast, so a first item of another type throws here
                            // instead of being skipped.
                            var removeGuid = (IdentityGUID)e.MessageBag.MessageData[0];
                            this.OnDeleteBaseObjectNofify(removeGuid);
                        }
                        break;
                    case 0xF003:
                        //修改对象
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            var oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            var newObject = e.MessageBag.MessageData[1] as BaseObject;
                            // Unlike create, modify reaches the hook only when both items are
                            // BaseObject instances.
                            if (oldObject != null && newObject != null)
                            {
                                this.OnModifyBaseObjectNotify(oldObject, newObject);
                            }
                        }
                        break;
                    #endregion
                }
            }
        }

        #endregion

        #region 继承类按钮点击事件，后台数据查询

        /// <summary>
        /// Passes the search button click through; the base does nothing, and derived classes put
        /// their query here.
        /// </summary>
        public virtual void OnSearchClick()
        {

        }

        public virtual void OnFreshenClick()
        {

        }

        /// <summary>
        /// 提供给界面的刷新数据用的接口
        /// </summary>
        /// <param name="callBack">刷新完成后的回调</param>
        public void Refresh(Action callBack = null)
        {
            // Nesting runs the count first and the page load only after the count callback;
            // IsInProcessOfLoading is only cleared here, so callers set it to true themselves.
            RefreshTotalCount(() =>
            {
                RefreshCurrentPage(() =>
                {
                    IsInProcessOfLoading = false;
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
            });
        }

        /// <summary>
        /// 刷新当前页
        /// </summary>
        public void RefreshCurrentPage(Action callback = null)
        {
            // A Mode other than DataBase or Cache does nothing and never calls the callback.
            switch (Mode)
            {
                case DataMode.DataBase:
                    GetCurrentPageDataByDataBase(callback);
                    break;
                case DataMode.Cache:
                    GetCurrentPageDataByCache(callback);
                    break;
            }
        }

        /// <summary>
        /// 刷新总数
        /// </summary>
        private void RefreshTotalCount(Action callback = null)
        {
            // As in RefreshCurrentPage, a Mode without a case skips the callback, so Refresh would
            // not go on to load the page.
            switch (Mode)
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
        /// 获取本地缓存的当前页的数据
        /// </summary>
        /// <returns></returns>
        private void GetCurrentPageDataByCache(Action callBack = null)
        {
            // A negative page returns at once, and RecordList is left as it was.
            if (CurrentPage < 0)
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            if (RecordList != null)
            {
                RecordList.Clear();

                // UseSearch switches the source from the full CacheList to the filtered
                // IncludeList.
                List<BaseNotifyPropertyChanged> resultList = UseSearch ? this.IncludeList : this.CacheList;

                // Example: CurrentPage 3 with ShowCount 20 gives startIndex 40.
                int startIndex = (CurrentPage - 1) * ShowCount;

                if (startIndex >= 0)
                {
                    // With startIndex 40 and 75 items, 75 > 60, so items 40 to 59 fill a whole
                    // page.
                    if (resultList.Count > startIndex + ShowCount)//大于每页设定个数
                    {
                        for (int i = startIndex; i < ShowCount + startIndex; i++)
                        {
                            RecordList.Add(resultList[i]);
                        }
                    }
                    else if (resultList.Count <= ShowCount)//小于每页设定个数
                    {
                        // With page 1 and 15 items, 15 <= 20, so all 15 items from index 0 are
                        // added.
                        for (int i = 0; i < resultList.Count; i++)
                        {
                            RecordList.Add(resultList[i]);
                        }
                    }
                    else//不足每页设定个数
                    {
                        // With startIndex 40 and 50 items, items 40 to 49 are added; a count of
                        // exactly 60 also ends up here and gives items 40 to 59.
                        for (int i = startIndex; i < resultList.Count; i++)
                        {
                            RecordList.Add(resultList[i]);
                        }
                    }
                }
            }
            // The callback runs on every path past the negative-page check, even when RecordList
            // is null.
            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// 获取本地缓存的总条目数
        /// </summary>
        /// <returns></returns>
        private void GetTotalCountByCache(Action callBack = null)
        {
            // The count comes from the same list that GetCurrentPageDataByCache slices, as chosen
            // by UseSearch.
            if (UseSearch)
            {
                TotalCount = IncludeList.Count;
            }
            else
            {
                TotalCount = CacheList.Count;
            }
            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// 获取数据库中当前页的记录数据
        /// </summary>
        private void GetCurrentPageDataByDataBase(Action callBack = null)
        {
            // An empty query text, which is the base default, or a closed connection skips the
            // request; the callback still runs, and RecordList stays cleared.
            var sql = GetCurrentPageSql();
            RecordList.Clear();
            if (!string.IsNullOrWhiteSpace(sql) && Communication != null && Communication.IsOpen)
            {
                // Cmd0x0008 sends the query text and passes the resulting DataTable to the lambda.
                YKTCmdHelper.Cmd0x0008((dataTable) =>
                {
                    // The reply gets a new collection instead of the cleared one, so the
                    // RecordList dependency property changes value and anything bound to it picks
                    // up the new instance.
                    RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // A null from CreateRecord drops that row; the base CreateRecord
                            // returns null for every row, so derived classes must override it.
                            var record = this.CreateRecord(row);
                            if (record != null)
                            {
                                RecordList.Add(record);
                            }
                        }
                    }
                    // The callback runs after the new page is filled, and a null or empty table
                    // still calls it.
                    if (callBack != null)
                    {
                        callBack();
                    }
                }, sql);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        /// <summary>
        /// 获取数据库中总条目数
        /// </summary>
        private void GetTotalCountByDataBase(Action callBack = null)
        {
            // The count query must return the total in the first column of the first row.
            var sql = GetTotalCountSql();

            // With no query text or no open connection, the callback is called right away.
            if (!string.IsNullOrWhiteSpace(sql) && Communication != null && Communication.IsOpen)
            {
                YKTCmdHelper.Cmd0x0008((dataTable) =>
                 {
                     if (dataTable != null && dataTable.Rows.Count > 0)
                     {
                         // An empty table leaves TotalCount at its earlier value; Convert.ToInt32
                         // throws if the cell cannot be converted.
                         TotalCount = Convert.ToInt32(dataTable.Rows[0][0]);
                     }
                     if (callBack != null)
                     {
                         callBack();
                     }
                 }, sql);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        #endregion

        #region 给继承类提供的接口
        /// <summary>
        /// 搜索条件
        /// </summary>
        public string ConditionString { get; set; }

        /// <summary>
        /// 获取数据总条数的数据库查询语句
        /// </summary>
        /// <returns></returns>
        protected virtual string GetTotalCountSql()
        {
            // The empty default makes GetTotalCountByDataBase skip the query and only call its
            // callback.
            return string.Empty;
        }

        /// <summary>
        /// 获取数据库中当前页的记录数据的数据库查询语句
        /// </summary>
        protected virtual string GetCurrentPageSql()
        {
            // Should return the query for one page; an empty string leaves the database page
            // empty.
            return string.Empty;
        }

        /// <summary>
        /// 获取数据库中总条目数的数据库查询语句
        /// </summary>
        protected virtual string GetAllPageSql()
        {
            return string.Empty;
        }

        /// <summary>
        /// 获取排序字段
        /// </summary>
        protected virtual string GetOrderField()
        {
            return string.Empty;
        }

        /// <summary>
        /// 创建当前页的记录中的每一条记录
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected virtual BaseNotifyPropertyChanged CreateRecord(DataRow row)
        {
            // A derived class maps a result row to a display record; returning null leaves that
            // row out of the page.
            return null;
        }

        /// <summary>
        /// 创建对象履行内存中的显示区域更新
        /// </summary>
        /// <param name="baseObject"></param>
        protected virtual void OnCreateBaseObjectNotify(BaseObject baseObject)
        {

        }

        /// <summary>
        /// 修改对象履行内存中的显示区域更新
        /// </summary>
        /// <param name="oldObject"></param>
        /// <param name="newObject"></param>
        protected virtual void OnModifyBaseObjectNotify(BaseObject oldObject, BaseObject newObject)
        {

        }

        /// <summary>
        /// 删除对象履行内存中的显示区域更新
        /// </summary>
        /// <param name="removeGuid"></param>
        protected virtual void OnDeleteBaseObjectNofify(IdentityGUID removeGuid)
        {

        }
        #endregion

        #region 设置当前页面的搜索功能



        public BasePagingDataGrid()
        {
            InitializeComponent();

            // The dependency property defaults are null, so each instance gets its own collections
            // here; XAML column entries land in Columns until the first Loaded moves them.
            Columns = new ObservableCollection<DataGridColumn>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();

            // Starting with an empty Text filter makes UseSearch true only once SearchText holds
            // non-blank text.
            SelectedFilterField = new FilterItem(string.Empty, string.Empty, FilterType.Text);

            // FilterFieldList is virtual and is read inside the base constructor, so an override
            // runs before the derived constructor body; the base returns null and leaves the combo
            // box alone.
            if (FilterFieldList != null)
            {
                cmbBox.SelectedIndex = 0;
            }

            this.Loaded += new RoutedEventHandler(BasePagingDataGrid_Loaded);
        }

        /// <summary>
        /// 筛选项初始化
        /// </summary>
        protected void Init()
        {
            // Resets the filter selection to the first entry and clears the text, which turns
            // UseSearch off again for Text filters.
            cmbBox.SelectedIndex = 0;
            SearchText = string.Empty;
        }

        /// <summary>
        /// Decides whether the cache path uses IncludeList. It is false with no selected filter;
        /// for a Text filter it is true only with non-blank SearchText; for Enum and every other
        /// type it is always true.
        /// </summary>
        public bool UseSearch
        {
            get
            {
                bool retval = false;
                if (SelectedFilterField != null)
                {
                    switch (SelectedFilterField.Type)
                    {
                        case FilterType.Text:
                            retval = !string.IsNullOrWhiteSpace(SearchText);
                            break;
                        case FilterType.Enum:
                            retval = true;
                            break;
                        default:
                            retval = true;
                            break;
                    }
                }
                return retval;
            }
        }

        /// <summary>
        /// 设置查询的筛选项
        /// </summary>
        public virtual ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                // The base has no filter fields; derived classes return their own list.
                return null;
            }
        }

        public static readonly DependencyProperty SelectedFilterFieldProperty = DependencyProperty.Register("SelectedFilterField", typeof(FilterItem),
             typeof(BasePagingDataGrid), new PropertyMetadata(null, (o, e) =>
             {
                 var view = o as BasePagingDataGrid;
                 if (e.NewValue != null)
                 {
                     FilterItem item = e.NewValue as FilterItem;
                     // When the user switches to an Enum filter, the second combo box goes back to
                     // its first entry.
                     if (item.Type == FilterType.Enum)
                     {
                         view.cmbBox1.SelectedIndex = 0;
                     }
                 }
             }));
        public FilterItem SelectedFilterField
        {
            get { return (FilterItem)GetValue(SelectedFilterFieldProperty); }
            set { SetValue(SelectedFilterFieldProperty, value); }
        }

        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string),
            typeof(BasePagingDataGrid), new PropertyMetadata(string.Empty));
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public static readonly DependencyProperty SelectedEnumProperty = DependencyProperty.Register("SelectedEnum", typeof(int),
            typeof(BasePagingDataGrid), new PropertyMetadata(0));
        public int SelectedEnum
        {
            get { return (int)GetValue(SelectedEnumProperty); }
            set { SetValue(SelectedEnumProperty, value); }
        }

        public static readonly DependencyProperty UseTimeConditionProperty = DependencyProperty.Register("UseTimeCondition", typeof(bool),
            typeof(BasePagingDataGrid), new PropertyMetadata(false));
        public bool UseTimeCondition
        {
            get { return (bool)GetValue(UseTimeConditionProperty); }
            set { SetValue(UseTimeConditionProperty, value); }
        }

        /// <summary>
        /// The default is taken from DateTime.Now once, when the static field is initialised, so
        /// every instance that never sets StartTime shares that moment minus one day.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime", typeof(DateTime),
            typeof(BasePagingDataGrid), new PropertyMetadata(DateTime.Now.AddDays(-1)));
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        /// <summary>
        /// EndTime's default is also fixed at type initialisation, not when each control is
        /// created.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime),
            typeof(BasePagingDataGrid), new PropertyMetadata(DateTime.Now));
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }
        /// <summary>
        /// Like the refresh button, search only calls a virtual hook that does nothing in the base.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            OnSearchClick();
        }
        #endregion

        #region 显示行上的附加信息
        /// <summary>
        /// 行附加信息的弹出框
        /// </summary>
        Popup CurrentToolTip = new Popup()
        {
            AllowsTransparency = true,
            Placement = PlacementMode.Mouse,
            PopupAnimation = PopupAnimation.Fade
        };

        /// <summary>
        /// 是否显示行附加信息
        /// </summary>
        public static readonly DependencyProperty DisplayToolTipProperty = DependencyProperty.Register("DisplayToolTip", typeof(bool), typeof(BasePagingDataGrid), new PropertyMetadata(false));
        /// <summary>
        /// Turns on the row hover handling in dataGrid_MouseMove; when false, mouse moves change
        /// nothing.
        /// </summary>
        public bool DisplayToolTip
        {
            get { return (bool)GetValue(DisplayToolTipProperty); }
            set { SetValue(DisplayToolTipProperty, value); }
        }

        /// <summary>
        /// 行内容提示文本
        /// </summary>
        public UIElement ToolTip
        {
            // This member hides the inherited FrameworkElement.ToolTip, so through this type it
            // reads and sets the popup's content.
            get { return CurrentToolTip.Child; }
            set { CurrentToolTip.Child = value; }
        }

        /// <summary>
        /// 事件添加地方
        /// </summary>
        private void dataGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // Exceptions while looking up the hovered row are ignored, so a failed lookup leaves
            // the popup state as it was.
            try
            {
                if (this.DisplayToolTip)
                {
                    // Maps the mouse position to a data item and then to its row container; the
                    // container is null when the pointer is not over a realised row.
                    var row = dataGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
                    var obj = this.dataGrid.ItemContainerGenerator.ContainerFromItem(row);
                    if (obj != null)
                    {
                        DataGridRow rowItem = obj as DataGridRow;
                        // The first time a row is entered it gets an empty tooltip with a
                        // one-second delay; later moves over a row that already has one call
                        // OnMouseEnterRow.
                        if (rowItem.ToolTip == null)
                        {
                            rowItem.ToolTip = new ToolTip()
                            {
                                Placement = PlacementMode.Mouse
                            };
                            ToolTipService.SetInitialShowDelay(rowItem, 1000);
                        }
                        else
                        {
                            OnMouseEnterRow(rowItem);
                        }
                        // Storing the index opens the popup when the index changes, as the
                        // CurrentRowIndex setter does.
                        this.CurrentRowIndex = rowItem.GetIndex();
                    }
                    else
                    {
                        // Off any row, -1 closes the popup.
                        this.CurrentRowIndex = -1;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Leaving the grid closes the popup through the CurrentRowIndex setter.
        /// </summary>
        private void dataGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            this.CurrentRowIndex = -1;
        }

        /// <summary>
        /// -1 means no row is under the mouse, and the popup is closed.
        /// </summary>
        int m_CurrentRowIndex = -1;

        /// <summary>
        /// 鼠标所在行
        /// </summary>
        public int CurrentRowIndex
        {
            get { return m_CurrentRowIndex; }
            set
            {
                // Only a real change acts, so moving within one row does not make the popup
                // flicker.
                if (m_CurrentRowIndex != value)
                {
                    // The popup is closed before the new index is stored and reopened for any
                    // index other than -1, so it places itself again at the mouse for the new row.
                    CurrentToolTip.IsOpen = false;
                    m_CurrentRowIndex = value;
                    if (m_CurrentRowIndex != -1)
                    {
                        CurrentToolTip.IsOpen = true;
                    }
                }
            }
        }

        /// <summary>
        /// Derived classes can fill the row's tooltip here; it is called only for rows that already
        /// have one.
        /// </summary>
        protected virtual void OnMouseEnterRow(DataGridRow rowItem)
        {

        }
        #endregion

    }

    /// <summary>
    /// 基础授权人员卡表格
    /// </summary>
    public class AuthorizeCU5816QueryPagingDataGrid : BasePagingDataGrid
    {
        /// <summary>
        /// Runs the authorize query; the constructor sets it to a CU5816Authorize, and it can be
        /// replaced before QueryAuthorizeAction is called.
        /// </summary>
        public BaseAuthorize AuthorizeHelper { get; set; }

        public AuthorizeCU5816QueryPagingDataGrid()
          : base()
        {
            AuthorizeHelper = new CU5816Authorize();
            // Makes the inner grid transparent for this derived grid only.
            CurrentDataGrid.Background = Brushes.Transparent;
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void QueryAuthorizeAction(BaseViewNode node, Action callback)
        {
            // A null node returns without calling callback or changing any state.
            if (node == null)
            {
                return;
            }

            // The flag is cleared at the start of the query reply, before the results are loaded.
            IsInProcessOfLoading = true;

            // Fresh lists drop the results of any earlier query before the new ones arrive.
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new ObservableCollection<BaseNotifyPropertyChanged>();

            AuthorizeHelper.Query(node, (resultCode, resultAuthorizeList) =>
            {
                IsInProcessOfLoading = false;

                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // Refresh runs only when rows came back; with none, the grid stays empty and
                    // TotalCount keeps its earlier value.
                    if (resultAuthorizeList != null && resultAuthorizeList.Count > 0)
                    {
                        resultAuthorizeList.ForEach(c => CacheList.Add(c));

                        // Refresh dispatches on Mode, and only the Cache path reads the CacheList
                        // filled here.
                        Refresh();
                    }

                    // The success message is shown on every OK result, including one with an empty
                    // list.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1000)));
                }
                else
                {
                    // The result code is looked up as a language key and placed into the error
                    // text.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1001), LanguageManager.GetString(resultCode)), MessageBoxType.Error);
                }

                // The caller's callback runs after the message box call, whatever the result was.
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
}
