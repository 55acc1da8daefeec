/*
 * An editable hours:minutes input built from two template text boxes. DTime's callback writes the
 * hours and minutes of the TimeSpan into the boxes. User edits flow the other way: KeyDown filters
 * keys, TextChanged undoes insertions that don't parse as a number, and KeyUp trims to two
 * characters, clamps and moves focus. LostFocus normalizes the text, and KeyUp, LostFocus and the
 * wheel handler parse the boxes back into DTime with zero seconds. The box handlers are attached
 * on the first Loaded event.
 */
namespace Selnetix.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;
    /// <summary>
    /// 输入时:分格式的时间控件
    /// </summary>
    [TemplatePart(Name = "PART_Second", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Hour", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Minute", Type = typeof(TextBox))]
    public class TimeControlV3 : Control
    {
        public static readonly DependencyProperty DTimeProperty =
            DependencyProperty.Register("DTime", typeof(TimeSpan), typeof(TimeControlV3),
            new PropertyMetadata(TimeSpan.Zero, (o, e) =>
            {
                TimeControlV3 tc = o as TimeControlV3;
                if (!DesignerProperties.GetIsInDesignMode(tc))
                {
                    TimeSpan currentValue = (TimeSpan)e.NewValue;
                    // A bound value can arrive before the first layout has built the template.
                    tc.ApplyTemplate();
                    // Only Hours and Minutes are shown, zero-padded: 9:05:30 gives "09" and "05".
                    // Seconds and whole days are dropped, so a span of one day and two hours shows
                    // "02".
                    tc.TxtBoxHour.Text = currentValue.Hours.ToString().PadLeft(2, '0');
                    tc.TxtBoxMinute.Text = currentValue.Minutes.ToString().PadLeft(2, '0');
                }
            }));
        /////<summary>
        /////  检索或设置前景色
        /////</summary>
        public static readonly DependencyProperty TimeForegroundProperty =
            DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush), typeof(TimeControlV3),
                                        new PropertyMetadata(Brushes.White));

        public TimeControlV3()
        {
            // Handlers are attached in Loaded, by which point the code expects the template text
            // boxes to exist.
            this.Loaded += new RoutedEventHandler(TimeControlV3_Loaded);
        }

        #region 属性
        /// <summary>
        /// 获取小时控件
        /// </summary>
        protected TextBox TxtBoxHour
        {
            get
            {
                return CommHelper.GetWidget<TextBox>(this, "PART_Hour");
            }
        }
        /// <summary>
        /// 获取分钟控件
        /// </summary>
        protected TextBox TxtBoxMinute
        {
            get
            {
                return CommHelper.GetWidget<TextBox>(this, "PART_Minute");
            }
        }

        /// <summary>
        /// 获取或设置显示的时间
        /// </summary>
        public TimeSpan DTime
        {
            get { return (TimeSpan)GetValue(DTimeProperty); }
            set { SetValue(DTimeProperty, value); }
        }


        /// <summary>
        /// 获取或设置显示时间的颜色
        /// </summary>
        public SolidColorBrush TimeForeground
        {
            get { return (SolidColorBrush)GetValue(TimeForegroundProperty); }
            set { SetValue(TimeForegroundProperty, value); }
        }
        #endregion

        #region 方法

        void TimeControlV3_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself, so reloading the control does not attach every text box handler
            // a second time.
            this.Loaded -= new RoutedEventHandler(TimeControlV3_Loaded);
            // In the designer no handlers are attached, and the boxes behave as plain text boxes.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                TxtBoxHour.GotFocus += new RoutedEventHandler(tbox_GotFocus);
                TxtBoxHour.LostFocus += new RoutedEventHandler(tbox_LostFocus);
                TxtBoxHour.KeyUp += new KeyEventHandler(tbox_KeyUp);
                TxtBoxHour.KeyDown += new KeyEventHandler(tbox_KeyDown);
                TxtBoxHour.TextChanged += new TextChangedEventHandler(tbox_TextChanged);
                TxtBoxMinute.GotFocus += new RoutedEventHandler(tbox_GotFocus);
                TxtBoxMinute.LostFocus += new RoutedEventHandler(tbox_LostFocus);
                TxtBoxMinute.KeyUp += new KeyEventHandler(tbox_KeyUp);
                TxtBoxMinute.KeyDown += new KeyEventHandler(tbox_KeyDown);
                TxtBoxMinute.TextChanged += new TextChangedEventHandler(tbox_TextChanged);
            }
        }

        /// <summary>
        /// Attached only while a box is unfocused, because LostFocus adds it and GotFocus removes
        /// it. The first click just focuses the box and is marked handled, so the caret is not
        /// placed and the select-all from GotFocus stays. Later clicks in the focused box behave
        /// normally.
        /// </summary>
        void tbox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                textbox.Focus();
                e.Handled = true;
            }
        }

        void tbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                TextBox textbox = sender as TextBox;
                textbox.SelectAll();
                textbox.PreviewMouseDown -= new MouseButtonEventHandler(tbox_PreviewMouseDown);
            }
        }

        void tbox_LostFocus(object sender, RoutedEventArgs e)
        {
            int number = 0;
            TimeSpan tmpTime = new TimeSpan();
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                textbox.PreviewMouseDown += new MouseButtonEventHandler(tbox_PreviewMouseDown);
            }
            // Text containing a minus is left as typed, and DTime is not updated.
            if (!textbox.Text.Contains('-'))
            {
                // Reformats this box: "7" becomes "07", and non-numeric text parses to 0 and
                // becomes "00".
                int num = getNum(textbox);
                if (num >= 0)
                {
                    textbox.Text = formatNum(num);
                }
                // The other box may hold text that is not a whole number, such as "5.", so both
                // boxes are checked and reset to "00" on failure.
                if (!int.TryParse(TxtBoxHour.Text, out number))
                {
                    TxtBoxHour.Text = "00";
                }
                if (!int.TryParse(TxtBoxMinute.Text, out number))
                {
                    TxtBoxMinute.Text = "00";
                }
                // If the combined "hh:mm:00" fails to parse, tmpTime is the zero TimeSpan that
                // TryParse assigns, so DTime is set to zero. A changed DTime then rewrites both
                // boxes with padded values through its callback.
                TimeSpan.TryParse(TxtBoxHour.Text + ":" + TxtBoxMinute.Text + ":00", out tmpTime);
                DTime = tmpTime;
            }
        }

        /// <summary>
        /// Returns the trimmed text as an int. TryParse writes 0 on failure, so empty or
        /// non-numeric text gives 0, and a negative result comes only from text like "-3".
        /// </summary>
        private int getNum(TextBox tbox)
        {
            string tmpStr = tbox.Text.Trim();         
            int tmpInt = -1;      
            int.TryParse(tmpStr, out tmpInt);            
            return tmpInt;   
        }    

        /// <summary>
        /// Pads 0–9 with a leading zero, so 7 becomes "07". Any other value, including negatives
        /// and numbers over 99, is returned as plain text, such as "-1" or "123".
        /// </summary>
        private string formatNum(int i_num)    
        {
            string str_num = "  ";            
            if (i_num >= 0 && i_num <= 9)       
            {
                str_num = "0" + i_num.ToString();            
            } else
            {
                str_num = i_num.ToString();            
            }         
            return str_num;    
        }


        /// <summary>
        /// Runs after each key release in either box.
        /// </summary>
        void tbox_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            string tmpStr = textbox.Text;
            if (!tmpStr.Contains('-'))
            {
                // Keeps the last two characters, so typing a third digit after "12" gives "123"
                // and then "23". In the hour box, reaching two or more characters moves focus to
                // the minute box.
                if (tmpStr.Length > 2)
                {
                    textbox.Text = tmpStr.Substring(tmpStr.Length - 2, 2);
                    textbox.SelectAll();
                    textbox.SelectionStart = 0;
                    if (textbox.Name == "PART_Hour")
                    {
                        TxtBoxMinute.Focus();
                    }
                }
                else if (tmpStr.Length == 2)
                {
                    textbox.SelectAll();
                    textbox.SelectionStart = 0;
                    if (textbox.Name == "PART_Hour")
                    {
                        TxtBoxMinute.Focus();
                    }
                }
                else if (tmpStr.Length == 1)
                {
                    textbox.SelectAll();
                    textbox.SelectionStart = 1;
                }
            }
            // Once both boxes hold exactly two characters, out-of-range values are clamped before
            // parsing. Hours "27" and minutes "75" become "23" and "59", giving DTime 23:59:00.
            // DTime changes only when the parse succeeds.
            if (TxtBoxHour.Text.Length == 2 && TxtBoxMinute.Text.Length == 2)
            {
                int hours;
                int minute;
                if (int.TryParse(TxtBoxHour.Text, out hours) && int.TryParse(TxtBoxMinute.Text, out minute))
                {
                    if (hours > 23)
                    {
                        TxtBoxHour.Text = 23.ToString();
                    }
                    if (minute > 59)
                    {
                        TxtBoxMinute.Text = 59.ToString();
                    }
                }
                TimeSpan tmpTime;
                if (TimeSpan.TryParse((TxtBoxHour.Text + ":" + TxtBoxMinute.Text + ":00"), out tmpTime))
                {
                    DTime = tmpTime;
                }
            }
        }

        /// <summary>
        /// Key filter: Handled false lets a key through, and true marks it consumed.
        /// </summary>
        void tbox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // This branch covers numpad digits, the numpad decimal point, Tab and numpad minus.
            // Numpad minus is always marked handled, and so is a decimal point when the text
            // already contains one.
            if (((int)e.Key >= (int)Key.NumPad0 && (int)e.Key <= (int)Key.NumPad9) ||
                e.Key == Key.Decimal || e.Key.ToString() == "Tab" || e.Key == Key.Subtract)
            {
                if ((textbox.Text.Contains(".") && e.Key == Key.Decimal)       //in case of .  in ".5" or "5." or "." for another dot input
                    || e.Key == Key.Subtract)    // in case of - at other place
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
            }

            else if ((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                // Top-row digits without Shift are refused once the text contains a dot or a
                // minus.
                if (textbox.Text.Contains(".") || textbox.Text.Contains("-"))
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
            }
            else if (e.Key == Key.OemPeriod)
            {
                // In the hour box a period works as a separator: the hour is padded, focus jumps
                // to minutes, and the key is consumed. In the minute box nothing is set, so the
                // key stays unhandled.
                if (textbox.Name == "PART_Hour")
                {
                    if (!textbox.Text.Contains('-'))
                    {
                        textbox.Text = formatNum(getNum(textbox));
                    }
                    TxtBoxMinute.Focus();
                    e.Handled = true;

                }
            }
            else if (e.Key == Key.OemMinus)
            {
                // The main-keyboard minus is let through; text containing a minus is then skipped
                // by the other handlers.
                e.Handled = false;
            }
            else
            {
                // Every other key, letters included, is marked handled.
                e.Handled = true;
            } 
        }

        /// <summary>
        /// Only the first change in the batch is inspected.
        /// </summary>
        void tbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            TextChange[] tca = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(tca, 0);
            int a = tca[0].Offset;
            // Deletions are not checked. An insertion that leaves text not parsable as a double is
            // removed again, with the caret placed at its offset. Inserting "a" into "1" at offset
            // 1 gives "1a", which fails, so one character is removed and "1" remains. The removal
            // fires this handler again with nothing added, so it stops there.
            if (tca[0].AddedLength > 0)
            {
                double f = 0;
                if (textbox.Text.Contains('-'))
                {
                    return;
                }
                if (!double.TryParse(textbox.Text, out f))
                {

                    textbox.Text = textbox.Text.Remove(a, tca[0].AddedLength);
                    textbox.Select(a, 0);
                }
            }  
        }

        /// <summary>
        /// A positive Delta counts down and a negative Delta counts up. Counting down wraps 0 to 23
        /// or 59, and counting up wraps 23 or 59 to 0. A value above the range stays as it is when
        /// counting up, so hour 30 stays "30".
        /// </summary>
        void tbox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            
            if (e.Delta > 0)
            {
                int num = getNum(textbox);
                if (num > 0)
                {
                    int n = num - 1;
                    textbox.Text = formatNum(n);
                }else if (num == 0)
                {
                    switch (textbox.Name)
                    {
                        case "PART_Hour":
                            textbox.Text = "23";
                            break;
                        case "PART_Minute":
                            textbox.Text = "59";
                            break;
                    }
                }
            }
            else if (e.Delta < 0)
            {
                int num = getNum(textbox);
                int n = num;
                switch (textbox.Name)
                {
                    case "PART_Hour":
                        if (num <= 22)
                        {
                            n = num + 1;
                        }
                        else if (num == 23)
                        {
                            n = 0;                              
                        }
                        else
                        {
                            n = num;    
                        }
                        break;
                    case "PART_Minute":
                        if (num <= 58)
                        {
                            n = num + 1;
                        }
                        else if (num == 59)
                        {
                            n = 0;                              
                        }
                        else
                        {
                            n = num;    
                        }
                        break;
                }
                textbox.Text = formatNum(n);
            }
            // DTime is set only when both boxes form a valid time.
            TimeSpan tmpTime;
            if (TimeSpan.TryParse((TxtBoxHour.Text + ":" + TxtBoxMinute.Text + ":00"), out tmpTime))
            {
                DTime = tmpTime;
            }
        }

        #endregion

        #region 对外访问的方法
        /// <summary>
        /// 重载ToString()方法
        /// </summary>
        /// <returns>返回 hh:mm:0格式的时间</returns>
        public override string ToString()
        {
            // Reads the boxes directly, so the result is their current text with a single-digit
            // seconds field, for example "09:05:0".
            return string.Format("{0}:{1}:{2}", TxtBoxHour.Text, TxtBoxMinute.Text, "0");
        }
        #endregion
    }
}
