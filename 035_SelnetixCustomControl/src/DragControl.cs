/*
 * Holds a seeded random-number helper, an Image whose Icon string is turned into its picture
 * source, and a templated control that animates four of its template paths. DragControl looks up
 * its named template parts by name each time one of its part properties is read. When the template
 * is applied, it builds one storyboard that, for each path, fades the fill toward white and grows
 * two sides of its margin by 5, reversing and repeating forever. The animation can start only
 * after the template is applied, because every animation target comes from that template.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Selnetix.Config;
using Selnetix.Comm;
using System.Windows.Shapes;

#endregion

namespace Selnetix.CustomControl
{
    /// <summary>
    /// Wraps System.Random so that doubles can be drawn within a given range; the same seed yields
    /// the same sequence.
    /// </summary>
    public class RandomNumberGenerator
    {
        private System.Random mRandom;

        /// <summary>
        /// The seed is passed straight through, so two generators built with equal seeds produce
        /// identical values.
        /// </summary>
        public RandomNumberGenerator(int seed)
        {
            mRandom = new System.Random(seed);
        }

        /// <summary>
        /// Scales a value in [0, 1) to [0, max); a negative max gives (max, 0], and zero always
        /// returns 0.
        /// </summary>
        public double NextDouble(double max)
        {
            return mRandom.NextDouble() * max;
        }

        /// <summary>
        /// Accepts the bounds in either order and returns a value from the lower bound up to, but
        /// not including, the higher one; equal bounds always return that bound.
        /// </summary>
        public double NextDouble(double min, double max)
        {
            if (min > max)
            {
                // Swapped bounds are handled by using max as the base, e.g. min 10 and max 2 gives
                // r * 8 + 2, the same range as NextDouble(2, 10).
                return mRandom.NextDouble() * (min - max) + max;
            }

            return mRandom.NextDouble() * (max - min) + min;
        }
    }

    public class BaseImage : System.Windows.Controls.Image
    {
        #region Dependency Property
        /// <summary>
        /// The change callback loads the picture when Icon is set, so Source follows Icon without
        /// any explicit call.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(BaseImage), new PropertyMetadata(string.Empty,
                   new PropertyChangedCallback((o, e) =>
                   {
                       Image image = o as Image;

                       // Loading is skipped in the designer and for a null value; the default
                       // empty string never raises the callback because it is not a change.
                       if (!DesignerProperties.GetIsInDesignMode(image) && e.NewValue != null)
                       {
                           // The resource is requested at 200 by 200, and the "as" cast leaves
                           // Source null if the returned object is not an ImageSource.
                           image.Source = ImageConfig.Single.GetResource(e.NewValue.ToString(), false, 200, 200) as ImageSource;
                       }
                   })));

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        #endregion
    }

    [TemplatePart(Name = "PART_Path4", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_Content", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_Path3", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_Grid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Path1", Type = typeof(System.Windows.Shapes.Path))]
    [TemplatePart(Name = "PART_Path2", Type = typeof(System.Windows.Shapes.Path))]
    public class DragControl : Control
    {

        #region Constructors
        public DragControl()
        {
        }

        /// <summary>
        /// Icon is stored only here; hit testing is turned off so the control does not take mouse
        /// input meant for elements beneath it.
        /// </summary>
        public DragControl(string iconName)
        {
            Icon = iconName;
            IsHitTestVisible = false;
        }
        #endregion

        #region Property
        /// <summary>
        /// Each read repeats the lookup by part name, so nothing is cached and the result depends
        /// on the template currently applied.
        /// </summary>
        protected Grid Panel
        {
            get
            {
                return CommHelper.GetWidget<Grid>(this, "PART_Grid");
            }
        }

        protected System.Windows.Shapes.Path ContentCtr
        {
            get
            {
                return CommHelper.GetWidget<System.Windows.Shapes.Path>(this, "PART_Content");
            }
        }

        protected System.Windows.Shapes.Path Path1
        {
            get
            {
                return CommHelper.GetWidget<System.Windows.Shapes.Path>(this, "PART_Path1");
            }
        }

        protected System.Windows.Shapes.Path Path2
        {
            get
            {
                return CommHelper.GetWidget<System.Windows.Shapes.Path>(this, "PART_Path2");
            }
        }

        protected System.Windows.Shapes.Path Path3
        {
            get
            {
                return CommHelper.GetWidget<System.Windows.Shapes.Path>(this, "PART_Path3");
            }
        }

        protected System.Windows.Shapes.Path Path4
        {
            get
            {
                return CommHelper.GetWidget<System.Windows.Shapes.Path>(this, "PART_Path4");
            }
        }
        #endregion

        #region Dependency Property
        /// <summary>
        /// Default is an empty string; unlike BaseImage.Icon, setting it triggers no loading
        /// callback.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(DragControl), new PropertyMetadata(string.Empty));

        public string Icon
        {
            get 
            { 
                return (string)GetValue(IconProperty); 
            }

            set
            { 
                SetValue(IconProperty, value); 
            }
        }
        #endregion

        #region Override Member
        /// <summary>
        /// All eight animations share a 700 ms half-cycle with AutoReverse, so each full pulse
        /// lasts 1400 ms and the storyboard never ends.
        /// </summary>
        public override void OnApplyTemplate()
        {
            Storyboard board = new Storyboard();

            var color1 = new ColorAnimationUsingKeyFrames();
            color1.RepeatBehavior = RepeatBehavior.Forever;
            color1.AutoReverse = true;
            // With no From value the key frame starts from the brush's current colour and moves
            // linearly to white by 700 ms.
            LinearColorKeyFrame keyFrame = new LinearColorKeyFrame();
            keyFrame.Value = Colors.White;
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(700));
            color1.KeyFrames.Add(keyFrame);
            Storyboard.SetTarget(color1, Path1);
            // The property path targets the Color of a SolidColorBrush in Fill, so each path's
            // Fill in the template must be a SolidColorBrush for this to resolve.
            Storyboard.SetTargetProperty(color1, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));

            // Thickness arguments run left, top, right, bottom, so Path1 grows its left and top
            // margins from 0 to 5.
            ThicknessAnimation thickness1 = new ThicknessAnimation(new Thickness(0, 0, 0, 0), new Thickness(5, 5, 0, 0), new Duration(TimeSpan.FromMilliseconds(700)));
            thickness1.AutoReverse = true;
            thickness1.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(thickness1, Path1);
            Storyboard.SetTargetProperty(thickness1, new PropertyPath("(FrameworkElement.Margin)"));

            board.Children.Add(color1);
            board.Children.Add(thickness1);

            var color2 = new ColorAnimationUsingKeyFrames();
            color2.RepeatBehavior = RepeatBehavior.Forever;
            color2.AutoReverse = true;
            keyFrame = new LinearColorKeyFrame();
            keyFrame.Value = Colors.White;
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(700));
            color2.KeyFrames.Add(keyFrame);
            Storyboard.SetTarget(color2, Path2);
            Storyboard.SetTargetProperty(color2, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));

            // Path2 grows its top and right margins, a different pair from Path1.
            ThicknessAnimation thickness2 = new ThicknessAnimation(new Thickness(0, 0, 0, 0), new Thickness(0, 5, 5, 0), new Duration(TimeSpan.FromMilliseconds(700)));
            thickness2.AutoReverse = true;
            thickness2.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(thickness2, Path2);
            Storyboard.SetTargetProperty(thickness2, new PropertyPath("(FrameworkElement.Margin)"));

            board.Children.Add(color2);
            board.Children.Add(thickness2);

            var color3 = new ColorAnimationUsingKeyFrames();
            color3.RepeatBehavior = RepeatBehavior.Forever;
            color3.AutoReverse = true;
            keyFrame = new LinearColorKeyFrame();
            keyFrame.Value = Colors.White;
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(700));
            color3.KeyFrames.Add(keyFrame);
            Storyboard.SetTarget(color3, Path3);
            Storyboard.SetTargetProperty(color3, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));

            // Path3 grows its left and bottom margins.
            ThicknessAnimation thickness3 = new ThicknessAnimation(new Thickness(0, 0, 0, 0), new Thickness(5, 0, 0, 5), new Duration(TimeSpan.FromMilliseconds(700)));
            thickness3.AutoReverse = true;
            thickness3.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(thickness3, Path3);
            Storyboard.SetTargetProperty(thickness3, new PropertyPath("(FrameworkElement.Margin)"));

            board.Children.Add(color3);
            board.Children.Add(thickness3);

            var color4 = new ColorAnimationUsingKeyFrames();
            color4.RepeatBehavior = RepeatBehavior.Forever;
            color4.AutoReverse = true;
            keyFrame = new LinearColorKeyFrame();
            keyFrame.Value = Colors.White;
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(700));
            color4.KeyFrames.Add(keyFrame);
            Storyboard.SetTarget(color4, Path4);
            Storyboard.SetTargetProperty(color4, new PropertyPath("(Shape.Fill).(SolidColorBrush.Color)"));

            // Path4 grows its right and bottom margins, so across the four paths each side of the
            // margin is grown by exactly two of them.
            ThicknessAnimation thickness4 = new ThicknessAnimation(new Thickness(0, 0, 0, 0), new Thickness(0, 0, 5, 5), new Duration(TimeSpan.FromMilliseconds(700)));
            thickness4.AutoReverse = true;
            thickness4.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(thickness4, Path4);
            Storyboard.SetTargetProperty(thickness4, new PropertyPath("(FrameworkElement.Margin)"));

            board.Children.Add(color4);
            board.Children.Add(thickness4);

            // Begin runs after every child is added, so all eight animations start together and
            // stay in phase.
            board.Begin();
        }

        #endregion
    }
}
