/*
 * Border that renders itself and its content through a default BlurEffect, set once in the
 * constructor.
 */
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 模糊遮罩：主窗口模板中的背景遮罩层（PART_Mask），以模糊效果呈现其内容
    /// </summary>
    public class BlurMask : Border
    {
        public BlurMask()
        {
            Effect = new BlurEffect();
        }
    }
}
