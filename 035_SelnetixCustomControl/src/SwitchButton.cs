/*
 * A CheckBox drawn as a sliding switch. Its template must supply Borders named PART_Panel and
 * PART_Thumb, which are looked up by name each time they are used. When the template is applied,
 * and on every check or uncheck, the thumb's Margin slides between the left and right edges over
 * 0.1 s. At the same time, the panel gets a fresh brush whose colour fades over 0.3 s between the
 * control's Background colour and near-white. Both effect methods do nothing while PART_Panel
 * cannot be found.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;

using Selnetix.Comm;

namespace Selnetix.CustomControl
{
	/// <summary>
	/// 开关形状的按钮
	/// </summary>
	[TemplatePart(Name = "PART_Thumb"	, Type = typeof(Border))]
	[TemplatePart(Name = "PART_Panel"	, Type = typeof(Border))]
	public class SwitchButton : CheckBox
	{
		public SwitchButton()
		{
			Loaded += SwitchButton_Loaded;
		}

		private void SwitchButton_Loaded(object sender, RoutedEventArgs e)
		{
			Loaded -= SwitchButton_Loaded;
		}

		/// <summary>
		/// Runs the effect for the current state so a freshly templated switch matches IsChecked. A
		/// null, indeterminate, value takes the unchecked path.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (IsChecked == true)
				CheckedProcess();
			else
				UnCheckedProcess();
		}

		/// <summary>
		/// Each access repeats the lookup. Before the template is applied, either property can
		/// return null.
		/// </summary>
		public Border Panel		{ get { return CommHelper.GetWidget<Border>(this, "PART_Panel"); } }
		public Border Border	{ get { return CommHelper.GetWidget<Border>(this, "PART_Thumb"); } }

		/// <summary>
		/// 选中状态的文本
		/// </summary>
		public static readonly DependencyProperty CheckedTextProperty
			= DependencyProperty.Register("CheckedText", typeof(string), typeof(SwitchButton), new PropertyMetadata(string.Empty));

		public string CheckedText
		{
			get { return (string)GetValue(CheckedTextProperty); }
			set { SetValue(CheckedTextProperty, value); }
		}

		/// <summary>
		/// 未选中状态的文本
		/// </summary>
		public static readonly DependencyProperty UnCheckedTextProperty
			= DependencyProperty.Register("UnCheckedText", typeof(string), typeof(SwitchButton), new PropertyMetadata(string.Empty));

		public string UnCheckedText
		{
			get { return (string)GetValue(UnCheckedTextProperty); }
			set { SetValue(UnCheckedTextProperty, value); }
		}

		/// <summary>
		/// 圆角
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty
			= DependencyProperty.Register("CornerRadius", typeof(double), typeof(SwitchButton), new PropertyMetadata(0.0));

		public double CornerRadius
		{
			get { return (double)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// 按钮的宽度
		/// </summary>
		public static readonly DependencyProperty ThumbWidthProperty
			= DependencyProperty.Register("ThumbWidth", typeof(double), typeof(SwitchButton), new PropertyMetadata(0.0));

		public double ThumbWidth
		{
			get { return (double)GetValue(ThumbWidthProperty); }
			set { SetValue(ThumbWidthProperty, value); }
		}

		/// <summary>
		/// The default is an all-zero Thickness, because Thickness is a value type.
		/// </summary>
		public static readonly DependencyProperty CheckMarginProperty
			= DependencyProperty.Register("CheckMargin", typeof(Thickness), typeof(SwitchButton), new PropertyMetadata(new Thickness()));

		private Thickness CheckMargin
		{
			get { return (Thickness)GetValue(CheckMarginProperty); }
			set { SetValue(CheckMarginProperty, value); }
		}

		protected override void OnInitialized(System.EventArgs e)
		{
			// Only a zero ThumbWidth is replaced. If Width is unset it is NaN, so ThumbWidth
			// becomes NaN, and the effect methods then use half of the actual width.
			if (ThumbWidth == 0)
				ThumbWidth = this.Width / 2;
			
			base.OnInitialized(e);
		}

		protected override void OnChecked(RoutedEventArgs e)
		{
			// The effect starts before base.OnChecked raises the Checked event.
			CheckedProcess();
			
			base.OnChecked(e);
		}

		protected override void OnUnchecked(RoutedEventArgs e)
		{
			UnCheckedProcess();
			
			base.OnUnchecked(e);
		}

		/// <summary>
		/// 选中的效果
		/// </summary>
		private void CheckedProcess()
		{
			if (Panel != null)
			{
				// Moves the thumb from the left edge to the right, for example Width 60 and
				// ThumbWidth 30 gives a left margin of 29. With Width unset, ActualWidth is used
				// and ThumbWidth, then NaN, is taken as half of it.
				double width = double.IsNaN(Width) ? ActualWidth : Width;
				double thumbWidth = double.IsNaN(ThumbWidth) ? width / 2 : ThumbWidth;
				var animation = new ThicknessAnimation(
					new Thickness(0),
					new Thickness(width - thumbWidth - 1, 0, 0, 0),
					new Duration(System.TimeSpan.FromSeconds(0.1)));

				// The one-colour constructor sets only the target colour, so the fade runs from
				// the near-white brush created below to Background's colour. Background must be a
				// SolidColorBrush for its Color to be read.
				var colorAnim = new ColorAnimation(
					(Background as SolidColorBrush).Color,
					new Duration(System.TimeSpan.FromSeconds(0.3)));

				// A new brush is built on each toggle so the animation never touches Background
				// itself. Background may be a frozen brush, which cannot be animated.
				var color = new SolidColorBrush(Color.FromRgb(250, 250, 250));

				Panel.Background = color;

				// With square corners, the thumb gets a 1-pixel border on its left side while it
				// sits on the right, and the unchecked effect moves that border to the right side.
				if (CornerRadius == 0)
					Border.BorderThickness = new Thickness(1, 0, 0, 0);
				
				// From is fixed, so a toggle during a running slide restarts at the edge rather
				// than at the thumb's current position.
				Border	.BeginAnimation(MarginProperty, animation);
				color	.BeginAnimation(SolidColorBrush.ColorProperty, colorAnim);
			}
		}

		/// <summary>
		/// 未选中的效果
		/// </summary>
		private void UnCheckedProcess()
		{
			if (Panel != null)
			{
				// For example, with ActualWidth 60 and ThumbWidth 30, the thumb slides from a left
				// margin of 30 back to 0.
				var animation = new ThicknessAnimation(
					new Thickness(ActualWidth - (double.IsNaN(ThumbWidth) ? ActualWidth / 2 : ThumbWidth), 0, 0, 0),
					new Thickness(0),
					new Duration(System.TimeSpan.FromSeconds(0.1)));

				var colorAnim = new ColorAnimation(
					Color.FromRgb(250, 250, 250),
					new Duration(System.TimeSpan.FromSeconds(0.3)));

				// This brush starts at Background's colour and fades toward near-white (250, 250,
				// 250).
				var color = new SolidColorBrush((Background as SolidColorBrush).Color);

				Panel.Background = color;

				if (CornerRadius == 0)
					Border.BorderThickness = new Thickness(0, 0, 1, 0);
					

				Border	.BeginAnimation(MarginProperty, animation);
				color	.BeginAnimation(SolidColorBrush.ColorProperty, colorAnim);
			}
		}
	}
}
