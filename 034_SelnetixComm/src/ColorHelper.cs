/*
 * Adjusts and converts WPF System.Windows.Media.Color values and finds the most frequent colours
 * in a GDI+ bitmap. ChangeColor and ChangeAlpha scale values by (1 - scale) and clamp the results
 * to 0–255. ToRgb packs red into the high byte. IntToColor and the colour ints produced by
 * PrincipalColorAnalysis keep red in the low byte, and ToRgbV2 bridges the two layouts by swapping
 * red and blue. MajorColor holds one colour with its pixel count and orders by that count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Selnetix.Comm
{
    /// <summary>
    /// WPF颜色操作Helper类
    /// </summary>
    public static class ColorHelper
    {

        /// <summary>
        /// 将颜色变暗或变亮
        /// </summary>
        /// <param name="color">颜色对象</param>
        /// <param name="scale">例：0.3则为增加30%亮度，-0.3则为减少30%亮度（变暗）</param>
        /// <returns></returns>
        public static System.Windows.Media.Color ChangeColor(this System.Windows.Media.Color color, float scale)
        {

            List<float> colorList = new List<float>() { (float)color.R, (float)color.G, (float)color.B };
            // Each channel is multiplied by a factor chosen by its rank, times (1 - scale): 0.7
            // for the smallest, 0.9 for the largest and 0.8 for the middle. Min and Max are
            // recomputed against the list while it is being changed. With scale 0 and RGB
            // (100,150,200), 100 is the minimum and becomes 70. Then 150 is neither the minimum
            // (now 70) nor the maximum, so it becomes 120, and 200 becomes 180.
            for (int i = 0; i < colorList.Count; i++)
            {
                if (colorList[i] == colorList.Min())
                {
                    colorList[i] *= (float)(0.7 * (1 - scale));

                }
                else if (colorList[i] == colorList.Max())
                {
                    colorList[i] *= (float)(0.9 * (1 - scale));
                }
                else
                {
                    colorList[i] *= (float)(0.8 * (1 - scale));
                }
            }
            // Clamping keeps each value in byte range before the casts. A negative scale can push
            // channels past 255: with scale -0.5 the largest factor is 1.35, so 200 becomes 270
            // and is clamped to 255.
            if (colorList[0] < 0)
            {
                colorList[0] = 0;
            }
            if (colorList[0] > 255)
            {
                colorList[0] = 255;
            }
            if (colorList[1] < 0)
            {
                colorList[1] = 0;
            }
            if (colorList[1] > 255)
            {
                colorList[1] = 255;
            }
            if (colorList[2] < 0)
            {
                colorList[2] = 0;
            }
            if (colorList[2] > 255)
            {
                colorList[2] = 255;
            }
            // Alpha is copied unchanged from the input.
            return System.Windows.Media.Color.FromArgb(color.A, (byte)colorList[0], (byte)colorList[1], (byte)colorList[2]);
        }

        /// <summary>
        /// 改变透明度
        /// </summary>
        /// <param name="color"></param>
        /// <param name="scale">0.1代表减少10%，-0.1则是增加10%</param>
        /// <returns></returns>
        public static System.Windows.Media.Color ChangeAlpha(System.Windows.Media.Color color, float scale)
        {
            // Alpha 200 with scale 0.1 gives 180. With scale -0.5 it gives 300, which is clamped
            // to 255.
            float alpha = color.A * (1 - scale);
            if (alpha < 0)
            {
                alpha = 0;
            }
            if (alpha > 255)
            {
                alpha = 255;
            }
            return System.Windows.Media.Color.FromArgb((byte)alpha, color.R, color.G, color.B);
        }

        /// <summary>
        /// 将RGB颜色转为int类型颜色值
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int ToRgb(this System.Windows.Media.Color color)
        {
            // Formats each channel as two hex digits in R, G, B order and parses the result, so
            // red lands in the high byte. R=1, G=2, B=3 gives 0x010203 = 66051. Alpha is dropped.
            return Convert.ToInt32(string.Format("{0}{1}{2}", Convert.ToString(color.R, 16).PadLeft(2, '0')
               , Convert.ToString(color.G, 16).PadLeft(2, '0'), Convert.ToString(color.B, 16).PadLeft(2, '0')), 16);
        }

        /// <summary>
        /// 将颜色值转为颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static System.Windows.Media.Color ToColor(uint color)
        {

            // The value is written in hex without zero padding and read back through
            // ColorTranslator.FromHtml. FromRgb then sets alpha to 255.
            System.Drawing.Color dotNetColor = System.Drawing.ColorTranslator.FromHtml(string.Format("#{0}", Convert.ToString(color, 16)));

            return System.Windows.Media.Color.FromRgb(dotNetColor.R, dotNetColor.G, dotNetColor.B);

        }

        /// <summary>
        /// 将颜色值转为RGB类型颜色值(e.g.16777215==255,255,255)
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int ToRgbV2(uint color)
        {
            System.Windows.Media.Color red = ToColor(color);
            // Swapping red and blue reverses the byte order: 0x112233 becomes 0x332211.
            // IntToColor(0x332211) then yields R=0x11, G=0x22, B=0x33, the same channels as
            // ToColor(0x112233).
            System.Windows.Media.Color newColoer = System.Windows.Media.Color.FromRgb(red.B, red.G, red.R);
            return ToRgb(newColoer);
        }

        /// <summary>
        /// 将int类型颜色值转为颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static System.Windows.Media.Color IntToColor(int color)
        {
            // Red comes from the low byte and blue from the third byte. The top byte is ignored
            // and alpha is fixed at 255.
            var r = color & 0xff;
            var g = (color & 0xff00) / 0x100;
            var b = (color & 0xff0000) / 0x10000;
            return System.Windows.Media.Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
        }

        /// <summary>
        /// 计算主色调
        /// </summary>
        /// <param name="Bmp">图像位图对象</param>
        /// <param name="Delta">容差</param>
        /// <param name="PCAAmount">需要检索的主色调数量</param>
        /// <returns></returns>
        public static unsafe List<MajorColor> PrincipalColorAnalysis(Bitmap Bmp,int PCAAmount, int Delta = 24)
        {
            List<MajorColor> lstColors = new List<MajorColor>();
            int Width, Height, Stride, i, j;
            int iCount = 0;
            int w, t;
            byte* p, start;
            // Format24bppRgb stores each pixel as blue, green, red bytes. The bitmap is unlocked
            // and disposed before the method returns, so the caller must not use Bmp afterwards.
            System.Drawing.Imaging.BitmapData bmd = Bmp.LockBits(new Rectangle(0, 0, Bmp.Width, Bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Height = Bmp.Height;
            Width = Bmp.Width;
            Stride = bmd.Stride;
            start = (byte*)(void*)bmd.Scan0;
            // Holds one counter for every possible 24-bit colour, about 16.7 million ints, indexed
            // by quantised colour. Colors lists each distinct colour once, in first-seen order.
            int[] arrHist = new int[256 * 256 * 256];
            int[] Colors = new int[Width * Height];
            int[] RowR = new int[256];
            int Half;
            // Delta must be positive, or the quantisation below divides by zero. Half makes values
            // round to the nearest multiple of Delta instead of always rounding down.
            if (Delta > 2)
            {
                Half = Delta / 2 - 1;
            }
            else
            {
                Half = 0;
            }
            for (i = 0; i < 256; i++)
            {
                // With Delta 24, Half is 11. Values 0–12 map to 0, 13 maps to 24, 250 maps to 240,
                // and 253 gives 264, which is clamped to 255.
                RowR[i] = (i + Half) / Delta * Delta;
                if (RowR[i] > 255)
                {
                    RowR[i] = 255;
                }
            }
            for (i = 0; i < Height; i++)
            {
                // Rows start Stride bytes apart because GDI+ can pad each row beyond Width*3
                // bytes.
                p = start + Stride * i;
                for (j = 0; j < Width; j++)
                {
                    // p[0] is blue, so the key holds blue in the high byte and red in the low
                    // byte, the layout that IntToColor reads.
                    t = (RowR[(int)p[0]] << 16) + (RowR[(int)p[1]] << 8) + (RowR[(int)p[2]]);
                    if (arrHist[t] == 0)
                    {
                        Colors[iCount] = t;
                        iCount++;
                    }
                    arrHist[t]++;
                    p += 3;
                }
            }
            MajorColor[] Histgram = new MajorColor[iCount];
            for (i = 0; i < iCount; i++)
            {
                Histgram[i].Amount = arrHist[Colors[i]];
                Histgram[i].Color = Colors[i];
            }

            // MajorColor compares by Amount, so sorting then reversing puts the most frequent
            // colours first. The order among equal counts is not defined.
            Array.Sort(Histgram);
            Array.Reverse(Histgram);
            // Returns at most PCAAmount colours, and fewer when the image has fewer distinct
            // quantised colours.
            for (i = 0; i < PCAAmount && i < iCount; i++)
            {
                lstColors.Add(new MajorColor(Histgram[i].Color, Histgram[i].Amount));
            }
            Bmp.UnlockBits(bmd);
            Bmp.Dispose();
            //强制垃圾回收
            GC.Collect();
            return lstColors;
        }

    }

    /// <summary>
    /// 主色彩结构
    /// </summary>
    public struct MajorColor : IComparable<MajorColor>
    {
        /// <summary>
        /// 颜色
        /// </summary>
        public int Color;
        /// <summary>
        /// 数量
        /// </summary>
        internal int Amount;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Color">主色</param>
        /// <param name="Amount">数量</param>
        public MajorColor(int Color, int Amount)
        {
            this.Color = Color;
            this.Amount = Amount;
        }

        #region IComparable<MajorColor> 成员

        /// <summary>
        /// 与另一对象MajorColor比较
        /// </summary>
        /// <param name="obj">别比较MajorColor</param>
        /// <returns>比较结果</returns>
        public int CompareTo(MajorColor obj)
        {
            // Only Amount is compared, so two values with the same count and different colours
            // compare as equal.
            return Amount.CompareTo(obj.Amount);
        }

        #endregion
    }
}
