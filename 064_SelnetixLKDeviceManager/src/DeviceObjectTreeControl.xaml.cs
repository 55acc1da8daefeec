/*
 * Hosts the device-manager tree and shows a detail control beside it, chosen by the selected
 * node's object type. Loaded sets the filter, mode and settings action and, outside the designer,
 * registers the tree and subscribes to its loading events. Init loads the service node's menu and
 * hooks selection changes. On each selection the previous binding control is exited, and a control
 * is picked from a lazily built type map, falling back to a matching base type; it is then shown
 * and initialised. The settings dialog updates the tree mode and filter and pushes the mode to the
 * four device controls held in that map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using System.Collections.ObjectModel;

namespace Selnetix.LK.DeviceManager
{
	public partial class DeviceObjectTreeControl : UserControl, IModuleControl
	{
		public static readonly DependencyProperty TreeNodeListProperty = DependencyProperty.Register("TreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(DeviceObjectTreeControl),
					new PropertyMetadata(null));

		public static readonly DependencyProperty CurrentContentProperty = DependencyProperty.Register("CurrentContent", typeof(UserControl), typeof(DeviceObjectTreeControl),
					new PropertyMetadata(null));

		public static readonly DependencyProperty SelectedModuleTypeProperty = DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(DeviceObjectTreeControl),
					new PropertyMetadata(ModuleType.Unknown));

		public static readonly DependencyProperty TipsProperty = DependencyProperty.Register("Tips", typeof(string), typeof(DeviceObjectTreeControl),
					new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty EffectRadiusProperty = DependencyProperty.Register("EffectRadius", typeof(int), typeof(DeviceObjectTreeControl),
			new PropertyMetadata(0));

		/// <summary>
		/// Backing field for DevTreeType; assign through the property so the tree's selection mode
		/// and Tips stay in step.
		/// </summary>
		private TreeMode m_DevTreeType;
		private List<ObjectType> m_FilterType;

		private Dictionary<ObjectType, UserControl> m_SelectorTemplateDic;

		public DeviceObjectTreeControl()
		{
			this.InitializeComponent();

			this.Loaded += DeviceObjectTreeControl_Loaded;
		}

		/// <summary>
		/// 绑定查询控件
		/// </summary>
		public BasePagingDataGrid SearchDataGrid { get; set; }

		/// <summary>
		/// 前一个模块控件
		/// </summary>
		public IBindingControl PreviousControl { get; set; }

		/// <summary>
		/// 设备树类型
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

				// Batches mode switches the tree to multiple selection; every other mode uses
				// normal single selection.
				switch (m_DevTreeType)
				{
					case TreeMode.Batches:
						TreeCtr.Mode = SelectedMode.Multi;
						break;
					default:
						TreeCtr.Mode = SelectedMode.Single;
						break;
				}

				// FilterType must be non-null here because its Count is read; the second value is
				// the yes or no text for whether any filter type is set.
				Tips = string.Format(string.Format("模式：{0}\n过滤：{1}", LanguageManager.GetString(DevTreeType), FilterType.Count > 0 ? "是" : "否"));
			}
		}

		/// <summary>
		/// 过滤类型
		/// </summary>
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
		/// 设备树控件
		/// </summary>
		public TreeControl TreeCtr
		{
			get
			{
				return treeCtr;
			}
		}

		/// <summary>
		/// 设备模板字典
		/// </summary>
		public Dictionary<ObjectType, UserControl> SelectorTemplateDic
		{
			get
			{
				// Built once; each entry is one instance taken from resources, so every node of
				// the same type reuses the same control and keeps its state. FindResource throws
				// if a key is absent, and `as` gives null for a resource that is not a
				// UserControl.
				if (m_SelectorTemplateDic == null)
				{
					m_SelectorTemplateDic = new Dictionary<ObjectType, UserControl>();

					var dk402Control = this.FindResource("DeviceDK402Template") as UserControl;
					var dk402DoorControl = this.FindResource("DeviceDK402DoorTemplate") as UserControl;

					var bh804Control = this.FindResource("DeviceBH804Template") as UserControl;
					var bh804DoorControl = this.FindResource("DeviceBH804DoorTemplate") as UserControl;

					var containerControl = this.FindResource("ContainerTemplate") as UserControl;

					var ipCameraControl = this.FindResource("IPCameraControlTemplate") as UserControl;

					var electronicMapControl = this.FindResource("ElectronicMapControlTemplate") as UserControl;

					m_SelectorTemplateDic.Add(ObjectType.Container, containerControl);

					m_SelectorTemplateDic.Add(ObjectType.DK402, dk402Control);
					m_SelectorTemplateDic.Add(ObjectType.DK402Door, dk402DoorControl);

					m_SelectorTemplateDic.Add(ObjectType.BH804, bh804Control);
					m_SelectorTemplateDic.Add(ObjectType.BHCommDoor, bh804DoorControl);

					m_SelectorTemplateDic.Add(ObjectType.Video, ipCameraControl);
					m_SelectorTemplateDic.Add(ObjectType.Map, electronicMapControl);
				}

				return m_SelectorTemplateDic;
			}
		}

		public ObservableCollection<NormalViewNode> TreeNodeList
		{
			get
			{
				return (ObservableCollection<NormalViewNode>)GetValue(TreeNodeListProperty);
			}

			set
			{
				SetValue(TreeNodeListProperty, value);
			}
		}

		public UserControl CurrentContent
		{
			get { return (UserControl)GetValue(CurrentContentProperty); }
			set { SetValue(CurrentContentProperty, value); }
		}

		/// <summary>
		/// 选中的模块类型
		/// </summary>
		public ModuleType SelectedModuleType
		{
			get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
			set { SetValue(SelectedModuleTypeProperty, value); }
		}

		/// <summary>
		/// 提示
		/// </summary>
		public string Tips
		{
			get { return (string)GetValue(TipsProperty); }
			set { SetValue(TipsProperty, value); }
		}

		/// <summary>
		/// 作用半径
		/// </summary>
		public int EffectRadius
		{
			get { return (int)GetValue(EffectRadiusProperty); }
			set { SetValue(EffectRadiusProperty, value); }
		}

		private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// A null or non-BaseViewNode selection leaves the current content as it is.
			if (e.NewValue != null && e.NewValue is BaseViewNode)
			{
				if (PreviousControl != null)
				{
					// If the new content is not an IBindingControl, PreviousControl is not
					// replaced, so the old control gets Exit again on the next selection.
					PreviousControl.Exit();
				}

				var node = e.NewValue as BaseViewNode;

				// A null result clears the detail pane, because CurrentContent is still assigned
				// below.
				var current = SetCurrentTemplate((ObjectType)node.TypeID);

				CurrentContent = current;

				if (current != null && current is IBindingControl)
				{
					var control = current as IBindingControl;

					PreviousControl = control;

					control.Init();
				}
			}
		}

		/// <summary>
		/// 设备树配置事件
		/// </summary>
		private void devTreeSetting_Click()
		{
			// None is turned into Normal before the dialog opens.
			if (DevTreeType == TreeMode.None)
			{
				DevTreeType = TreeMode.Normal;
			}

			var config = new TreeConfigControl(DevTreeType, FilterType);

			config.ShowDialog(dialogArgs =>
			{
				if (dialogArgs.DialogResult == DialogResultEx.OK)
				{
					DevTreeType = config.DevTreeType;
					FilterType = config.FilterType;

					// The new mode and filter are also stored on the shared tree helper and its
					// service node, so the tree and the module agree.
					LKDeviceTreeHelper.Single.Mode = config.DevTreeType;
					LKDeviceTreeHelper.Single.ServiceNode.FilterTypes = FilterType;

					// These four keys are always added by SelectorTemplateDic; the mode is pushed
					// to each control through its Mode property.
					var bh804Ctr = SelectorTemplateDic[ObjectType.BH804] as BH804Control;
					var bh804DoorCtr = SelectorTemplateDic[ObjectType.BHCommDoor] as BH804DoorControl;

					var dk402Ctr = SelectorTemplateDic[ObjectType.DK402] as DK402Control;
					var dk402DoorCtr = SelectorTemplateDic[ObjectType.DK402Door] as DK402DoorControl;

					bh804Ctr.Mode = config.DevTreeType;
					bh804DoorCtr.Mode = config.DevTreeType;

					dk402Ctr.Mode = config.DevTreeType;
					dk402DoorCtr.Mode = config.DevTreeType;
				}
			});
		}

		/// <summary>
		/// 根据类型选择模板
		/// </summary>
		private UserControl SetCurrentTemplate(ObjectType m_TypeID)
		{
            // An exact key wins. Otherwise, for an unlisted type X where IsSubclassOf(X, DK402)
            // holds, the DK402 control is returned. Device subtypes only match keys that are
            // themselves devices, and other types match the first key they descend from.
            if (SelectorTemplateDic != null && SelectorTemplateDic.Count > 0)
			{
				if (SelectorTemplateDic.ContainsKey(m_TypeID))
				{
					return SelectorTemplateDic[m_TypeID];
				}
                else
                {
                    ObjectType tempType;
                    if (BaseObject.IsSubclassOf(m_TypeID,ObjectType.Device))
                    {
                        tempType = SelectorTemplateDic.Keys.ToList().Find(c => BaseObject.IsSubclassOf(c, ObjectType.Device) && BaseObject.IsSubclassOf(m_TypeID, c));
                    }
                    else
                    {
                        tempType = SelectorTemplateDic.Keys.ToList().Find(c => BaseObject.IsSubclassOf(m_TypeID, c));
                    }

                    // When nothing matched, Find returns default(ObjectType), and its template is
                    // used only if that value is itself a key.
                    if (SelectorTemplateDic.ContainsKey(tempType))
                    {
                        return SelectorTemplateDic[tempType];
                    }
                }

			}

			return null;
		}

		/// <summary>
		/// 获取拖拽控件
		/// </summary>
		private T GetDragControl<T>(string templateName, string ctrName) where T : FrameworkElement
		{
			// Returns default(T) when the resource is not a DataTemplate or when contentCtr has no
			// ContentTemplate. FindName looks the name up in the template as applied to this
			// control, and FindResource throws on an unknown key.
			T dragControl = default(T);

			var dataTemplate = this.FindResource(templateName);

			if (dataTemplate != null && dataTemplate is DataTemplate)
			{
				var template = dataTemplate as DataTemplate;

				if (this.contentCtr.ContentTemplate != null)
				{
					dragControl = template.FindName(ctrName, this) as T;
				}
			}

			return dragControl;
		}
		
		public ModuleType CurrentModuleType
		{
			get
			{
				return ModuleType.DeviceManager;
			}
		}

		public void Init()
		{
			EffectRadius = 0;

			// The menu for this module type is loaded onto the service node before the tree view
			// is registered.
			NormalViewNode.LoadMenu(LKDeviceTreeHelper.Single.ServiceNode, (int)CurrentModuleType, true);

			LKDeviceTreeHelper.Single.TreeView = TreeCtr.Tree;

			MJMenuManager.Single.SetTreeView((int)CurrentModuleType, TreeCtr.Tree);

			// In every mode other than Batches, the service node is forced back to single
			// selection.
			if(DevTreeType != TreeMode.Batches && LKDeviceTreeHelper.Single.ServiceNode !=null)
			{
				// Batches mode keeps whatever selection mode the service node has.
				LKDeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Single;
			}

			// Removing the handler before adding it leaves one subscription even when Init is
			// called more than once.
			this.TreeCtr.Tree.SelectedItemChanged -= Tree_SelectedItemChanged;
			this.TreeCtr.Tree.SelectedItemChanged += Tree_SelectedItemChanged;
		}

		public void Dispose()
		{
			this.TreeCtr.Tree.SelectedItemChanged -= Tree_SelectedItemChanged;
		}

		private void DeviceObjectTreeControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.Loaded -= DeviceObjectTreeControl_Loaded;

			treeCtr.SettingAction = devTreeSetting_Click;

			// Must come before DevTreeType, whose setter reads FilterType.Count to build Tips.
			FilterType = new List<ObjectType>();

			DevTreeType = TreeMode.Normal;

			// The shared singletons are touched only at run time, not in the designer.
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				LKDeviceTreeHelper.Single.TreeView = this.TreeCtr.Tree;

				DeviceTreeManager.Single.DeviceTreeCtr = TreeCtr;

				LKDeviceTreeHelper.Single.BeginLoading += Single_BeginLoading;

				LKDeviceTreeHelper.Single.EndLoading += Single_EndLoading;
			}

			// The drag-drop handler uses the tree as both source and target, and no reference to
			// it is kept here.
			new MoveDeviceTreeNodeDragDropHanlder(TreeCtr.Tree, TreeCtr.Tree, "");
		}

		private void Single_BeginLoading(object sender, EventArgs e)
		{
			// Each load starts a fresh collection whose only root is the shared service node.
			TreeNodeList = new ObservableCollection<NormalViewNode>();

			TreeNodeList.Add(LKDeviceTreeHelper.Single.ServiceNode);
		}

		private void Single_EndLoading(object sender, EventArgs e)
		{

		}
	}
}
