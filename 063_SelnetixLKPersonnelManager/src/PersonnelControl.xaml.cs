/*
 * Two right-hand content panels that the personnel tree control swaps in and then initialises
 * through IBindingControl.Init. PersonnelControl turns the tree's focused node into a
 * PersonnelInfoRecord and exposes it as CurrentRecord. ContainerControl empties its PersonnelList
 * and passes the focused node to its paging grid's query action. Both read the focused node from
 * the LKPersonnelTreeHelper singleton and do nothing there when no tree or focus node is set. Exit
 * is empty in both.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.CustomControl;

namespace Selnetix.LK.PersonnelManager
{
    /// <summary>
    /// Interaction logic for PersonnelControl.xaml
    /// </summary>
    public partial class PersonnelControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Registered as a dependency property with a null default so the XAML can bind to the
        /// current record.
        /// </summary>
        public static readonly DependencyProperty CurrentRecordProperty =
            DependencyProperty.Register("CurrentRecord", typeof(PersonnelInfoRecord), typeof(PersonnelControl), new PropertyMetadata(null));

        public PersonnelControl()
        {
            InitializeComponent();
        }

        #region IBindingControl 成员

        public ObjectType TreeType
        {
            get { return ObjectType.Personnel; }
        }

        public void Init()
        {
            // Without a tree or a focused node, CurrentRecord keeps whatever value it already had.
            if (LKPersonnelTreeHelper.Single.TreeView != null && LKPersonnelTreeHelper.Single.TreeView.FocusNode != null)
            {
                BaseViewNode node = LKPersonnelTreeHelper.Single.TreeView.FocusNode;
                // The conversion is done by PersonnelInfoRecord, not by
                // TemplateHelper.ConvertToPersonnelInfo.
                this.CurrentRecord = PersonnelInfoRecord.ConvertToPersonnelInfo(node);
            }
        }

        /// <summary>
        /// Nothing to release; the record stays in place after exit.
        /// </summary>
        public void Exit()
        {
        }

        #endregion

        #region 属性

        public PersonnelInfoRecord CurrentRecord
        {
            get { return (PersonnelInfoRecord)GetValue(CurrentRecordProperty); }
            set { SetValue(CurrentRecordProperty, value); }
        }

        #endregion
    }

    /// <summary>
    /// Interaction logic for ContainerControl.xaml
    /// </summary>
    public partial class ContainerControl : UserControl, IBindingControl
    {
        public static readonly DependencyProperty PersonnelListProperty =
            DependencyProperty.Register("PersonnelList", typeof(ObservableCollection<BaseNotifyPropertyChanged>), typeof(ContainerControl), new PropertyMetadata(null));

        public ContainerControl()
        {
            InitializeComponent();
            // Each instance gets its own collection here, so Init can call Clear without a null
            // check.
            this.PersonnelList = new ObservableCollection<BaseNotifyPropertyChanged>();
        }

        #region IBindingControl 成员

        public ObjectType TreeType
        {
            get { return ObjectType.Container; }
        }

        public void Init()
        {
            // Cleared before querying, so rows from a previously focused node do not remain even
            // when no node is focused now.
            this.PersonnelList.Clear();

            if (LKPersonnelTreeHelper.Single.TreeView != null && LKPersonnelTreeHelper.Single.TreeView.FocusNode != null)
            {
                // The focused node is handed to the paging grid, which runs the personnel query
                // for it.
                pagingDataGrid.QueryPersonnelAction(LKPersonnelTreeHelper.Single.TreeView.FocusNode);
            }
        }

        public void Exit()
        {
        }

        #endregion

        #region 属性

        public ObservableCollection<BaseNotifyPropertyChanged> PersonnelList
        {
            get { return (ObservableCollection<BaseNotifyPropertyChanged>)GetValue(PersonnelListProperty); }
            set { SetValue(PersonnelListProperty, value); }
        }
        #endregion
    }
}
