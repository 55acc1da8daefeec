/*
 * A WPF control that shows the device tree and, beside it, an editing panel chosen by the type of
 * the selected node. When it is first loaded, it hands its tree, columns and splitter to the
 * shared DeviceTreeHelper and DeviceTreeManager singletons and subscribes to their loading events.
 * Device-tree loading puts the helper's service node in as the root, and the end of personnel-tree
 * loading triggers Init, which checks privileges and hooks selection changes. Selecting a node
 * exits the previous panel, looks up a panel in a lazily built type-to-resource dictionary and
 * initialises it. The settings dialog changes the tree mode and filter list and pushes the mode to
 * the helper and to several device panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.Language;
using Selnetix.LK.DeviceManager;

namespace Selnetix.MJDeviceManager
{
    public partial class DeviceObjectTreeControl : UserControl, IModuleControl
    {
        /// <summary>
        /// Set to true only when the personnel tree finishes loading, just before Init runs.
        /// </summary>
        public bool IsInitToPersonnelTree { get; private set; }
        public BasePagingDataGrid SearchDataGrid { get; set; }
        /// <summary>
        /// The panel whose Exit is called on the next selection change. It is replaced only when
        /// the new panel implements IBindingControl, so a selection with no matching panel leaves
        /// the older one here.
        /// </summary>
        public IBindingControl PreviousControl { get; set; }
        TreeMode m_DevTreeType;
        /// <summary>
        /// Besides storing the mode, the setter sets TreeCtr's selection mode and rebuilds Tips. It
        /// therefore needs treeCtr to exist and FilterType to be non-null, because it reads
        /// FilterType.Count.
        /// </summary>
        public TreeMode DevTreeType
        {
            get
            {
                return m_DevTreeType;
            }
            set
            {
                
                m_DevTreeType = value;
                // Only Multi switches the tree to multi-select. Single and Normal both map to
                // SelectedMode.Single.
                switch (m_DevTreeType)
                {
                    case TreeMode.Batches:
                        this.TreeCtr.Mode = SelectedMode.Multi;
                        break;
                    default:
                        this.TreeCtr.Mode = SelectedMode.Single;
                        break;
                }
                // Tips combines a localized format string with the localized mode name and a
                // localized yes or no, depending on whether any filter types are set.
                this.Tips = string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3244), LanguageManager.GetString(DevTreeType), (FilterType.Count > 0 ? LanguageManager.GetString(CommKey.Comm_Yes) : LanguageManager.GetString(CommKey.Comm_No))));
            }
        }

        /// <summary>
        /// Null until Loaded assigns an empty list. The settings dialog replaces the list, and the
        /// same list reference is then given to the service node's FilterTypes.
        /// </summary>
        List<ObjectType> m_FilterType;
        public List<ObjectType> FilterType
        {
            get
            {
                return m_FilterType;
            }
            set
            {
                m_FilterType = value;
            }
        }

        /// <summary>
        /// Exposes the XAML-named treeCtr, so it is usable only after InitializeComponent.
        /// </summary>
        public TreeControl TreeCtr
        {
            get
            {
                return this.treeCtr;
            }
        }
        Dictionary<ObjectType, UserControl> m_SelectorTemplateDic;
        /// <summary>
        /// Built on the first read and reused afterwards, so each object type keeps the same panel
        /// instance, and its state, across selections. FindResource throws if a key is missing, and
        /// "as UserControl" stores null for a resource of another type. DK402 and DK402_SP share
        /// one panel.
        /// </summary>
        public Dictionary<ObjectType, UserControl> SelectorTemplateDic
        {
            get
            {
                if (m_SelectorTemplateDic == null)
                {
                    m_SelectorTemplateDic = new Dictionary<ObjectType, UserControl>();
                    UserControl AllDevice = this.FindResource("AllDeviceControlTemplate") as UserControl;
                    UserControl DK402 = this.FindResource("DeviceDK402Template") as UserControl;
                    UserControl DK402Dm = this.FindResource("DeviceDK402DoorTemplate") as UserControl;
                    UserControl S7 = this.FindResource("DeviceS7Template") as UserControl;
                    UserControl S7Dm = this.FindResource("DeviceS7DoorTemplate") as UserControl;
                    UserControl DeviceF390 = this.FindResource("DeviceF390Template") as UserControl;
                    UserControl DeviceF390Dm = this.FindResource("DeviceF390DoorTemplate") as UserControl;
                    UserControl DeviceBH804 = this.FindResource("DeviceBH804Template") as UserControl;
                    UserControl DeviceBH804Dm = this.FindResource("DeviceBH804DoorTemplate") as UserControl;
                    UserControl ContainerDp = this.FindResource("ContainerTemplate") as UserControl;
                    UserControl IpCamera = this.FindResource("IPCameraControlTemplate") as UserControl;
                    UserControl IpLed = this.FindResource("LEDControlTemplate") as UserControl;
                    UserControl EleMap = this.FindResource("ElectronicMapControlTemplate") as UserControl;
                    UserControl DeviceF398 = this.FindResource("DeviceF398Template") as UserControl;
                    UserControl DeviceU20C = this.FindResource("U20CControlTemplate") as UserControl;
                    UserControl DeviceCU5816A = this.FindResource("DeviceCU5816ATemplate") as UserControl;
                    UserControl DeviceF396 = this.FindResource("DeviceF396Template") as UserControl;

                    // Dictionary.Add throws on a duplicate key, so each object type may appear
                    // only once here.
                    m_SelectorTemplateDic.Add(ObjectType.DeviceServer, AllDevice);
                    m_SelectorTemplateDic.Add(ObjectType.Container, ContainerDp);
                    m_SelectorTemplateDic.Add(ObjectType.DK402, DK402);
                    m_SelectorTemplateDic.Add(ObjectType.DK402_SP, DK402);
                    m_SelectorTemplateDic.Add(ObjectType.DK402Door, DK402Dm);
                    m_SelectorTemplateDic.Add(ObjectType.S7, S7);
                    m_SelectorTemplateDic.Add(ObjectType.S7Door, S7Dm);
                    m_SelectorTemplateDic.Add(ObjectType.F390CommDevice, DeviceF390);
                    m_SelectorTemplateDic.Add(ObjectType.F390CommDoor, DeviceF390Dm);
                    m_SelectorTemplateDic.Add(ObjectType.BHCommDevice, DeviceBH804);
                    m_SelectorTemplateDic.Add(ObjectType.BHCommDoor, DeviceBH804Dm);
                    m_SelectorTemplateDic.Add(ObjectType.Video, IpCamera);
                    m_SelectorTemplateDic.Add(ObjectType.LED, IpLed);
                    m_SelectorTemplateDic.Add(ObjectType.Map, EleMap);
                    m_SelectorTemplateDic.Add(ObjectType.F398CommDevice, DeviceF398);
                    m_SelectorTemplateDic.Add(ObjectType.U20C, DeviceU20C);
                    m_SelectorTemplateDic.Add(ObjectType.CU5816A, DeviceCU5816A);
                    m_SelectorTemplateDic.Add(ObjectType.F396Device, DeviceF396);
                }
                return m_SelectorTemplateDic;
            }
        }

        /// <summary>
        /// Setup that needs the visual tree and the singletons is deferred to the Loaded handler.
        /// </summary>
        public DeviceObjectTreeControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DeviceObjectTreeControl_Loaded);
        }
        void DeviceObjectTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to a visual tree. Detaching the
            // handler first makes the singleton wiring and event subscriptions happen only once.
            this.Loaded -= new RoutedEventHandler(DeviceObjectTreeControl_Loaded);
            this.treeCtr.SettingAction = devTreeSetting_Click;
            // Must precede the DevTreeType assignment below, whose setter reads FilterType.Count.
            this.FilterType = new List<ObjectType>();
            this.DevTreeType = TreeMode.Normal;
            // In the designer, the shared helpers are left untouched.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                DeviceTreeHelper.Single.TreeView = treeCtr.Tree;
                DeviceTreeHelper.Single.CurrentTreeCtr = treeCtr;
                DeviceTreeHelper.Single.TreeColumn = Column1;
                DeviceTreeHelper.Single.ContentColumn = Column2;
                DeviceTreeHelper.Single.DevGridSplitter = gridSplitter;
               

                DeviceTreeManager.Single.DeviceTreeCtr = treeCtr;

                DeviceTreeHelper.Single.BeginLoading += Single_BeginLoading;
                DeviceTreeHelper.Single.EndLoading += Single_EndLoading;
                PersonnelTreeHelper.Single.EndLoading += Single_Personnel_EndLoading;
                // The tree may have been read before this page was first shown.
                if (DeviceTreeHelper.Single.ServiceNode != null) { Single_BeginLoading(this, EventArgs.Empty); }

                // The same tree is passed as both the drag source and the drop target, so nodes
                // can be moved within this tree.
                new MoveDeviceTreeNodeDragDropHanlder(treeCtr.Tree, treeCtr.Tree, string.Empty);

                DeviceTreeHelper.Single.NodeChanged += new EventHandler<TreeNodeChangedEventArgs>(Single_NodeChanged);
               
            }
           
        }

        /// <summary>
        /// When a node whose old type derives from LED changes, the visible panel is re-initialised
        /// only if it is the LED panel, so it shows current data.
        /// </summary>
        void Single_NodeChanged(object sender, TreeNodeChangedEventArgs e)
        {
            if (BaseObject.IsSubclassOf((ObjectType)e.OldNode.TypeID, ObjectType.LED))
            {
                if (this.CurrentContent != null && (this.CurrentContent as IBindingControl).TreeType == ObjectType.LED)
                {
                    IBindingControl bind = this.CurrentContent as IBindingControl;
                    bind.Init();
                }
            }
        }

        /// <summary>
        /// A new collection is created rather than the old one being cleared. Assigning the
        /// dependency property notifies bindings of the fresh root list, which holds only the
        /// service node.
        /// </summary>
        void Single_BeginLoading(object sender, EventArgs e)
        {
            this.TreeNodeList = new System.Collections.ObjectModel.ObservableCollection<NormalViewNode>();
            TreeNodeList.Add(DeviceTreeHelper.Single.ServiceNode);
        }

        void Single_EndLoading(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Init is driven by the personnel tree finishing loading, not by the device tree's
        /// EndLoading, whose handler is empty.
        /// </summary>
        void Single_Personnel_EndLoading(object sender, EventArgs e)
        {
            this.IsInitToPersonnelTree = true;
            this.Init();
        }

        /// <summary>
        /// The root node collection bound by the tree. It stays null until the device tree begins
        /// loading.
        /// </summary>
        public static readonly DependencyProperty TreeNodeListProperty =
           DependencyProperty.Register("TreeNodeList", typeof(System.Collections.ObjectModel.ObservableCollection<NormalViewNode>), typeof(DeviceObjectTreeControl), new PropertyMetadata(null));

        public System.Collections.ObjectModel.ObservableCollection<NormalViewNode> TreeNodeList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<NormalViewNode>)GetValue(TreeNodeListProperty); }
            set { SetValue(TreeNodeListProperty, value); }
        }

        /// <summary>
        /// The panel shown in the content area. It is null when SetCurrentTemplate finds no match.
        /// </summary>
        public static readonly DependencyProperty CurrentContentProperty =
           DependencyProperty.Register("CurrentContent", typeof(UserControl), typeof(DeviceObjectTreeControl), new PropertyMetadata(null));

        public UserControl CurrentContent
        {
            get { return (UserControl)GetValue(CurrentContentProperty); }
            set { SetValue(CurrentContentProperty, value); }
        }

        public static readonly DependencyProperty SelectedModuleTypeProperty =
          DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(DeviceObjectTreeControl), new PropertyMetadata(ModuleType.Unknown));

        public ModuleType SelectedModuleType
        {
            get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        public static readonly DependencyProperty TipsProperty =
          DependencyProperty.Register("Tips", typeof(string), typeof(DeviceObjectTreeControl), new PropertyMetadata(string.Empty));

        public string Tips
        {
            get { return (string)GetValue(TipsProperty); }
            set { SetValue(TipsProperty, value); }
        }

        /// <summary>
        /// Set to 0 by Init when browse privilege is granted and to 10 when it is not.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty =
          DependencyProperty.Register("EffectRadius", typeof(int), typeof(DeviceObjectTreeControl), new PropertyMetadata(0));

        public int EffectRadius
        {
            get { return (int)GetValue(EffectRadiusProperty); }
            set { SetValue(EffectRadiusProperty, value); }
        }

        /// <summary>
        /// Per selection: 0 for the map panel, otherwise 0 with modify privilege and 10 without.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusContentProperty =
          DependencyProperty.Register("EffectRadiusContent", typeof(int), typeof(DeviceObjectTreeControl), new PropertyMetadata(0));

        public int EffectRadiusContent
        {
            get { return (int)GetValue(EffectRadiusContentProperty); }
            set { SetValue(EffectRadiusContentProperty, value); }
        }

        /// <summary>
        /// For example, selecting a node of type S7Door exits the previous panel, shows the S7 door
        /// panel through an exact key match, records it as PreviousControl, sets the content radius
        /// from the modify privilege and then calls its Init.
        /// </summary>
        void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null && e.NewValue is BaseViewNode)
            {
                if (this.PreviousControl != null)
                {
                    this.PreviousControl.Exit();
                }
                BaseViewNode currentNode = e.NewValue as BaseViewNode;
                UserControl content = SetCurrentTemplate((ObjectType)currentNode.TypeID);
                this.CurrentContent = content;
                if (content != null && content is IBindingControl)
                {
                    IBindingControl bind = content as IBindingControl;
                    this.PreviousControl = bind;
                    // The map panel always gets radius 0, whatever the modify privilege.
                    if (bind.TreeType != ObjectType.Map)
                    {
                        EffectRadiusContent = (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.DeviceManager, PrivilegeTag.Modify, false) ? 0 : 10); 
                    }
                    else
                    {
                        EffectRadiusContent = 0;
                    }
                    // Init runs after CurrentContent and PreviousControl are updated, so the panel
                    // is already displayed when it loads its data.
                    bind.Init();
                }
            }
        }

        void devTreeSetting_Click()
        {
            // Assigning Normal again still runs the setter, which re-applies the tree's selection
            // mode and rebuilds Tips before the dialog opens.
            if (this.DevTreeType == TreeMode.Normal)
            {
                this.DevTreeType = TreeMode.Normal;
            }
            // The dialog starts from the current mode and filter list. The callback applies
            // changes only when OK is chosen.
            TreeConfigControl dialog = new TreeConfigControl(this.DevTreeType, this.FilterType);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogArgs)
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    this.DevTreeType = dialog.DevTreeType;
                    this.FilterType = dialog.FilterType;
                    DeviceTreeHelper.Single.Mode = dialog.DevTreeType;
                    // This assumes the service node has been loaded. A null ServiceNode would
                    // throw here.
                    DeviceTreeHelper.Single.ServiceNode.FilterTypes = this.FilterType;

                    // Panels are fetched from the shared dictionary, so the new mode reaches the
                    // same instances that selections display. Only these nine device and door
                    // panels get the mode. S7, S7Door, U20C and the non-device panels do not.
                    BH804Control bh804 = this.SelectorTemplateDic[ObjectType.BHCommDevice] as BH804Control;
                    BH804DoorControl bh804Dm = this.SelectorTemplateDic[ObjectType.BHCommDoor] as BH804DoorControl;
                    DK402Control dk402 = this.SelectorTemplateDic[ObjectType.DK402] as DK402Control;
                    DK402DoorControl dk402Dm = this.SelectorTemplateDic[ObjectType.DK402Door] as DK402DoorControl;
                    F390Control f390Control = this.SelectorTemplateDic[ObjectType.F390CommDevice] as F390Control;
                    F390DoorControl f390Dm = this.SelectorTemplateDic[ObjectType.F390CommDoor] as F390DoorControl;
                    F398Control f398 = this.SelectorTemplateDic[ObjectType.F398CommDevice] as F398Control;
                    CU5816AControl cu5816a = this.SelectorTemplateDic[ObjectType.CU5816A] as CU5816AControl;
                    F396Control f396Control = this.SelectorTemplateDic[ObjectType.F396Device] as F396Control;


                    bh804.Mode = dialog.DevTreeType;
                    bh804Dm.Mode = dialog.DevTreeType;
                    dk402.Mode = dialog.DevTreeType;
                    dk402Dm.Mode = dialog.DevTreeType;
                    f390Control.Mode = dialog.DevTreeType;
                    f390Dm.Mode = dialog.DevTreeType;
                    f398.Mode = dialog.DevTreeType;
                    cu5816a.Mode = dialog.DevTreeType;
                    f396Control.Mode = dialog.DevTreeType;
                }
            }
            );
        }

      
        /// <summary>
        /// Resolution order: an exact key first. Failing that, a device or door type takes the
        /// first device or door key it derives from, in the order Keys enumerates. Any other type
        /// takes the first key of any kind it derives from. If the matched type is not a key, the
        /// method returns null.
        /// </summary>
        UserControl SetCurrentTemplate(ObjectType m_TypeID)
        {
            if (this.SelectorTemplateDic != null && this.SelectorTemplateDic.Count > 0)
            {
                ObjectType type = ObjectType.DeviceServer;
                if (this.SelectorTemplateDic.ContainsKey(m_TypeID))
                {
                    return this.SelectorTemplateDic[m_TypeID];
                }
                else if (BaseObject.IsSubclassOf(m_TypeID, ObjectType.Device)
                    || BaseObject.IsSubclassOf(m_TypeID, ObjectType.Door))
                {
                    // Only device or door keys are candidates, so a device or door type never
                    // falls back to DeviceServer or Container. The first such key it derives from
                    // in dictionary order wins.
                    type = this.SelectorTemplateDic.Keys.ToList().Find(c => (BaseObject.IsSubclassOf(c, ObjectType.Device)
                        || BaseObject.IsSubclassOf(c, ObjectType.Door))
                        && BaseObject.IsSubclassOf(m_TypeID, c));
                }
                else
                {
                    // For example, a type that is not a device or door but derives from Container
                    // resolves to the container panel.
                    type = this.SelectorTemplateDic.Keys.ToList().Find(c => BaseObject.IsSubclassOf(m_TypeID, c));
                }
                
                if (this.SelectorTemplateDic.ContainsKey(type))
                {
                    return this.SelectorTemplateDic[type];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a named element inside a DataTemplate resource, with this control as the templated
        /// parent. It returns null when the resource is not a DataTemplate or contentCtr has no
        /// ContentTemplate. A missing resource key makes FindResource throw.
        /// </summary>
        T GetDragControl<T>(string templateName, string ctrName) where T : FrameworkElement
        {
            T drag = default(T);
            object o = this.FindResource(templateName);
            if (o != null && o is DataTemplate)
            {
                DataTemplate dt = o as DataTemplate;
                if (this.contentCtr.ContentTemplate != null)
                {
                    drag = dt.FindName(ctrName, this) as T;
                }
            }
            return drag;
        }

        #region IModuleControl Members

        /// <summary>
        /// Fixed to DeviceManager. Init passes it to LoadMenu as an int.
        /// </summary>
        public ModuleType CurrentModuleType
        {
            get { return ModuleType.DeviceManager; }
        }

        /// <summary>
        /// Can run many times, once for each time the personnel tree finishes loading. Without
        /// browse privilege it only sets EffectRadius to 10, and the selection handler is not
        /// attached by this call.
        /// </summary>
        public void Init()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.DeviceManager, PrivilegeTag.Browse, false))
            {
                EffectRadius = 0;
                // Menus are loaded for the service node under this module before the tree is
                // registered with the helper and with the menu manager under index 2.
                NormalViewNode.LoadMenu(DeviceTreeHelper.Single.ServiceNode, (int)CurrentModuleType, true);
                DeviceTreeHelper.Single.TreeView = TreeCtr.Tree;
                MJMenuManager.Single.SetTreeView(2, TreeCtr.Tree);
                if (DeviceTreeHelper.Single.ServiceNode != null)
                {
                    // Matches the setter of DevTreeType: only Batches gives the service node
                    // multi-select.
                    if (this.DevTreeType != TreeMode.Batches)
                    {
                        DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
                    }
                    else
                    {
                        DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                    }
                }

                // A newly built delegate with the same target and method removes the earlier one.
                // Detaching before attaching keeps repeated Init calls from stacking handlers,
                // which would run each selection's Exit and Init more than once.
                this.TreeCtr.Tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
                this.TreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
            }
            else
            {
                EffectRadius = 10;
            }
        }
        /// <summary>
        /// Pairs with Init: only the tree selection handler is detached here.
        /// </summary>
        public void Dispose()
        {
            this.TreeCtr.Tree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
        }
        #endregion
    }

    /// <summary>
    /// A holder for the device tree control, created on the first read of Single, with no lock
    /// around the null check. The constructor is public, so instances other than Single can also be
    /// made.
    /// </summary>
    public class DeviceTreeManager
    {
        static DeviceTreeManager m_Single;
        public static DeviceTreeManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceTreeManager();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Assigned in Loaded to this control's treeCtr. It stays null until then.
        /// </summary>
        public TreeControl DeviceTreeCtr
        {
            get;
            set;
        }

        public DeviceTreeManager()
        {
        }
    }
}
