/*
 * Tree node for a business object below a service node. It is built from the object with its name,
 * its parent, its service node and drag-and-drop commands. Clone makes a single shallow copy.
 * LoadMenu assigns context menus per module from the MJMenuManager cache and walks the subtree
 * when asked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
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
            // The copy shares ObjectInfo, Parent and ServiceNode with this node, but the
            // constructor gives it a new Data node and the Normal icon status; children and Menu
            // are not copied.
            return new NormalViewNode(ObjectInfo, Parent, ServiceNode)
            {
                NodeState = NodeState,
                Hint = Hint,
                Tag = Tag,
                Mode = Mode
            };
        }

        /// <summary>
        /// 按模块为节点设置右键菜单（取 MJMenuManager 缓存中该节点类型的菜单）；
        /// 本类型没有菜单时，取其所派生的第一个有菜单的类型的菜单，都没有则为 null。
        /// isRecursive 为 true 时，所有子节点也一并设置。
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="moduleType">模块类型</param>
        /// <param name="isRecursive">是否包括子节点</param>
        public static void LoadMenu(BaseViewNode node, int moduleType, bool isRecursive)
        {
            Dictionary<int, ContextMenu> typeMenuDic;
            // Without a cache or an entry for the module, the method returns at once and leaves
            // node.Menu and all children untouched.
            if (node == null || MJMenuManager.Single.CacheMenuDic == null
                || !MJMenuManager.Single.CacheMenuDic.TryGetValue(moduleType, out typeMenuDic))
            {
                return;
            }
            ContextMenu menu;
            if (!typeMenuDic.TryGetValue(node.TypeID, out menu))
            {
                foreach (var item in typeMenuDic)
                {
                    // The first key in dictionary enumeration order whose type the node type
                    // derives from wins, which need not be the closest base type.
                    if (BaseObject.IsSubclassOf((ObjectType)node.TypeID, (ObjectType)item.Key))
                    {
                        menu = item.Value;
                        break;
                    }
                }
            }
            // Assigned even when no menu was found, so a null here clears any menu the node had.
            node.Menu = menu;
            if (isRecursive && node.Items != null)
            {
                foreach (var child in node.Items)
                {
                    // Children recurse with the same module, each doing its own
                    // exact-then-base-type lookup.
                    LoadMenu(child, moduleType, true);
                }
            }
        }
    }
}
