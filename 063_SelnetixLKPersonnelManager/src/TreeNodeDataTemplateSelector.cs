/*
 * Picks the data template for a tree node by looking up the item's runtime class name in the
 * resources of the enclosing PersonnelObjectTreeControl. Names with no matching resource, and null
 * items, get EmptyTemplate.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using System.Windows.Media;
using Selnetix.CustomControl;

namespace Selnetix.LK.PersonnelManager
{
    public class TreeNodeDataTemplateSelector : DataTemplateSelector
    {

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;
            DependencyObject parent = container;
            //获取在可视化树中最接近控件的父级
            while (parent != null && !(parent is PersonnelObjectTreeControl))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            // Outside a PersonnelObjectTreeControl no template is chosen, and null is returned.
            if (parent == null)
                return null;

            PersonnelObjectTreeControl ctr = parent as PersonnelObjectTreeControl;
            if (item != null)
            {
                // The key is the short class name: an item of type NormalViewNode is looked up
                // under "NormalViewNode".
                string templateName = item.GetType().Name;
                if (ctr != null && !string.IsNullOrEmpty(templateName))
                {
                    // Only the control's own Resources dictionary is searched, not resources
                    // further up the tree.
                    if (ctr.Resources.Contains(templateName))
                        dataTemplate = ctr.Resources[templateName] as DataTemplate;
                    else
                        dataTemplate = ctr.Resources["EmptyTemplate"] as DataTemplate;
                }
            }
            else
            {
                dataTemplate = ctr.Resources["EmptyTemplate"] as DataTemplate;
            }
            return dataTemplate;
        }
    }
}
