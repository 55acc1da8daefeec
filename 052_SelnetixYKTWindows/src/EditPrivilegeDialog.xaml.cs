/*
 * A WPF popup that creates a new privilege object or edits an existing one: its name, remark,
 * per-type Browse/Add/Delete/Modify flags, and two sets of node identities picked from a device
 * tree and a personnel tree. The constructor copies the name and remark, and the Loaded handler
 * builds one row per privilege type, hooks check-change handlers on every tree node and then ticks
 * what the edited object already holds. Each tree tick or untick adds or removes a shared record
 * in both a displayed grid list and a full list; search and the header checkboxes work only on the
 * displayed list. OK checks that the name is not blank or taken in PrivilegeObjectList, then sends
 * a create or a modify command and closes the window once the success message is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 权限编辑窗体
    /// </summary>
    public partial class EditPrivilegeDialog : BasePopupWindowV2
    {
        /// <summary>
        /// 设备树根节点
        /// </summary>
        private NormalViewNode devRootNode;

        /// <summary>
        /// 人员树根节点
        /// </summary>
        private NormalViewNode perRootNode;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="obj"></param>
        public EditPrivilegeDialog(PrivilegeObject obj = null)
        {
            InitializeComponent();
            // Edit mode depends only on whether an object was passed; both the replay in Loaded
            // and the branch taken in OnOKClick follow this flag.
            IsModify = obj != null;
            if (obj != null)
            {
                // The passed instance itself is kept, so in edit mode OnOKClick writes the new
                // values straight into the caller's object.
                this.CurrentObj = obj;

                // Name and remark go into dependency properties so the bound fields show them;
                // typing in the window changes the object only when OK runs.
                PrivilegeName = obj.Name;
                Remark = obj.Remark;
            }
            // Rows, trees and lists are built on Loaded, so everything that reads them assumes
            // Loaded has run.
            this.Loaded += new RoutedEventHandler(EditPrivilegeDialog_Loaded);
        }

        /// <summary>
        /// 修改
        /// </summary>
        public bool IsModify { get; set; }

        /// <summary>
        /// 当前权限
        /// </summary>
        public PrivilegeObject CurrentObj { get; set; }

        /// <summary>
        /// 权限列表
        /// </summary>
        public List<PrivilegeObject> PrivilegeObjectList { get; set; }

        /// <summary>
        /// 获取权限名称
        /// </summary>
        public static readonly DependencyProperty PrivilegeNameProperty =
                   DependencyProperty.Register("PrivilegeName", typeof(string), typeof(EditPrivilegeDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 获取备注
        /// </summary>
        public static readonly DependencyProperty RemarkProperty =
                   DependencyProperty.Register("Remark", typeof(string), typeof(EditPrivilegeDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 获取权限字典
        /// </summary>
        public Dictionary<PrivilegeType, PrivilegeTag> PrivilegeDic
        {
            get
            {
                // One dictionary entry per row, keyed by type, with each row's Result as the tag;
                // before Loaded the list is null and reading this throws.
                return PrivilegeTypeList.ToList().ToDictionary(c => c.Type, c => c.Result);
            }
        }

        /// <summary>
        /// 权限列表
        /// </summary>
        public static readonly DependencyProperty PrivilegeTypeListProperty =
                   DependencyProperty.Register("PrivilegeTypeList", typeof(ObservableCollection<PrivilegeTypeRecord>), typeof(EditPrivilegeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 右边的CheckBox
        /// </summary>
        public System.Windows.Controls.CheckBox AllDevCheckBox { get; set; }

        /// <summary>
        /// 获取树结构列表
        /// </summary>
        public static readonly DependencyProperty DevTreeNodeListProperty =
                            DependencyProperty.Register("DevTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(EditPrivilegeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 获取选中树结构的列表
        /// </summary>
        public static readonly DependencyProperty SelectedDevTreeNodeListProperty =
                         DependencyProperty.Register("SelectedDevTreeNodeList", typeof(ObservableCollection<SelectedNodeRecord>), typeof(EditPrivilegeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 获取选中树结构的信息
        /// </summary>
        public List<SelectedNodeRecord> CheckedTreeNodeListDev
        {
            get
            {
                // Only ticked records of the displayed list count, so records hidden by an active
                // search are left out; an empty list comes back when nothing is shown.
                if (SelectedDevTreeNodeList != null && SelectedDevTreeNodeList.Count > 0)
                {
                    return SelectedDevTreeNodeList.ToList().FindAll(c => c.IsChecked);
                }
                return new List<SelectedNodeRecord>();
            }
        }

        /// <summary>
        /// 获取所有树的信息
        /// </summary>
        public List<SelectedNodeRecord> AllTreeNodeListDev { get; set; }

        /// <summary>
        /// 右边的CheckBox
        /// </summary>
        public System.Windows.Controls.CheckBox AllPerCheckBox { get; set; }

        /// <summary>
        /// 获取树结构列表
        /// </summary>
        public static readonly DependencyProperty PerTreeNodeListProperty =
                            DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(EditPrivilegeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 获取选中树结构的列表
        /// </summary>
        public static readonly DependencyProperty SelectedPerTreeNodeListProperty =
                         DependencyProperty.Register("SelectedPerTreeNodeList", typeof(ObservableCollection<SelectedNodeRecord>), typeof(EditPrivilegeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 获取选中树结构的信息
        /// </summary>
        public List<SelectedNodeRecord> CheckedTreeNodeListPer
        {
            get
            {
                // Same rule as the device version: ticked records of the displayed, possibly
                // filtered, personnel list, or an empty list.
                if (SelectedPerTreeNodeList != null && SelectedPerTreeNodeList.Count > 0)
                {
                    return SelectedPerTreeNodeList.ToList().FindAll(c => c.IsChecked);
                }
                return new List<SelectedNodeRecord>();
            }
        }

        /// <summary>
        /// 获取所有树的信息
        /// </summary>
        public List<SelectedNodeRecord> AllTreeNodeListPer { get; set; }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string PrivilegeName
        {
            get { return (string)GetValue(PrivilegeNameProperty); }
            set { SetValue(PrivilegeNameProperty, value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        /// <summary>
        /// 权限类型表
        /// </summary>
        public ObservableCollection<PrivilegeTypeRecord> PrivilegeTypeList
        {
            get { return (ObservableCollection<PrivilegeTypeRecord>)GetValue(PrivilegeTypeListProperty); }
            set { SetValue(PrivilegeTypeListProperty, value); }
        }

        /// <summary>
        /// 树结构列表
        /// </summary>
        public ObservableCollection<NormalViewNode> DevTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(DevTreeNodeListProperty); }
            set { SetValue(DevTreeNodeListProperty, value); }
        }

        /// <summary>
        /// 树结构列表
        /// </summary>
        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }

        /// <summary>
        /// 选中TreeNode的列表
        /// </summary>
        public ObservableCollection<SelectedNodeRecord> SelectedDevTreeNodeList
        {
            get { return (ObservableCollection<SelectedNodeRecord>)GetValue(SelectedDevTreeNodeListProperty); }
            set { SetValue(SelectedDevTreeNodeListProperty, value); }
        }

        /// <summary>
        /// 选中TreeNode的列表
        /// </summary>
        public ObservableCollection<SelectedNodeRecord> SelectedPerTreeNodeList
        {
            get { return (ObservableCollection<SelectedNodeRecord>)GetValue(SelectedPerTreeNodeListProperty); }
            set { SetValue(SelectedPerTreeNodeListProperty, value); }
        }

        void EditPrivilegeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching the handler keeps the setup from running again if the window raises Loaded
            // a second time.
            this.Loaded -= new System.Windows.RoutedEventHandler(EditPrivilegeDialog_Loaded);

            // The collections are created before any node handler is attached, because the
            // handlers add to them as soon as a node is ticked.
            PrivilegeTypeList = new ObservableCollection<PrivilegeTypeRecord>();
            SelectedDevTreeNodeList = new ObservableCollection<SelectedNodeRecord>();
            SelectedPerTreeNodeList = new ObservableCollection<SelectedNodeRecord>();

            AllTreeNodeListDev = new List<SelectedNodeRecord>();
            AllTreeNodeListPer = new List<SelectedNodeRecord>();

            //初始化权限
            foreach (PrivilegeType item in Enum.GetValues(typeof(PrivilegeType)))
            {
                var privilegeTypeRecord = new PrivilegeTypeRecord();
                privilegeTypeRecord.Type = item;
                // Each enum value becomes one row with a localized display name and all four flags
                // false until the replay below.
                privilegeTypeRecord.Name = LanguageManager.GetString(item);
                PrivilegeTypeList.Add(privilegeTypeRecord);
            }

            // In the designer the shared tree helpers are not touched, so both tree lists stay
            // null there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Each tree is shown as a one-item collection holding the root that the Clone call
                // returns.
                devRootNode = DeviceTreeHelper.Single.ServiceNode.Clone(new List<ObjectType>() { ObjectType.Service }) as NormalViewNode;
                perRootNode = PersonnelTreeHelper.Single.ServiceNode.Clone(new List<ObjectType> { ObjectType.Personnel }) as NormalViewNode;
                DevTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { devRootNode });
                PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { perRootNode });

                devRootNode.Mode = SelectedMode.Multi;
                perRootNode.Mode = SelectedMode.Multi;

                devRootNode.Foreach(devRootNode, (node) => {
                    // Removing before adding leaves each node with exactly one subscription, so
                    // one tick produces one record instead of duplicates.
                    node.CheckedChanged -= Single_NodeCheckChanged_Dev;
                    node.CheckedChanged += Single_NodeCheckChanged_Dev;
                });

                perRootNode.Foreach(perRootNode, (node)=> {
                    node.CheckedChanged -= Single_NodeCheckChanged_Per;
                    node.CheckedChanged += Single_NodeCheckChanged_Per;
                });
            }

            // The replay runs after the handlers are attached, so any CheckedChanged raised by
            // setting IsChecked below reaches them and fills the grid and full lists.
            if (CurrentObj != null && IsModify)
            {
                //初始化权限
                foreach (var item in CurrentObj.PrivilegeDic)
                {
                    // First needs a row for the stored key; every declared enum value got a row
                    // above, so only a key outside them would make this throw.
                    var privilegeTypeRecord = PrivilegeTypeList.First(c => c.Type == item.Key);
                    // Each flag is read by masking the stored tag: for a stored Browse|Modify,
                    // Browse and Modify become true while Add and Delete stay false.
                    privilegeTypeRecord.Browse = (item.Value & PrivilegeTag.Browse) == PrivilegeTag.Browse;
                    privilegeTypeRecord.Add = (item.Value & PrivilegeTag.Add) == PrivilegeTag.Add;
                    privilegeTypeRecord.Delete = (item.Value & PrivilegeTag.Delete) == PrivilegeTag.Delete;
                    privilegeTypeRecord.Modify = (item.Value & PrivilegeTag.Modify) == PrivilegeTag.Modify;
                }

                //初始化区域权限
                if (CurrentObj.DevDic.Count > 0)
                {
                    devRootNode.Foreach(devRootNode, (node) =>
                    {
                        // A node whose identity is in the stored set is ticked, then every
                        // descendant is unticked, so the stored node itself stands for the
                        // selection.
                        if (CurrentObj.DevDic.Contains(node.Identity))
                        {
                            node.IsChecked = true;
                            //子节点取消
                            node.Foreach(node, (newNode) =>
                            {
                                // Foreach also visits the start node, so the identity check keeps
                                // the node just ticked from being unticked again.
                                if (node.Identity != newNode.Identity)
                                {
                                    newNode.IsChecked = false;
                                }
                            });
                        }
                    });
                }

                //初始化部门权限
                if (CurrentObj.DepartmentDic.Count > 0)
                {
                    // Departments follow the same replay on the personnel tree: for a stored
                    // department with two sub-departments, the department is ticked and both
                    // children are set unticked.
                    perRootNode.Foreach(perRootNode, node =>
                    {
                        if (CurrentObj.DepartmentDic.Contains(node.Identity))
                        {
                            node.IsChecked = true;

                            node.Foreach(node, newNode =>
                            {
                                if (node.Identity != newNode.Identity)
                                    newNode.IsChecked = false;

                            });
                        }
                    });
                }
            }

        }

        /// <summary>
        /// 确认按钮触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Any exception while building or sending shows one generic message and leaves the
            // dialog open.
            try
            {
                #region 添加权限
                //判空
                if (string.IsNullOrWhiteSpace(PrivilegeName))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1169));
                    return;
                }

                if (!IsModify)
                {
                    PrivilegeObject newPrivilege = BaseObject.Create(ObjectType.PrivilegeObject) as PrivilegeObject;
                    newPrivilege.Name = dialog.PrivilegeName;
                    newPrivilege.Remark = dialog.Remark;
                    newPrivilege.PrivilegeDic = dialog.PrivilegeDic;

                    // The full lists are null only before Loaded; in that case nothing is sent and
                    // no message is shown.
                    if (AllTreeNodeListDev != null && AllTreeNodeListPer != null)
                    {
                        // The selection comes from the full list, so a record hidden by a search
                        // still counts if ticked, while a record unticked in the grid stays listed
                        // but is skipped.
                        var selectedResultListDev = AllTreeNodeListDev.ToList().FindAll(c => c.IsChecked);
                        if (selectedResultListDev != null)
                        {
                            selectedResultListDev.ForEach(c =>
                            {
                                newPrivilege.DevDic.Add(c.Node.Identity);
                            });
                        }
                        var selectedResultListPer = AllTreeNodeListPer.ToList().FindAll(c => c.IsChecked);
                        if (selectedResultListPer != null)
                        {
                            selectedResultListPer.ForEach(c =>
                            {
                                newPrivilege.DepartmentDic.Add(c.Node.Identity);
                            });
                        }
                        #endregion
                        #region 通讯
                        // The clash test compares trimmed names exactly and is case-sensitive:
                        // "Admin " clashes with "Admin", but "admin" does not; PrivilegeObjectList
                        // must be set by the caller first.
                        var tempPrivilegeObject = PrivilegeObjectList.ToList().Find(c => c.Name.Trim() == newPrivilege.Name.Trim());
                        if (tempPrivilegeObject == null)
                        {
                            // On a failed head the message includes the localized result code and
                            // the dialog stays open; on success the window closes only after the
                            // user dismisses the success message.
                            YKTCmdHelper.Cmd0x0003(messageBag =>
                            {
                                if (messageBag.Head.IsFailed)
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1170), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1171), dialogResult =>
                                    {
                                        this.Close();
                                    });
                                }

                            }, newPrivilege, new IdentityGUID(ObjectType.Organize, 1, 0));
                        }
                        else
                        {
                            // A taken name shows a message and nothing is sent.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2536));
                        }
                    }
                }
                else
                {
                    #endregion

                    // The old name is saved because the clash check below runs after the object
                    // has been renamed.
                    var tempName = CurrentObj.Name;

                    // The object is changed in place before the clash check; on a clash only the
                    // name is put back below, while remark, flags and both sets keep the values
                    // written here.
                    CurrentObj.Name = this.PrivilegeName;
                    CurrentObj.Remark = this.Remark;
                    CurrentObj.PrivilegeDic = PrivilegeDic;
                    // Both sets are replaced with new empty HashSets and refilled from ticked
                    // records, so nodes that are no longer ticked drop out and duplicate
                    // identities collapse.
                    CurrentObj.DevDic = new HashSet<IdentityGUID>();
                    CurrentObj.DepartmentDic = new HashSet<IdentityGUID>();

                    // The same selection rule as the add branch applies: ticked records in the
                    // full list, whether or not the current search shows them.
                    var devList = AllTreeNodeListDev.ToList().FindAll(c => c.IsChecked);
                    if (devList != null)
                    {
                        devList.ForEach(c => CurrentObj.DevDic.Add(c.Node.Identity));
                    }

                    var perList = AllTreeNodeListPer.ToList().FindAll(c => c.IsChecked);
                    if (perList != null)
                    {
                        perList.ForEach(c => CurrentObj.DepartmentDic.Add(c.Node.Identity));
                    }

                    var tempPrivilegeObject = PrivilegeObjectList.ToList().Find(c => c.Name.Trim() == CurrentObj.Name.Trim());
                    // Saving passes if no object has the trimmed name or if the match is this same
                    // object by ID, so saving without a rename is allowed.
                    if (tempPrivilegeObject == null || tempPrivilegeObject.ID == CurrentObj.ID)
                    {
                        #region 通讯

                        // The callback gets the result code: an error shows the localized code and
                        // keeps the dialog open, and success closes it once the message is
                        // dismissed.
                        YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                        {
                            if (resultCode6.IsError())
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1172), LanguageManager.GetString(resultCode6)));
                            else
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1144), dialogResult =>
                                {
                                    this.Close();
                                });
                            }
                        }, CurrentObj);
                        #endregion
                    }
                    else
                    {
                        // On a name clash the old name is put back before the message is shown.
                        CurrentObj.Name = tempName;
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2536));
                    }
                }
            }
            catch (Exception)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2761));
            }
        }

        /// <summary>
        /// 开关开关之后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwitchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // The row's record comes from the switch's Tag; turning the switch off clears Add,
            // Delete and Modify so they don't stay set while it is off.
            PrivilegeTypeRecord item = (sender as SwitchButton).Tag as PrivilegeTypeRecord;
            item.Add = false;
            item.Delete = false;
            item.Modify = false;
        }

        /// <summary>
        /// 单个树触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Single_NodeCheckChanged_Dev(object sender, EventArgs e)
        {
            // Nodes whose object type is a subclass of Video are skipped, so ticking them adds no
            // record and unticking removes none.
            if (BaseObject.IsSubclassOf((sender as NormalViewNode).ObjectInfo.ObjectType, ObjectType.Video))
            {
                return;
            }
            var thisNode = sender as NormalViewNode;
            // A tick creates one record and puts the same instance in both lists, so unticking it
            // in the grid changes the record that OK later reads.
            if (thisNode.IsChecked)
            {
                SelectedNodeRecord node = new SelectedNodeRecord
                {
                    Node = thisNode,
                    IsChecked = thisNode.IsChecked

                };
                // While a search filter is active, the new record is still added to the displayed
                // list whether or not it matches the text.
                SelectedDevTreeNodeList.Add(node);
                // OK reads the selection from this full list of recorded nodes, not from the tree.
                // A node counts only if its record is still ticked in the grid.
                AllTreeNodeListDev.Add(node);
            }
            else
            {
                // An untick removes the first record with the node's identity from each list, one
                // record per list, and a missing record is ignored.
                var index = SelectedDevTreeNodeList.ToList().FindIndex(c => c.Node.Identity == thisNode.Identity);
                if (index != -1)
                {
                    SelectedDevTreeNodeList.RemoveAt(index);
                }
                var allIndex = AllTreeNodeListDev.FindIndex(c => c.Node.Identity == thisNode.Identity);
                if (allIndex != -1)
                {
                    AllTreeNodeListDev.RemoveAt(allIndex);
                }
            }
        }

        /// <summary>
        /// 单个树触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Single_NodeCheckChanged_Per(object sender, EventArgs e)
        {
            // The personnel handler keeps the same two lists in step but has no object-type
            // filter.
            var thisNode = sender as NormalViewNode;
            if (thisNode.IsChecked)
            {
                SelectedNodeRecord node = new SelectedNodeRecord
                {
                    Node = thisNode,
                    IsChecked = thisNode.IsChecked

                };
                SelectedPerTreeNodeList.Add(node);
                // OK reads department selections from this full list.
                AllTreeNodeListPer.Add(node);
            }
            else
            {
                var index = SelectedPerTreeNodeList.ToList().FindIndex(c => c.Node.Identity == thisNode.Identity);
                if (index != -1)
                {
                    SelectedPerTreeNodeList.RemoveAt(index);
                }
                var allIndex = AllTreeNodeListPer.FindIndex(c => c.Node.Identity == thisNode.Identity);
                if (allIndex != -1)
                {
                    AllTreeNodeListPer.RemoveAt(allIndex);
                }
            }
        }

        /// <summary>
        /// CheckBox加载完毕之后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_LoadedDev(object sender, RoutedEventArgs e)
        {
            // The header checkbox is captured when it loads; the item-level handler needs it to
            // sync the header state.
            AllDevCheckBox = sender as CheckBox;
        }

        /// <summary>
        /// 全选触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_CheckedDev(object sender, RoutedEventArgs e)
        {
            // Only the displayed records are ticked, so under a search filter the hidden records
            // keep their state; ToList gives a copy to iterate.
            SelectedDevTreeNodeList.ToList().ForEach(c => c.IsChecked = true);
        }

        /// <summary>
        /// 全不选触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_UnCheckedDev(object sender, RoutedEventArgs e)
        {
            // Unticks every displayed record; records hidden by a search are untouched and still
            // count at OK if ticked.
            SelectedDevTreeNodeList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// 全选二级触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_Checked2Dev(object sender, RoutedEventArgs e)
        {
            // Until the header checkbox has loaded there is nothing to sync.
            if (AllDevCheckBox == null)
            {
                return;
            }

            // The header is ticked when all displayed records are ticked and cleared when none
            // are; a mix such as 2 of 3 leaves it unchanged, and an empty list counts as all
            // ticked because 0 equals 0.
            if (SelectedDevTreeNodeList.ToList().Count(c => c.IsChecked) == SelectedDevTreeNodeList.Count)
            {
                AllDevCheckBox.IsChecked = true;
            }
            else if (SelectedDevTreeNodeList.ToList().Count(c => c.IsChecked) == 0)
            {
                AllDevCheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// CheckBox加载完毕之后触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_LoadedPer(object sender, RoutedEventArgs e)
        {
            // Captures the personnel header checkbox for chk_Checked2Per.
            AllPerCheckBox = sender as CheckBox;
        }

        /// <summary>
        /// 全选触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_CheckedPer(object sender, RoutedEventArgs e)
        {
            // Ticks only the displayed personnel records, so filtered-out ones keep their state.
            SelectedPerTreeNodeList.ToList().ForEach(c => c.IsChecked = true);
        }

        /// <summary>
        /// 全不选触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_UnCheckedPer(object sender, RoutedEventArgs e)
        {
            // Unticks only the displayed personnel records.
            SelectedPerTreeNodeList.ToList().ForEach(c => c.IsChecked = false);

        }

        /// <summary>
        /// 全选二级触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chk_Checked2Per(object sender, RoutedEventArgs e)
        {
            if (AllPerCheckBox == null)
            {
                return;
            }

            // Same rule as the device header: all ticked sets it, none ticked clears it, a mix
            // leaves it unchanged, and an empty list ticks it.
            if (SelectedPerTreeNodeList.ToList().Count(c => c.IsChecked) == SelectedPerTreeNodeList.Count)
            {
                AllPerCheckBox.IsChecked = true;
            }
            else if (SelectedPerTreeNodeList.ToList().Count(c => c.IsChecked) == 0)
            {
                AllPerCheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// 搜索框文字改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void search_TextChanged_Dev(object sender, TextChangedEventArgs e)
        {
            PathBtnTextBox txtBox = sender as PathBtnTextBox;

            // Non-blank text filters the full list by NodeName or Location with a case-sensitive
            // substring test: "Gate" matches "North Gate" but not "gate".
            if (!string.IsNullOrWhiteSpace(txtBox.Text))
            {
                // With an empty full list the displayed list is left as it is.
                if (AllTreeNodeListDev != null && AllTreeNodeListDev.Count > 0)
                {
                    SelectedDevTreeNodeList.Clear();
                    var selectedResultList = AllTreeNodeListDev.ToList().FindAll(c => c.Node.NodeName.Contains(txtBox.Text) || c.Node.Location.Contains(txtBox.Text));
                    // A new collection is assigned, and it holds the same record instances as the
                    // full list, so ticks made in the filtered grid carry over to what OK reads.
                    SelectedDevTreeNodeList = new ObservableCollection<SelectedNodeRecord>(selectedResultList);
                }
            }
            else
            {
                // Blank text shows every recorded node again, with the tick state each record
                // already had.
                SelectedDevTreeNodeList = new ObservableCollection<SelectedNodeRecord>(AllTreeNodeListDev);
            }
        }

        /// <summary>
        /// 搜索框文字改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void search_TextChanged_Per(object sender, TextChangedEventArgs e)
        {
            PathBtnTextBox txtBox = sender as PathBtnTextBox;

            // Personnel search works the same way: the filter runs over NodeName or Location, is
            // case-sensitive, and leaves the displayed list unchanged when the full list is empty.
            if (!string.IsNullOrWhiteSpace(txtBox.Text))
            {
                if (AllTreeNodeListPer != null && AllTreeNodeListPer.Count > 0)
                {
                    SelectedPerTreeNodeList.Clear();
                    var selectedResultList = AllTreeNodeListPer.ToList().FindAll(c => c.Node.NodeName.Contains(txtBox.Text) || c.Node.Location.Contains(txtBox.Text));
                    SelectedPerTreeNodeList = new ObservableCollection<SelectedNodeRecord>(selectedResultList);
                }
            }
            else
            {
                // Clearing the search shows every personnel record again, each keeping its current
                // tick state.
                SelectedPerTreeNodeList = new ObservableCollection<SelectedNodeRecord>(AllTreeNodeListPer);
            }
        }
    }
}
