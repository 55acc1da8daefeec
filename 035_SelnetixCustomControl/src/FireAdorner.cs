/*
 * Adorner that draws a 2-pixel orange-red outline at the adorned element's render size and spreads
 * it into a glow with a zero-depth drop shadow. It ignores hit tests, so the element beneath still
 * receives the mouse.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 火焰特效装饰器（EffectType.Fire）：沿元素边缘绘制一圈橙红色光晕
    /// </summary>
    public class FireAdorner : Adorner
    {
        public FireAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
            Effect = new DropShadowEffect() { Color = Colors.OrangeRed, BlurRadius = 15, ShadowDepth = 0 };
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, new Pen(Brushes.OrangeRed, 2), new Rect(AdornedElement.RenderSize));
        }
    }
}
