/*
 * Shows a weekly list of PassageTimeWeekRecord objects for editing and hands edits back through
 * those same record objects. The constructor stores the caller's list in ModifyList. On the first
 * Loaded, a new ObservableCollection is built from that list, or from
 * PassageTimeWeekRecord.CreateDefaultList when it is null, and set on the dependency property.
 * Clicking a record's text opens EditPassageTimeWeekRecordItemDialog for that record, and OK just
 * ends with an OK result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
   /// <summary>
   /// EditPassageTimeWeekRecordDialog.xaml 的交互逻辑
   /// </summary>
   public partial class EditPassageTimeWeekRecordDialog : BasePopupWindowV2
   {
      #region 依赖属性
      /// <summary>
      /// 时间记录列表
      /// </summary>
      public static readonly DependencyProperty PassageTimeWeekRecordListProperty = DependencyProperty.Register("PassageTimeWeekRecordList", typeof(ObservableCollection<PassageTimeWeekRecord>), typeof(EditPassageTimeWeekRecordDialog), new PropertyMetadata(null));
      #endregion

      #region 属性
      /// <summary>
      /// 时间记录修改列表
      /// </summary>
      public List<PassageTimeWeekRecord> ModifyList { get; set; }

      /// <summary>
      /// 时间记录列表
      /// </summary>
      public ObservableCollection<PassageTimeWeekRecord> PassageTimeWeekRecordList
      {
         get { return (ObservableCollection<PassageTimeWeekRecord>)GetValue(PassageTimeWeekRecordListProperty); }
         set { SetValue(PassageTimeWeekRecordListProperty, value); }
      }
      #endregion

      #region 构造函数
      /// <summary>
      /// 构造函数
      /// </summary>
      /// <param name="recordList"></param>
      public EditPassageTimeWeekRecordDialog(List<PassageTimeWeekRecord> recordList)
      {
         InitializeComponent();

         Loaded += EditPassageTimeWeekRecordDialog_Loaded;

         ModifyList = recordList;
      }

      private void EditPassageTimeWeekRecordDialog_Loaded(object sender, RoutedEventArgs e)
      {

         // Detaching the handler stops the collection from being rebuilt if WPF raises Loaded
         // again, which would replace the collection instance already in use.
         Loaded -= EditPassageTimeWeekRecordDialog_Loaded;

         if (ModifyList != null)
         {
            // The new collection copies the element references. Edits to a record object therefore
            // show up in ModifyList's items, but adding or removing items here does not change
            // ModifyList itself.
            PassageTimeWeekRecordList = new ObservableCollection<PassageTimeWeekRecord>(ModifyList);
         }
         else
         {
            PassageTimeWeekRecordList = new ObservableCollection<PassageTimeWeekRecord>(PassageTimeWeekRecord.CreateDefaultList());
         }
      }

      #endregion

      #region 事件
      /// <summary>
      /// 确认按钮 
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      protected override void OnOKClick(object sender, RoutedEventArgs e)
      {
         this.DialogResult = DialogResultEx.OK;
      }

      private void TextBlock_PreviewMouseDown(object sender, MouseEventArgs e)
      {
         // The record is read from the TextBlock's Tag, so each clickable TextBlock must carry its
         // PassageTimeWeekRecord there.
         PassageTimeWeekRecord record = (sender as System.Windows.Controls.TextBlock).Tag as PassageTimeWeekRecord;

         EditPassageTimeWeekRecordItemDialog dialog = new EditPassageTimeWeekRecordItemDialog(record);
         dialog.ShowDialog(delegate (DialogResultEventArgs dialogResult) {
            if (dialogResult.DialogResult == DialogResultEx.OK)
            {
               // The item dialog edits the record's ItemList in place, so this only calls
               // OnPropertyChanged for "PassageTime" to refresh whatever shows that value.
               record.OnPropertyChanged("PassageTime");
            }
         });
      }

      private void TextBlock_PreviewMouseDown2(object sender, MouseEventArgs e)
      {
         var record = (sender as System.Windows.Controls.TextBlock).Tag as PassageTimeWeekRecord;
         record.Init();
      }
      #endregion
   }
}
