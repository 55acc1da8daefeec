/*
 * Hosts the personnel organisation tree and swaps in a detail panel that matches the selected
 * node's type. On the first Loaded it attaches the tree to the shared PersonnelTreeHelper,
 * subscribes to its loading events, and builds TreeNodeList from the root ServiceNode. Init runs
 * on each visit: it checks the browse privilege, loads menus and subscribes to selection changes,
 * and Dispose unsubscribes. On selection, SetCurrentTemplate looks the node type up in
 * SelectorTemplateDic, falling back to a key the type is a subclass of. Through IBindingControl
 * the previous panel is exited and the new one initialised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using System.ComponentModel;


namespace Selnetix.PersonnelManager
{
    public partial class PersonnelObjectTreeControl : UserControl, IModuleControl
    {

        /// <summary>
        /// Filled lazily by SelectorTemplateDic from this control's resources; maps a node type to
        /// the panel shown for it.
        /// </summary>
        private Dictionary<ObjectType, UserControl> m_SelectorTemplateDic;

        public PersonnelObjectTreeControl()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(DeviceObjectTreeControl_Loaded);
        }

        private void DeviceObjectTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps this setup to a single run, because Loaded fires again each time
            // the control is reattached to a visual tree.
            Loaded -= new RoutedEventHandler(DeviceObjectTreeControl_Loaded);

            // Skipped at design time so the designer never touches the shared tree helper.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                PersonnelTreeHelper.Single.TreeView = TreeCtr.Tree;
                PersonnelTreeHelper.Single.BeginLoading += new EventHandler(Single_BeginLoading);
                PersonnelTreeHelper.Single.EndLoading += new EventHandler(Single_EndLoading);
                // The tree may have been read before this page was first shown.
                if (PersonnelTreeHelper.Single.ServiceNode != null)
                {
                    Single_BeginLoading(this, EventArgs.Empty);
                }


                // The instance is not kept in a field; the same tree is both source and target, so
                // nodes are moved within it.
                new MovePersonnelTreeNodeDragDropHanlder(TreeCtr.Tree, TreeCtr.Tree, string.Empty);
            }
        }

        void Single_BeginLoading(object sender, EventArgs e)
        {
            // Each loading round replaces the collection, so the bound tree shows only the current
            // root; if ServiceNode is null or not a NormalViewNode, the list holds a single null
            // entry.
            TreeNodeList = new System.Collections.ObjectModel.ObservableCollection<NormalViewNode>();
            TreeNodeList.Add(PersonnelTreeHelper.Single.ServiceNode as NormalViewNode);
        }

        /// <summary>
        /// Subscribed but empty, because the list is already built when loading begins.
        /// </summary>
        void Single_EndLoading(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 查询结果表格
        /// </summary>
        public BasePagingDataGrid SearchDataGrid { get; set; }

        /// <summary>
        /// 组织结构树控件
        /// </summary>
        public Selnetix.Controls.TreeControl TreeCtr
        {
            get { return treeCtr; }
        }

        /// <summary>
        /// 表现层模板Key的集合
        /// </summary>
        public Dictionary<ObjectType, UserControl> SelectorTemplateDic
        {
            get
            {
                if (m_SelectorTemplateDic == null)
                {
                    m_SelectorTemplateDic = new Dictionary<ObjectType, UserControl>();

                    // FindResource throws if a key is missing; a resource that is not a
                    // UserControl is stored as null.
                    UserControl containerTemplate = FindResource("ContainerTemplate") as UserControl;
                    UserControl personnelTemplate = FindResource("PersonnelTemplate") as UserControl;
                    UserControl cardManagerTemplate = FindResource("CardManagerTemplate") as UserControl;

                    // Only these three types have panels; other types resolve to a panel in
                    // SetCurrentTemplate through their subclass relation to these keys.
                    m_SelectorTemplateDic.Add(ObjectType.Container, containerTemplate);
                    m_SelectorTemplateDic.Add(ObjectType.Personnel, personnelTemplate);
                    m_SelectorTemplateDic.Add(ObjectType.CardManager, cardManagerTemplate);


                }
                return m_SelectorTemplateDic;
            }
        }

        public ObservableCollection<NormalViewNode> TreeNodeList
        {
            get
            {
                return (ObservableCollection<NormalViewNode>)this.GetValue(TreeNodeListProperty);
            }
            set
            {
                this.SetValue(TreeNodeListProperty, value);
            }
        }
        /// <summary>
        /// Stays null until Single_BeginLoading assigns the first list.
        /// </summary>
        public static readonly DependencyProperty TreeNodeListProperty =
            DependencyProperty.Register("TreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(PersonnelObjectTreeControl), new PropertyMetadata(null));

        public UserControl CurrentContent
        {
            get
            {
                return (UserControl)this.GetValue(CurrentContentProperty);
            }
            set
            {
                this.SetValue(CurrentContentProperty, value);
            }
        }
        public static readonly DependencyProperty CurrentContentProperty =
            DependencyProperty.Register("CurrentContent", typeof(UserControl), typeof(PersonnelObjectTreeControl), new PropertyMetadata(null));

        public Selnetix.Controls.TreeHolderType TreeHolderType
        {
            get
            {
                return (Selnetix.Controls.TreeHolderType)this.GetValue(TreeHolderTypeProperty);
            }
            set
            {
                this.SetValue(TreeHolderTypeProperty, value);
            }
        }
        public static readonly DependencyProperty TreeHolderTypeProperty =
            DependencyProperty.Register("TreeHolderType", typeof(Controls.TreeHolderType), typeof(PersonnelObjectTreeControl), new PropertyMetadata(Controls.TreeHolderType.Tree));

        /// <summary>
        /// 动态选中的模块类型
        /// </summary>
        public ModuleType SelectedModuleType
        {
            get
            {
                return (ModuleType)this.GetValue(SelectedModuleTypeProperty);
            }
            set
            {
                this.SetValue(SelectedModuleTypeProperty, value);
            }
        }
        public static readonly DependencyProperty SelectedModuleTypeProperty =
            DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(PersonnelObjectTreeControl), new PropertyMetadata(ModuleType.Unknown));

        /// <summary>
        /// 影响的半径：0，表示影响自身及子类对象。1，表示只影响自已
        /// </summary>
        public int EffectRadius
        {
            get
            {
                return (int)this.GetValue(EffectRadiusProperty);
            }
            set
            {
                this.SetValue(EffectRadiusProperty, value);
            }
        }
        /// <summary>
        /// Init sets this to 0 when the browse privilege is granted and to 10 otherwise.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty =
            DependencyProperty.Register("EffectRadius", typeof(int), typeof(PersonnelObjectTreeControl), new PropertyMetadata(0));


        #region IModuleControl 成员

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selections that are not BaseViewNode leave CurrentContent unchanged.
            if (e.NewValue != null && (e.NewValue is BaseViewNode))
            {
                BaseViewNode node = e.NewValue as BaseViewNode;

                UserControl current = SetCurrentTemplate((ObjectType)node.TypeID);

                // Exit and Init run only when the new panel implements IBindingControl. A null or
                // non-binding panel still replaces CurrentContent without the old one being
                // exited. Reselecting a node of the same type calls Exit and then Init on the same
                // instance.
                if (current != null && current is IBindingControl)
                {
                    if (CurrentContent != null)
                    {
                        (CurrentContent as IBindingControl).Exit();
                    }
                    (current as IBindingControl).Init();
                }

                CurrentContent = current;
            }
        }

        private UserControl SetCurrentTemplate(ObjectType m_TypeID)
        {
            // The getter builds the dictionary on first use, so at this point it holds the three
            // registered types.
            if (SelectorTemplateDic != null && SelectorTemplateDic.Count > 0)
            {
                if (SelectorTemplateDic.ContainsKey(m_TypeID))
                {
                    return SelectorTemplateDic[m_TypeID];
                }
                else
                {
                    // Find returns default(ObjectType) when nothing matches. The check below
                    // treats Unknown as "no match", which relies on that being the enum's
                    // default value.
                    ObjectType key = SelectorTemplateDic.Keys.ToList().Find((c) => BaseObject.IsSubclassOf(m_TypeID, c));

                    if (key != ObjectType.Unknown)
                    {
                        // Find returns the first key, in the order Keys enumerates them, that
                        // IsSubclassOf accepts for the type; for example, a type derived from
                        // Container gets the container panel.
                        return SelectorTemplateDic[key];
                    }
                }
            }
            // Null when no key matches; the caller then sets CurrentContent to null.
            return null;
        }

        /// <summary>
        /// 当前模块类型
        /// </summary>
        public ModuleType CurrentModuleType
        {
            get
            {
                return ModuleType.PersonnelManager;
            }
        }

        /// <summary>
        /// 当前页面初始化调用
        /// </summary>
        public void Init()
        {
            // Without the browse privilege none of the tree setup runs and no selection handler is
            // attached.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PersonnelManager, PrivilegeTag.Browse, false))
            {
                EffectRadius = 0;
                // Loads menus for the root node under this module's numeric type; the root is null
                // if the tree has not been read yet.
                NormalViewNode.LoadMenu(PersonnelTreeHelper.Single.ServiceNode as NormalViewNode, (int)CurrentModuleType, true);
                PersonnelTreeHelper.Single.TreeView = TreeCtr.Tree;
                MJMenuManager.Single.SetTreeView((int)CurrentModuleType, TreeCtr.Tree);

                // The root is set only once the tree has been read from the service.
                if (PersonnelTreeHelper.Single.ServiceNode != null)
                {
                    PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
                }
                // Init runs on every visit: removing before adding keeps a single subscription.
                TreeCtr.Tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
                TreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
            }
            else
            {
                EffectRadius = 10;
            }
        }

        /// <summary>
        /// 当前页面释放调用
        /// </summary>
        public void Dispose()
        {

            // Removing a handler that was never added does nothing, so Dispose is harmless even
            // when Init skipped the subscription.
            TreeCtr.Tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
        }
        #endregion



    }
}
