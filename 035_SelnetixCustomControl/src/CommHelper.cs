/*
 * Static WPF helpers used by the custom controls: measuring the size of a text string, fetching a
 * named part from a control's applied template, turning an enum into value and localized-text
 * pairs, and depth-first searches of the visual tree by element type or by type plus name. The
 * methods share no state and can be called in any order. The template and visual-tree lookups only
 * find something once the target element has its template and its children built.
 */
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 公共辅助类
    /// </summary>
    public static class CommHelper
    {
        /// <summary>
        /// 计算字符长宽
        /// </summary>
        /// <param name="text">字符串</param>
        /// <param name="fontSize">字体大小</param>
        /// <param name="typeFace">字体类型</param>
        /// <returns></returns>
        public static System.Windows.Size Measure(String text, double fontSize, string typeFace)
        {
            // Lays the text out once with the current culture, left-to-right flow and the named
            // font family; the black brush only satisfies the constructor and does not change the
            // size. FormattedText.Width does not count trailing whitespace, so "ab " measures as
            // wide as "ab".
            FormattedText rf = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(typeFace), fontSize, Brushes.Black);
            return new System.Windows.Size(rf.Width, rf.Height);
        }

        /// <summary>
        /// 查找控件模板中的元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetWidget<T>(this Control element, string name) where T : FrameworkElement
        {
            // With no template yet there are no parts to search, so the default null is returned.
            if (element.Template != null)
            {
                // FindName needs the control itself as templated parent because one template can
                // be applied to many controls; a part of the wrong type is treated the same as a
                // missing one.
                object rect = element.Template.FindName(name, element);
                if (rect != null && rect is T)
                {
                    return rect as T;
                }
            }
            return default(T);
        }

        /// <summary>
        /// 遍历枚举
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filterList">不要选择的过滤队列</param>
        /// <returns></returns>
        public static List<KeyValuePair<T, string>> ForeachEnum<T>(List<T> filterList=null)
        {
            List<KeyValuePair<T, string>> list = new List<KeyValuePair<T, string>>();
            // T has no enum constraint, so Enum.GetValues throws when T is not an enum type.
            foreach (T autoValue in Enum.GetValues(typeof(T)))
            {
                if (filterList != null && filterList.Contains(autoValue))
                    continue;
                // Each kept value is paired with its text from LanguageManager, in the order
                // GetValues returns, which is sorted by underlying value.
                list.Add(new KeyValuePair<T, string>(autoValue, LanguageManager.GetString((object)autoValue as Enum)));
            }
            return list;
        }

        /// <summary>
        /// 依据InstanceType查找元素
        /// </summary>
        /// <typeparam name="ChildItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ChildItem FindVisualChildItem<ChildItem>(DependencyObject obj) where ChildItem : DependencyObject
        {
            if (obj != null)
            {
                // Pre-order and depth-first: each child is tested before its own subtree, and a
                // whole subtree is searched before the next sibling, so the first match along that
                // path wins rather than the shallowest one. A null start returns null.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is ChildItem)
                    {
                        return (ChildItem)child;
                    }
                    else
                    {
                        ChildItem childOfChildren = FindVisualChildItem<ChildItem>(child);
                        if (childOfChildren != null)
                            return childOfChildren;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 依据名称查找
        /// </summary>
        /// <typeparam name="ChildItem"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static ChildItem FindVisualChildItem<ChildItem>(DependencyObject obj, string name) where ChildItem : FrameworkElement
        {
            if (obj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    if (child != null && child is ChildItem)
                    {
                        ChildItem childitem = child as ChildItem;
                        // String.Equals is ordinal and case-sensitive, so "Part" does not match
                        // "part"; a child of the right type with another name is not returned, but
                        // its subtree is still searched below.
                        if (childitem.Name.Equals(name))
                        {
                            return (ChildItem)child;
                        }
                    }
                    ChildItem childOfChildren = FindVisualChildItem<ChildItem>(child, name);
                    if (childOfChildren != null)
                    {
                        if (childOfChildren != null && childOfChildren.Name.Equals(name))
                            return childOfChildren;
                    }
                }
            }
            return null;
        }
    }
}
