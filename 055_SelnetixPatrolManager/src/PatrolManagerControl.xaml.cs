/*
 * Hosts the patrol module tabs and keeps one module active at a time. When a tab whose content is
 * a patrol module control is selected, that control is initialized and the previously active one
 * is disposed. The selected module type is exposed as a dependency property for binding.
 */
using Selnetix.CustomControl;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// PatrolManagerControl.xaml 的交互逻辑
    /// </summary>
    public partial class PatrolManagerControl : UserControl
    {
        /// <summary>
        /// A bindable value whose default is 0.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty
            = DependencyProperty.Register("EffectRadius", typeof(int), typeof(PatrolManagerControl), new PropertyMetadata(0));
        /// <summary>
        /// Starts as Unknown, so the first module tab selected differs from it and is initialized.
        /// </summary>
        public static readonly DependencyProperty SelectedModuleTypeProperty
            = DependencyProperty.Register("SelectedModuleType", typeof(PatrolModuleType), typeof(PatrolManagerControl), new PropertyMetadata(PatrolModuleType.Unknown));
        public PatrolManagerControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The module initialized last; it is disposed when a tab with a different module type is
        /// chosen.
        /// </summary>
        public IPatrolModuleControl PreControl
        {
            get;
            set;
        }
        public int EffectRadius
        {
            get { return (int)GetValue(EffectRadiusProperty); }
            set { SetValue(EffectRadiusProperty, value); }
        }
        public PatrolModuleType SelectedModuleType
        {
            get { return (PatrolModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BaseTabItem select = tabControl.SelectedItem as BaseTabItem;
            if (select != null && select.Content != null)
            {
                var control = select.Content as IPatrolModuleControl;
                if (control == null) return;
                // Reselecting a tab of the current module type does nothing, so a module is not
                // initialized twice in a row.
                if (SelectedModuleType != control.CurrentModuleType)
                {
                    SelectedModuleType = control.CurrentModuleType;
                    // The new module is initialized before the previous one is disposed.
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
