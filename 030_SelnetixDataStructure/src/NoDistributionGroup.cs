/*
 * A Container that reports ObjectType.NoDistributionGroup and otherwise inherits all Container
 * behaviour, including its serialization.
 */
using System;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 未分配组
    /// </summary>
    [Serializable]
    public class NoDistributionGroup : Container
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.NoDistributionGroup;
            }
        }
    }
}
