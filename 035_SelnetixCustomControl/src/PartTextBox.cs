/*
 * TextBox holding one fixed-width numeric or hex segment of a multi-part entry, linked to its
 * neighbours through PreBox and NextBox. Key handling moves focus forward when the box is full.
 * Text handling strips a trailing bad character, clamps the value into Min to Max and uppercases
 * it. Setting Text inside OnTextChanged raises it again, so each correction is revalidated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace Selnetix.CustomControl
{
    public class PartTextBox : TextBox
    {
        /// <summary>
        /// The defaults, 0 to 255 with three characters, suit one decimal IP octet.
        /// </summary>
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(int), typeof(PartTextBox), new PropertyMetadata(0));
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(int), typeof(PartTextBox), new PropertyMetadata(255));
        public static readonly DependencyProperty TextLengthProperty = DependencyProperty.Register("TextLength", typeof(int), typeof(PartTextBox), new PropertyMetadata(3));
        public static readonly DependencyProperty UseHexProperty = DependencyProperty.Register("UseHex", typeof(bool), typeof(PartTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Both patterns are anchored, so the whole text must consist of hex or decimal digits;
        /// they are public fields, so callers can replace them.
        /// </summary>
        public string RegexHexStr = @"^[0-9A-Fa-f]+$";
        public string RegexNumStr = @"^[0-9]+$";

        public PartTextBox PreBox
        {
            get; set;
        }

        public PartTextBox NextBox
        {
            get; set;
        }

        public int Min
        {
            get
            {
                return (int)GetValue(MinProperty);
            }
            set
            {
                SetValue(MinProperty, value);
            }
        }

        public int Max
        {
            get
            {
                return (int)GetValue(MaxProperty);
            }
            set
            {
                SetValue(MaxProperty, value);
            }
        }

        public int TextLength
        {
            get
            {
                return (int)GetValue(TextLengthProperty);
            }
            set
            {
                SetValue(TextLengthProperty, value);
            }
        }

        public bool UseHex
        {
            get
            {
                return (bool)GetValue(UseHexProperty);
            }
            set
            {
                SetValue(UseHexProperty, value);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // When the box is full and nothing is selected, a key other than Backspace, Delete or
            // an arrow (e.g. the "." after an IP part) moves focus to NextBox; in the last box the
            // key is swallowed instead.
            bool isEditKey = e.Key == Key.Back || e.Key == Key.Delete || (e.Key >= Key.Left && e.Key <= Key.Down);
            if (!isEditKey && Text.Length == TextLength && SelectionLength == 0)
            {
                if (NextBox != null)
                {
                    // Focusing through the dispatcher lets the current key event finish before
                    // focus changes.
                    Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(delegate
                    {
                        NextBox.Focus();
                    }));
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Empty or whitespace-only text skips validation, so clearing the box leaves it empty
            // instead of snapping to Min.
            if (!string.IsNullOrWhiteSpace(Text))
            {
                // UseHex picks between the hex and decimal patterns, and the same flag later
                // chooses the base for parsing and formatting.
                string pattern = UseHex ? RegexHexStr : RegexNumStr;
                if (!Regex.IsMatch(Text, pattern))
                {
                    // Only the last character is dropped, but the re-entered OnTextChanged repeats
                    // the check. For example, a pasted "1a2" becomes "1a" and then "1".
                    Text = Text.Substring(0, Text.Length - 1);
                }
                else
                {
                    int temp = 0;
                    // Text longer than int can hold is treated as above Max.
                    try
                    {
                        temp = UseHex ? Convert.ToInt32(Text, 16) : Convert.ToInt32(Text);
                    }
                    catch (OverflowException)
                    {
                        temp = int.MaxValue;
                    }
                    // Example with Max 255: "300" becomes "255", or with UseHex "1FF" becomes
                    // "FF". The replacement text then passes the checks when OnTextChanged runs
                    // again.
                    if (temp < Min)
                    {
                        Text = UseHex ? string.Format("{0:X}", Min) : Min.ToString();
                    }
                    if (temp > Max)
                    {
                        Text = UseHex ? string.Format("{0:X}", Max) : Max.ToString();
                    }
                }
                // Uppercasing normalizes hex input, so "ff" is shown as "FF".
                Text = Text.ToUpper();
                // Replacing Text moves the caret, so it is put back at the end for continued
                // typing.
                SelectionStart = Text.Length;
            }
        }
    }
}
