/*
 * Shows a list of image files one at a time in a window sized to the screen work area, with
 * previous/next navigation, mouse-drag panning and wheel zoom. The shown picture goes through the
 * CurrentImage dependency property, while CurrentKey indexes ImageList and the two Enabled flags
 * are recomputed from it after each step. Pan and zoom both act on one TransformGroup resource
 * named TfGroup, found from IMG, whose first child is a ScaleTransform and second a
 * TranslateTransform. Navigation resets both, so each newly shown image starts unscaled and
 * unshifted. Dragging needs the left-button-down handler to capture the mouse and record the start
 * point before any move is applied.
 */
using Selnetix.CustomControl;
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using Selnetix.Comm.Helper;
using System.IO;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    public partial class ImageBrowerDialog : BaseEasyWindow
    {
        public static readonly DependencyProperty CurrentImageProperty = DependencyProperty.Register(
            "CurrentImage", typeof(ImageSource), typeof(ImageBrowerDialog),
            new PropertyMetadata());

        public ImageSource CurrentImage
        {
            get { return (ImageSource)GetValue(CurrentImageProperty); }
            set { SetValue(CurrentImageProperty, value); }
        }

        /// <summary>
        /// Defaults to false because the dialog always opens on index 0, where there is nothing
        /// before.
        /// </summary>
        public static readonly DependencyProperty PreviewEnabledProperty = DependencyProperty.Register(
            "PreviewEnabled", typeof(bool), typeof(ImageBrowerDialog),
            new PropertyMetadata(false));

        public bool PreviewEnabled
        {
            get { return (bool)GetValue(PreviewEnabledProperty); }
            set { SetValue(PreviewEnabledProperty, value); }
        }

        /// <summary>
        /// Defaults to true; the constructor clears it only when the list holds exactly one file.
        /// </summary>
        public static readonly DependencyProperty NextEnabledProperty = DependencyProperty.Register(
            "NextEnabled", typeof(bool), typeof(ImageBrowerDialog),
            new PropertyMetadata(true));

        public bool NextEnabled
        {
            get { return (bool)GetValue(NextEnabledProperty); }
            set { SetValue(NextEnabledProperty, value); }
        }

        public ImageBrowerDialog(List<FileInfo> imageList)
            : base()
        {
            InitializeComponent();
            this.Width = SystemParameters.WorkArea.Width;
            this.Height = SystemParameters.WorkArea.Height;
            // With a null or empty list nothing is set, so ImageList stays null and both
            // navigation handlers return without changing anything.
            if (imageList != null && imageList.Count > 0)
            {
                CurrentKey = 0;
                CurrentImage = ImageHelper.GetImageSource(imageList[0].FullName);
                ImageList = imageList;
                if (imageList.Count == 1)
                {
                    this.NextEnabled = false;
                }
            }
        }

        public List<FileInfo> ImageList { get; set; }

        /// <summary>
        /// Index into ImageList of the shown file, kept within 0..Count-1 by the bound checks in
        /// the two click handlers.
        /// </summary>
        public int CurrentKey { get; set; }

        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            if (this.ImageList != null)
            {
                if (this.CurrentKey - 1 >= 0)
                {
                    // The transform is a shared resource, so it is reset to scale 1 and offset 0
                    // before the swap; otherwise the previous image's zoom and pan would carry
                    // over.
                    TransformGroup group = this.IMG.FindResource("TfGroup") as TransformGroup;

                    TranslateTransform translate = group.Children[1] as TranslateTransform;
                    ScaleTransform stransform = group.Children[0] as ScaleTransform;
                    stransform.ScaleX = 1;
                    stransform.ScaleY = 1;
                    translate.X = 0;
                    translate.Y = 0;

                    // The image is loaded from CurrentKey - 1 before the decrement, so both refer
                    // to the same new index.
                    this.CurrentImage = ImageHelper.GetImageSource(this.ImageList[this.CurrentKey - 1].FullName);
                    this.CurrentKey--;
                }

                // Recomputed even when no step was taken, so the buttons resync; with 3 files at
                // key 1 both become true.
                this.PreviewEnabled = this.CurrentKey - 1 >= 0;
                this.NextEnabled = this.CurrentKey + 1 < this.ImageList.Count;
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (this.ImageList != null)
            {
                if (this.CurrentKey + 1 < this.ImageList.Count)
                {
                    TransformGroup group = this.IMG.FindResource("TfGroup") as TransformGroup;

                    TranslateTransform translate = group.Children[1] as TranslateTransform;
                    ScaleTransform stransform = group.Children[0] as ScaleTransform;
                    stransform.ScaleX = 1;
                    stransform.ScaleY = 1;
                    translate.X = 0;
                    translate.Y = 0;

                    this.CurrentImage = ImageHelper.GetImageSource(this.ImageList[this.CurrentKey + 1].FullName);
                    this.CurrentKey++;
                }
                this.PreviewEnabled = this.CurrentKey - 1 >= 0;
                this.NextEnabled = this.CurrentKey + 1 < this.ImageList.Count;
            }
        }

        /// <summary>
        /// Wheel-zoom limits on ScaleX; a step that would leave 0.1..3 is dropped whole rather than
        /// clamped, so the scale can stop short of a limit.
        /// </summary>
        private double max = 3;
        private double min = 0.1;
        private bool mouseDown = false; // Set to 'true' when mouse is held down.
        private Point mouseXY = new Point();   // The point where the mouse button was clicked down.

        /// <summary>
        /// Adds the pointer's movement since the last recorded point to the translation, then
        /// stores the current point so the next call adds only the new movement; from (50,40) to
        /// (60,35) X grows by 10 and Y shrinks by 5.
        /// </summary>
        private void Domousemove(ContentControl img, MouseEventArgs e)
        {
            // Ignore the mouse action if the user is not holding down the mouse button.
            if (e.LeftButton != MouseButtonState.Pressed) { return; }
            TransformGroup group = this.IMG.FindResource("TfGroup") as TransformGroup;

            TranslateTransform tt = group.Children[1] as TranslateTransform;

            var pt = e.GetPosition(img);
            tt.X -= (mouseXY.X - pt.X);
            tt.Y -= (mouseXY.Y - pt.Y);

            mouseXY = pt;
        }

        private void DowheelZoom(TransformGroup group, Point point, double delta)
        {
            // Maps the cursor back into unscaled content coordinates so the same content point can
            // be kept under the cursor after rescaling.
            Point p = group.Inverse.Transform(point);
            ScaleTransform st = group.Children[0] as ScaleTransform;
            // Only ScaleX is checked; ScaleY is changed by the same delta on the next lines.
            if (st.ScaleX + delta < min) { return; }
            if (st.ScaleX + delta > max) { return; }

            st.ScaleX += delta;
            st.ScaleY += delta;

            TranslateTransform tt = group.Children[1] as TranslateTransform;
            // Solves p * scale + offset = cursor for the offset; at scale 1, offset 0 and cursor
            // (100,50), a delta of 0.12 gives scale 1.12 and offset (-12,-6), and 100 * 1.12 - 12
            // is again 100.
            tt.X = (-1) * (p.X * st.ScaleX - point.X);
            tt.Y = (-1) * (p.Y * st.ScaleY - point.Y);
        }

        private void ContentControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ContentControl img = sender as ContentControl;
            if (img == null) { return; }
            var pt = e.GetPosition(img);
            TransformGroup group = this.IMG.FindResource("TfGroup") as TransformGroup;
            // One wheel notch of 120 gives a 0.12 scale step; positive Delta zooms in, negative
            // zooms out.
            double num = e.Delta * 0.001;
            DowheelZoom(group, pt, num);
        }

        private void ContentControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContentControl img = sender as ContentControl;
            if (img == null) { return; }

            // Capture keeps move and button-up events coming to this control even if the pointer
            // leaves it mid-drag.
            img.CaptureMouse();
            mouseDown = true;

            mouseXY = e.GetPosition(img);
        }

        private void ContentControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ContentControl img = sender as ContentControl;
            if (img == null) { return; }

            img.ReleaseMouseCapture();
            mouseDown = false;
        }

        /// <summary>
        /// Panning happens only between button-down and button-up, and Domousemove also checks that
        /// the left button is still pressed.
        /// </summary>
        private void ContentControl_MouseMove(object sender, MouseEventArgs e)
        {
            ContentControl img = sender as ContentControl;
            if (img == null) { return; }

            if (mouseDown)
            {
                Domousemove(img, e);
            }
        }

        private void StartAnimation()
        {

        }
    }
}
