/*
 * A dialog that holds a list of personnel records, which starts from the IDs passed in and lets
 * the user add and remove people. The constructor stores the IDs and the edit visibility. The list
 * itself is built only on the first Loaded event, by looking up each ID through
 * PersonnelTreeHelper.Single. A header checkbox and the per-row checks are kept in step with each
 * other, and only checked rows are deleted. A converter in the same file turns an integer use type
 * plus a numeric parameter into a Visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using System.Collections.ObjectModel;

namespace Selnetix.AttendanceManager
{
    public partial class PerManagerDialog : BasePopupWindowV2
    {
        public List<int> PersonnelIDList { get; set; }
        /// <summary>
        /// m_Visibility defaults to Visible and goes into EditVisibility. PersonnelRecordList stays
        /// null until the Loaded handler runs.
        /// </summary>
        public PerManagerDialog(List<int> perIDList, Visibility m_Visibility = Visibility.Visible)
        {
            InitializeComponent();
            EditVisibility = m_Visibility;
            PersonnelIDList = perIDList;
            Loaded += PerManagerDialog_Loaded;
        }

        void PerManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first means the list is built only once. If Loaded fires again later, the
            // user's edits are not replaced.
            Loaded -= PerManagerDialog_Loaded;
            PersonnelRecordList = new ObservableCollection<PersonnelInfoRecord>();
            if (PersonnelIDList != null)
            {
                // An ID with no tree node, or whose node converts to null, is skipped. Repeated
                // IDs are not filtered here, unlike in the add button's handler.
                PersonnelIDList.ForEach(c =>
                {
                    var node = PersonnelTreeHelper.Single.GetNode(c);
                    if (node != null)
                    {
                        var model = PersonnelInfoRecord.ConvertToPersonnelInfo(node);
                        if (model != null)
                            PersonnelRecordList.Add(model);
                    }
                });
            }
        }

        #region 区域选择人员

        public CheckBox HorChkBox { get; set; }

        /// <summary>
        /// 在XAML文件中的checkbox最先加载的那个，赋值给HorChkBox
        /// </summary>
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            // Each call overwrites HorChkBox, so if the handler is attached to several checkboxes,
            // the last one loaded is kept.
            HorChkBox = sender as CheckBox;
        }


        /// <summary>
        /// 选择
        /// </summary>
        private void chk_Hor_Checked(object sender, RoutedEventArgs e)
        {
            var hours = PersonnelRecordList;
            // ToList takes a snapshot, and each record's IsChecked is then set on it.
            hours.ToList().ForEach(c => c.IsChecked = true);
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void chk_Hor_UnChecked(object sender, RoutedEventArgs e)
        {
            var hours = PersonnelRecordList;
            hours.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// 根据checkmarkcolumn控制chk_Hor的选择与取消
        /// </summary>
        private void chk_Hor_Checked2(object sender, RoutedEventArgs e)
        {
            var hours = PersonnelRecordList;
            // With three records, three checked sets the header to true and none checked sets it
            // to false. One or two checked leaves the header unchanged. On an empty list both
            // counts are 0, so the first branch sets the header to true.
            if (hours.ToList().Count(c => c.IsChecked) == hours.Count)
            {
                HorChkBox.IsChecked = true;
            }
            else if (hours.ToList().Count(c => c.IsChecked) == 0)
            {
                HorChkBox.IsChecked = false;
            }

        }


        #endregion

        #region 人员

        public ObservableCollection<PersonnelInfoRecord> PersonnelRecordList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(PersonnelRecordListProperty); }
            set { SetValue(PersonnelRecordListProperty, value); }
        }
        /// <summary>
        /// The default is null, so bindings see no list until Loaded builds one.
        /// </summary>
        public static readonly DependencyProperty PersonnelRecordListProperty =
             DependencyProperty.Register("PersonnelRecordList", typeof(ObservableCollection<PersonnelInfoRecord>), typeof(PerManagerDialog), new PropertyMetadata(null));

        #endregion

        #region 是否可编辑
        public Visibility EditVisibility
        {
            get { return (Visibility)GetValue(EditVisibilityProperty); }
            set { SetValue(EditVisibilityProperty, value); }
        }

        /// <summary>
        /// The default is Visible, matching the constructor's default argument.
        /// </summary>
        public static readonly DependencyProperty EditVisibilityProperty =
            DependencyProperty.Register("EditVisibility", typeof(Visibility), typeof(PerManagerDialog), new PropertyMetadata(Visibility.Visible));
        #endregion 是否可编辑
        private void btnAddPer_Click(object sende, RoutedEventArgs e)
        {
            var dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            // The list only changes when the picker closes with OK; any other result leaves it as
            // it was.
            dialog.ShowDialog(dialogArgs =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    foreach (var item in dialog.SelectedTreeNodeList)
                    {
                        // Matching by ID against the current records means that choosing someone
                        // already listed adds nothing.
                        var newPerson = PersonnelRecordList.ToList().Find(c => c.ID == item.Node.ObjectInfo.ID);
                        if (newPerson == null)
                        {
                            var model = PersonnelInfoRecord.ConvertToPersonnelInfo(item.Node);
                            if (model != null)
                                PersonnelRecordList.Add(model);
                        }
                    }
                }
            });
        }

        private void btnDeletePer_Click(object sender, RoutedEventArgs e)
        {
            // Example: for [A✓, B✓, C], removing A at i=0 shifts B to 0. The i-- then makes the
            // loop test index 0 again, so B is removed too and C stays.
            for (int i = 0; i < PersonnelRecordList.Count; i++)
            {
                if (PersonnelRecordList[i].IsChecked)
                {
                    PersonnelRecordList.RemoveAt(i);
                    i--;
                }
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Only the result is set here; the list is not checked before returning.
            DialogResult = DialogResultEx.OK;
        }
    }

    public class AttendanceClassesTypeToVisibilityConverterV2 : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast to int and the parameter is parsed as an int. Example: a System
            // value with parameter "2" gives Visible, but with "1" it gives Collapsed. Any value
            // that is neither case gives Collapsed.
            int pcv = (int)value;
            int par = int.Parse(parameter.ToString());
            switch (pcv)
            {
                case (int)ClassesUseType.User:
                    return par == 1 ? Visibility.Visible : Visibility.Collapsed;
                case (int)ClassesUseType.System:
                    return par == 2 ? Visibility.Visible : Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack returns false whatever it is given.
            return false;
        }

        #endregion
    }

}
