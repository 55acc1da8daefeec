/*
 * UserControl that plays the storyboard resource "OnLoaded1" while IsInProcessOfLoading is true
 * and stops it when the flag turns false. The storyboard is fetched on the first Loaded, and both
 * the property callback and Loaded skip playback in design mode.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// LoadingControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        /// <summary>
        /// Begin is called with isControllable set to true and the same containing object, which is
        /// what allows the later Stop(l) to halt it.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(LoadingControl), new PropertyMetadata(false, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            LoadingControl l = o as LoadingControl;
            // A change made before Loaded is ignored here; Loaded applies the flag's current value
            // once the storyboard is fetched.
            if (!DesignerProperties.GetIsInDesignMode(l) && l.CurrentStoryboard != null)
            {
                if ((bool)e.NewValue)
                {
                    //动画
                    l.CurrentStoryboard.Begin(l, true);
                }
                else
                {
                    l.CurrentStoryboard.Stop(l);
                }
            }
        }));
        public LoadingControl()
        {
            InitializeComponent();
            Loaded += LoadingControl_Loaded;
        }

        void LoadingControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= LoadingControl_Loaded;
            // FindResource searches this control's resources and then up the tree and application,
            // so "OnLoaded1" must be defined somewhere on that path.
            CurrentStoryboard = FindResource("OnLoaded1") as Storyboard;
            // Started if IsInProcessOfLoading is already true, otherwise stopped so the spinner is idle.
            if (IsInProcessOfLoading && !DesignerProperties.GetIsInDesignMode(this))
            {
                CurrentStoryboard.Begin(this, true);
            }
            else
            {
                CurrentStoryboard.Stop(this);
            }
        }

        public Storyboard CurrentStoryboard
        {
            get; private set;
        }

        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }
    }
}
