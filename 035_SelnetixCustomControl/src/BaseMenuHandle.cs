/*
 * Abstract base for menu handlers bound to a BaseTreeView. FocusNode reads the tree's focused node
 * on each access, or gives null when no Tree is set.
 */
using Selnetix.Comm;
using System.Windows;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    public abstract class BaseMenuHandle
    {
        public int ModuleType { get; set; }

        /// <summary>
        /// Gives default(ObjectType) unless a subclass overrides it.
        /// </summary>
        public virtual ObjectType TID { get { return default(ObjectType); } }

        //当前树
        public BaseTreeView Tree { get; set; }

        //当前点击的节点
        public BaseViewNode FocusNode
        {
            get
            {
                if (Tree != null)
                {
                    return Tree.FocusNode;
                }
                return null;
            }
        }

        protected BaseMenuHandle()
        {
        }
    }
}
