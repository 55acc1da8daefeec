/*
 * Control exposing two bindable values, TextRow (default 2) and PointName (default empty), with no
 * logic of its own; any use of them lies in whatever binds to them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.CustomControl
{
    public class PatrolPoint : Control
    {
        public static readonly DependencyProperty TextRowProperty = DependencyProperty.Register("TextRow", typeof(int), typeof(PatrolPoint), new PropertyMetadata(2));
        public static readonly DependencyProperty PointNameProperty = DependencyProperty.Register("PointName", typeof(string), typeof(PatrolPoint), new PropertyMetadata(String.Empty));

        public int TextRow
        {
            get { return (int)GetValue(TextRowProperty); }
            set { SetValue(TextRowProperty, value); }
        }

        public string PointName
        {
            get { return (string)GetValue(PointNameProperty); }
            set { SetValue(PointNameProperty, value); }
        }

        public PatrolPoint()
        {
        }
    }
}
