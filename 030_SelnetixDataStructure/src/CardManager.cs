/*
 * A Container that only reports ObjectType.CardManager and inherits all of Container's data
 * handling unchanged.
 */
using System;
using Selnetix.Comm.Helper;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 卡片管理器
    /// </summary>
    [Serializable]
    public class CardManager : Container
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.CardManager;
            }
        }
    }
}
