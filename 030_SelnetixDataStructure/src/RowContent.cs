/*
 * Describes one line of text on an LED page: its content, font, position and size, horizontal and
 * vertical alignment, entry, stay and exit effects with their speeds, colour, and the
 * DisplayBrushCardEvent flag. Every setter raises a change notification through the base class.
 * Write serialises 20 values into a new byte array, and Read restores them in exactly the same
 * order and with the same types while advancing the caller's offset. LEDPage holds these rows in
 * its Rows list.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// LED显示内容行结构
    /// </summary>
    [Serializable]
    public class RowContent : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region 自定义字段
        /// <summary>
        /// Defaults for a row created in code; Read assigns every property, so none of these
        /// survive loading. StopMethod has no initializer and starts at 0, unlike InMethod and
        /// OutMethod, which start at 1.
        /// </summary>
        private string m_FontFamilyName = "宋体";
        private float m_FontSize = 12;
        private int m_InMethod = 1;
        private int m_InSpeed = 3;
        private int m_OutMethod = 1;
        private int m_OutSpeed = 3;
        private int m_StopSpeed = 3;
        private uint m_FontColor = 16711680;
        #endregion

        #region 属性

        /// <summary>
        /// 序号
        /// </summary>
        private int m_Order;
        /// <summary>
        /// Position of the row within its page; Write and Read carry it, but nothing in this class
        /// sorts rows by it.
        /// </summary>
        public int Order
        {
            get { return m_Order; }
            set
            {
                m_Order = value;
                this.OnPropertyChanged("Order");
            }
        }


        /// <summary>
        /// 内容
        /// </summary>
        private string m_Content;
        public string Content
        {
            get { return m_Content; }
            set
            {
                m_Content = value;
                this.OnPropertyChanged("Content");
            }
        }


        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontFamilyName
        {
            get { return m_FontFamilyName; }
            set
            {
                m_FontFamilyName = value;
                this.OnPropertyChanged("FontFamilyName");
            }
        }


        /// <summary>
        /// 字体大小
        /// </summary>
        public float FontSize
        {
            // Held as a float and read back with ReadSingle, so fractional sizes such as 10.5
            // round-trip unchanged.
            get { return m_FontSize; }
            set
            {
                m_FontSize = value;
                this.OnPropertyChanged("FontSize");
            }
        }


        /// <summary>
        /// 开始位置（X轴）
        /// </summary>
        private int m_Left;
        public int Left
        {
            get { return m_Left; }
            set
            {
                m_Left = value;
                this.OnPropertyChanged("Left");
            }
        }


        /// <summary>
        /// 开始位置（Y轴）
        /// </summary>
        private int m_Top;
        public int Top
        {
            get { return m_Top; }
            set
            {
                m_Top = value;
                this.OnPropertyChanged("Top");
            }
        }


        /// <summary>
        /// 内容所占宽度
        /// </summary>
        private int m_Width;
        public int Width
        {
            get { return m_Width; }
            set
            {
                m_Width = value;
                this.OnPropertyChanged("Width");
            }
        }


        /// <summary>
        /// 内容所占高度
        /// </summary>
        private int m_Height;
        public int Height
        {
            get { return m_Height; }
            set
            {
                m_Height = value;
                this.OnPropertyChanged("Height");
            }
        }


        /// <summary>
        /// 显示刷门禁记录
        /// </summary>
        private bool m_DisplayBrushCardEvent;
        /// <summary>
        /// Stored and serialised like the other settings; nothing in this class acts on the flag.
        /// </summary>
        public bool DisplayBrushCardEvent
        {
            get { return m_DisplayBrushCardEvent; }
            set
            {
                m_DisplayBrushCardEvent = value;
                this.OnPropertyChanged("DisplayBrushCardEvent");
            }
        }


        /// <summary>
        /// 字体加粗
        /// </summary>
        private int m_FontWeight;
        public int FontWeight
        {
            get { return m_FontWeight; }
            set
            {
                m_FontWeight = value;
                this.OnPropertyChanged("FontWeight");
            }
        }


        /// <summary>
        /// 内容特殊类型（正常、跑马灯、向右闪烁效果）
        /// </summary>
        private int m_LEDSpecialType;
        public int LEDSpecialType
        {
            get { return m_LEDSpecialType; }
            set
            {
                m_LEDSpecialType = value;
                this.OnPropertyChanged("LEDSpecialType");
            }
        }


        /// <summary>
        /// 进屏方式
        /// </summary>
        public int InMethod
        {
            get { return m_InMethod; }
            set
            {
                m_InMethod = value;
                this.OnPropertyChanged("InMethod");
            }
        }

        /// <summary>
        /// 进屏速度
        /// </summary>
        public int InSpeed
        {
            get { return m_InSpeed; }
            set
            {
                m_InSpeed = value;
                this.OnPropertyChanged("InSpeed");
            }
        }

        /// <summary>
        /// 出屏方式
        /// </summary>
        public int OutMethod
        {
            get { return m_OutMethod; }
            set
            {
                m_OutMethod = value;
                this.OnPropertyChanged("OutMethod");
            }
        }

        /// <summary>
        /// 出屏速度
        /// </summary>
        public int OutSpeed
        {
            get { return m_OutSpeed; }
            set
            {
                m_OutSpeed = value;
                this.OnPropertyChanged("OutSpeed");
            }
        }


        /// <summary>
        /// 对齐方式
        /// </summary>
        private int m_Alignment;
        public int Alignment
        {
            get { return m_Alignment; }
            set
            {
                m_Alignment = value;
                this.OnPropertyChanged("Alignment");
            }
        }

        /// <summary>
        /// 垂直对齐方式
        /// </summary>
        private int m_Vertical;
        public int Vertical
        {
            get { return m_Vertical; }
            set
            {
                m_Vertical = value;
                this.OnPropertyChanged("Vertical");
            }
        }


        /// <summary>
        /// 停留方式
        /// </summary>
        private int m_StopMethod;
        public int StopMethod
        {
            get { return m_StopMethod; }
            set
            {
                m_StopMethod = value;
                this.OnPropertyChanged("StopMethod");
            }
        }

        /// <summary>
        /// 停留速度
        /// </summary>
        public int StopSpeed
        {
            get { return m_StopSpeed; }
            set
            {
                m_StopSpeed = value;
                this.OnPropertyChanged("StopSpeed");
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        public uint FontColor
        {
            get { return m_FontColor; }
            set
            {
                m_FontColor = value;
                this.OnPropertyChanged("FontColor");
            }
        }

        #endregion

        #region 读取与写入流接口

        /// <summary>
        /// Assigns all 20 properties from the buffer, so earlier values and defaults are all
        /// replaced, and each assignment fires its own change notification. Each reader must match
        /// the type that Write used: ReadString for Content and FontFamilyName, ReadSingle for
        /// FontSize, ReadBoolean for DisplayBrushCardEvent, ReadUInt32 for FontColor, and ReadInt32
        /// for the other values.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ///序号
            Order = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///内容
            Content = BaseParseUtility.ReadString(buffer, ref offSet);
            ///字体名称
            FontFamilyName = BaseParseUtility.ReadString(buffer, ref offSet);
            ///字体大小
            FontSize = BaseParseUtility.ReadSingle(buffer, ref offSet);
            ///开始位置（X轴）
            Left = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///开始位置（Y轴）
            Top = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///内容所占宽度
            Width = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///内容所占高度
            Height = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///显示刷门禁记录
            DisplayBrushCardEvent = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            ///字体加粗
            FontWeight = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///内容特殊类型
            LEDSpecialType = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///进屏方式
            InMethod = BaseParseUtility.ReadInt32(buffer, ref offSet);
            //进屏速度
            InSpeed = BaseParseUtility.ReadInt32(buffer, ref offSet);
            //出屏方式
            OutMethod = BaseParseUtility.ReadInt32(buffer, ref offSet);
            //出屏速度
            OutSpeed = BaseParseUtility.ReadInt32(buffer, ref offSet);

            ///水平对齐方式
            Alignment = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ///垂直对齐方式
            Vertical = BaseParseUtility.ReadInt32(buffer, ref offSet);

            // StopMethod and StopSpeed follow Vertical here just as they do in Write; moving
            // either read would shift every later value, including FontColor.
            StopMethod = BaseParseUtility.ReadInt32(buffer, ref offSet);
            StopSpeed = BaseParseUtility.ReadInt32(buffer, ref offSet);



            // The last value in the layout, read as UInt32 to match the uint that Write emits;
            // afterwards offSet points just past this row, where the caller's next item begins.
            FontColor = BaseParseUtility.ReadUInt32(buffer, ref offSet);
        }


        /// <summary>
        /// Produces a standalone byte array for this row. The order and types here define the
        /// layout Read expects, so a new field must be added at the same position in both methods,
        /// and bytes saved with the old layout would then be read out of step.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();

            ///序号
            BaseParseUtility.WriteObject(stream, Order);
            ///内容
            BaseParseUtility.WriteObject(stream, Content);
            ///字体名称
            BaseParseUtility.WriteObject(stream, FontFamilyName);
            ///字体大小
            BaseParseUtility.WriteObject(stream, FontSize);
            ///开始位置（X轴）
            BaseParseUtility.WriteObject(stream, Left);
            ///开始位置（Y轴）
            BaseParseUtility.WriteObject(stream, Top);
            ///内容所占宽度
            BaseParseUtility.WriteObject(stream, Width);
            ///内容所占高度
            BaseParseUtility.WriteObject(stream, Height);
            ///显示刷门禁记录
            BaseParseUtility.WriteObject(stream, DisplayBrushCardEvent);
            ///字体加粗
            BaseParseUtility.WriteObject(stream, FontWeight);
            ///内容特殊类型
            BaseParseUtility.WriteObject(stream, LEDSpecialType);
            ///进屏方式
            BaseParseUtility.WriteObject(stream, InMethod);
            ///进屏速度
            BaseParseUtility.WriteObject(stream, InSpeed);
            ///出屏方式
            BaseParseUtility.WriteObject(stream, OutMethod);
            ///出屏速度
            BaseParseUtility.WriteObject(stream, OutSpeed);

            ///水平对齐方式
            BaseParseUtility.WriteObject(stream, Alignment);
            ///垂直对齐方式
            BaseParseUtility.WriteObject(stream, Vertical);
            //停留方式
            BaseParseUtility.WriteObject(stream, StopMethod);
            ///停留速度
            BaseParseUtility.WriteObject(stream, StopSpeed);
            ///颜色
            BaseParseUtility.WriteObject(stream, FontColor);

            return stream.ToArray();
        }

        #endregion
    }
}
