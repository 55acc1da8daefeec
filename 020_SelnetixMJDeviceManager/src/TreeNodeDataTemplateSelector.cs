/*
 * Chooses the data template for each device-tree node by the runtime type name of its item,
 * looking it up in the resources of the nearest DeviceObjectTreeControl ancestor and falling back
 * to "EmptyTemplate". Each chosen template is sealed and cached in TemplateDic by key, and the
 * cached instance is what is returned.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 设备树形结构 对应不同节点 模版选择
    /// </summary>
    public class TreeNodeDataTemplateSelector : DataTemplateSelector
    {
        public TreeNodeDataTemplateSelector()
            : base()
        {
            TemplateDic = new Dictionary<string, System.Windows.DataTemplate>();
        }

        /// <summary>
        /// 模板的字典类
        /// </summary>
        public Dictionary<string, DataTemplate> TemplateDic { get; set; }

        /// <summary>
        /// 节选择模板
        /// </summary>
        /// <param name="item">项目</param>
        /// <param name="container">容器</param>
        /// <returns>数据tree模板</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate resultTemplate = null;

            // 查找父控件
            DependencyObject dParent = container;
            // Walks up the visual tree from the container; if no DeviceObjectTreeControl ancestor
            // is found, the method returns null.
            while (dParent != null && !(dParent is DeviceObjectTreeControl))
            {
                dParent = VisualTreeHelper.GetParent(dParent);
            }

            if (dParent == null)
            {
                return null;
            }

            DeviceObjectTreeControl control = dParent as DeviceObjectTreeControl;
            string toTemplate;
            if (null != item)
            {
                // The key is the class name without namespace, for example an item of class Device
                // looks up "Device".
                toTemplate = item.GetType().Name;

                if (control != null && !string.IsNullOrEmpty(toTemplate))
                {
                    if (control.Resources.Contains(toTemplate))
                    {
                        resultTemplate = control.Resources[toTemplate] as DataTemplate;
                    }
                    // 如果未能找到对应的节点,选择空模板
                    else
                    {
                        toTemplate = "EmptyTemplate";
                        resultTemplate = control.Resources[toTemplate] as DataTemplate;
                    }
                }
            }
            else
            {
                toTemplate = "EmptyTemplate";
                resultTemplate = control.Resources[toTemplate] as DataTemplate;
            }

            // 不释放WPF会在关闭客户端的时候报错
            resultTemplate.Seal();

            // Only the first template stored for a key is kept; later calls return that cached
            // instance even if the resources now hold another.
            if (!TemplateDic.ContainsKey(toTemplate))
            {
                TemplateDic.Add(toTemplate, resultTemplate);
            }

            // 特意调用垃圾回收，使激发Sealable_Unsealed事件的对象，及时解除事件绑定。以使下次可以修改相应对象
            System.GC.Collect();
            return TemplateDic[toTemplate];
        }
    }
}
