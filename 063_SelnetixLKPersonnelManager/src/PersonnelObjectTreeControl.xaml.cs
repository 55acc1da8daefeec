/*
 * Hosts the personnel tree and a right-hand area whose content switches with the type of the
 * selected node. On first load it registers the tree with the LKPersonnelTreeHelper singleton and
 * listens for its loading events; BeginLoading replaces the root list with the service node alone.
 * Init loads menus, registers the tree with the menu manager, makes the tree single-select and
 * hooks SelectedItemChanged, which Dispose unhooks. On each selection, SetCurrentTemplate picks a
 * template control by exact node type or by a base type, puts it in CurrentContent and calls its
 * Init.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Selnetix.CustomControl;
using Selnetix.Controls;
using Selnetix.DataStructure;
using System.Collections.Generic;
using Selnetix.YKT.Windows;
using System.Linq;
using System;

namespace Selnetix.LK.PersonnelManager
{
    /// <summary>
    /// Interaction logic for PersonnelObjectTreeControl.xaml
    /// </summary>
    public partial class PersonnelObjectTreeControl : UserControl, IModuleControl
    {
        #region 变量
        /// <summary>
        /// Built lazily by the SelectorTemplateDic getter and reused afterwards, so each template
        /// control instance is shared across selections.
        /// </summary>
        private Dictionary<ObjectType, UserControl> m_SelectorTemplateDic;
        #endregion

        #region 依赖属性
        /// <summary>
        /// Stays null until the helper raises BeginLoading.
        /// </summary>
        public static readonly DependencyProperty TreeNodeListProperty =
            DependencyProperty.Register("TreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(PersonnelObjectTreeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty CurrentContentProperty =
            DependencyProperty.Register("CurrentContent", typeof(UserControl), typeof(PersonnelObjectTreeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty TreeHolderTypeProperty =
            DependencyProperty.Register("TreeHolderType", typeof(TreeHolderType), typeof(PersonnelObjectTreeControl), new PropertyMetadata(TreeHolderType.Tree));

        public static readonly DependencyProperty SelectedModuleTypeProperty =
            DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(PersonnelObjectTreeControl), new PropertyMetadata(ModuleType.Unknown));
        /// <summary>
        /// Reset to 0 by Init.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty =
            DependencyProperty.Register("EffectRadius", typeof(int), typeof(PersonnelObjectTreeControl), new PropertyMetadata(0));

        #endregion

        #region 构造
        public PersonnelObjectTreeControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DeviceObjectTreeControl_Loaded);
        }

        void DeviceObjectTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes at once, because Loaded fires each time the control enters the visual
            // tree and this setup must run only once. Removing a new delegate works because
            // delegates with the same target and method compare equal.
            this.Loaded -= new RoutedEventHandler(DeviceObjectTreeControl_Loaded);

            // In the designer the singleton is not wired up.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                LKPersonnelTreeHelper.Single.TreeView = this.TreeCtr.Tree;
                LKPersonnelTreeHelper.Single.BeginLoading += new EventHandler(Single_BeginLoading);
                LKPersonnelTreeHelper.Single.EndLoading += new EventHandler(Single_EndLoading);
            }

            // The tree is both source and target, so nodes move within the same tree; the instance
            // is not kept in a field.
            MovePersonnelTreeNodeDragDropHanlder hanlder = new MovePersonnelTreeNodeDragDropHanlder(this.TreeCtr.Tree, this.TreeCtr.Tree, "");
        }

        void Single_BeginLoading(object sender, EventArgs e)
        {
            // A new collection is assigned rather than the old one cleared, so the root list holds
            // only the service node.
            TreeNodeList = new ObservableCollection<NormalViewNode>();
            TreeNodeList.Add(LKPersonnelTreeHelper.Single.ServiceNode);
        }

        void Single_EndLoading(object sender, EventArgs e)
        {
        }
        #endregion

        #region IObjectTreeControl 成员
        /// <summary>
        /// 查询数据表格
        /// </summary>
        public BasePagingDataGrid SearchDataGrid { get; set; }

        public TreeControl TreeCtr
        {
            get
            {
                return treeCtr;
            }
        }
        /// <summary>
        /// 右侧内容模板容器，以TypeID为Key
        /// </summary>
        public Dictionary<ObjectType, UserControl> SelectorTemplateDic
        {
            get
            {
                // Filled on first access. FindResource throws if any of the three resource keys is
                // missing.
                if (m_SelectorTemplateDic == null)
                {
                    m_SelectorTemplateDic = new Dictionary<ObjectType, UserControl>();
                    UserControl ucDevice = FindResource("ContainerTemplate") as UserControl;
                    UserControl ucControlPanel = FindResource("PersonnelTemplate") as UserControl;
                    UserControl ucControlArea = FindResource("CardManagerTemplate") as UserControl;


                    // Exactly three node types have their own panel; SetCurrentTemplate resolves
                    // other types through their base types.
                    m_SelectorTemplateDic.Add(ObjectType.Container, ucDevice);
                    m_SelectorTemplateDic.Add(ObjectType.Personnel, ucControlPanel);
                    m_SelectorTemplateDic.Add(ObjectType.CardManager, ucControlArea);
                }
                return m_SelectorTemplateDic;
            }
        }

        /// <summary>
        /// 树根节点列表
        /// </summary>
        public ObservableCollection<NormalViewNode> TreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(TreeNodeListProperty); }
            set { SetValue(TreeNodeListProperty, value); }
        }

        /// <summary>
        /// 真实显示内容
        /// </summary>
        public UserControl CurrentContent
        {
            get { return (UserControl)GetValue(CurrentContentProperty); }
            set { SetValue(CurrentContentProperty, value); }
        }

        /// <summary>
        /// 树或列表
        /// </summary>
        public TreeHolderType TreeHolderType
        {
            get { return (TreeHolderType)GetValue(TreeHolderTypeProperty); }
            set { SetValue(TreeHolderTypeProperty, value); }
        }
        /// <summary>
        /// 模块类型
        /// </summary>
        public ModuleType SelectedModuleType
        {
            get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

       
        #endregion

        #region 树事件处理
        /// <summary>
        /// 树节点选项改变，修改右侧内容
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Null or non-node selections leave the current content unchanged.
            if (e.NewValue != null && e.NewValue is BaseViewNode)
            {
                BaseViewNode node = e.NewValue as BaseViewNode;

                UserControl ucTemplate = SetCurrentTemplate((ObjectType)node.TypeID);
                // Assigned even when null, which empties the right-hand area for node types with
                // no template.
                CurrentContent = ucTemplate;
                // Init runs after the panel is shown, and the panel reads the focused node from
                // the helper singleton.
                if (ucTemplate != null && ucTemplate is IBindingControl)
                {
                    (ucTemplate as IBindingControl).Init();
                }
            }
        }
        #endregion

        public int EffectRadius
        {
            get { return (int)GetValue(EffectRadiusProperty); }
            set { SetValue(EffectRadiusProperty, value); }
        }
        
        private UserControl SetCurrentTemplate(ObjectType m_TypeID)
        {
            // After the lazy build the dictionary always holds three entries, so this check passes
            // whenever the resources loaded.
            if (SelectorTemplateDic != null && SelectorTemplateDic.Count > 0)
            {
                if (SelectorTemplateDic.ContainsKey(m_TypeID))
                {
                    return SelectorTemplateDic[m_TypeID];
                }
                else
                {
                    // No exact key exists, so the first key that is a base type of the node type
                    // is used. If nothing matches, Find returns the enum's default value, and the
                    // following check only accepts a result that is a real key.
                    List<ObjectType> list = SelectorTemplateDic.Keys.ToList<ObjectType>();
                    ObjectType parentType = list.Find(c => BaseObject.IsSubclassOf(m_TypeID, c));

                    if (parentType != ObjectType.Unknown && SelectorTemplateDic.ContainsKey(parentType))
                        return SelectorTemplateDic[parentType];
                }
            }
            // Null when neither an exact nor a base-type match exists.
            return null;
        }
        #region IBaseControl 成员

        /// <summary>
        /// 模块类型
        /// </summary>
        public ModuleType CurrentModuleType
        {
            get { return ModuleType.PersonnelManager; }
        }

        /// <summary>
        /// 根据权限和设备设施对象的类型显示树结构对象的菜单
        /// </summary>
        public void Init()
        {
            this.EffectRadius = 0;
            // The module type doubles as the menu key, passed as an int.
            NormalViewNode.LoadMenu(LKPersonnelTreeHelper.Single.ServiceNode, (int)this.CurrentModuleType, true);
            // The tree is also registered here, which covers Init running before the Loaded
            // handler.
            LKPersonnelTreeHelper.Single.TreeView = this.TreeCtr.Tree;

            MJMenuManager.Single.SetTreeView((int)ModuleType.PersonnelManager, this.TreeCtr.Tree);
            LKPersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single; //初始化树为单选状态
            // Each call to Init adds another subscription, so calling it twice would run the
            // selection handler twice per change; Dispose removes only one.
            this.TreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
        }

        public void Dispose()
        {
            // Works with a new delegate for the same reason as in the Loaded handler.
            this.TreeCtr.Tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
        }

        #endregion
    }
}
