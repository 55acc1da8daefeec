/*
 * Chooses a tree-node data template by walking up the visual tree from the item's container to the
 * enclosing DeviceObjectTreeControl. It then looks in that control's resources for a key equal to
 * the item's runtime type name. Null items, and items whose type name has no matching key, use the
 * resource keyed "EmptyTemplate". Each chosen template is sealed and cached in TemplateDic under
 * its key, and the cached instance is what gets returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnetix.YKT.Protocol;
using Selnetix.Search;

namespace Selnetix.LK.DeviceManager
{
    public class TreeNodeDataTemplateSelector : DataTemplateSelector
    {
        public TreeNodeDataTemplateSelector()
        {
            TemplateDic = new Dictionary<string, DataTemplate>();
        }

        public Dictionary<string, DataTemplate> TemplateDic
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;

            DependencyObject treeControl = container;
            while( treeControl != null && !(treeControl is DeviceObjectTreeControl))//循环查找直到获得树
            {
                treeControl = VisualTreeHelper.GetParent(treeControl);
            }
            // When the container is not inside a DeviceObjectTreeControl, null is returned and no
            // template is chosen here.
            if (treeControl == null)
            {
                return null;
            }
            DeviceObjectTreeControl tControl = treeControl as DeviceObjectTreeControl;

            string keyString;
            if (item != null)
            {
                // Only the short type name is used, so an item of type Foo.Device looks up the key
                // "Device", and types with the same name in different namespaces share one
                // template.
                keyString = item.GetType().Name;

                if (tControl != null && !string.IsNullOrEmpty(keyString))
                {
                    if (tControl.Resources.Contains(keyString))
                    {
                        dataTemplate = tControl.Resources[keyString] as DataTemplate;
                    }
                    else
                    {
                        keyString = "EmptyTemplate";
                        dataTemplate = tControl.Resources[keyString] as DataTemplate;
                    }
                }
            }
            else
            {
                keyString = "EmptyTemplate";
                dataTemplate = tControl.Resources[keyString] as DataTemplate;
            }
            
            dataTemplate.Seal();            
            // The first template stored for a key wins. Later calls with that key return the
            // cached instance even if the control's resource has since been replaced.
            if (!TemplateDic.ContainsKey(keyString))
            {
                TemplateDic.Add(keyString, dataTemplate);
            }
            GC.Collect();
            return TemplateDic[keyString];
        }
    }
}
