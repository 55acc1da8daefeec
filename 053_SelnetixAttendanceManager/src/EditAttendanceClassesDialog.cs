/*
 * Assigns one attendance class ID and one UseAttendance flag to a set of personnel nodes, then
 * shows how each update turned out. When the window loads, it walks a copy of the node list with
 * CommFunction.AsynForeachList and sends each changed Personnel through Cmd0x0005. Each result is
 * added to PersonnelRecordList and counted as a success or an error. A failed update has its
 * values put back on the Personnel object. When the walk finishes, a completion message is shown;
 * an empty or null node list gives a different message instead.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// EditAttendanceClassesDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditAttendanceClassesDialog : BasePopupWindow
    {
        public static readonly DependencyProperty PersonnelRecordListProperty =
            DependencyProperty.Register("PersonnelRecordList", typeof(ObservableCollection<AttendanceClassesResultRecord>), typeof(EditAttendanceClassesDialog), new PropertyMetadata(null)
            );
        /// <summary>
        /// SuccessCount and ErrorCount are dependency properties starting at 0, so bound counters
        /// update as each result arrives.
        /// </summary>
        public static readonly DependencyProperty SuccessCountProperty =
            DependencyProperty.Register("SuccessCount", typeof(int), typeof(EditAttendanceClassesDialog), new PropertyMetadata(0)
            );
        public static readonly DependencyProperty ErrorCountProperty =
            DependencyProperty.Register("ErrorCount", typeof(int), typeof(EditAttendanceClassesDialog), new PropertyMetadata(0)
            );

        /// <summary>
        /// ClassesID and UseAttendance are the target values from the constructor, applied to every
        /// node.
        /// </summary>
        private int ClassesID;
        private bool UseAttendance;

        public List<BaseViewNode> PerNodeList { get; set; }
        public ObservableCollection<AttendanceClassesResultRecord> PersonnelRecordList
        {
            get { return (ObservableCollection<AttendanceClassesResultRecord>)this.GetValue(PersonnelRecordListProperty); }
            set { this.SetValue(PersonnelRecordListProperty, value); }
        }
        public int SuccessCount
        {
            get { return (int)this.GetValue(SuccessCountProperty); }
            set { this.SetValue(SuccessCountProperty, value); }
        }
        public int ErrorCount
        {
            get { return (int)this.GetValue(ErrorCountProperty); }
            set { this.SetValue(ErrorCountProperty, value); }
        }

        public EditAttendanceClassesDialog(List<BaseViewNode> nodeList, int classesID, bool useAttendance)
        {
            this.InitializeComponent();
            this.UseAttendance = useAttendance;
            this.ClassesID = classesID;
            this.PerNodeList = nodeList;
            this.PersonnelRecordList = new ObservableCollection<AttendanceClassesResultRecord>();

            this.Loaded += EditAttendanceClassesDialog_Loaded;
        }
        private void EditAttendanceClassesDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= EditAttendanceClassesDialog_Loaded;

            if (this.PerNodeList != null && this.PerNodeList.Count > 0)
            {
                // Iterates over a copy, so changes to PerNodeList during the walk do not affect
                // which nodes get processed.
                List<BaseViewNode> copyPerNodeList = this.PerNodeList.ToList();
                CommFunction.AsynForeachList(copyPerNodeList,
                    (BaseViewNode itemNode, Action nextAction) =>
                    {
                        // ObjectInfo is expected to be a Personnel. Its current values are saved
                        // before they are overwritten.
                        Personnel newPersonnel = itemNode.ObjectInfo as Personnel;

                        int lastClassID = newPersonnel.ClassesID;
                        bool lastUseAttendance = newPersonnel.UseAttendance;

                        // The new values are set on the object itself before Cmd0x0005 is called,
                        // because that object is what gets passed to the command.
                        newPersonnel.ClassesID = this.ClassesID;
                        newPersonnel.UseAttendance = this.UseAttendance;

                        YKTCmdHelper.Cmd0x0005(
                        (BaseObject newObj, YKTResultCode resultCode) =>
                        {
                            AttendanceClassesResultRecord classesResultRecord = new AttendanceClassesResultRecord(itemNode, resultCode);
                            this.PersonnelRecordList.Add(classesResultRecord);

                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                this.SuccessCount++;
                            }
                            else
                            {
                                // On failure, the saved class ID and flag are restored, so the
                                // in-memory Personnel matches its state before this dialog changed
                                // it.
                                newPersonnel.ClassesID = lastClassID;
                                newPersonnel.UseAttendance = lastUseAttendance;
                                this.ErrorCount++;
                            }

                            // Scrolls the grid to the newest result so progress stays visible.
                            this.dataGrid.ScrollIntoView(classesResultRecord);

                            // Called only after the result has been recorded and counted, so each
                            // outcome is in place before the walk moves on.
                            nextAction();

                        }, newPersonnel);
                    },
                    () =>
                    {
                        // Completion callback for the walk, shown after all nodes have been
                        // handled.
                        CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1917));
                    }
                );
            }
            else
            {
                CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1918));
            }
        }
    }
}
