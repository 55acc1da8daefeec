using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 业务对象树节点（服务节点之下的组、设备、人员等）
    /// </summary>
    [Serializable]
    public class NormalViewNode : BaseViewNode
    {
        /// <summary>
        /// 由业务对象创建节点；节点并不加入父节点的子节点列表，由调用者加入
        /// </summary>
        /// <param name="objectInfo">业务对象</param>
        /// <param name="parent">父节点</param>
        /// <param name="serviceNode">所属服务节点</param>
        public NormalViewNode(BaseObject objectInfo, BaseViewNode parent, ServiceViewNode serviceNode)
        {
            ObjectInfo = objectInfo;
            Data = BaseDataNode.NewDataNode(objectInfo);
            NodeName = objectInfo.Name;
            Parent = parent;
            ServiceNode = serviceNode;
            IconStatus = TreeIconStatus.Normal;
            DropCommand = new DelegateCommand<EveCommandParameter>(DropProcess);
            DragEnterCommand = new DelegateCommand<EveCommandParameter>(DragEnterProcess);
            DragLeaveCommand = new DelegateCommand<EveCommandParameter>(DragLeaveProcess);
        }

        /// <summary>
        /// 所属服务节点
        /// </summary>
        public ServiceViewNode ServiceNode
        {
            get;
            private set;
        }

        /// <summary>
        /// 复制本节点（不含子节点，子节点由 BaseViewNode.Clone(fillNode, node) 逐级复制）
        /// </summary>
        public override BaseViewNode Clone(List<ObjectType> filterList = null)
        {
            return new NormalViewNode(ObjectInfo, Parent, ServiceNode)
            {
                NodeState = NodeState,
                Hint = Hint,
                Tag = Tag,
                Mode = Mode
            };
        }
    }
}
