/*
 * Shows a checkable list of personnel built from the BaseViewNode list given to the constructor;
 * each node becomes a PersonnelInfoRecord when the window first loads. The header checkbox checks
 * or unchecks every row, and row changes set the header checked when all rows are checked and
 * unchecked when none are. OK only closes with the OK result; it does not read the selection,
 * which stays in PersonnelRecordList.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    public partial class FieldPersonnelManagerDialog : CustomControl.BasePopupWindowV2
    {
        public FieldPersonnelManagerDialog(List<BaseViewNode> nodeList)
        {
            InitializeComponent();
            this.PerNodeList = nodeList;
            // Nodes are stored here but converted only on Loaded, after the bound collection
            // exists.
            this.Loaded += SelectedAreaMonitorDialog_Loaded;
        }

        public List<BaseViewNode> PerNodeList { get; set; }
        public CheckBox PerChkBox { get; private set; }

        #region PersonnelRecordList
        public System.Collections.ObjectModel.ObservableCollection<PersonnelInfoRecord> PersonnelRecordList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<PersonnelInfoRecord>)GetValue(PersonnelRecordListListProperty); }
            set { SetValue(PersonnelRecordListListProperty, value); }
        }

        /// <summary>
        /// The field name differs from the registered name; bindings use the registered name
        /// "PersonnelRecordList".
        /// </summary>
        public static readonly DependencyProperty PersonnelRecordListListProperty =
            DependencyProperty.Register("PersonnelRecordList", typeof(System.Collections.ObjectModel.ObservableCollection<PersonnelInfoRecord>), typeof(FieldPersonnelManagerDialog), new PropertyMetadata(null));

        #endregion


        void SelectedAreaMonitorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps a second Loaded from rebuilding the list and dropping the row
            // check states.
            this.Loaded -= SelectedAreaMonitorDialog_Loaded;
            // A null or empty node list leaves an empty collection rather than null, so the
            // checkbox handlers can still run.
            PersonnelRecordList = new System.Collections.ObjectModel.ObservableCollection<PersonnelInfoRecord>();
            if (PerNodeList != null && PerNodeList.Count > 0)
            {
                foreach (var c in PerNodeList)
                {
                    var tmpItem = PersonnelInfoRecord.ConvertToPersonnelInfo(c);
                    PersonnelRecordList.Add(tmpItem);
                }
            }
        }

        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as CheckBox;
        }
        private void chk_Area_Checked(object sender, RoutedEventArgs e)
        {
            PersonnelRecordList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            PersonnelRecordList.ToList().ForEach(c => c.IsChecked = false);
        }

        private void chk_Area_Checked2(object sender, RoutedEventArgs e)
        {
            // Same rule as the header logic elsewhere: all checked gives true, none gives false, a
            // mix leaves it unchanged; an empty list counts as all checked.
            if (PersonnelRecordList.ToList().Count(c => c.IsChecked) == PersonnelRecordList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (PersonnelRecordList.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // No validation is done, so the dialog closes with OK even when no row is checked.
            this.DialogResult = CustomControl.DialogResultEx.OK;
        }
    }
}
