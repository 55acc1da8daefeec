/*
 * Tree view-model node for a WPF tree: it holds a data record, display state (checked, selected,
 * expanded, icon, name) and an observable list of child nodes, each with a back-reference to its
 * parent. Sibling navigation (Next and Preview) is worked out on every call by finding this node's
 * Identity in the parent's Items, so tree walks and the last-child connector layout depend on
 * matching by Identity. Checking a node cascades up to its ancestors and down to its subtree, and
 * IconSize, Mode and FilterTypes are pushed down to every descendant. Drag-and-drop commands go
 * through Check, which rejects a drop onto the dragged node itself, its current parent or one of
 * its descendants, and accepts only types listed in the DragObject's DropTypes. An accepted drop
 * that lands on a tree item raises NodeDrop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// Serializable so that Clone&lt;T&gt; can round-trip a node through BinaryFormatter; fields
    /// marked NonSerialized (the menu and the three drag commands) come back null in the copy.
    /// </summary>
    [Serializable]
    public abstract class BaseViewNode : BaseNotifyPropertyChanged, IComparable<BaseViewNode>
    {
        private BaseDataNode m_Data;
        private bool m_IsChecked;
        private bool m_IsSelected;
        private bool m_IsExpanded;
        private double m_IconSize = 25;
        private string m_Icon;
        private TreeNodeState m_NodeState;
        private TreeIconStatus m_IconStatus;
        private string m_NodeName;
        private string m_Hint;
        private bool m_IsOpenEffect = true;
        private SelectedMode m_Mode;
        private bool m_Visible = true;
        private List<ObjectType> m_FilterTypes;
        /// <summary>
        /// Starts as an empty collection, so HasItems and the child lookups work on a new node
        /// before anything is added.
        /// </summary>
        private ObservableCollection<BaseViewNode> m_Items = new ObservableCollection<BaseViewNode>();
        [NonSerialized] private ContextMenu m_Menu;
        /// <summary>
        /// Default connector height; it is recomputed from IconSize whenever this node is, or
        /// becomes, the last child.
        /// </summary>
        private double m_LastItemHeight = 20;
        private VerticalAlignment m_LastItemAlignment;
        private bool m_IsActived;
        private bool m_IsShowDragOverAinimation;
        [NonSerialized] private DelegateCommand<EveCommandParameter> m_DragLeaveCommand;
        [NonSerialized] private DelegateCommand<EveCommandParameter> m_DropCommand;
        [NonSerialized] private DelegateCommand<EveCommandParameter> m_DragEnterCommand;

        public BaseDataNode Data
        {
            get => m_Data;
            set
            {
                m_Data = value;
                OnPropertyChanged("Data");
            }
        }

        public BaseObject ObjectInfo { get; set; }

        public bool IsChecked
        {
            get => m_IsChecked;
            set
            {
                // This equality guard ends the cascade: an ancestor that is already checked
                // returns here and does not walk its parents or children again.
                if (m_IsChecked == value)
                    return;
                m_IsChecked = value;
                if (m_IsChecked)
                {
                    // A checked node is always expanded, so a checked branch is shown open.
                    IsExpanded = m_IsChecked;
                    var parent = Parent;
                    while (parent != null)
                    {
                        // The flag is set before the parent is checked, so the parent's own setter
                        // skips its child loop and this node's siblings stay unchecked; the flag
                        // stays set until that parent is unchecked.
                        parent.IgnoreChildChecked = true;
                        parent.IsChecked = m_IsChecked;
                        parent = parent.Parent;
                    }

                    // Children are checked only when this node is not flagged, so a node checked
                    // directly (flag clear) checks and expands its whole subtree, while an
                    // ancestor reached from below does not.
                    if (Items != null && !IgnoreChildChecked)
                        foreach (var node in Items)
                        {
                            node.IsChecked = m_IsChecked;
                            if (m_IsChecked)
                                node.IsExpanded = m_IsChecked;
                        }
                }
                else
                {
                    // Clearing the flag means a later direct check of this node cascades into its
                    // children again.
                    IgnoreChildChecked = false;
                    var list = new List<BaseViewNode>();
                    var ownerPreview = Preview;
                    var ownerNext = Next;
                    while (ownerPreview != null)
                    {
                        list.Add(ownerPreview);
                        ownerPreview = ownerPreview.Preview;
                    }

                    while (ownerNext != null)
                    {
                        list.Add(ownerNext);
                        ownerNext = ownerNext.Next;
                    }

                    // Unchecking clears the whole subtree recursively, but ancestors stay checked.
                    if (Items != null)
                        foreach (var node in Items)
                        {
                            node.IsChecked = m_IsChecked;
                            if (m_IsChecked)
                                node.IsExpanded = m_IsChecked;
                        }
                }

                OnPropertyChanged("IsChecked");
                // Raised once for each node whose value actually changes, so a single check can
                // raise CheckedChanged on several nodes across the cascade.
                OnCheckedChanged();
            }
        }

        /// <summary>
        ///     是否忽略选中其子节点信息
        /// </summary>
        public bool IgnoreChildChecked { get; set; }

        public bool IsSelected
        {
            get => m_IsSelected;
            set
            {
                m_IsSelected = value;
                OnPropertyChanged("IsSelected");
                // Unlike IsChecked, this setter has no equality guard, so every assignment raises
                // both notifications, even when the value is unchanged.
                OnCheckedChanged();
            }
        }

        public bool IsExpanded
        {
            get => m_IsExpanded;
            set
            {
                m_IsExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public double IconSize
        {
            get => m_IconSize;
            set
            {
                m_IconSize = value;
                // Each child's setter recurses further, so the size reaches every descendant.
                if (Items != null)
                    foreach (var item in Items)
                        item.IconSize = m_IconSize;
                // Only the last sibling, or a node with no parent, gets the computed connector;
                // for example, size 25 gives (25 + 14) / 2 = 19.5 with Top alignment.
                if (Next == null)
                {
                    LastItemHeight = ((m_IconSize + 14) / 2d);
                    LastItemAlignment = VerticalAlignment.Top;
                }

                OnPropertyChanged("IconSize");
            }
        }

        public string Icon
        {
            get => m_Icon;
            set
            {
                m_Icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public TreeNodeState NodeState
        {
            get => m_NodeState;
            set
            {
                m_NodeState = value;
                OnPropertyChanged("NodeState");
            }
        }

        public TreeIconStatus IconStatus
        {
            get => m_IconStatus;
            set
            {
                m_IconStatus = value;
                // Only Normal and MouseOver load a new icon, through the shared TreeIconConfig
                // with GetTreeIcon as the lookup callback; any other status leaves Icon as it was.
                // Both branches read TypeID and so need Data to be set.
                switch (m_IconStatus)
                {
                    case TreeIconStatus.Normal:
                        Icon = TreeIconConfig.Single.GetResource(TypeID,
                            treeDic => GetTreeIcon(treeDic, TreeIconStatus.Normal), TreeIconStatus.Normal);
                        break;
                    case TreeIconStatus.MouseOver:
                        Icon = TreeIconConfig.Single.GetResource(TypeID,
                            treeDic => GetTreeIcon(treeDic, TreeIconStatus.MouseOver), TreeIconStatus.MouseOver);
                        break;
                }

                OnPropertyChanged("IconStatus");
            }
        }

        public bool IsOpenEffect
        {
            get => m_IsOpenEffect;
            set
            {
                m_IsOpenEffect = value;
                OnPropertyChanged("IsOpenEffect");
            }
        }

        public string NodeName
        {
            get => m_NodeName;
            set
            {
                m_NodeName = value;
                OnPropertyChanged("NodeName");
                // NodeNameV2 is derived from NodeName, so its binding is told to refresh as well.
                OnPropertyChanged("NodeNameV2");
            }
        }

        public string Hint
        {
            get => m_Hint;
            set
            {
                m_Hint = value;
                OnPropertyChanged("Hint");
            }
        }

        /// <summary>
        /// Prefixes one level only: parent "Room" and node "Cam1" give "Room-Cam1", while a root
        /// returns its bare name.
        /// </summary>
        public string NodeNameV2
        {
            get
            {
                if (Parent != null)
                    return $"{Parent.NodeName}-{NodeName}";
                return NodeName;
            }
        }

        public SelectedMode Mode
        {
            get => m_Mode;
            set
            {
                m_Mode = value;
                // Each child's setter recurses, so the whole subtree shares the same selection
                // mode.
                if (Items != null)
                    foreach (var item in Items)
                        item.Mode = m_Mode;
                OnPropertyChanged("Mode");
            }
        }

        public bool Visible
        {
            get => m_Visible;
            set
            {
                m_Visible = value;
                OnPropertyChanged("Visible");
            }
        }

        public List<ObjectType> FilterTypes
        {
            get => m_FilterTypes;
            set
            {
                m_FilterTypes = value;

                // A null list is only stored, leaving Visible and the children unchanged.
                // Otherwise each node hides itself when its own type is in the list and passes the
                // list down. A hidden node's children are judged on their own types, and no change
                // notification is raised for FilterTypes itself.
                if (Items != null && m_FilterTypes != null)
                {
                    Visible = !m_FilterTypes.Contains((ObjectType)TypeID);
                    foreach (var item in Items)
                        item.FilterTypes = value;
                }
            }
        }

        public ObservableCollection<BaseViewNode> Items
        {
            get => m_Items;
            set
            {
                // Swapping the collection refreshes the dependent bindings; this setter does not
                // set Parent on the nodes in the new collection.
                m_Items = value;
                OnPropertyChanged("Items");
                OnPropertyChanged("HasItems");
                OnPropertyChanged("NodeTip");
            }
        }

        public ContextMenu Menu
        {
            get => m_Menu;
            set
            {
                m_Menu = value;
                OnPropertyChanged("Menu");
            }
        }

        /// <summary>
        /// Reads the field directly, so it reflects the current collection.
        /// </summary>
        public bool HasItems => m_Items.Count > 0;

        /// <summary>
        /// True for the last child and for a root, since Next is null for both.
        /// </summary>
        public bool HasLastItem => Next == null;

        public double LastItemHeight
        {
            get => m_LastItemHeight;
            set
            {
                m_LastItemHeight = value;
                OnPropertyChanged("LastItemHeight");
            }
        }

        public VerticalAlignment LastItemAlignment
        {
            get => m_LastItemAlignment;
            set
            {
                m_LastItemAlignment = value;
                OnPropertyChanged("LastItemAlignment");
            }
        }

        public bool IsActived
        {
            get => m_IsActived;
            set
            {
                m_IsActived = value;
                // Only setting true notifies and expands every ancestor so the node comes into
                // view; setting false just stores the value.
                if (m_IsActived)
                {
                    OnPropertyChanged("IsActived");
                    ExpanderToParent(this);
                }
            }
        }

        public void AddNode(BaseViewNode node)
        {
            if (node == null)
                return;
            // The node is appended first and Parent set second; Preview searches Parent.Items for
            // the node's Identity, so both steps must happen before the sibling lookup below.
            Items.Add(node);
            node.Parent = this;
            OnPropertyChanged("Items");
            OnPropertyChanged("HasItems");
            // The former last sibling now has a node below it, so its connector stretches to the
            // full height; the new node keeps its own LastItemHeight values.
            if (node.Preview != null)
                node.Preview.LastItemAlignment = VerticalAlignment.Stretch;
            IsExpanded = true;
        }

        /// <summary>
        /// Links the node to this parent without inserting it into Items. Preview finds the former
        /// last sibling only if the caller has already put the node into Items; otherwise it
        /// returns null and no connector is updated.
        /// </summary>
        public void AddNodeV2(BaseViewNode node)
        {
            if (node == null)
                return;
            node.Parent = this;
            if (node.Preview != null)
                node.Preview.LastItemAlignment = VerticalAlignment.Stretch;
            IsExpanded = true;
        }

        public void RemoveNode(BaseViewNode node)
        {
            if (node == null) return;
            // The previous sibling is captured before removal, because once the node has left
            // Items its Preview lookup can no longer find it.
            BaseViewNode preNode = null;
            if (node.Preview != null)
                preNode = node.Preview;

            // Matching is by Identity, not by reference, and only the first match is removed. When
            // nothing matches, the method returns without notifying. The removed node's Parent is
            // not cleared.
            var index = Items.ToList().FindIndex(c => c.Identity == node.Identity);
            if (index == -1) return;
            Items.RemoveAt(index);

            OnPropertyChanged("Items");
            OnPropertyChanged("HasItems");
            // When the removed node was last, the previous sibling becomes the last one and takes
            // the end-of-list connector, computed from this parent's icon size: 25 gives 19.5.
            if (preNode != null && preNode.Next == null)
            {
                preNode.LastItemHeight = ((m_IconSize + 14) / 2d);
                preNode.LastItemAlignment = VerticalAlignment.Top;

                // The setters above already notify these properties; the extra calls also refresh
                // Items and HasItems on the previous sibling and on its parent.
                preNode.OnPropertyChanged("LastItemHeight");
                preNode.OnPropertyChanged("LastItemAlignment");
                preNode.OnPropertyChanged("Items");
                preNode.OnPropertyChanged("HasItems");
                if (preNode.Parent != null)
                {
                    preNode.Parent.OnPropertyChanged("Items");
                    preNode.Parent.OnPropertyChanged("HasItems");
                }
            }
        }

        public void MoveNode(BaseViewNode targetNode)
        {
            // Only reassigns Parent: the node is not removed from the old parent's Items and not
            // added to the target's Items.
            Parent = targetNode;
        }

        /// <summary>
        /// Built from the type and the record's ID and service ID; a node without Data gets
        /// IdentityGUID.Empty.
        /// </summary>
        public IdentityGUID Identity => Data != null
            ? new IdentityGUID((ObjectType)TypeID, Data.ID, Data.ServiceID)
            : IdentityGUID.Empty;

        /// <summary>
        /// Reads Data directly, so any caller of TypeID (icons, filters, Identity, drag checks)
        /// needs Data set first.
        /// </summary>
        public int TypeID => Data.TypeID;

        public bool IsServerObj { get; internal set; }

        public object Tag { get; set; }

        public BaseViewNode Parent { get; internal set; }

        public BaseViewNode FirstChild =>
            Items != null && Items.Count > 0 ? Items.First() : null;

        public BaseViewNode LastChild =>
            Items != null && Items.Count > 0 ? Items.Last() : null;

        public BaseViewNode Next
        {
            get
            {
                if (Parent != null)
                {
                    // Each call is a linear search of the parent's Items, so walking a sibling
                    // list through Next costs quadratic time in its length.
                    var index = Parent.Items.ToList().FindIndex(c => c.Identity == Identity);
                    if (index >= 0 && index < Parent.Items.Count - 1)
                        return Parent.Items[index + 1];
                }

                return null;
            }
        }

        public BaseViewNode Preview
        {
            get
            {
                if (Parent != null)
                {
                    var index = Parent.Items.ToList().FindIndex(c => c.Identity == Identity);
                    // Index 0 has no previous sibling, so the first child returns null.
                    if (index >= 1 && index < Parent.Items.Count)
                        return Parent.Items[index - 1];
                }

                return null;
            }
        }

        public string Location
        {
            get
            {
                var path = NodeName;
                var parent = Parent;
                while (parent != null)
                {
                    path = path.Insert(0, $"{parent.NodeName}/");
                    // The path stops after the first DeviceServer or Organize ancestor, so the names above
                    // it are left out; for example "DB/Group/Item".
                    if (parent.TypeID == (int)ObjectType.DeviceServer || parent.TypeID == (int)ObjectType.Organize)
                        parent = null;
                    else
                        parent = parent.Parent;
                }

                return path;
            }
        }

        public string LocationEasy
        {
            get
            {
                // Gives one level only: parent "Room" and node "Cam1" give "Room/Cam1".
                if (Parent != null)
                    return $"{Parent.NodeName}/{NodeName}";
                return NodeName;
            }
        }

        public int Level
        {
            get
            {
                // Counts parent links, so a root is level 0 and its children are level 1.
                var nodeLevel = 0;
                var parent = Parent;
                while (parent != null)
                {
                    nodeLevel++;
                    parent = parent.Parent;
                }

                return nodeLevel;
            }
        }

        public static T Clone<T>(T RealObject) where T : BaseViewNode
        {
            using (Stream objectStream = new MemoryStream())
            {
                // Copies everything reachable through fields not marked NonSerialized, which
                // includes Parent and so the ancestors and their subtrees, Data and ObjectInfo.
                // Every type reached must be serializable, or Serialize throws.
                var formatter = new BinaryFormatter();
                formatter.Serialize(objectStream, RealObject);
                objectStream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(objectStream);
            }
        }

        public virtual BaseViewNode Clone(List<ObjectType> filterList = null)
        {
            // The base returns null; the three-argument Clone calls this on every child and then
            // reads ObjectInfo on the result, so child node types must override it.
            return null;
        }

        /// <summary>
        /// Each copied child is added under fillNode unless its type is in filterList, yet its own
        /// children are copied into it either way, and filterList applies at every level.
        /// </summary>
        public void Clone(BaseViewNode fillNode, BaseViewNode node, List<ObjectType> filterList = null)
        {
            if (node.Items != null && node.Items.Count > 0)
                node.Items.ToList().ForEach(c =>
                {
                    var isFilter = false;
                    var cloneNode = c.Clone();
                    if (filterList != null)
                        isFilter = filterList.Contains(cloneNode.ObjectInfo.ObjectType);
                    if (!isFilter)
                        fillNode.Items.Add(cloneNode);
                    Clone(cloneNode, c, filterList);
                });
        }

        /// <summary>
        /// Pre-order depth-first walk that starts at the node argument, not at this instance; each
        /// level is copied with ToList, so the action may change Items.
        /// </summary>
        public void Foreach(BaseViewNode node, Action<BaseViewNode> action)
        {
            if (node != null)
            {
                action(node);

                if (node.Items != null && node.Items.Count > 0)
                    node.Items.ToList().ForEach(c => { Foreach(c, action); });
            }
        }

        #region FindChildren

        /// <summary>
        ///     在所有子节点中查找满足条件的节点
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        public bool FindChildrenAll(Func<BaseViewNode, bool> func)
        {
            // Depth-first and pre-order, excluding this node itself; it stops at the first node
            // for which func returns true and goes down by recursion.
            for (var node = FirstChild; node != null; node = node.Next)
            {
                if (func(node))
                    return true;
                if (node.FirstChild != null && node.FindChildrenAll(func))
                    return true;
            }

            return false;
        }

        public BaseViewNode FindChildrenAll(Func<BaseViewNode, BaseViewNode> func)
        {
            // Same walk as the bool overload, but func returns a node or null, and the first
            // non-null result is returned.
            for (var node = FirstChild; node != null; node = node.Next)
            {
                var result = func(node);
                if (result != null) return result;
                if (node.FirstChild != null)
                {
                    var result2 = node.FindChildrenAll(func);
                    if (result2 != null)
                        return result2;
                }
            }

            return null;
        }

        /// <summary>
        ///     兄弟节点之间节点查找,根据不同的委托方法达到相应的判断功能
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        public bool FindChildren(Func<BaseViewNode, bool> func)
        {
            // Looks at direct children only, with no recursion.
            for (var node = FirstChild; node != null; node = node.Next)
                if (func(node))
                    return true;
            return false;
        }

        public BaseViewNode FindChildren(Func<BaseViewNode, BaseViewNode> func)
        {
            for (var node = FirstChild; node != null; node = node.Next)
            {
                var result = func(node);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Collects matching descendants in pre-order. With isSub, a type matches when
        /// BaseObject.IsSubclassOf holds; otherwise the type must be equal. The starting node is
        /// always tested with IsSubclassOf: for example, a root with child A (match) and child B
        /// (no match) holding C (match) gives [A, C].
        /// </summary>
        public List<BaseViewNode> FindChildrenAll(BaseViewNode baseViewNode, ObjectType objType, bool isSub = true,
            bool isIncludeCurrent = false)
        {
            var resultList = new List<BaseViewNode>();
            if (baseViewNode != null && BaseObject.IsSubclassOf(baseViewNode.ObjectInfo.ObjectType, objType))
                if (isIncludeCurrent)
                    resultList.Add(baseViewNode);
            // Recursive calls pass isIncludeCurrent false, and children that have children are
            // never leaves here, so the else branch only applies to a leaf passed in at the top
            // level. That leaf is returned when it matches, whether or not isIncludeCurrent is
            // set.
            if (baseViewNode.Items != null && baseViewNode.Items.Count > 0)
                foreach (var item in baseViewNode.Items)
                {
                    if (isSub)
                    {
                        if (BaseObject.IsSubclassOf(item.ObjectInfo.ObjectType, objType))
                            resultList.Add(item);
                    }
                    else
                    {
                        if (item.ObjectInfo.ObjectType == objType)
                            resultList.Add(item);
                    }

                    if (item.Items != null && item.Items.Count > 0)
                        resultList.AddRange(FindChildrenAll(item, objType, isSub, false));
                }
            else if (!isIncludeCurrent && BaseObject.IsSubclassOf(baseViewNode.ObjectInfo.ObjectType, objType))
                resultList.Add(baseViewNode);
            return resultList;
        }

        #endregion

        #region FindParent

        public bool FindParentAll(Func<BaseViewNode, bool> func)
        {
            // Search order is parent, the parent's whole subtree, grandparent, its subtree, and so
            // on; each subtree contains this node's branch again. The topmost root is tested
            // itself, but its subtree is not searched.
            for (var node = Parent; node != null; node = node.Parent)
            {
                if (func(node))
                    return true;
                if (node.Parent != null && node.FindChildrenAll(func))
                    return true;
            }

            return false;
        }

        public BaseViewNode FindParentAll(Func<BaseViewNode, BaseViewNode> func)
        {
            // Same order as the bool overload, and the first non-null result from func wins.
            for (var node = Parent; node != null; node = node.Parent)
            {
                var result = func(node);
                if (result != null)
                    return result;
                if (node.Parent != null)
                {
                    var result2 = node.FindChildrenAll(func);
                    if (result2 != null)
                        return result2;
                }
            }

            return null;
        }

        public bool FindParent(Func<BaseViewNode, bool> func)
        {
            // Tests ancestors only, nearest first.
            for (var node = Parent; node != null; node = node.Parent)
                if (func(node))
                    return true;
            return false;
        }

        public BaseViewNode FindParent(Func<BaseViewNode, BaseViewNode> func)
        {
            for (var node = Parent; node != null; node = node.Parent)
            {
                var result = func(node);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        ///     通过类型查找父节点
        /// </summary>
        /// <param name="typeID"></param>
        /// <returns></returns>
        public BaseViewNode FindParent(ObjectType typeID, bool isSub = true)
        {
            // Returns the nearest ancestor whose type is typeID or a subclass of it, per
            // BaseObject.IsSubclassOf, climbing one level per recursive call and returning null at
            // the root.
            if (Parent != null)
            {
                if (BaseObject.IsSubclassOf((ObjectType)Parent.TypeID, typeID))
                    return Parent;
                return Parent.FindParent(typeID, isSub);
            }

            return null;
        }

        #endregion

        public void ExpanderToParent(BaseViewNode node)
        {
            // Expands every ancestor, but not the node itself.
            if (node != null && node.Parent != null)
            {
                node.Parent.IsExpanded = true;
                ExpanderToParent(node.Parent);
            }
        }

        public void CheckedToChildren(BaseViewNode node)
        {
            if (node != null)
            {
                // Checking the first node already cascades into its subtree and up to its
                // ancestors, so later visits mostly hit the IsChecked equality guard; IsExpanded
                // is still assigned on every descendant.
                node.Foreach(node, delegate(BaseViewNode getNode)
                {
                    if (getNode != null)
                    {
                        getNode.IsExpanded = true;
                        getNode.IsChecked = true;
                    }
                });
            }
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Climbs from the clicked element to its TreeViewItem, focuses it and marks the event
            // handled, so the right-click stops routing there.
            var parent = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (parent != null)
            {
                parent.Focus();
                e.Handled = true;
            }
        }

        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Compares exact types, so a subclass of T is passed over; returns null when no
            // ancestor matches.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);
            return source;
        }

        private string GetTreeIcon(Dictionary<int, TreeIconStruct> treeIconDic, TreeIconStatus status)
        {
            // Only the BaseObject and Group icon entries are used; a type under neither, or with no
            // entry, gets an empty string.
            if (BaseObject.IsSubclassOf((ObjectType)TypeID, ObjectType.BaseObject))
            {
                // The BaseObject branch is tested first, so a type that IsSubclassOf reports under
                // both BaseObject and Group gets the BaseObject icon.
                if (treeIconDic.TryGetValue((int)ObjectType.BaseObject, out var treeIconStruct))
                    return treeIconStruct.StatusList[status].Icon;
            }
            else if (BaseObject.IsSubclassOf((ObjectType)TypeID, ObjectType.Group))
            {
                if (treeIconDic.TryGetValue((int)ObjectType.Group, out var treeIconStruct))
                    return treeIconStruct.StatusList[status].Icon;
            }

            return string.Empty;
        }

        public int CompareTo(BaseViewNode other)
        {
            // A null other sorts before every node.
            if (other == null)
                return 1;
            // Ordinal comparison is case-sensitive by character code, so "Zeta" sorts before
            // "alpha", since 'Z' is 0x5A and 'a' is 0x61.
            return string.Compare(NodeName, other.NodeName, StringComparison.Ordinal);
        }

        #region DragOver

        /// <summary>
        /// Drives the drop-target highlight; DragEnterProcess sets it, and DragLeaveProcess and
        /// DropProcess clear it.
        /// </summary>
        public bool IsShowDragOverAinimation
        {
            get => m_IsShowDragOverAinimation;
            set
            {
                m_IsShowDragOverAinimation = value;
                OnPropertyChanged("IsShowDragOverAinimation");
            }
        }

        /// <summary>
        /// The command fields are NonSerialized and have no change notification, so they must be
        /// assigned again after a Clone&lt;T&gt; copy and before bindings read them.
        /// </summary>
        public DelegateCommand<EveCommandParameter> DragLeaveCommand
        {
            get => m_DragLeaveCommand;
            set => m_DragLeaveCommand = value;
        }

        public DelegateCommand<EveCommandParameter> DropCommand
        {
            get => m_DropCommand;
            set => m_DropCommand = value;
        }

        public DelegateCommand<EveCommandParameter> DragEnterCommand
        {
            get => m_DragEnterCommand;
            set => m_DragEnterCommand = value;
        }

        protected virtual void DropProcess(EveCommandParameter param)
        {
            // The highlight is cleared before the checks, so it goes away even when the drop is
            // rejected.
            IsShowDragOverAinimation = false;
            var checkResult = Check(param);
            if (checkResult != null)
            {
                // The drop position is taken relative to the tree view and turned into screen
                // coordinates for GetTreeViewItem; NodeDrop is raised only when an item lies under
                // that point and the payload is a DragObject.
                var targetPoint = checkResult.Item3.GetPosition(checkResult.Item2.TargetElement as BaseTreeView);
                var baseTreeView = checkResult.Item2.TargetElement as BaseTreeView;
                if (baseTreeView == null)
                    return;
                var p = checkResult.Item2.TargetElement.PointToScreen(targetPoint);
                var treeViewItem = baseTreeView.GetTreeViewItem(p);
                if (treeViewItem != null)
                {
                    var dragObje = (param.EventArgs as DragEventArgs).Data.GetData(typeof(DragObject)) as DragObject;
                    if (dragObje != null)
                        OnNodeDrop(new TreeNodeDropEventArgs(this, dragObje));
                }
            }
        }

        protected virtual void DragEnterProcess(EveCommandParameter param)
        {
            // Runs only while the highlight is off, so repeated enter events do not redo Check;
            // the highlight then shows whether the drop would be accepted.
            if (!IsShowDragOverAinimation)
            {
                IsShowDragOverAinimation = Check(param) != null;
                var eventArg = param.EventArgs as DragEventArgs;
                var target = param.Parameter;
                if (eventArg != null)
                {
                    var dragObj = eventArg.Data.GetData(typeof(DragObject)) as DragObject;
                    if (dragObj != null && dragObj.DragType == DragType.TreeView &&
                        dragObj.TargetElement is BaseTreeView)
                    {
                        var browerView = dragObj.TargetElement as BaseTreeView;
                        var point = eventArg.GetPosition(browerView);

                        // Auto-scroll during a tree drag: within 50 px of the viewport bottom it
                        // scrolls down 20 px, for example a height of 400 and Y of 370 leaves 30.
                        // Within 50 px of the top it scrolls up 20 px. This runs whether or not
                        // the drop is accepted.
                        if (browerView.CurrentScrollViewer.ActualHeight - point.Y <= 50)
                            browerView.CurrentScrollViewer.ScrollToVerticalOffset(
                                browerView.CurrentScrollViewer.VerticalOffset + 20);

                        if (Math.Abs(point.Y) <= 50)
                            browerView.CurrentScrollViewer.ScrollToVerticalOffset(
                                browerView.CurrentScrollViewer.VerticalOffset - 20);
                    }
                }
            }
        }

        protected virtual void DragLeaveProcess(EveCommandParameter param)
        {
            // Only clears the highlight.
            IsShowDragOverAinimation = false;
        }

        /// <summary>
        /// Returns a tuple holding true, the DragObject and the event args when the drop is
        /// accepted, and null otherwise; Item1 is always true, so callers test for null.
        /// </summary>
        private Tuple<bool, DragObject, DragEventArgs> Check(EveCommandParameter param)
        {
            if (param != null)
            {
                var eventArg = param.EventArgs as DragEventArgs;
                var target = param.Parameter;
                if (eventArg == null)
                    return null;
                var dragObj = eventArg.Data.GetData(typeof(DragObject)) as DragObject;
                if (dragObj == null)
                    return null;
                if (dragObj.DragType == DragType.TreeView && target is BaseViewNode &&
                    dragObj.DragRecord is BaseViewNode)
                {
                    var draggedNode = dragObj.DragRecord as BaseViewNode;
                    var targetNode = target as BaseViewNode;
                    // Rejected cases: dropping a node on itself, on its current parent (which
                    // would not move it) or on one of its own descendants (which would make it its
                    // own ancestor).
                    if (draggedNode.Identity == targetNode.Identity)
                        return null;
                    if (draggedNode.Parent != null && draggedNode.Parent.Identity == targetNode.Identity)
                        return null;
                    var targetIsDescendant = draggedNode.FindChildrenAll(descendant => descendant.Identity == targetNode.Identity);
                    if (targetIsDescendant)
                        return null;
                }

                // The type test uses this node's TypeID. With IsSubClass, any DropTypes entry that
                // this type is a subclass of is accepted; otherwise the type must appear in
                // DropTypes itself.
                if (dragObj.IsSubClass)
                {
                    var objType = (ObjectType)TypeID;
                    foreach (var item in dragObj.DropTypes)
                        if (BaseObject.IsSubclassOf(objType, item))
                            return new Tuple<bool, DragObject, DragEventArgs>(true, dragObj, eventArg);
                }
                else
                {
                    if (dragObj.DropTypes.Contains((ObjectType)TypeID))
                        return new Tuple<bool, DragObject, DragEventArgs>(true, dragObj, eventArg);
                }
            }

            return null;
        }

        #endregion

        #region Events

        public delegate void TreeNodeDropHandler(TreeNodeDropEventArgs e);

        /// <summary>
        /// Raised from DropProcess with this node as the drop target and the dragged DragObject.
        /// </summary>
        public event TreeNodeDropHandler NodeDrop;
        /// <summary>
        /// Raised by both IsChecked and IsSelected, so handlers cannot tell which of the two
        /// changed from the event alone.
        /// </summary>
        public event EventHandler CheckedChanged;

        private void OnNodeDrop(TreeNodeDropEventArgs e)
        {
            if (NodeDrop != null)
                NodeDrop(e);
        }

        private void OnCheckedChanged()
        {
            if (CheckedChanged != null)
                CheckedChanged(this, new EventArgs());
        }

        #endregion
    }
}
