/*
 * Presents a picker dialog in which the user chooses device or personnel nodes from a tree, and
 * mirrors those picks as SelectedNodeRecord rows in a right-hand list. On Loaded, the chosen
 * helper's root is cloned and nodes of filtered types are hidden. Every node's CheckedChanged is
 * wired to Single_NodeCheckChanged, and nodes listed in AlreadyCheckedNodes are then checked. That
 * handler adds or removes rows in SelectedTreeNodeList, adjusts TotalCount and rebuilds
 * AllTreeNodeList, the full set that search_TextChanged filters from and OnOKClick reads the
 * checked rows out of. FilterType, VisibilityType, IsContainerSub and AlreadyCheckedNodes take
 * effect only if set after construction and before the window loads.
 */
using Selnetix.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Windows
{
    //界面上设置的树的搜索类型
    public enum SelectedTreeType
    { 
        Device,
        Personnel
    }
    /// <summary>
    /// SelectedTreeNodeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedTreeNodeDialog : BasePopupWindow
    {
        /// <summary>
        /// Defaults to true, where a row qualifies if its type is, or derives from, any
        /// VisibilityType entry; false requires the type to appear in VisibilityType exactly.
        /// </summary>
        private bool m_IsContainerSub = true;
        /// <summary>
        /// 用于控制是否显示选中的列表里包含包含其子对象的对象
        /// 需求：在选择的刚开始时设置为false只显示节点当前对象，默认为true(默认情况下显示当前对象下的所有子对象)
        /// </summary>
        public bool IsContainerSub
        {
            get { return m_IsContainerSub; }
            set { m_IsContainerSub = value; }
        }
        /// <summary>
        /// Only creates empty filter lists and records the tree type; all tree building waits for
        /// Loaded, and SelectedTreeMode stays at its dependency-property default of Single with
        /// this overload.
        /// </summary>
        public SelectedTreeNodeDialog(SelectedTreeType m_SelectedTreeType)
        {
            InitializeComponent();
            FilterType = new List<ObjectType>();
            VisibilityType = new List<ObjectType>();
            SelectedType = m_SelectedTreeType;
            Loaded += SelectedTreeNodeDialog_Loaded;
        }
        public SelectedTreeNodeDialog(SelectedTreeType m_SelectedTreeType, SelectedMode mode)
            : this(m_SelectedTreeType)
        {
            SelectedTreeMode = mode;
        }
        /// <summary>
        /// checkedNodes is matched by IdentityGUID equality (List.Contains) against every node of
        /// the cloned tree during Loaded.
        /// </summary>
        public SelectedTreeNodeDialog(SelectedTreeType m_SelectedTreeType, SelectedMode mode, List<IdentityGUID> checkedNodes)
            : this(m_SelectedTreeType, mode)
        {
            AlreadyCheckedNodes = checkedNodes;
        }
        

        void SelectedTreeNodeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so the tree and its handlers are built only once, even if Loaded
            // is raised again.
            Loaded -= SelectedTreeNodeDialog_Loaded;
            NormalViewNode root = null;
            // All collections are recreated here, and SelectedTreeNodeList starts empty; it fills
            // only through Single_NodeCheckChanged.
            AllTreeNodeList = new List<SelectedNodeRecord>();
            TreeNodeList = new ObservableCollection<NormalViewNode>();
            SelectedTreeNodeList = new ObservableCollection<SelectedNodeRecord>();
            switch (SelectedType)
            {
                case SelectedTreeType.Device:
                    root = DeviceTreeHelper.Single.ServiceNode.Clone(new List<ObjectType>()) as NormalViewNode;
                    root.Mode = SelectedTreeMode;
                    TreeNodeList.Add(root);
                    {
                        // Device nodes are hidden when their TypeID equals or derives from any
                        // FilterType entry, unlike the personnel branch, which hides only exact
                        // type matches.
                        root.Foreach(root, (BaseViewNode node) =>
                        {
                            node.Visible = true;
                            foreach (var item in FilterType)
                            {
                                if (BaseObject.IsSubclassOf(node.Identity.TypeID, item))
                                {
                                    node.Visible = false;
                                    break;
                                }
                            }
                            // Every node is subscribed, hidden or not, so a check on any node
                            // reaches the list logic.
                            node.CheckedChanged += Single_NodeCheckChanged;
                        });
                        // With no caller-supplied VisibilityType, only Door types are listed for
                        // devices; with IsContainerSub true, a type deriving from Door is listed
                        // too.
                        if (VisibilityType.Count == 0)
                            VisibilityType.Add(ObjectType.Door);
                    }
                    break;
                case SelectedTreeType.Personnel:
                    root = PersonnelTreeHelper.Single.ServiceNode.Clone(new List<ObjectType>()) as NormalViewNode;
                    root.Mode = SelectedTreeMode;
                    TreeNodeList.Add(root);
                    {
                        root.Foreach(root, (BaseViewNode node) =>
                        {
                            // Exact match only: TypeID is cast to ObjectType and looked up in
                            // FilterType, so derived types stay visible.
                            node.Visible = !FilterType.Contains((ObjectType)node.TypeID);
                            node.CheckedChanged += Single_NodeCheckChanged;
                        });
                        // Personnel lists default to showing the Personnel type when the caller
                        // gave none.
                        if (VisibilityType.Count == 0)
                            VisibilityType.Add(ObjectType.Personnel);
                    }
                    break;
            }
            //设置已经选好的人员   
            if (root != null && AlreadyCheckedNodes != null)
            {
                // Runs after every handler is attached, so any CheckedChanged raised by these
                // assignments reaches Single_NodeCheckChanged and pre-fills the list the same way
                // a user click would.
                root.Foreach(root, (BaseViewNode getNode) =>
                {
                    if (AlreadyCheckedNodes.Contains(getNode.Identity))
                    {
                        getNode.IsChecked = true;
                    }
                });
            }
        }

        #region Public Property
        /// <summary>
        /// 已经被选择过的节点集
        /// </summary>
        public List<IdentityGUID> AlreadyCheckedNodes { get; set; }
        /// <summary>
        /// 树选择的类型
        /// </summary>
        public SelectedTreeType SelectedType { get; private set; }
        /// <summary>
        /// 选择树时需要过滤的类型
        /// </summary>
        public List<ObjectType> FilterType { get; set; }
        /// <summary>
        /// 选择列表里显示的类型
        /// </summary>
        public List<ObjectType> VisibilityType { get; set; }
        /// <summary>
        /// 全选的CheckBox
        /// </summary>
        public CheckBox AllCheckBox { get; set; }
        /// <summary>
        /// 用于判断最终返回的结果集
        /// </summary>
        public List<SelectedNodeRecord> CheckedTreeNodeList
        {
            // After OnOKClick, SelectedTreeNodeList holds the checked rows of AllTreeNodeList, so
            // this returns those rows; with no rows at all it returns an empty list rather than
            // null.
            get
            {
                if (SelectedTreeNodeList != null && SelectedTreeNodeList.Count > 0)
                {
                    return SelectedTreeNodeList.ToList().FindAll(c => c.IsChecked);
                }
                return new List<SelectedNodeRecord>();
            }
        }
        /// <summary>
        /// 包含设备或人员树中所有添加的数据
        /// </summary>
        public List<SelectedNodeRecord> AllTreeNodeList { get; set; }
        #endregion
        #region Public Dependency Property
        /// <summary>
        /// Holds the single cloned root added in Loaded.
        /// </summary>
        public static readonly DependencyProperty TreeNodeListProperty = DependencyProperty.Register(
            "TreeNodeList",
            typeof(ObservableCollection<NormalViewNode>),
            typeof(SelectedTreeNodeDialog),
            new PropertyMetadata(null));
        public ObservableCollection<NormalViewNode> TreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(TreeNodeListProperty); }
            set { SetValue(TreeNodeListProperty, value); }
        }
        /// <summary>
        /// search_TextChanged and OnOKClick assign a new collection here instead of editing the
        /// current one, so code holding the previous instance stops seeing updates.
        /// </summary>
        public static readonly DependencyProperty SelectedTreeNodeListProperty = DependencyProperty.Register(
            "SelectedTreeNodeList",
            typeof(ObservableCollection<SelectedNodeRecord>),
            typeof(SelectedTreeNodeDialog),
            new PropertyMetadata(null));
        public ObservableCollection<SelectedNodeRecord> SelectedTreeNodeList
        {
            get { return (ObservableCollection<SelectedNodeRecord>)GetValue(SelectedTreeNodeListProperty); }
            set { SetValue(SelectedTreeNodeListProperty, value); }
        }
        public static readonly DependencyProperty UsePhotoProperty = DependencyProperty.Register(
            "UsePhoto",
            typeof(bool),
            typeof(SelectedTreeNodeDialog),
            new PropertyMetadata(false));

        public bool UsePhoto
        {
            get { return (bool)GetValue(UsePhotoProperty); }
            set { SetValue(UsePhotoProperty, value); }
        }

        /// <summary>
        /// Defaults to Single and binds two-way by default; Multi makes Single_NodeCheckChanged add
        /// and remove rows per check, while any other value keeps at most one row, chosen by
        /// selection.
        /// </summary>
        public static readonly DependencyProperty SelectedTreeModeProperty = DependencyProperty.Register(
            "SelectedTreeMode",
            typeof(SelectedMode),
            typeof(SelectedTreeNodeDialog),
            new FrameworkPropertyMetadata(SelectedMode.Single, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public SelectedMode SelectedTreeMode
        {
            get { return (SelectedMode)GetValue(SelectedTreeModeProperty); }
            set { SetValue(SelectedTreeModeProperty, value); }
        }

        /// <summary>
        /// Changed only in Multi mode, up by one per row added and down by one per row removed;
        /// Single mode never touches it.
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register(
            "TotalCount",
            typeof(int),
            typeof(SelectedTreeNodeDialog),
            new PropertyMetadata(0));
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }


        public static readonly DependencyProperty SelectedCountProperty = DependencyProperty.Register(
            "SelectedCount",
            typeof(int),
            typeof(SelectedTreeNodeDialog),
            new PropertyMetadata(0));
        public int SelectedCount
        {
            get { return (int)GetValue(SelectedCountProperty); }
            set { SetValue(SelectedCountProperty, value); }
        }
        #endregion

        /// <summary>
        /// Takes checked rows from AllTreeNodeList, which includes rows hidden by the current
        /// search, so CheckedTreeNodeList sees all of them; an empty AllTreeNodeList leaves the
        /// list as it is.
        /// </summary>
        protected void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (AllTreeNodeList.Count > 0)
            {
                var list = AllTreeNodeList.FindAll(c => c.IsChecked);
                SelectedTreeNodeList = new ObservableCollection<SelectedNodeRecord>(list);
            }
            DialogResult = DialogResultEx.OK;
        }
        protected void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// Stores the select-all CheckBox when it loads; chk_Checked2 dereferences it, so that
        /// handler depends on this one having run first.
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            AllCheckBox = sender as CheckBox; 
        }
        /// <summary>
        /// Affects only the rows currently in the list, which after a search are just the matching
        /// ones; ToList snapshots the rows and only their IsChecked flag changes.
        /// </summary>
        private void chk_Checked(object sender, RoutedEventArgs e)
        {
            SelectedTreeNodeList.ToList().ForEach(c => c.IsChecked = true);
        }
        private void chk_UnChecked(object sender, RoutedEventArgs e)
        {
            SelectedTreeNodeList.ToList().ForEach(c => c.IsChecked = false);
        }
        /// <summary>
        /// Syncs the select-all box: on when every row is checked, off when none is, unchanged for
        /// a mix. Example: with 3 rows, 3 checked gives true, 0 checked gives false and 2 checked
        /// leaves it alone; with no rows both counts are 0, so the first branch sets it on.
        /// </summary>
        private void chk_Checked2(object sender, RoutedEventArgs e)
        {
            if (SelectedTreeNodeList.ToList().Count(c => c.IsChecked) == SelectedTreeNodeList.Count)
            {
                AllCheckBox.IsChecked = true;
            }
            else if (SelectedTreeNodeList.ToList().Count(c => c.IsChecked) == 0)
            {
                AllCheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// 比对树增删数据时更取右侧列表的数据
        /// </summary>
        private void Single_NodeCheckChanged(object sender, EventArgs e)
        {
            // Only tree nodes are subscribed in Loaded, so sender is the node whose state changed.
            BaseViewNode node = sender as BaseViewNode;
            // Rows currently hidden by a search, so the snapshot below can keep them.
            var hiddenRows = AllTreeNodeList.Except(SelectedTreeNodeList).ToList();
            //此代码块只需要第二次弹窗才使用的代码
            if (SelectedTreeMode == SelectedMode.Multi)
            {
                // A node without ObjectInfo adds or removes nothing, though AllTreeNodeList is
                // still rebuilt at the end.
                if (node.ObjectInfo != null)
                {
                    //选中   如果为树形结构(人)，则需要找到他的所有子节点，一并选中
                    //否则只添加自己
                    if (node.IsChecked)
                    {
                        // For personnel, a check expands to every Personnel-type node found under
                        // the checked node by GetSpecifyTypeNodes, so checking a parent adds each
                        // person below it.
                        if (SelectedType == SelectedTreeType.Personnel) 
                        {
                            //获得当前节点下所有人的节点(仅按性质)
                            var allPerNode = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true);
                            allPerNode.ForEach(d => 
                            { 
                                SelectedNodeRecord record = new SelectedNodeRecord();
                                record.Node = d;
                                record.IsChecked = true;
                                if (d.ObjectInfo != null && d.ObjectInfo is Personnel)
                                {
                                    // The photo bytes are converted to an image for each record
                                    // that is built.
                                    record.HeadPortrait = (d.ObjectInfo as Personnel).HeadPortraitBuff.ByteArrayToBitmapImage();
                                }
                                //判断添加的对象是否已经存在，包括判断是否选中的是子对象
                                var searchValue = SelectedTreeNodeList.ToList().Find(c => c.Node.Identity == record.Node.Identity);
                                if (searchValue == null)
                                {
                                    //真正添加到列表的逻辑
                                    if (IsContainerSub)
                                    {
                                        //根据对象具有哪些性质来确认    判断options里面是否有与p继承了的对象
                                        foreach (var ty in VisibilityType)
                                        {
                                            // The first VisibilityType entry that the type equals
                                            // or derives from adds the row, and break prevents a
                                            // second add. Example: with VisibilityType
                                            // {Personnel}, a node whose type derives from
                                            // Personnel is added once and TotalCount rises by 1.
                                            if (BaseObject.IsSubclassOf(d.ObjectInfo.ObjectType, ty))
                                            {
                                                SelectedTreeNodeList.Add(record);
                                                TotalCount++;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without IsContainerSub, only an exact type listed in
                                        // VisibilityType is added.
                                        if (VisibilityType.Contains(d.ObjectInfo.ObjectType))
                                        {
                                            SelectedTreeNodeList.Add(record);
                                            TotalCount++;
                                        }
                                    }    
                                }
                            });
                        }
                        else
                        {
                            // Devices add just the checked node itself, under the same duplicate
                            // and type rules as the personnel branch.
                            SelectedNodeRecord record = new SelectedNodeRecord();
                            record.Node = node;
                            record.IsChecked = true;
                            if (node.ObjectInfo != null && node.ObjectInfo is Personnel)
                            {
                                record.HeadPortrait = (node.ObjectInfo as Personnel).HeadPortraitBuff.ByteArrayToBitmapImage();
                            }
                            //判断添加的对象是否已经存在，包括判断是否选中的是子对象
                            var searchValue = SelectedTreeNodeList.ToList().Find(c => c.Node.Identity == record.Node.Identity);
                            if (searchValue == null)
                            {
                                //真正添加到列表的逻辑
                                if (IsContainerSub)
                                {
                                    //根据对象具有哪些性质来确认    判断options里面是否有与p继承了的对象
                                    foreach (var ty in VisibilityType)
                                    {
                                        if (BaseObject.IsSubclassOf(node.ObjectInfo.ObjectType, ty))
                                        {
                                            SelectedTreeNodeList.Add(record);
                                            TotalCount++;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (VisibilityType.Contains(node.ObjectInfo.ObjectType))
                                    {
                                        SelectedTreeNodeList.Add(record);
                                        TotalCount++;
                                    }
                                }
                            }
                        }
                    }
                    else//取消选中
                    {
                        // Unchecking removes each Personnel node below the node, matched by
                        // Identity; nodes not in the list are skipped, so TotalCount drops only
                        // per real removal.
                        if (SelectedType == SelectedTreeType.Personnel)
                        {
                            var allPerNode = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true);
                            allPerNode.ForEach(d =>
                            {
                                // The index found on the snapshot is valid for
                                // SelectedTreeNodeList because nothing changes the collection
                                // between the lookup and RemoveAt.
                                int index = SelectedTreeNodeList.ToList().FindIndex(c => c.Node.Identity == d.Identity);
                                if (index != -1)
                                {
                                    SelectedTreeNodeList.RemoveAt(index);
                                    TotalCount--;
                                }
                            });
                        }
                        else
                        {
                            int index = SelectedTreeNodeList.ToList().FindIndex(c => c.Node.Identity == node.Identity);
                            if (index != -1)
                            {
                                SelectedTreeNodeList.RemoveAt(index);
                                TotalCount--;
                            }
                        }
                        
                    }
                }   
            }
            else
            {
                // Non-Multi modes react to IsSelected rather than IsChecked and replace the list
                // with at most one row; a node losing selection changes nothing.
                if (node.ObjectInfo != null && node.IsSelected)
                {
                    // Cleared first, so the duplicate lookup below finds nothing and the type test
                    // alone decides whether the single row is added.
                    SelectedTreeNodeList.Clear();
                    SelectedNodeRecord record = new SelectedNodeRecord();
                    record.Node = node;
                    record.IsChecked = true;
                    if (node.ObjectInfo != null && node.ObjectInfo is Personnel)
                    {
                        record.HeadPortrait = (node.ObjectInfo as Personnel).HeadPortraitBuff.ByteArrayToBitmapImage();
                    }
                    //判断添加的对象是否已经存在，包括判断是否选中的是子对象
                    var searchValue = SelectedTreeNodeList.ToList().Find(c => c.Node.Identity == record.Node.Identity);
                    if (searchValue == null)
                    {
                        //真正添加到列表的逻辑
                        if (IsContainerSub)
                        {
                            //根据对象具有哪些性质来确认    判断options里面是否有与p继承了的对象
                            foreach (var ty in VisibilityType)
                            {
                                if (BaseObject.IsSubclassOf(node.ObjectInfo.ObjectType, ty))
                                {
                                    SelectedTreeNodeList.Add(record);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (VisibilityType.Contains(node.ObjectInfo.ObjectType))
                            {
                                SelectedTreeNodeList.Add(record);
                            }
                        }
                    }
                }
            }
            // In single mode, a newly selected node replaces everything, so dropping the hidden
            // rows leaves AllTreeNodeList with just that row or empty.
            if (SelectedTreeMode != SelectedMode.Multi)
            {
                if (node.ObjectInfo != null && node.IsSelected)
                    hiddenRows.Clear();
            }
            else if (node.ObjectInfo != null)
            {
                // Multi mode drops from hiddenRows every row this change touched (the node, or
                // each Personnel node under it), so such a row survives only through
                // SelectedTreeNodeList. Example: with rows A and B hidden, unchecking B's parent
                // leaves only A hidden, and B is gone from AllTreeNodeList.
                var ids = SelectedType == SelectedTreeType.Personnel
                    ? PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true).Select(d => d.Identity).ToList()
                    : new List<IdentityGUID>() { node.Identity };
                hiddenRows.RemoveAll(h => ids.Contains(h.Node.Identity));
            }
            // Rebuilt after every change, so a later search filters from the list as it stands
            // now; rows hidden by an active search are kept unless this change touched them.
            AllTreeNodeList = hiddenRows.Concat(SelectedTreeNodeList).ToList();
        }
        /// <summary>
        /// Filters AllTreeNodeList by case-sensitive substring on NodeName or Location without
        /// changing AllTreeNodeList, so each keystroke filters the full set; non-blank text with an
        /// empty AllTreeNodeList changes nothing.
        /// </summary>
        private void search_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            PathBtnTextBox txtBox = sender as PathBtnTextBox;
            if (!string.IsNullOrWhiteSpace(txtBox.Text))
            {
                if (AllTreeNodeList != null && AllTreeNodeList.Count > 0)
                {
                    // Empties the old instance before it is replaced, so anything still bound to
                    // it shows no rows.
                    SelectedTreeNodeList.Clear();
                    // Example: typing "A1" keeps rows whose name or location contains "A1", and
                    // all others leave the view until the text changes.
                    List<SelectedNodeRecord> nodeList = AllTreeNodeList.ToList().FindAll(c => c.Node.NodeName.Contains(txtBox.Text) || c.Node.Location.Contains(txtBox.Text));
                    SelectedTreeNodeList = new ObservableCollection<SelectedNodeRecord>(nodeList);
                }
            }
            else
            {
                // Blank text restores every row in AllTreeNodeList order, which lists rows hidden
                // at the last check change before the visible ones.
                SelectedTreeNodeList = new ObservableCollection<SelectedNodeRecord>(AllTreeNodeList);
            }
        }
    }
}
