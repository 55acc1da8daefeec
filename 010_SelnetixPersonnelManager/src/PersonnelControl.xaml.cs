/*
 * Shows details for the personnel tree's focused node as one bound record. Init turns the focus
 * node into a PersonnelInfoRecord and stores it in CurrentRecord, a dependency property that the
 * view can bind to. Exit has nothing to stop or release.
 */
using System.Windows.Controls;
using System.Windows;
using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm;

#region 人员管理器


namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// PersonnelControl.xaml 的交互逻辑
    /// </summary>
    public partial class PersonnelControl : UserControl, IBindingControl
    {
        public PersonnelControl()
        {
            InitializeComponent();
        }

        public ObjectType TreeType { get { return ObjectType.Personnel; } }

        public void Init()
        {
            if (PersonnelTreeHelper.Single.TreeView != null && PersonnelTreeHelper.Single.TreeView.FocusNode != null)
            {
                BaseViewNode node = PersonnelTreeHelper.Single.TreeView.FocusNode;
                // When the tree or its focus node is null this is skipped, so the record from the
                // previous call stays shown.
                CurrentRecord = PersonnelInfoRecord.ConvertToPersonnelInfo(node);
            }
        }

        public void Exit()
        { }

        #region CurrentRecord

        public PersonnelInfoRecord CurrentRecord
        {
            get { return (PersonnelInfoRecord)GetValue(CurrentRecordProperty); }
            set { SetValue(CurrentRecordProperty, value); }
        }
        /// <summary>
        /// Registered with a null default, so CurrentRecord stays null until Init first finds a
        /// focus node.
        /// </summary>
        public static readonly DependencyProperty CurrentRecordProperty =
          DependencyProperty.Register("CurrentRecord", typeof(PersonnelInfoRecord), typeof(PersonnelControl), new PropertyMetadata(null));

        #endregion
    }
}
#endregion
