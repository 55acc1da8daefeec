/*
 * Edits the time slots of one PassageTimeWeekRecord. On Loaded the dialog binds to the record's
 * own ItemList rather than a copy, so adding and deleting slots change the record directly. Adding
 * is limited to three slots, and deleting removes every checked slot. OK succeeds only when at
 * least one slot exists and each slot begins strictly before it ends.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
   /// <summary>
   /// EditPassageTimeWeekRecordItemDialog.xaml 的交互逻辑
   /// </summary>
   public partial class EditPassageTimeWeekRecordItemDialog : BasePopupWindowV2
   {
      #region 依赖属性
      /// <summary>
      /// 时段记录列表
      /// </summary>
      public static readonly DependencyProperty PassageTimeWeekRecordListProperty = DependencyProperty.Register("PassageTimeWeekRecordList", typeof(ObservableCollection<PassageTimeWeekItemRecord>), typeof(EditPassageTimeWeekRecordItemDialog), new PropertyMetadata(null));
      #endregion

      #region 属性
      /// <summary>
      /// 当前记录
      /// </summary>
      public PassageTimeWeekRecord CurrentRecord { get; set; }

      /// <summary>
      /// 时段记录列表
      /// </summary>
      public ObservableCollection<PassageTimeWeekItemRecord> PassageTimeWeekRecordList
      {
         get { return (ObservableCollection<PassageTimeWeekItemRecord>)GetValue(PassageTimeWeekRecordListProperty); }
         set { SetValue(PassageTimeWeekRecordListProperty, value); }
      }
      #endregion

      #region 构造函数
      /// <summary>
      /// 构造函数
      /// </summary>
      /// <param name="record"></param>
      public EditPassageTimeWeekRecordItemDialog(PassageTimeWeekRecord record)
      {
         InitializeComponent();

         CurrentRecord = record;

         Loaded += EditPassageTimeWeekRecordItemDialog_Loaded;
      }

      private void EditPassageTimeWeekRecordItemDialog_Loaded(object sender, RoutedEventArgs e)
      {
         Loaded -= EditPassageTimeWeekRecordItemDialog_Loaded;
         // The ItemList is assigned, not copied, which is what lets the parent dialog just raise a
         // property change after OK.
         PassageTimeWeekRecordList = CurrentRecord.ItemList;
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
         // An empty list is rejected with a message, and no OK result is set.
         if (PassageTimeWeekRecordList.Count == 0)
         {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2878));
            return;
         }
         for (int i = 0; i < PassageTimeWeekRecordList.Count; i++)
         {
            PassageTimeWeekItemRecord record = PassageTimeWeekRecordList[i];
            // Equal times are rejected too: a slot from 08:00 to 08:00 fails just as one from
            // 09:00 to 08:00 does.
            if (record.BeginTime > record.EndTime || record.BeginTime == record.EndTime)
            {
               // i + 1 turns the zero-based index into the row number shown to the user, so the
               // first slot is reported as 1.
               MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key2879), i + 1));
               return;
            }
         }

         this.DialogResult = DialogResultEx.OK;
      }

      /// <summary>
      /// 添加时段记录项
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnAddItem_Click(object sender, RoutedEventArgs e)
      {
         // When three slots are already present, a fourth is refused with a message instead of
         // being added.
         if (PassageTimeWeekRecordList.Count < 3)
         {
            PassageTimeWeekRecordList.Add(new PassageTimeWeekItemRecord());
         }
         else
         {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2876));
         }
      }

      /// <summary>
      /// 删除时段项
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
      {
         // On an empty list the button does nothing and shows no message.
         if (PassageTimeWeekRecordList.Count > 0)
         {
            // Counting the checked slots first lets the dialog show a message when none are
            // checked, instead of silently doing nothing.
            int count = PassageTimeWeekRecordList.Count(c => c.IsChecked);
            if (count > 0)
            {
               for (int i = 0; i < PassageTimeWeekRecordList.Count; i++)
               {
                  if (PassageTimeWeekRecordList[i].IsChecked)
                  {
                     PassageTimeWeekRecordList.RemoveAt(i);
                     // RemoveAt shifts the next slot into index i, so stepping back re-examines
                     // that position. With slots 0 and 1 both checked, slot 0 is removed and i
                     // goes to -1, then back to 0. The former slot 1, now at index 0, is removed
                     // next.
                     i--;
                  }
               }
            }
            else
            {
               MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2877));
            }
         }
      }
      #endregion
   }
}
