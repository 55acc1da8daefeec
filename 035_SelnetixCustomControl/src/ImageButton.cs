using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// A BaseButton with four image-valued dependency properties: NorImage, HorImage, PressedImage
    /// and EnableImage. They are available for a style to bind. Only PressedImage has logic: when
    /// it is set to a non-null image while HorImage is null, the image is also copied into
    /// HorImage. Three properties default to null and keep whatever value they are given.
    /// </summary>
    public class ImageButton : BaseButton
    {
        public ImageButton()
            : base()
        { }

        public static readonly DependencyProperty NorImageProperty = System.Windows.DependencyProperty.Register("NorImage", typeof(System.Windows.Media.ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        public static readonly DependencyProperty HorImageProperty = System.Windows.DependencyProperty.Register("HorImage", typeof(System.Windows.Media.ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        /// <summary>
        /// The copy only fills a missing HorImage. For example, if PressedImage is set first,
        /// HorImage takes the same image; if HorImage is set later, it replaces that copy. If
        /// HorImage is already set, it is left unchanged.
        /// </summary>
        public static readonly DependencyProperty PressedImageProperty = System.Windows.DependencyProperty.Register("PressedImage", typeof(System.Windows.Media.ImageSource), typeof(ImageButton), new PropertyMetadata(null, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                ImageButton me = o as ImageButton;
                if (null != e.NewValue && null == me.HorImage)
                {
                    me.HorImage = e.NewValue as System.Windows.Media.ImageSource;
                }
            }
        ));
        /// <summary>
        /// Defaults to null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty EnableImageProperty = System.Windows.DependencyProperty.Register("EnableImage", typeof(System.Windows.Media.ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        public System.Windows.Media.ImageSource NorImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(NorImageProperty); }
            set { SetValue(NorImageProperty, value); }
        }
        public System.Windows.Media.ImageSource HorImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(HorImageProperty); }
            set { SetValue(HorImageProperty, value); }
        }
        public System.Windows.Media.ImageSource PressedImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }
        public System.Windows.Media.ImageSource EnableImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(EnableImageProperty); }
            set { SetValue(EnableImageProperty, value); }
        }
    }
}
