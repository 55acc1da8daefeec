/*
 * Holds one calendar day's data for a template to display: its date, a spacing thickness, a mode
 * value and a brush as dependency properties, with Key and ClassesID as plain properties.
 * DatePickerExV3 sets DTime, IsEnabled and Key on each cell in Init, and sets ClassesID and
 * DayBrush through BindClassesID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 每天日期的信息
    /// </summary>
    public class DayControl : System.Windows.Controls.Control
    {
        public DayControl()
        {
        }

        public DayControl(DateTime dtime)
        {
            this.DTime = dtime;
        }

        #region 属性
        /// <summary>
        /// 绑定数据
        /// </summary>
        public int ClassesID { get; set; }
        /// <summary>
        /// 索引
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public DateTime DTime
        {
            // Unless set, DTime returns the default from PropertyMetadata(DateTime.Now), captured
            // once when the type's static fields were initialized and shared by every instance.
            get
            {
                return (DateTime)this.GetValue(DTimeProperty);
            }
            set
            {
                this.SetValue(DTimeProperty, value);
            }
        }
        
        /// <summary>
        /// DayThickness
        /// </summary>
        public Thickness DayThickness
        {
            // Defaults to a Thickness of zero on every side.
            get
            {
                return (Thickness)this.GetValue(DayThicknessProperty);
            }
            set
            {
                this.SetValue(DayThicknessProperty, value);
            }
        }

        /// <summary>
        /// Mode
        /// </summary>
        public WordMode WorkMode
        {
            get
            {
                return (WordMode)this.GetValue(ModeProperty);
            }
            set
            {
                this.SetValue(ModeProperty, value);
            }
        }

        /// <summary>
        /// DayBrush
        /// </summary>
        public SolidColorBrush DayBrush
        {
            // Defaults to the shared Brushes.Transparent until BindClassesID assigns a brush for
            // this cell's date.
            get
            {
                return (SolidColorBrush)this.GetValue(DayBrushProperty);
            }
            set
            {
                this.SetValue(DayBrushProperty, value);
            }
        }

        #endregion

        #region 依赖属性定义

        /// <summary>
        /// 日期
        /// </summary>
        public static readonly DependencyProperty DTimeProperty =
            DependencyProperty.Register("DTime", typeof(DateTime), typeof(DayControl), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// DayThickness
        /// </summary>
        public static readonly DependencyProperty DayThicknessProperty =
            DependencyProperty.Register("DayThickness", typeof(Thickness), typeof(DayControl),
            new PropertyMetadata(new Thickness()));

        /// <summary>
        /// Mode
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(WordMode), typeof(DayControl),
            new PropertyMetadata(WordMode.Unknown));

        /// <summary>
        /// DayBrush
        /// </summary>
        public static readonly DependencyProperty DayBrushProperty =
            DependencyProperty.Register("DayBrush", typeof(SolidColorBrush), typeof(DayControl),
            new PropertyMetadata(Brushes.Transparent));

        #endregion
    }
}
