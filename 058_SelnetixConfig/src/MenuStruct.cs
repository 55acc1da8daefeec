using System.Collections.Generic;

namespace Selnetix.Config
{
    /// <summary>
    /// 菜单结构
    /// </summary>
    public class MenuStruct
    {
        /// <summary>
        /// Items starts as an empty list so that readers can add to it straight away.
        /// </summary>
        public MenuStruct()
        {
            this.Items = new List<ItemRecord>();
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int TypeID { get; set; }

        /// <summary>
        /// 模式，0为正常模式
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// 菜单项目
        /// </summary>
        public List<ItemRecord> Items { get; set; }
    }
}
