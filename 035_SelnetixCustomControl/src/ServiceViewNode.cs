/*
 * Represents the root of a service tree: a node built from the service's BaseObject that also
 * carries the communication object for that service. The communication object is excluded from
 * serialization. Clone produces a copy whose root is a plain NormalViewNode, drops children whose
 * types are filtered out, and then points every copied child's Parent at its copied parent.
 */
using System;
using System.Collections.Generic;
using Selnetix.Config;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 服务树的根节点（一卡通服务或云服务），记录与该服务的通讯对象
    /// </summary>
    [Serializable]
    public class ServiceViewNode : NormalViewNode
    {
        /// <summary>
        /// NonSerialized, so a serialized tree leaves it out and a deserialized node has null here.
        /// </summary>
        [NonSerialized] private object m_Communication;

        /// <summary>
        /// 由服务对象创建根节点
        /// </summary>
        /// <param name="serviceObject">服务对象</param>
        /// <param name="communication">与该服务的通讯对象</param>
        public ServiceViewNode(BaseObject serviceObject, object communication)
            : base(serviceObject, null, null)
        {
            ObjectInfo = serviceObject;
            Data = BaseDataNode.NewDataNode(serviceObject);
            NodeName = serviceObject.Name;
            IsServerObj = true;
            m_Communication = communication;
            IconStatus = TreeIconStatus.Normal;
        }

        /// <summary>
        /// 与该服务的通讯对象
        /// </summary>
        public object Communication
        {
            get { return m_Communication; }
        }

        /// <summary>
        /// 复制整棵服务树：根为 NormalViewNode，各层子节点中类型在 filterList 内的（连同其下级）不复制
        /// </summary>
        public override BaseViewNode Clone(List<ObjectType> filterList = null)
        {
            // The copy's root is a NormalViewNode, so it carries no Communication.
            NormalViewNode root = new NormalViewNode(ObjectInfo, null, this)
            {
                NodeState = NodeState,
                Hint = Hint,
                Tag = Tag,
                Mode = Mode
            };
            Clone(root, this, filterList);
            // 复制出的子节点仍指向原树中的父节点，这里改为指向复制树中的父节点
            Foreach(root, node =>
            {
                // Runs for every node of the copy, so each level's children end up with a parent
                // inside the copy.
                foreach (BaseViewNode child in node.Items)
                {
                    child.Parent = node;
                }
            });
            return root;
        }
    }
}
