/*
 * Hosts the attendance module tabs and switches between their sub-controls. Init checks the browse
 * privilege. If it is granted, Init sets EffectRadius to 0, loads this module's menus onto both
 * tree roots, points the tree helpers and the menu manager at the trees inside attendCtr, and sets
 * the selection mode of each root that has loaded. If it is denied, Init only sets EffectRadius to
 * 10. When a tab whose sub-control has a different module type is selected, its type is recorded,
 * the new control's Init runs, the previous control is disposed, and the new one becomes
 * PreControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.AttendanceManager
{
    public partial class AttendanceManagerControl : UserControl, IModuleControl
    {
        public AttendanceManagerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the sub-control that was made active last; it is disposed when a tab of another
        /// module type is chosen.
        /// </summary>
        private IAttendanceModuleControl _PreControl;
        public IAttendanceModuleControl PreControl
        {
            get { return _PreControl; }
            set { _PreControl = value; }
        }

        /// <summary>
        /// Init sets this to 0 when browsing is allowed and to 10 when it is not.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty = DependencyProperty.Register("EffectRadius", typeof(int), typeof(AttendanceManagerControl), new PropertyMetadata(0));
        public int EffectRadius
        {
            get { return (int)GetValue(EffectRadiusProperty); }
            set { SetValue(EffectRadiusProperty, value); }
        }

        public static readonly DependencyProperty SelectedModuleTypeProperty = DependencyProperty.Register("SelectedModuleType", typeof(AttendanceModuleType), typeof(AttendanceManagerControl), new PropertyMetadata(AttendanceModuleType.Unknown));
        public AttendanceModuleType SelectedModuleType
        {
            get { return (AttendanceModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        #region IModuleControl 成员

        public ModuleType CurrentModuleType
        {
            get { return ModuleType.AttendanceManager; }
        }

        public void Init()
        {
            // Everything below depends on the device and personnel trees that live inside
            // attendCtr.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Browse, false))
            {
                EffectRadius = 0;
                NormalViewNode.LoadMenu(DeviceTreeHelper.Single.ServiceNode as NormalViewNode, (int)CurrentModuleType, true);
                NormalViewNode.LoadMenu(PersonnelTreeHelper.Single.ServiceNode as NormalViewNode, (int)CurrentModuleType, true);
                DeviceTreeHelper.Single.TreeView = attendCtr.devTreeCtr.Tree;
                // Uses the module type's integer value as the key, the same key passed to LoadMenu
                // above.
                MJMenuManager.Single.SetTreeView((int)CurrentModuleType, attendCtr.devTreeCtr.Tree);
                // Each root is set only once its tree has been read from the service.
                if (DeviceTreeHelper.Single.ServiceNode != null)
                {
                    DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
                }
                PersonnelTreeHelper.Single.TreeView = attendCtr.perTreeCtr.Tree;
                if (PersonnelTreeHelper.Single.ServiceNode != null)
                {
                    // The tabs at indexes 3 and 6 put the personnel tree into multi-selection
                    // mode; every other tab uses single selection.
                    if (tabControl.SelectedIndex == 3 || tabControl.SelectedIndex == 6)
                    {
                        PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;

                    }
                    else
                    {
                        PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;

                    }
                }
            }
            else
            {
                // When browsing is denied, no menus, trees or selection modes are set.
                EffectRadius = 10;
            }
        }

        public void Dispose()
        {

        }

        #endregion

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BaseTabItem item = tabControl.SelectedItem as BaseTabItem;

            if (item != null && item.Content != null)
            {
                IAttendanceModuleControl control = item.Content as IAttendanceModuleControl;

                if (control != null)
                {
                    // Choosing a tab of the same module type again does nothing. SelectionChanged
                    // also bubbles up from nested selectors, and those events reach this check
                    // with an unchanged type.
                    if (this.SelectedModuleType != control.CurrentModuleType)
                    {
                        SelectedModuleType = control.CurrentModuleType;
                        // The new control's Init runs before the old control's Dispose.
                        control.Init();
                        if (PreControl != null)
                        {
                            PreControl.Dispose();
                        }
                        PreControl = control;
                    }
                }
            }
        }
    }
}
