/*
 * A BaseButton with a string Icon whose look is driven by the inherited ShowMode. ProcessShowMode
 * resets the border and, for the no-background, border and mouse modes, applies a themed style.
 * The mouse enter and leave handlers switch border thickness and the ShowBackgroundBrush and
 * ShowNoBackgroundBrush pair for the hover modes. The mouse down and up handlers recolour those
 * brushes through ColorHelper.ChangeColor, but only when Background and Foreground are both
 * SolidColorBrush. Every mouse handler then calls the base implementation.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Selnetix.Comm;

namespace Selnetix.CustomControl
{
	/// <summary>
	/// 按钮形状为路径的按钮
	/// </summary>
    public class TPathButton : BaseButton
    {
        /// <summary>
        /// 图标
        /// </summary>
		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register("Icon", typeof(string), typeof(TPathButton), new PropertyMetadata(null));

		public string Icon
		{
			get { return (string)GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}
		
		/// <summary>
		/// 显示模式
		/// </summary>
		/// <param name="mode"></param>
        protected override void ProcessShowMode(ShowMode mode)
        {
            // Resetting first means that switching from Border to NoBackground drops the 1-pixel
            // border, and any BorderBrush set on mouse down reverts to the style's value.
            BorderThickness = new Thickness(0);
            ClearValue(BorderBrushProperty);
			
            // This reads the ShowMode property, not the mode argument. Unlisted modes, such as
            // Background, keep a zero border and their current Style.
            switch (ShowMode)
            {
                case ShowMode.NoBackground:
                case ShowMode.Border:
                case ShowMode.MouseBorder:
                case ShowMode.MouseBackground:
				case ShowMode.MouseBorderBackground:
					if (ShowMode == ShowMode.MouseBorderBackground || ShowMode == ShowMode.Border)
						BorderThickness = new Thickness(1);
					
					// A null result leaves the current Style in place. A style that is found
					// replaces the whole style, although local values still win over it.
					var style = ResourceDictionaryManager.GetResource<Style>("ThemeForegroundPathButton");
					if (style != null)
						Style = style;
                    break;
            }
        }
		
		/// <summary>
		/// 鼠标进入
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			switch (ShowMode)
			{
				case ShowMode.MouseBorder:
					BorderThickness = new Thickness(1);
					break;
					
				case ShowMode.MouseBackground:
					// On hover, the fill becomes the Foreground brush and the other brush becomes
					// white. Leaving the control reverses this, with Background and transparent.
					ShowBackgroundBrush = Foreground;
					ShowNoBackgroundBrush = Brushes.White;
					break;
					
				case ShowMode.MouseBorderBackground:
					// This mode has an inverted border: it shows a 1-pixel border when not hovered
					// and removes it on hover.
					BorderThickness = new Thickness(0);
					ShowBackgroundBrush = Foreground;
					ShowNoBackgroundBrush = Brushes.White;
					break;
			}
			
			base.OnMouseEnter(e);
		}
		
		/// <summary>
		/// 鼠标移出
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			switch (ShowMode)
			{
				case ShowMode.MouseBorder:
					BorderThickness = new Thickness(0);
					break;
					
				case ShowMode.MouseBackground:
					ShowNoBackgroundBrush = Background;
					ShowBackgroundBrush = Brushes.Transparent;
					break;
					
				case ShowMode.MouseBorderBackground:
					BorderThickness = new Thickness(1);
					ShowNoBackgroundBrush = Background;
					ShowBackgroundBrush = Brushes.Transparent;
					break;
			}
			
			base.OnMouseLeave(e);
		}
		
		/// <summary>
		/// 鼠标按下
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			// Gradient or image brushes skip all recolouring, but the base handler below still
			// runs.
			if (Background.GetType() == typeof(System.Windows.Media.SolidColorBrush)
			    && Foreground.GetType() == typeof(System.Windows.Media.SolidColorBrush))
			{
				var bg = Background as System.Windows.Media.SolidColorBrush;
				var fg = Foreground as System.Windows.Media.SolidColorBrush;
				
				switch (ShowMode)
				{
					case ShowMode.Background:
						// Press uses an offset of 0.2. Release recomputes from the same Background
						// or Foreground colour, so repeated clicks never compound the change.
						ShowBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(bg.Color, 0.2F));
						break;
						
					case ShowMode.NoBackground:
						ShowNoBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.2F));
						break;
						
					case ShowMode.Border:
						BorderBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.2F));
						ShowNoBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.2F));
						break;
						
					case ShowMode.MouseBorder:
						BorderThickness = new Thickness(0);
						BorderBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.2F));
						// Pressing in MouseBorder removes the border and swaps in the Foreground
						// and white pair. Release restores the border and moves the fill into
						// ShowNoBackgroundBrush.
						ShowBackgroundBrush = Foreground;
						ShowNoBackgroundBrush = Brushes.White;
						break;
						
					case ShowMode.MouseBackground:
					case ShowMode.MouseBorderBackground:
						ShowBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.2F));
						break;
				}
			}
			
			base.OnMouseDown(e);
		}
		
		/// <summary>
		/// 鼠标释放
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			if (Background.GetType() == typeof(System.Windows.Media.SolidColorBrush)
			    && Foreground.GetType() == typeof(System.Windows.Media.SolidColorBrush))
			{
				var bg = Background as System.Windows.Media.SolidColorBrush;
				var fg = Foreground as System.Windows.Media.SolidColorBrush;
				
				switch (ShowMode)
				{
					case ShowMode.Background:
						ShowBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(bg.Color, 0.0F));
						break;
						
					case ShowMode.NoBackground:
						// NoBackground and Border release with an offset of -0.6, not 0.0, so the
						// released colour differs from the press colour of 0.2 and from the plain
						// Foreground.
						ShowNoBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, -0.6F));
						break;
						
					case ShowMode.Border:
						BorderBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, -0.6F));
						ShowNoBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, -0.6F));
						break;
						
					case ShowMode.MouseBorder:
						BorderThickness = new Thickness(1);
						BorderBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.2F));
						// The brush filled in on press becomes the no-background brush, and the
						// fill is cleared to transparent.
						ShowNoBackgroundBrush = ShowBackgroundBrush;
						ShowBackgroundBrush = Brushes.Transparent;
						break;
						
					case ShowMode.MouseBackground:
					case ShowMode.MouseBorderBackground:
						ShowBackgroundBrush = new System.Windows.Media.SolidColorBrush(ColorHelper.ChangeColor(fg.Color, 0.0F));
						break;
				}
			}
			
			base.OnMouseUp(e);
		}
	}
}
