/*
 * Masked password input built on BaseTextBox: Password holds the real characters while Text shows
 * one PasswordChar per character. Edits to Text flow through OnTextChanged into Password. Each
 * Password change flows back through the change callback, which rewrites Text as mask characters
 * with the caret at the end. That rewrite keeps both lengths equal, so the next OnTextChanged pass
 * leaves Password alone and the loop stops. Holding the mouse on the PART_EYE path shows the plain
 * password until the button is released or the pointer leaves.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_EYE", Type = typeof(Path))]
    /// <summary>
    /// 密码框控件
    /// </summary>
    public class PwdTextBox : BaseTextBox
    {
        /// <summary>
        /// Runs only when Password actually changes. Typing "c" after "ab" makes Password "abc",
        /// and this rewrites Text to "●●●", replacing the plain character just typed.
        /// </summary>
        private static PropertyChangedCallback dd = (o, e) =>
        {
            PwdTextBox uc = o as PwdTextBox;
            if (DesignerProperties.GetIsInDesignMode(uc))
                return;
            if (e.NewValue != null)
            {
                uc.Text = new string(uc.PasswordChar, e.NewValue.ToString().Length);
                uc.SelectionStart = uc.Text.Length;
            }
            else
            {
                uc.Text = string.Empty;
            }
        };
        /// <summary>
        /// 伪装字符串
        /// </summary>
        public static readonly DependencyProperty PasswordCharProperty = DependencyProperty.Register("PasswordChar", typeof(char), typeof(PwdTextBox), new PropertyMetadata('●'));
        /// <summary>
        /// 密码属性
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(PwdTextBox), new PropertyMetadata(string.Empty, dd));
        /// <summary>
        /// 使用Eye图标
        /// </summary>
        public static readonly DependencyProperty UseEyeProperty = DependencyProperty.Register("UseEye", typeof(bool), typeof(PwdTextBox), new PropertyMetadata(true));

        /// <summary>
        /// 构造方法
        /// </summary>
        public PwdTextBox()
        {
            this.Loaded += PwdTextBox_Loaded;
        }

        /// <summary>
        /// The handler detaches itself, so the eye handlers are attached on the first load only.
        /// They are not attached at all if PART_EYE isn't found at that point.
        /// </summary>
        private void PwdTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= PwdTextBox_Loaded;
            if (this.PathEye != null)
            {
                PathEye.PreviewMouseDown += PathEye_PreviewMouseDown;
                PathEye.MouseLeave += PathEye_MouseLeave;
                PathEye.PreviewMouseUp += PathEye_PreviewMouseUp;
            }
        }

        /// <summary>
        /// 密码框字符
        /// </summary>
        public char PasswordChar
        {
            get { return (char)this.GetValue(PasswordCharProperty); }
            set { this.SetValue(PasswordCharProperty, value); }
        }

        /// <summary>
        /// 密码属性
        /// </summary>
        public string Password
        {
            get { return (string)this.GetValue(PasswordProperty); }
            set { this.SetValue(PasswordProperty, value); }
        }
        /// <summary>
        /// 是否使用Eye图标
        /// </summary>
        public bool UseEye
        {
            get { return (bool)this.GetValue(UseEyeProperty); }
            set { this.SetValue(UseEyeProperty, value); }
        }
        /// <summary>
        /// EYE图标
        /// </summary>
        protected Path PathEye { get { return CommHelper.GetWidget<Path>(this, "PART_EYE"); } }

        /// <summary>
        /// Text holds masked characters, so Password is kept in step by comparing lengths. When
        /// they differ, each reported change removes and inserts the same range in Password.
        /// </summary>
        protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
        {
            // Text with no mask character, such as the first character typed into an empty box or
            // a revealed password, goes to the base handling. Otherwise MaskVisibility is set here
            // from whether Text is empty.
            if (!Text.Contains(PasswordChar))
            {
                base.OnTextChanged(e);
            }
            else
            {
                MaskVisibility = Text.Length > 0 ? Visibility.Collapsed : Visibility.Visible;
            }

            if (Text.Length > 0)
            {
                // The removed range is cut from Password at the offset of the change, and inserted
                // characters are taken from the same offset in Text, e.g. Password "ab" with Text
                // "●c●" becomes "acb".
                if (Password != null && Password.Length != Text.Length)
                {
                    Password = ApplyTextChanges(e);
                }
            }
            else
            {
                Password = string.Empty;
            }
        }

        /// <summary>
        /// Applies each TextChange in turn to a running copy of Password. Deleting the middle of
        /// "abc" leaves Text "●●" with one change at offset 1, RemovedLength 1 and AddedLength 0,
        /// so the result is "ac".
        /// </summary>
        private string ApplyTextChanges(System.Windows.Controls.TextChangedEventArgs e)
        {
            string pwd = Password;
            foreach (TextChange change in e.Changes)
            {
                pwd = pwd.Remove(change.Offset, change.RemovedLength)
                         .Insert(change.Offset, Text.Substring(change.Offset, change.AddedLength));
            }
            return pwd;
        }

        /// <summary>
        /// Shows the real password while the button is held. A null, empty or whitespace-only
        /// Password is not revealed.
        /// </summary>
        private void PathEye_PreviewMouseDown(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Password))
            {
                Text = Password;
                SelectionStart = Password.Length;
            }
        }

        /// <summary>
        /// Re-masks when the pointer leaves during a press, so the password doesn't stay visible
        /// after dragging off the icon.
        /// </summary>
        private void PathEye_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Password))
            {
                Text = new string(PasswordChar, Password.Length);
                SelectionStart = Password.Length;
            }
        }

        private void PathEye_PreviewMouseUp(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Password))
            {
                Text = new string(PasswordChar, Password.Length);
                SelectionStart = Password.Length;
            }
        }
    }
}
