/*
 * Describes one menu entry, with its header, icon key, click action and child entries, and forms a
 * tree through Items. GetIcon turns the icon key into displayable content, looking it up first in
 * PathIconConfig's geometry resources and then in ImageConfig's images.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Selnetix.Config
{
    public class ItemRecord
    {
        /// <summary>
        /// Items starts as an empty list, so a new record has no children and HasItems is false.
        /// </summary>
        public ItemRecord()
        {
            Items = new List<ItemRecord>();
        }
        /// <summary>
        /// 菜单头名称
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }
        public string HotKeyString { get; set; }
        /// <summary>
        /// 菜单项属性
        /// </summary>
        public MenuItemType ItemType { get; set; }
        /// <summary>
        /// 点击菜单项操作
        /// </summary>
        public string Click { get; set; }

        public int DeviceType { get; set; }//设备类型    
        /// <summary>
        /// 子菜单
        /// </summary>
        public List<ItemRecord> Items { get; set; }
        /// <summary>
        /// 是否可选
        /// </summary>
        public bool IsCheckable { get; set; }
        public object GetIcon()
        {
            try
            {
                // A key found in both sources yields the geometry, because PathIconConfig is
                // checked first.
                if (!string.IsNullOrWhiteSpace(Icon))
                {
                    if (PathIconConfig.Single.PathDataDic != null && PathIconConfig.Single.PathDataDic.ContainsKey(Icon))
                    {
                        var item = PathIconConfig.Single.GetResource(Icon) as Geometry;

                        // The geometry is wrapped in a WPF Path that is filled black and stretched
                        // uniformly to fit its container.
                        return new Path()
                        {
                            Data = item,
                            Fill = Brushes.Black,
                            Stretch = System.Windows.Media.Stretch.Uniform,
                        };
                    }
                    else if (ImageConfig.Single.ImageDic != null && ImageConfig.Single.ImageDic.ContainsKey(Icon))
                    {
                        return ImageConfig.Single.GetResource(Icon, false, 200, 200);
                    }
                }

                return null;
            }
            catch
            {
                // Any exception during lookup or creation returns null, the same result as a blank
                // or unknown key.
                return null;
            }
        }
        /// <summary>
        /// 是否有子菜单
        /// </summary>
        public bool HasItems
        {
            get
            {
                // Items has a public setter and may be set to null, so a null list and an empty
                // list both count as having no children.
                return Items != null && Items.Count > 0;
            }
        }
    }
}
