/*
 * Event argument types for tree events, each a plain holder filled by its constructor: a single
 * view node, an old and new object for a change, a source, target and ObjectType for a move, and a
 * drop node with its drag object.
 */
using System;
using Selnetix.DataStructure;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// All properties have public setters, so a handler can replace what the constructor set.
    /// </summary>
    public class TreeNodeEventArgs : EventArgs
    {
        public BaseViewNode Node { get; set; }
        public TreeNodeEventArgs(BaseViewNode node)
        {
            this.Node = node;
        }
    }

    public class TreeNodeChangedEventArgs : EventArgs
    {
        public BaseObject OldNode { get; set; }
        public BaseObject NewNode { get; set; }
        public TreeNodeChangedEventArgs(BaseObject oldNode, BaseObject newNode)
        {
            this.OldNode = oldNode;
            this.NewNode = newNode;
        }
    }

    public class TreeNodeMoveEventArgs : EventArgs
    {
        public BaseObject SourceNode { get; set; }
        public BaseObject TargetNode { get; set; }
        /// <summary>
        /// MoveType stores the constructor's objType argument unchanged.
        /// </summary>
        public ObjectType MoveType { get; set; }
        public TreeNodeMoveEventArgs(BaseObject sourceNode, BaseObject targetNode, ObjectType objType)
        {
            this.SourceNode = sourceNode;
            this.TargetNode = targetNode;
            this.MoveType = objType;
        }
    }

    public class TreeNodeDropEventArgs : EventArgs
    {
        public TreeNodeDropEventArgs(BaseViewNode dropNode, DragObject dragObject)
        {
            this.DropNode = dropNode;
            this.DragObject = dragObject;
        }
        public BaseViewNode DropNode { get; set; }
        public DragObject DragObject { get; set; }
    }
}
