/*
 * Shows one image in a borderless, centered, non-resizable window kept off the taskbar, with the
 * image held in the Photo dependency property. A left click on the image closes the window.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// PhotoFullScreenDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PhotoFullScreenDialog : Window
    {
        /// <summary>
        /// Registered with no metadata, so Photo stays null until the constructor assigns the
        /// passed image.
        /// </summary>
        public static readonly DependencyProperty PhotoProperty = DependencyProperty.Register("Photo", typeof(ImageSource), typeof(PhotoFullScreenDialog));

        public PhotoFullScreenDialog(ImageSource m_ImageSource)
        {
            this.InitializeComponent();
            this.AllowsTransparency = false;
            this.Background = System.Windows.Media.Brushes.White;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            this.Photo = m_ImageSource;
        }

        public ImageSource Photo
        {
            get { return (ImageSource)GetValue(PhotoProperty); }
            set { SetValue(PhotoProperty, value); }
        }

        /// <summary>
        /// Closing is the only action of this window, so a single click anywhere on the image
        /// dismisses it.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
