/*
 * VirtualObject is a BaseObject that reports ObjectType.Virtual. SearchDevice derives from it and
 * reports ObjectType.SearchDev. Neither adds data or behaviour beyond its type value.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 虚拟对象
    /// </summary>
    [Serializable]
    public class VirtualObject : BaseObject
    {
        /// <summary>
        /// 对象类别
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.Virtual;
            }
        }


    }

    /// <summary>
    /// 查询设备
    /// </summary>
    [Serializable]
    public class SearchDevice : VirtualObject
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.SearchDev;
            }
        }
    }
}
