/*
 * Chooses a tree item's template by walking up the visual tree to the enclosing
 * PersonnelObjectTreeControl. It then looks in that control's resources under the item's runtime
 * type name, falling back to EmptyTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// 按节点类型名称选择树节点模板
    /// </summary>
    public class TreeNodeDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;

            DependencyObject parent = container;
            // The walk stops at the first PersonnelObjectTreeControl ancestor; if none exists,
            // null is returned.
            while (parent != null && !(parent is PersonnelObjectTreeControl))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent == null)
            {
                return null;
            }

            PersonnelObjectTreeControl owner = parent as PersonnelObjectTreeControl;

            if (item == null)
            {
                return owner.Resources["EmptyTemplate"] as DataTemplate;
            }

            // Example: a NormalViewNode item is looked up under the key "NormalViewNode".
            string key = item.GetType().Name;
            if (owner != null && !string.IsNullOrEmpty(key))
            {
                template = owner.Resources.Contains(key)
                    ? owner.Resources[key] as DataTemplate
                    : owner.Resources["EmptyTemplate"] as DataTemplate;
            }

            return template;
        }
    }
}
