/*
 * Minimal identity-and-name view of any BaseObject. Create copies those two members from the
 * source object, which must not be null, and returns a new instance on each call.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class NodeInfo_Http 
    {
        /// <summary>
        /// ID
        /// </summary>
        public IdentityGUID Identity
        {
            get;
            set;
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 创建数据
        /// </summary>
        public static NodeInfo_Http Create(BaseObject baseObj)
        {
            NodeInfo_Http nodeInfo = new NodeInfo_Http()
            {
                Identity = baseObj.Identity,
                Name = baseObj.Name,
            };
            return nodeInfo;
        }
    }
}
