/*
 * Queries HCC attendance records page by page and shows them in a list. When first loaded, it
 * builds three search fields: card ID as text, check date as a time range and attendance type as
 * an enum, and it selects the card ID field. The search button combines the selected field, its
 * matching input (SearchText, StartTime and EndTime, or SelectedEnum), Page and SelectedPageCount
 * into a PageQueryDataStruct. It sends this through YKTCmdHelper.Cmd0x003B and fills each returned
 * record's person and department names from the personnel tree before binding. As an
 * ICommModuleControl it reports the HCC type, and its Init and Dispose do nothing.
 */
using Selnetix.CustomControl;
using Selnetix.HCC;
using Selnetix.HCC.Struct;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.CommManager
{
    /// <summary>
    /// HCCControl.xaml 的交互逻辑
    /// </summary>
    public partial class HCCControl : UserControl, ICommModuleControl
    {
        public HCCControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(HCCControl_Loaded);
        }

        void HCCControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs only once. FilterFieldList and HCCRecordList are created here, so
            // btnSearch_Click depends on the control having loaded first.
            this.Loaded -= new RoutedEventHandler(HCCControl_Loaded);

            FilterFieldList = new ObservableCollection<FilterItem>();
            FilterFieldList.Add(new FilterItem("ID_CARD", LanguageManager.GetString(CommKey.Comm_Key2890), FilterType.Text));
            FilterFieldList.Add(new FilterItem("CHECK_DATE", LanguageManager.GetString(CommKey.Comm_Key2891), FilterType.Time));
            // The enum field's choices come from the ATTEND_TYPE values, and SelectedEnum holds
            // the chosen value as an int.
            FilterFieldList.Add(new FilterItem("ATTEND_TYPE", LanguageManager.GetString(CommKey.Comm_Key2892), FilterType.Enum)
            {
                EnumList = Selnetix.YKT.Windows.CommHelper.FillV2<ATTEND_TYPE>()
            });

            HCCRecordList = new ObservableCollection<HCCKQRecord>();

            // Selecting the first item, the text field, also runs the SelectedFilterField
            // callback, which does nothing for a non-enum field.
            SelectedFilterField = FilterFieldList[0];
        }

        #region ICommModuleControl Members

        public CommModuleType CurrentModuleType
        {
            get 
            {
                return CommModuleType.HCC;
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Nothing is released here, so the filter state and the record list stay as they were when
        /// another tab is selected.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion

        #region 查询条件选择部分
        public static readonly DependencyProperty FilterFieldListProperty =
            DependencyProperty.Register("FilterFieldList",
            typeof(ObservableCollection<FilterItem>),
            typeof(HCCControl),
            new PropertyMetadata(null)
            );

        /// <summary>
        /// 查询条件分类
        /// </summary>
        public ObservableCollection<FilterItem> FilterFieldList
        {
            get { return (ObservableCollection<FilterItem>)GetValue(FilterFieldListProperty); }
            set { SetValue(FilterFieldListProperty, value); }
        }

        public static readonly DependencyProperty UseFilterProperty =
            DependencyProperty.Register("UseFilter",
            typeof(bool),
            typeof(HCCControl),
            new PropertyMetadata(false)
            );

        /// <summary>
        /// 该模块是否使用过滤器
        /// </summary>
        public bool UseFilter
        {
            get { return (bool)GetValue(UseFilterProperty); }
            set { SetValue(UseFilterProperty, value); }
        }

        public static readonly DependencyProperty SelectedFilterFieldProperty =
           DependencyProperty.Register("SelectedFilterField",
           typeof(FilterItem),
           typeof(HCCControl),
           new PropertyMetadata(null, (o, e) =>
               {
                   // Reacts only to enum fields. Switching to one resets cmbBox1 to its first
                   // entry, so an attendance type is already chosen. Text and time fields leave
                   // their inputs untouched.
                   var control = o as HCCControl;

                   if (e.NewValue != null)
                   {
                       var item = e.NewValue as FilterItem;
                       if (item.Type == FilterType.Enum)
                       {
                           control.cmbBox1.SelectedIndex = 0;
                       }
                   }
               })
           );
        /// <summary>
        /// 选择的查询项
        /// </summary>
        public FilterItem SelectedFilterField
        {
            get { return (FilterItem)GetValue(SelectedFilterFieldProperty); }
            set { SetValue(SelectedFilterFieldProperty, value); }
        }

        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText",
            typeof(string),
            typeof(HCCControl),
            new PropertyMetadata(string.Empty)
            );
        /// <summary>
        /// TextBox上面的输入内容
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public static readonly DependencyProperty SelectedEnumProperty =
            DependencyProperty.Register("SelectedEnum",
            typeof(int),
            typeof(HCCControl),
            new PropertyMetadata(0)
            );

        /// <summary>
        /// 下拉框上的值（枚举）
        /// </summary>
        public int SelectedEnum
        {
            get { return (int)GetValue(SelectedEnumProperty); }
            set { SetValue(SelectedEnumProperty, value); }
        }

        /// <summary>
        /// The default is computed once, when the type's static fields are initialized, giving a
        /// moment one day before then. EndTime's default is captured the same way.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.Register("StartTime",
            typeof(DateTime),
            typeof(HCCControl),
            new PropertyMetadata(DateTime.Now.AddDays(-1))
            );

        /// <summary>
        /// 流水查询开始时间
        /// </summary>
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime",
            typeof(DateTime),
            typeof(HCCControl),
            new PropertyMetadata(DateTime.Now)
            );
        /// <summary>
        /// 流水查询结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public static readonly DependencyProperty PageProperty =
            DependencyProperty.Register("Page",
            typeof(int),
            typeof(HCCControl),
            new PropertyMetadata(1)
            );
        /// <summary>
        /// 当前页
        /// </summary>
        public int Page
        {
            get { return (int)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }

        /// <summary>
        /// Page sizes offered for selection. SelectedPageCount defaults to 20, which is one of
        /// these values.
        /// </summary>
        public static readonly DependencyProperty ShowCountListProperty =
            DependencyProperty.Register("ShowCountList",
            typeof(HashSet<int>),
            typeof(HCCControl),
            new PropertyMetadata(new HashSet<int> { 10, 20, 50, 100, 500 })
            );

        /// <summary>
        /// 显示记录总数下拉框显示条数集合
        /// </summary>
        public HashSet<int> ShowCountList
        {
            get { return (HashSet<int>)GetValue(ShowCountListProperty); }
            set { SetValue(ShowCountListProperty, value); }
        }

        public static readonly DependencyProperty SelectedPageCountProperty =
            DependencyProperty.Register("SelectedPageCount",
            typeof(int),
            typeof(HCCControl),
            new PropertyMetadata(20)
            );
        /// <summary>
        /// 每页显示的记录数
        /// </summary>
        public int SelectedPageCount
        {
            get { return (int)GetValue(SelectedPageCountProperty); }
            set { SetValue(SelectedPageCountProperty, value); }
        }

        public static readonly DependencyProperty HCCRecordListProperty =
            DependencyProperty.Register("HCCRecordList",
            typeof(ObservableCollection<HCCKQRecord>),
            typeof(HCCControl),
            new PropertyMetadata(null)
            );

        public ObservableCollection<HCCKQRecord> HCCRecordList
        {
            get { return (ObservableCollection<HCCKQRecord>)GetValue(HCCRecordListProperty); }
            set { SetValue(HCCRecordListProperty, value); }
        }
        #endregion

        //查询工作记录
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Page numbers start at 1, so zero or a negative value is reset to 1 before the query
            // is built.
            if (Page <= 0) Page = 1;

            var paramData = new PageQueryDataStruct();
            paramData.pageIndex = Page;
            paramData.pageSize = SelectedPageCount;
            //按时间降序，也就是查询最新数据
            paramData.sortText = "CHECK_DATE desc";

            // Each condition begins with " and " followed by the field's DBField. For the Text
            // field with SearchText AB'12, this gives and ID_CARD = 'AB''12', because single
            // quotes are doubled; blank text adds no condition. For the Enum field with
            // SelectedEnum 2, it gives and ATTEND_TYPE = 2. For the Time field, it gives a BETWEEN
            // with both times in yyyy-MM-dd HH:mm:ss form, and both ends are included.
            switch (SelectedFilterField.Type)
            {
                case FilterType.Text:
                    if (!string.IsNullOrWhiteSpace(SearchText))
                    {
                        paramData.condition = string.Format(" and {0} = '{1}'", SelectedFilterField.DBField, SearchText.Replace("'", "''"));
                    }
                    break;
                case FilterType.Enum:
                    paramData.condition = string.Format(" and {0} = {1}", SelectedFilterField.DBField, SelectedEnum);
                    break;
                case FilterType.Time:
                    paramData.condition = string.Format(" and {0} BETWEEN '{1}' and '{2}'", SelectedFilterField.DBField, 
                        StartTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
            }

            // Old results are cleared before the request. If the command returns null or no
            // records, the list stays empty.
            HCCRecordList.Clear();
            YKTCmdHelper.Cmd0x003B((resultCode, recordList) =>
                {
                    if (recordList != null && recordList.Count > 0)
                    {
                        foreach (HCCKQRecord record in recordList)
                        {
                            // A record whose card ID matches a personnel node gets that node's
                            // name as CJR and its parent's name as CJDEPTID. Records with no match
                            // keep whatever those fields already held.
                            BaseViewNode node = PersonnelTreeHelper.Single.GetNodeIDCard(record.ID_CARD);
                            if(node != null){
                                record.CJR = node.NodeName;
                                record.CJDEPTID = node.Parent.NodeName;
                            }
                        }
                        // A new collection replaces the cleared one instead of adding to it, so
                        // the whole page reaches the bindings through a single property change.
                        HCCRecordList = new ObservableCollection<HCCKQRecord>(recordList);
                    }
                }, paramData);
        }

        private void hcc_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
