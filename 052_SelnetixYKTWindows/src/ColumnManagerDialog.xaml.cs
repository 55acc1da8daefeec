/*
 * Popup that takes the columns of a data grid and exposes them as a list of ColumnRecord entries
 * for binding. The constructor builds that list once from the collection it receives. Later
 * changes to Columns do not rebuild it, because no handler watches the collection.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ColumnManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnManagerDialog : BasePopupWindow
    {
        #region 构造函数
        public ColumnManagerDialog(ObservableCollection<DataGridColumn> columns)
        {
            InitializeComponent();

            Columns = columns;
            ColumnRecordList = new ObservableCollection<ColumnRecord>();

            #region 数据表格列列表
            // A null collection leaves ColumnRecordList empty rather than null, so bindings still
            // see a valid collection.
            if (Columns != null)
            {
                // Indexes are 1-based and follow the column order: the third column is created
                // with index 3.
                int index = 1;
                foreach (var column in Columns)
                {
                    ColumnRecord item = ColumnRecord.Create(index, column);
                    ColumnRecordList.Add(item);
                    index++;
                }
            }
            #endregion
        }
        #endregion 构造函数

        #region 数据表格列集合 绑定属性
        /// <summary>
        /// 数据表格列集合
        /// </summary>
        public ObservableCollection<DataGridColumn> Columns { get; set; }
        #endregion
        #region 数据表格配置列表记录集合 依赖绑定属性
        /// <summary>
        /// Because this is a dependency property, filling it after InitializeComponent still
        /// notifies the XAML bindings.
        /// </summary>
        public static readonly DependencyProperty ColumnRecordListProperty = DependencyProperty.Register(
            "ColumnRecordList",
            typeof(ObservableCollection<ColumnRecord>),
            typeof(ColumnManagerDialog),
            new PropertyMetadata(null));

        /// <summary>
        /// 数据表格配置列表记录集合
        /// </summary>
        public ObservableCollection<ColumnRecord> ColumnRecordList
        {
            get { return (ObservableCollection<ColumnRecord>)GetValue(ColumnRecordListProperty); }
            set { SetValue(ColumnRecordListProperty, value); }
        }
        #endregion
    } // end class
} // end namespace
