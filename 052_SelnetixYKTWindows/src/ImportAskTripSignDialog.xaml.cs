/*
 * Imports leave, business-trip or sign-card records from an Excel workbook, with the kind chosen
 * by the AttendanceSignCardType passed to the constructor. The user picks a file through the
 * browse button or SelectedFileCallBack. Import then reads the sheet into a DataTable with
 * NPOIHelper and hands it to the parser that matches CurrentType. Each parser turns rows into
 * typed records, resolves the person by name through PersonnelTreeHelper, and drops rows that fail
 * lookup, validation or parsing. The parsed list replaces ImportTagRecordList before the result is
 * set to OK, so callers should read that list after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
   /// <summary>
   ///ImportAskTripSignDialog.xaml 的交互逻辑
   /// </summary>
   public partial class ImportAskTripSignDialog : BasePopupWindow
   {
      #region 依赖属性
      /// <summary>
      /// Defaults to an empty string, which Import treats the same as no file having been chosen.
      /// </summary>
      public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ImportAskTripSignDialog), new PropertyMetadata(string.Empty));

      /// <summary>
      /// 进度条
      /// </summary>
      public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ImportAskTripSignDialog), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));

      /// <summary>
      /// 进度条
      /// </summary>
      public static readonly DependencyProperty ProgressBarValueProperty = DependencyProperty.Register("ProgressBarValue", typeof(double), typeof(ImportAskTripSignDialog), new PropertyMetadata(0.00));

      /// <summary>
      /// 导入功能可用
      /// </summary>
      public static readonly DependencyProperty ImportEnabledProperty = DependencyProperty.Register("ImportEnabled", typeof(bool), typeof(ImportAskTripSignDialog), new PropertyMetadata(true));
      #endregion

      #region 属性
      /// <summary>
      /// 当前类型
      /// </summary>
      public AttendanceSignCardType CurrentType { get; set; }

      /// <summary>
      /// 导入的Tag记录
      /// </summary>
      public List<BaseTagRecord> ImportTagRecordList { get; set; }
      #endregion

      /// <summary>
      /// 构造函数
      /// </summary>
      /// <param name="type"></param>
      public ImportAskTripSignDialog(AttendanceSignCardType type)
      {
         this.InitializeComponent();

         // Any other type value leaves Title as it was.
         switch (type)
         {
            case AttendanceSignCardType.AskForLeave:
               this.Title = LanguageManager.GetString(CommKey.Comm_Key2990);
               break;
            case AttendanceSignCardType.Trip:
               this.Title = LanguageManager.GetString(CommKey.Comm_Key2991);
               break;
            case AttendanceSignCardType.SignCard:
               this.Title = LanguageManager.GetString(CommKey.Comm_Key2992);
               break;
         }

         this.CurrentType = type;
         // Because the list starts empty, a caller that reads it without a successful import gets
         // no records rather than null.
         this.ImportTagRecordList = new List<BaseTagRecord>();
      }

      /// <summary>
      /// 文件路径
      /// </summary>
      public string FilePath
      {
         get { return (string)this.GetValue(FilePathProperty); }
         set { this.SetValue(FilePathProperty, value); }
      }

      /// <summary>
      /// 信息提示
      /// </summary>
      public string ProgressDescript
      {
         get { return (string)this.GetValue(ProgressDescriptProperty); }
         set { this.SetValue(ProgressDescriptProperty, value); }
      }

      /// <summary>
      /// ProgressBarValue
      /// </summary>
      public double ProgressBarValue
      {
         get { return (double)this.GetValue(ProgressBarValueProperty); }
         set { this.SetValue(ProgressBarValueProperty, value); }
      }

      /// <summary>
      /// 导入功能Enabled
      /// </summary>
      public bool ImportEnabled
      {
         get { return (bool)this.GetValue(ImportEnabledProperty); }
         set { this.SetValue(ImportEnabledProperty, value); }
      }

      /// <summary>
      /// 浏览事件
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnBrower_Click(object sender, RoutedEventArgs e)
      {
         System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
         // Only .xlsx and .xls files are offered, one at a time; cancelling leaves FilePath
         // unchanged.
         fileDialog.Filter = "Excel File|*.xlsx;*.xls";
         fileDialog.Multiselect = false;
         if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            FilePath = fileDialog.FileName;
         }
      }

      /// <summary>
      /// 选择文件后的回调（包括拖拽文件）
      /// </summary>
      /// <param name="path"></param>
      private void SelectedFileCallBack(string path)
      {
         // Unlike the browse path, this one is not limited by a file dialog, so the path is
         // checked for an existing file before it replaces FilePath.
         if (System.IO.File.Exists(path))
         {
            FilePath = path;
         }
         else
         {
            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1211), path));
         }
      }

      /// <summary>
      /// 取消事件
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnCancel_Click(object sender, RoutedEventArgs e)
      {
         this.Close();
      }

      /// <summary>
      /// 导入信息
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnImport_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            if (string.IsNullOrWhiteSpace(FilePath))
            {
               MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1212)));
               return;
            }

            // Existence is checked again at import time because the path may no longer point at a
            // file by then.
            if (System.IO.File.Exists(FilePath))
            {
               // Errors raised while reading the workbook, or outside the per-row handlers, land
               // in the catch below and are shown with the exception message. A null table gets
               // its own message.
               DataTable dt = NPOIHelper.ImportExceltoDt(FilePath);
               if (dt != null)
               {
                  // An unrecognised type leaves both the list and the dialog result untouched.
                  switch (CurrentType)
                  {
                     case AttendanceSignCardType.AskForLeave:
                        ImportTagRecordList = ImportAsk(dt);
                        this.DialogResult = DialogResultEx.OK;
                        break;
                     case AttendanceSignCardType.Trip:
                        ImportTagRecordList = ImportTrip(dt);
                        this.DialogResult = DialogResultEx.OK;
                        break;
                     case AttendanceSignCardType.SignCard:
                        ImportTagRecordList = ImportSignCard(dt);
                        this.DialogResult = DialogResultEx.OK;
                        break;
                     default:
                        break;
                  }
               }
               else
               {
                  MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2993)));
               }
            }
            else
            {
               MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1211), FilePath));
            }
         }
         catch (Exception ex)
         {
            // Only ex.Message is shown. If the failure came before an assignment,
            // ImportTagRecordList keeps whatever it held before.
            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2994), ex.Message));
         }
      }

      /// <summary>
      /// 读取请假记录
      /// </summary>
      /// <param name="dataTable"></param>
      /// <returns></returns>
      private List<BaseTagRecord> ImportAsk(DataTable dataTable)
      {
         // Each row is parsed inside its own try, so a bad row is logged and skipped without
         // stopping the rest. A column missing from the sheet makes every row throw, which yields
         // an empty list rather than an error message.
         List<BaseTagRecord> records = new List<BaseTagRecord>();

         foreach (DataRow dr in dataTable.Rows)
         {
            try
            {
               // Columns are found by localized header text, so the sheet's headers must match the
               // strings of the current language.
               var typeStr = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key861)]);
               AskForLeaveRecord askForLeaveRecord = new AskForLeaveRecord();
               askForLeaveRecord.Name = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key66)]);
               askForLeaveRecord.Department = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key88)]);
               // DateTime.Parse throws on text it cannot read, which sends the row to the catch
               // and leaves it out.
               askForLeaveRecord.BeginTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key188)]));
               askForLeaveRecord.EndTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key189)]));
               askForLeaveRecord.CreateTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key862)]));
               askForLeaveRecord.TimeDuration = DBHelper.GetData<double>(dr[LanguageManager.GetString(CommKey.Comm_Key3256)]);
               askForLeaveRecord.Cause = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key863)]);

               // People are matched by name only. The Department value is read but plays no part
               // in the lookup, and unknown names are skipped without a log entry.
               var node = PersonnelTreeHelper.Single.GetNode(askForLeaveRecord.Name);
               if (node == null)
               {
                  // 没有查找到该人员不作处理
                  continue;
               }

               // The type text is compared with the localized name of each enum value. When none
               // match, Type keeps its default value; if several match, the last one wins.
               foreach (AskForLeaveType eunm in Enum.GetValues(typeof(AskForLeaveType)))
               {
                  if (typeStr == LanguageManager.GetString(eunm))
                  {
                     askForLeaveRecord.Type = eunm;
                  }
               }

               // A begin time equal to the end time passes this check; only a begin later than the
               // end is dropped.
               if (askForLeaveRecord.BeginTime > askForLeaveRecord.EndTime)
               {
                  continue;
               }

               // The span limit uses TotalDays, so 365 days and one hour (about 365.04) is
               // dropped, while exactly 365 days is kept.
               if ((askForLeaveRecord.EndTime - askForLeaveRecord.BeginTime).TotalDays > 365)
               {
                  continue;
               }

               // Zero or negative durations are dropped; the duration is never compared with the
               // begin and end times.
               if (askForLeaveRecord.TimeDuration <= 0)
               {
                  continue;
               }
               // The ID from the tree node is set only after every check passes, just before the
               // record is kept.
               askForLeaveRecord.PersonnelID = node.ObjectInfo.ID;
               records.Add(askForLeaveRecord);
            }
            catch (Exception ex)
            {
               // The log keeps only the exception message, not which row failed.
               Log.WriteLog("导入请假记录异常 原因：" + ex.Message);
            }
         }
         return records;
      }

      /// <summary>
      /// 读取出差记录
      /// </summary>
      /// <param name="dataTable"></param>
      /// <returns></returns>
      private List<BaseTagRecord> ImportTrip(DataTable dataTable)
      {
         // Uses the same row handling and checks as ImportAsk, but has no type column and reads
         // the cause from a different header.
         List<BaseTagRecord> records = new List<BaseTagRecord>();
         foreach (DataRow dr in dataTable.Rows)
         {
            try
            {
               TripRecord tripRecord = new TripRecord();
               tripRecord.Name = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key66)]);
               tripRecord.Department = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key88)]);
               tripRecord.BeginTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key188)]));
               tripRecord.EndTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key189)]));
               tripRecord.CreateTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key862)]));
               tripRecord.TimeDuration = DBHelper.GetData<double>(dr[LanguageManager.GetString(CommKey.Comm_Key3256)]);
               tripRecord.Cause = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key869)]);

               // Unknown names are skipped without logging, as in the leave import.
               var node = PersonnelTreeHelper.Single.GetNode(tripRecord.Name);
               if (node == null)
               {
                  // 没有查找到该人员不作处理
                  continue;
               }

               // The limits match the leave import: a begin after the end, a span over 365 days or
               // a non-positive duration drops the row.
               if (tripRecord.BeginTime > tripRecord.EndTime)
               {
                  continue;
               }

               if ((tripRecord.EndTime - tripRecord.BeginTime).TotalDays > 365)
               {
                  continue;
               }

               if (tripRecord.TimeDuration <= 0)
               {
                  continue;
               }
               tripRecord.PersonnelID = node.ObjectInfo.ID;
               records.Add(tripRecord);
            }
            catch (Exception ex)
            {
               Log.WriteLog("导入出差记录异常 原因：" + ex.Message);
            }
         }
         return records;
      }

      /// <summary>
      /// 读取补卡记录
      /// </summary>
      /// <param name="dataTable"></param>
      /// <returns></returns>
      private List<BaseTagRecord> ImportSignCard(DataTable dataTable)
      {
         // Sign-card rows carry a single SignCardTime, so there are no range or duration checks. A
         // row is kept once its dates parse and the name is found.
         List<BaseTagRecord> records = new List<BaseTagRecord>();
         foreach (DataRow dr in dataTable.Rows)
         {
            try
            {
               var typeStr = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key865)]);
               SignCardRecord signCardRecord = new SignCardRecord();
               signCardRecord.Name = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key66)]);
               signCardRecord.Department = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key88)]);
               signCardRecord.SignCardTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key866)]));
               signCardRecord.CreateTime = DateTime.Parse(DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key862)]));
               signCardRecord.Cause = DBHelper.GetData<string>(dr[LanguageManager.GetString(CommKey.Comm_Key867)]);

               var node = PersonnelTreeHelper.Single.GetNode(signCardRecord.Name);
               if (node == null)
               {
                  // 没有查找到该人员不作处理
                  continue;
               }

               // A type text with no match leaves Type at its default, as in the leave import.
               foreach (SignCardType eunm in Enum.GetValues(typeof(SignCardType)))
               {
                  if (typeStr == LanguageManager.GetString(eunm))
                  {
                     signCardRecord.Type = eunm;
                  }
               }
               signCardRecord.PersonnelID = node.ObjectInfo.ID;
               records.Add(signCardRecord);
            }
            catch (Exception ex)
            {
               // Failed rows are logged and skipped, so the returned list can be shorter than the
               // sheet.
               Log.WriteLog("导入签卡记录异常 原因：" + ex.Message);
            }
         }
         return records;
      }
   }
}
