/*
 * Drives a monitoring page that lists live card records, capture pictures and personnel
 * verification pictures, and filters them by the checked nodes of a shared device tree and a
 * shared personnel tree. On first load it creates its collections and fills the monitor-type
 * options. Once each shared tree helper has finished loading, or had already finished, it
 * publishes that tree's root and hooks every node's CheckedChanged. It also subscribes to the
 * device helper's live card and capture events. Checking nodes or monitor types rebuilds the grid
 * filter from SelectedDoor or SelectedDoorV2 and SelectedPersonnel and reloads swingCardDataGrid;
 * the V2 variants serve operators who are not super administrators. Live device records with a
 * person ID feed a picture list capped at 24, whose overlay fades in and, while UseOnlyPeople is
 * set, is hidden by a two-second timer after five quiet seconds.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Windows.Helper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace Selnetix.MonitorManager
{
    /// <summary>
    /// MonitorTreeControl.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorTreeControl : UserControl, IModuleControl
    {
        /// <summary>
        /// Upper bound on CapturePictureList. Single_CaptureNotify drops the last entry whenever an
        /// insert pushes the count above this value. Init also assigns this value to EffectRadius
        /// when the browse privilege check fails.
        /// </summary>
        public const int CaptureCount = 10;//抓拍显示图片最大数

        /// <summary>
        /// Holds one element, the device helper's ServiceNode, which is set once the device tree
        /// finishes loading. SelectedDoor and SelectedDoorV2 treat element 0 as the root and return
        /// empty results while this is null or empty.
        /// </summary>
        public static readonly DependencyProperty DevTreeNodeListProperty = DependencyProperty.Register("DevTreeNodeList",
            typeof(ObservableCollection<NormalViewNode>),
            typeof(MonitorTreeControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Holds the personnel helper's ServiceNode once that tree has loaded. The personnel
        /// selection properties only test this for null or empty and then walk
        /// PersonnelTreeHelper.Single.ServiceNode directly, so for them it acts as a readiness
        /// flag.
        /// </summary>
        public static readonly DependencyProperty PerTreeNodeListProperty = DependencyProperty.Register("PerTreeNodeList",
            typeof(ObservableCollection<NormalViewNode>),
            typeof(MonitorTreeControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Defaults to MonitorManager, the same value that CurrentModuleType always returns.
        /// </summary>
        public static readonly DependencyProperty SelectedModuleTypeProperty = DependencyProperty.Register("SelectedModuleType",
            typeof(ModuleType),
            typeof(MonitorTreeControl),
            new PropertyMetadata(ModuleType.MonitorManager));

        /// <summary>
        /// Only a change to true has an effect: it switches the shared device root to multi-select.
        /// Turning the filter off leaves the mode as it is.
        /// </summary>
        public static readonly DependencyProperty UseDeviceFilterProperty = DependencyProperty.Register("UseDeviceFilter",
            typeof(bool),
            typeof(MonitorTreeControl),
            new PropertyMetadata(false, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
            {
                if ((bool)e.NewValue)
                {
                    DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;//防止默认节点被选中
                }
            }));

        /// <summary>
        /// Mirrors UseDeviceFilter for the shared personnel root; a change to false does nothing.
        /// </summary>
        public static readonly DependencyProperty UsePersonnelFilterProperty = DependencyProperty.Register("UsePersonnelFilter",
           typeof(bool),
           typeof(MonitorTreeControl),
           new PropertyMetadata(false, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
           {
               if ((bool)e.NewValue)
               {
                   PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;//防止默认节点被选中
               }
           }));

        public static readonly DependencyProperty UseCaptureProperty = DependencyProperty.Register("UseCapture",
           typeof(bool),
           typeof(MonitorTreeControl),
           new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true. When false, Single_ActualTimeState and Single_CaptureNotify ignore
        /// their events entirely, so no live records, person pictures or captures are added.
        /// </summary>
        public static readonly DependencyProperty UseNotifyProperty = DependencyProperty.Register("UseNotify",
           typeof(bool),
           typeof(MonitorTreeControl),
           new PropertyMetadata(true));

        /// <summary>
        /// Every change is forwarded to swingCardDataGrid. StartTime and EndTime forward their
        /// values to the grid only while this flag is true, so changes made while it is false are
        /// not passed on at that moment.
        /// </summary>
        public static readonly DependencyProperty UseTimeConditionProperty = DependencyProperty.Register("UseTimeCondition",
            typeof(bool),
            typeof(MonitorTreeControl),
            new PropertyMetadata(false, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
            {
                MonitorTreeControl control = o as MonitorTreeControl;
                control.swingCardDataGrid.UseTimeCondition = (bool)e.NewValue;
            }));

        /// <summary>
        /// The default is midnight of the day the static field is initialised. Metadata defaults
        /// are evaluated once per type, not per instance, so a page opened after midnight still
        /// starts from that earlier day.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime",
           typeof(DateTime),
           typeof(MonitorTreeControl),
           new PropertyMetadata(DateTime.Now.Date, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
           {
               MonitorTreeControl control = (o as MonitorTreeControl);
               // A start later than EndTime is rejected. The old value is written back, which
               // re-enters this callback with the old value as NewValue and passes it on to the
               // grid if the time condition is on. A localized message is then shown. Example:
               // with EndTime at 23:59:59 today, a StartTime of tomorrow 00:00 is reverted.
               if ((DateTime)e.NewValue > control.EndTime)
               {
                   control.StartTime = (DateTime)e.OldValue;
                   MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
               }
               else
               {
                   // The grid only ever receives accepted values, and only while the time
                   // condition is enabled.
                   if (control.UseTimeCondition)
                   {
                       control.swingCardDataGrid.StartTime = (DateTime)e.NewValue;
                   }
               }
           }));
        /// <summary>
        /// The default is one second before the next midnight, 23:59:59 of the day the type is
        /// initialised. Together with the StartTime default, the initial range therefore covers
        /// that whole day.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime",
            typeof(DateTime),
            typeof(MonitorTreeControl),
            new PropertyMetadata(DateTime.Now.Date.AddDays(1).AddSeconds(-1), delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
            {
                MonitorTreeControl control = (o as MonitorTreeControl);
                // Mirror of the StartTime check: an end earlier than StartTime is reverted to its
                // old value, and then a localized message is shown.
                if ((DateTime)e.NewValue < control.StartTime)
                {
                    control.EndTime = (DateTime)e.OldValue;
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1224));
                }
                else
                {
                    if (control.UseTimeCondition)
                    {
                        control.swingCardDataGrid.EndTime = (DateTime)e.NewValue;
                    }
                }
            }));


        /// <summary>
        /// InitCapturePicture replaces this collection with a new one on each grid selection.
        /// Bindings must therefore follow the property rather than hold a collection instance. Live
        /// captures are inserted into whichever instance is current at the time.
        /// </summary>
        public static readonly DependencyProperty CapturePictureListProperty = DependencyProperty.Register("CapturePictureList",
            typeof(ObservableCollection<CapturePicturelRecord>),
            typeof(MonitorTreeControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Set by Init: 0 when the operator may browse this module, CaptureCount otherwise.
        /// </summary>
        public static readonly DependencyProperty EffectRadiusProperty = DependencyProperty.Register("EffectRadius",
            typeof(int),
            typeof(MonitorTreeControl),
            new PropertyMetadata(0));

        /// <summary>
        /// Starting or stopping the two-second timer here is what enables or disables the automatic
        /// hiding of the personnel overlay grid.
        /// </summary>
        public static readonly DependencyProperty UseOnlyPeopleProperty = DependencyProperty.Register("UseOnlyPeople",
            typeof(bool),
            typeof(MonitorTreeControl),
            new PropertyMetadata(false, delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
            {
                MonitorTreeControl control = o as MonitorTreeControl;
                if ((bool)e.NewValue)
                {
                    control.StartShowImgTime();
                }
                else
                {
                    control.StopShowImgTime();
                }
            }));

        /// <summary>
        /// Newest first and at most 24 entries, maintained by AddPersonnelImgRecord.
        /// </summary>
        public static readonly DependencyProperty PersonnelPictureListProperty = DependencyProperty.Register("PersonnelPictureList",
            typeof(ObservableCollection<SwingCardRecord>),
            typeof(MonitorTreeControl),
            new PropertyMetadata(null));

        /// <summary>
        /// The record shown in the overlay. AddPersonnelImgRecord sets it for live records, and
        /// Pic_SelectionChanged sets it when the user picks an entry from the picture list.
        /// </summary>
        public static readonly DependencyProperty NewPersonnelPictureProperty = DependencyProperty.Register("NewPersonnelPicture",
         typeof(SwingCardRecord),
         typeof(MonitorTreeControl),
         new PropertyMetadata(null));

        /// <summary>
        /// One entry for each MonitorType enum value, filled on load. MonitorType_Checked reads the
        /// IsChecked flags of these entries to build CurrentMonitorType.
        /// </summary>
        public static readonly DependencyProperty MonitorTypeListProperty = DependencyProperty.Register("MonitorTypeList",
            typeof(ObservableCollection<MonitorTypeRecord>),
            typeof(MonitorTreeControl),
            new PropertyMetadata(null));

        /// <summary>
        /// While true, new live records still enter the grid, but TotalCount is not incremented.
        /// The clear check handlers reset the counters and later reload the grid.
        /// </summary>
        public static readonly DependencyProperty UseClearProperty = DependencyProperty.Register("UseClear",
            typeof(bool),
            typeof(MonitorTreeControl),
            new PropertyMetadata(false));


        /// <summary>
        /// Reused for every fade-in. ShowAnimation stops it and clears its children before adding a
        /// fresh animation, so only one fade runs at a time.
        /// </summary>
        private Storyboard showStoryboard = new Storyboard();

        public MonitorTreeControl()
        {
            InitializeComponent();
            // The handler removes itself on its first run, so the setup in
            // MonitorTreeControl_Loaded happens once even if the control is loaded again.
            this.Loaded += new RoutedEventHandler(MonitorTreeControl_Loaded);
        }

        /// <summary>
        /// Time of the last ShowAnimation call, which the timer compares with the current time.
        /// Until the first animation it holds DateTime.MinValue, so the first timer tick always
        /// hides the grid.
        /// </summary>
        DateTime lastRecordTime;
        /// <summary>
        /// Created lazily by StartShowImgTime and then reused. Its Elapsed handler runs on a
        /// thread-pool thread, which is why the visibility change there goes through the
        /// Dispatcher.
        /// </summary>
        System.Timers.Timer m_ShowImgTime;

        private void MonitorTreeControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(MonitorTreeControl_Loaded);
            CapturePictureList = new ObservableCollection<CapturePicturelRecord>();
            PersonnelPictureList = new ObservableCollection<SwingCardRecord>();
            MonitorTypeList = new ObservableCollection<MonitorTypeRecord>();
            // Cache of head portrait bytes by personnel ID, filled on demand by
            // AddPersonnelImgRecord. It is created before the live event subscriptions below, so
            // the live handlers always find it.
            PersonnelHeadDic = new Dictionary<int, byte[]>();
            // The grid shares YKTCmdHelper's communication object. Refresh later reads the current
            // operator's super-admin flag from it.
            swingCardDataGrid.Communication = YKTCmdHelper.Communication;
            // Removing before adding keeps a single right-click handler on the inner grid.
            swingCardDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown -= CurrentDataGrid_PreviewMouseRightButtonDown;
            swingCardDataGrid.CurrentDataGrid.PreviewMouseRightButtonDown += CurrentDataGrid_PreviewMouseRightButtonDown;
            swingCardDataGrid.CurrentDataGrid.SelectionChanged += CurrentDataGrid_SelectionChanged;

            //初始化监控动态类型选项
            foreach (MonitorType type in Enum.GetValues(typeof(MonitorType)))
            {
                // Each enum value becomes a checkable option whose display name comes from
                // LanguageManager.
                MonitorTypeRecord typeRecord = new MonitorTypeRecord();
                typeRecord.Name = Selnetix.Language.LanguageManager.GetString(type);
                typeRecord.MonitorType = type;
                MonitorTypeList.Add(typeRecord);
            }

            // In the designer, none of the shared tree helpers or live events are touched.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Runs when the device helper raises EndLoading, or right away below if that tree
                // has already finished. It publishes the root, calls Refresh (which acts only once
                // both trees are finished), hooks every node, and forces multi-select.
                EventHandler devTreeLoaded = delegate(Object o, EventArgs ex)
                {
                    DevTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { DeviceTreeHelper.Single.ServiceNode });
                    Refresh();
                    DeviceTreeHelper.Single.ServiceNode.Foreach(DeviceTreeHelper.Single.ServiceNode, delegate(BaseViewNode node)
                    {
                        // Remove-then-add keeps exactly one handler per node, even if EndLoading
                        // fires again or Init has already hooked the same nodes.
                        node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                        node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                    });
                    DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;//防止默认节点被选中
                };
                // Same steps for the personnel tree. Whichever tree finishes last is the one whose
                // Refresh call actually loads records.
                EventHandler perTreeLoaded = delegate(Object o, EventArgs ex)
                {
                    PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { PersonnelTreeHelper.Single.ServiceNode });
                    Refresh();
                    PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, delegate(BaseViewNode node)
                    {
                        node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                        node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                    });
                    PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;//防止默认节点被选中
                };
                // The handlers are subscribed before IsFinished is checked, so a tree that
                // finishes in between is still handled. In that case a handler may run twice,
                // which the guarded hooking tolerates.
                DeviceTreeHelper.Single.EndLoading += devTreeLoaded;
                PersonnelTreeHelper.Single.EndLoading += perTreeLoaded;
                // The trees may have been read before this page was first shown.
                if (DeviceTreeHelper.Single.IsFinished) { devTreeLoaded(this, EventArgs.Empty); }
                if (PersonnelTreeHelper.Single.IsFinished) { perTreeLoaded(this, EventArgs.Empty); }

                // Remove-then-add on the live card and capture events, so a repeated subscription
                // would not insert each record twice.
                DeviceTreeHelper.Single.ActualTimeState -= Single_ActualTimeState;
                DeviceTreeHelper.Single.CaptureNotify -= Single_CaptureNotify;
                DeviceTreeHelper.Single.ActualTimeState += Single_ActualTimeState;
                DeviceTreeHelper.Single.CaptureNotify += Single_CaptureNotify;
            }
        }

     

        /// <summary>
        /// Shortcut to the inner data grid, used by the right-click menu for row hit testing and
        /// for reading the current selection.
        /// </summary>
        public BaseDataGrid SwingCardGrid
        {
            get
            {
                return swingCardDataGrid.CurrentDataGrid;
            }
        }

        /// <summary>
        /// 人员头像 180518
        /// </summary>
        public Dictionary<int, byte[]> PersonnelHeadDic
        {
            get;
            set;
        }

        /// <summary>
        /// 刷卡记录中需要过滤的监控动态类型信息
        /// </summary>
        public HashSet<int> CurrentMonitorType
        {
            get;
            set;
        }

        /// <summary>
        /// Built fresh on every read by walking the whole device tree, so each access costs a full
        /// traversal; Single_ActualTimeState reads it twice per event. The result maps each door
        /// object type to its checked door nodes, keyed by ID.
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> SelectedDoor
        {
            get
            {
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> resultDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
                // Empty until the device tree has loaded and DevTreeNodeList has been set.
                if (DevTreeNodeList != null && DevTreeNodeList.Count > 0)
                {
                    NormalViewNode root = DevTreeNodeList[0];
                    root.Foreach(root, delegate(BaseViewNode getNode)
                    {
                        // A door is any node whose type derives from Door. Each door ID
                        // is kept once per type.
                        if (BaseObject.IsSubclassOf(getNode.ObjectInfo.ObjectType, ObjectType.Door)
                            && getNode.IsChecked)
                        {
                            if (!resultDic.ContainsKey(getNode.ObjectInfo.ObjectType))
                            {
                                Dictionary<int, BaseViewNode> doorDic = new Dictionary<int, BaseViewNode>();
                                doorDic.Add(getNode.ObjectInfo.ID, getNode);
                                resultDic.Add(getNode.ObjectInfo.ObjectType, doorDic);
                            }
                            else
                            {
                                if (!resultDic[getNode.ObjectInfo.ObjectType].ContainsKey(getNode.ObjectInfo.ID))
                                {
                                    resultDic[getNode.ObjectInfo.ObjectType].Add(getNode.ObjectInfo.ID, getNode);
                                }
                            }
                        }
                    });
                }

                return resultDic;
            }
        }

        /// <summary>
        /// 刷卡记录中过滤设备节点
        /// 如果没有选中门则取选中服务器下的门
        /// 用于“非超级管理员”（点击全选按钮有默认选中服务器节点，需特殊处理）
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> SelectedDoorV2
        {
            // The first pass is identical to SelectedDoor: checked door nodes grouped by type,
            // each ID kept once.
            get
            {
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> resultDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
                if (DevTreeNodeList != null && DevTreeNodeList.Count > 0)
                {
                    NormalViewNode root = DevTreeNodeList[0];
                    root.Foreach(root, delegate(BaseViewNode getNode)
                    {
                        if (BaseObject.IsSubclassOf(getNode.ObjectInfo.ObjectType, ObjectType.Door)
                            && getNode.IsChecked)
                        {
                            if (!resultDic.ContainsKey(getNode.ObjectInfo.ObjectType))
                            {
                                Dictionary<int, BaseViewNode> doorDic = new Dictionary<int, BaseViewNode>();
                                doorDic.Add(getNode.ObjectInfo.ID, getNode);
                                resultDic.Add(getNode.ObjectInfo.ObjectType, doorDic);
                            }
                            else
                            {
                                if (!resultDic[getNode.ObjectInfo.ObjectType].ContainsKey(getNode.ObjectInfo.ID))
                                {
                                    resultDic[getNode.ObjectInfo.ObjectType].Add(getNode.ObjectInfo.ID, getNode);
                                }
                            }
                        }
                    });

                    // If no door is checked at all, a second pass takes every door under the root
                    // regardless of check state. Example: with doors 1 and 2 and none checked, the
                    // result holds both; with only door 2 checked, it holds just door 2.
                    if (resultDic.Count == 0)
                    {
                        root.Foreach(root, delegate(BaseViewNode getNode)
                        {
                            if (BaseObject.IsSubclassOf(getNode.ObjectInfo.ObjectType, ObjectType.Door))
                            {
                                if (!resultDic.ContainsKey(getNode.ObjectInfo.ObjectType))
                                {
                                    Dictionary<int, BaseViewNode> doorDic = new Dictionary<int, BaseViewNode>();
                                    doorDic.Add(getNode.ObjectInfo.ID, getNode);
                                    resultDic.Add(getNode.ObjectInfo.ObjectType, doorDic);
                                }
                                else
                                {
                                    if (!resultDic[getNode.ObjectInfo.ObjectType].ContainsKey(getNode.ObjectInfo.ID))
                                    {
                                        resultDic[getNode.ObjectInfo.ObjectType].Add(getNode.ObjectInfo.ID, getNode);
                                    }
                                }
                            }
                        });
                    }
                }

                return resultDic;
            }
        }

        /// <summary>
        /// 刷卡记录中过滤人员节点
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> SelectedPersonnel
        {
            // Collects the people found under every checked node that is not an Organize node and
            // files them all under ObjectType.Personnel.
            get
            {
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> resultDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();

                if (PerTreeNodeList != null && PerTreeNodeList.Count > 0)
                {
                    List<BaseViewNode> nodeList = new List<BaseViewNode>();

                    // Walks the helper's root directly; PerTreeNodeList was only tested above to
                    // confirm that the tree is loaded.
                    PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, delegate(BaseViewNode getNode)
                    {
                        if (getNode.ObjectInfo.Identity.TypeID != ObjectType.Organize //去掉人员根节点
                            && getNode.IsChecked)
                        {
                            // GetSpecifyTypeNodes is asked for the Personnel nodes of each checked
                            // node; a null result adds nothing.
                            List<BaseViewNode> tmpList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(getNode, ObjectType.Personnel, false);//根据选中节点找管辖的人员
                            if (tmpList != null)
                            {
                                nodeList.AddRange(tmpList);
                            }
                        }
                    });

                    // When no people are found, the result stays empty instead of holding an empty
                    // Personnel entry.
                    if (nodeList.Count > 0)
                    {
                        // ToDictionary throws ArgumentException on a repeated key, so each person
                        // ID may appear only once in nodeList.
                        Dictionary<int, BaseViewNode> personnelDic = nodeList.ToDictionary(c => c.Identity.ID, c => c);
                        resultDic.Add(ObjectType.Personnel, personnelDic);
                    }
                }

                return resultDic;
            }
        }

        //刷卡记录中取人员树下全部人员节点（不判断是否选中）
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> SelectedPersonnelV2
        {
            // Same gathering as SelectedPersonnel but without the IsChecked test, so every node
            // that is not an Organize node contributes. Refresh uses this for operators who are
            // not super administrators.
            get
            {
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> resultDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();

                // Empty until the personnel tree has loaded and PerTreeNodeList has been set.
                if (PerTreeNodeList != null && PerTreeNodeList.Count > 0)
                {
                    List<BaseViewNode> nodeList = new List<BaseViewNode>();

                    PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, delegate(BaseViewNode getNode)
                    {
                        if (getNode.ObjectInfo.Identity.TypeID != ObjectType.Organize)//去掉人员根节点
                        {
                            List<BaseViewNode> tmpList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(getNode, ObjectType.Personnel, false);//根据节点找管辖的人员
                            if (tmpList != null)
                            {
                                nodeList.AddRange(tmpList);
                            }
                        }
                    });

                    if (nodeList.Count > 0)
                    {
                        Dictionary<int, BaseViewNode> personnelDic = nodeList.ToDictionary(c => c.Identity.ID, c => c);
                        resultDic.Add(ObjectType.Personnel, personnelDic);
                    }
                }

                return resultDic;
            }
        }


        public ObservableCollection<NormalViewNode> DevTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(DevTreeNodeListProperty); }
            set { SetValue(DevTreeNodeListProperty, value); }
        }

        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty); }
            set { SetValue(PerTreeNodeListProperty, value); }
        }


        public ModuleType SelectedModuleType
        {
            get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        public bool UseDeviceFilter
        {
            get { return (bool)GetValue(UseDeviceFilterProperty); }
            set { SetValue(UseDeviceFilterProperty, value); }
        }

        public bool UsePersonnelFilter
        {
            get { return (bool)GetValue(UsePersonnelFilterProperty); }
            set { SetValue(UsePersonnelFilterProperty, value); }
        }

        public bool UseCapture
        {
            get { return (bool)GetValue(UseCaptureProperty); }
            set { SetValue(UseCaptureProperty, value); }
        }

        public bool UseNotify
        {
            get { return (bool)GetValue(UseNotifyProperty); }
            set { SetValue(UseNotifyProperty, value); }
        }

        public bool UseTimeCondition
        {
            get { return (bool)GetValue(UseTimeConditionProperty); }
            set { SetValue(UseTimeConditionProperty, value); }
        }

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public ObservableCollection<CapturePicturelRecord> CapturePictureList
        {
            get { return (ObservableCollection<CapturePicturelRecord>)GetValue(CapturePictureListProperty); }
            set { SetValue(CapturePictureListProperty, value); }
        }

        public int EffectRadius
        {
            get { return (int)GetValue(EffectRadiusProperty); }
            set { SetValue(EffectRadiusProperty, value); }
        }

        public bool UseOnlyPeople
        {
            get { return (bool)GetValue(UseOnlyPeopleProperty); }
            set { SetValue(UseOnlyPeopleProperty, value); }
        }

        /// <summary>
        /// 人员图片，人员验证后俩秒显示
        /// </summary>
        public ObservableCollection<SwingCardRecord> PersonnelPictureList
        {
            get { return (ObservableCollection<SwingCardRecord>)GetValue(PersonnelPictureListProperty); }
            set { SetValue(PersonnelPictureListProperty, value); }
        }

        public SwingCardRecord NewPersonnelPicture
        {
            get { return (SwingCardRecord)GetValue(NewPersonnelPictureProperty); }
            set { SetValue(NewPersonnelPictureProperty, value); }
        }

        public ObservableCollection<MonitorTypeRecord> MonitorTypeList
        {
            get { return (ObservableCollection<MonitorTypeRecord>)GetValue(MonitorTypeListProperty); }
            set { SetValue(MonitorTypeListProperty, value); }
        }

        public bool UseClear
        {
            get { return (bool)GetValue(UseClearProperty); }
            set { SetValue(UseClearProperty, value); }
        }






        #region 刷卡记录 190424

        /// <summary>
        /// Handles one live card event in this order: filter, build the record, insert it at the
        /// top, trim the list, then feed the person picture list.
        /// </summary>
        private void Single_ActualTimeState(SwingCardInfoEventArgs e)
        {
            if (UseNotify)
            {
                // Filtering applies when any door is checked or the personnel tree is loaded;
                // otherwise every event passes straight through.
                if (this.SelectedDoor.Count > 0 || (this.PerTreeNodeList != null && this.PerTreeNodeList.Count > 0))
                {
                    //记录从列表中选中的门或人员
                    List<BaseViewNode> doorList = new List<BaseViewNode>();
                    List<BaseViewNode> personnelList = new List<BaseViewNode>();
                    // Flattens the per-type door dictionaries into one list so the event's door
                    // can be found by identity.
                    this.SelectedDoor.Values.ToList().ForEach(c => doorList.AddRange(c.Values.ToList()));
                    this.SelectedPersonnel.Values.ToList().ForEach(c => personnelList.AddRange(c.Values.ToList()));
                    // The door check applies only when doors are checked and the event names a
                    // door; an event with an empty DoorGuid skips it. Example: with doors A and B
                    // checked, an event from door C is dropped.
                    if (doorList.Count > 0 && e.DoorGuid != IdentityGUID.Empty)
                    {
                        BaseViewNode doorNode = doorList.Find(c => c.ObjectInfo.Identity == e.DoorGuid);
                        if (doorNode == null) // 不在选中的门范围内，则不添加
                        {
                            return;
                        }
                    }
                    // The person check applies only when some person is selected and the event
                    // carries a non-blank card number; events without one pass. The match is made
                    // on personnel ID, not on the card number.
                    if (personnelList.Count > 0 && e.ActualTimeState != null && !string.IsNullOrWhiteSpace(e.ActualTimeState.CardNo))
                    {
                        BaseViewNode personnelNode = personnelList.Find(d => d.ObjectInfo.ID == e.ActualTimeState.PersonnelID);
                        if (personnelNode == null) // 不在选中的人员范围内，则不添加
                        {
                            return;
                        }
                    }
                }

                // CreateSwingCardRecord turns the event into the row object that both the grid and
                // the person picture list use.
                SwingCardRecord record = swingCardDataGrid.CreateSwingCardRecord(e);//刷卡记录
                ObservableCollection<BaseNotifyPropertyChanged> recordList = swingCardDataGrid.RecordList;
                // If the grid has no record list yet, the event is dropped after filtering, and
                // the picture list is not updated either.
                if (recordList != null)
                {
                    // Department becomes the second-to-last segment of the slash-separated
                    // location, with empty segments removed. Example: "A/B/C" gives "B", and
                    // "/A/B/" gives "A". A single segment leaves Department unchanged.
                    if (!string.IsNullOrEmpty(record.PerLocation))
                    {
                        string[] names = record.PerLocation.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                        if (names.Length > 1)
                        {
                            record.Department = names[names.Length - 2];
                        }
                    }

                    // Inserted at index 0 so the newest record appears on top.
                    swingCardDataGrid.RecordList.Insert(0, record);
                    if (!UseClear)
                    {
                        // Live additions count toward TotalCount only while the clear option is
                        // off.
                        swingCardDataGrid.TotalCount++;
                    }
                    // Removes one row from the bottom per insert, which holds the list at
                    // ShowCount once it has reached it. Example: with ShowCount 50, the 51st
                    // record removes the oldest row.
                    if (recordList.Count > swingCardDataGrid.ShowCount)
                    {
                        recordList.RemoveAt(recordList.Count - 1);
                    }

                    AddPersonnelImgRecord(record);
                }
            }
        }

        /// <summary>
        /// Looks for the captured file under AppPath/Cache/Local/DirName/FileName and adds it only
        /// if both the folder and the file exist on disk.
        /// </summary>
        private void Single_CaptureNotify(CaptureEventArgs e)//抓拍图片记录
        {
            if (UseNotify && !string.IsNullOrWhiteSpace(e.FileName))
            {
                string localCachPath = Path.Combine(PathHelper.AppPath, "Cache", "Local", e.DirName);
                string localFilePath = Path.Combine(localCachPath, e.FileName);
                if (Directory.Exists(localCachPath) && File.Exists(localFilePath))
                {
                    FileInfo fileInfo = new FileInfo(localFilePath);
                    CapturePicturelRecord record = CapturePicturelRecord.Create(e.DirName, fileInfo);
                    ObservableCollection<BaseNotifyPropertyChanged> list = swingCardDataGrid.CurrentDataGrid.ItemsSource as ObservableCollection<BaseNotifyPropertyChanged>;
                    // The capture is linked to the current top row of the grid, which is the most
                    // recent record. If the grid is empty, the capture is dropped.
                    if (list.Count > 0)
                    {
                        record.Record = list[0] as SwingCardRecord;
                        if (record != null)
                        {
                            CapturePictureList.Insert(0, record);
                            // Keeps at most CaptureCount pictures, newest first; the eleventh
                            // insert removes the oldest.
                            if (CapturePictureList.Count > CaptureCount)
                            {
                                CapturePictureList.RemoveAt(CapturePictureList.Count - 1);
                            }
                        }
                    }
                }
            }
        }

        #endregion


        #region 重置首页抓图、人员验证图

        /// <summary>
        /// 添加刷卡记录中人员验证图片
        /// </summary> 
        private void AddPersonnelImgRecord(SwingCardRecord record)
        {
            // Only device records with a non-zero personnel ID go into the picture list. Negative
            // IDs are still listed, but they do not start the fade-in below.
            if (record != null
                && record.MonitorType == MonitorType.Device
                && record.PersonnelID != 0)
            {
                // Deferred so that it runs after the head portrait is resolved, either at once
                // from the cache or later in the Cmd0x00FE callback.
                Action excuteAction = delegate()
                {
                    // At 24 entries the oldest is removed before inserting, which holds the list
                    // at 24. Both branches insert at index 0.
                    if (PersonnelPictureList.Count >= 24)
                    {
                        PersonnelPictureList.RemoveAt(PersonnelPictureList.Count - 1);
                        PersonnelPictureList.Insert(0, record);
                    }
                    else
                    {
                        PersonnelPictureList.Insert(0, record);
                    }

                    NewPersonnelPicture = record;

                    // Only positive IDs animate. For a negative ID the record is listed and set as
                    // NewPersonnelPicture, but the overlay visibility is not changed.
                    if (record.PersonnelID > 0)
                    {
                        ShowAnimation();
                    }
                };

                // A cached portrait avoids a request. On a miss, the portrait is requested for
                // this single ID.
                if (PersonnelHeadDic.ContainsKey(record.PersonnelID))
                {
                    Byte[] imgData = PersonnelHeadDic[record.PersonnelID];
                    record.HeadPortrait = ImageHelper.GetBitmapImage(imgData);
                    excuteAction();
                }
                else
                {
                    // The ContainsKey check keeps Dictionary.Add from throwing when two requests
                    // for the same person both missed the cache. excuteAction runs even when no
                    // portrait comes back, so the record still appears without a head portrait.
                    YKTCmdHelper.Cmd0x00FE(delegate(Dictionary<Int32, Byte[]> perDic)
                    {
                        if (perDic != null && perDic.ContainsKey(record.PersonnelID))
                        {
                            if (!PersonnelHeadDic.ContainsKey(record.PersonnelID))
                            {
                                PersonnelHeadDic.Add(record.PersonnelID, perDic[record.PersonnelID]);
                            }
                            record.HeadPortrait = ImageHelper.GetBitmapImage(perDic[record.PersonnelID]);
                        }
                        excuteAction();
                    }
                    , new List<Int32>() { record.PersonnelID });
                }
            }
        }

        /// <summary>
        /// Makes the overlay grid visible and animates its Opacity to 1 over one second. The single
        /// key frame has no start value, so the fade begins from the current opacity.
        /// </summary>
        private void ShowAnimation()
        {
            grid.Visibility = Visibility.Visible;
            // Stopping and clearing first discards the previous animation, so repeated calls
            // restart the fade instead of adding animations to the storyboard.
            showStoryboard.Stop();
            showStoryboard.Children.Clear();

            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame fadeInKeyFrame = new EasingDoubleKeyFrame();
            fadeInKeyFrame.Value = 1;
            fadeInKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(1000));
            animation.KeyFrames.Add(fadeInKeyFrame);

            Storyboard.SetTarget(animation, grid);
            Storyboard.SetTargetProperty(animation, new PropertyPath("(UIElement.Opacity)"));
            showStoryboard.Children.Add(animation);
            showStoryboard.Begin();

            // Restarts the five-second idle window that m_ShowImg_Elapsed checks.
            lastRecordTime = DateTime.Now;
        }

        #endregion



        #region IModuleControl接口实现

        /// <summary>
        /// Fixed to MonitorManager. Init reads it through the IModuleControl interface to choose
        /// which menus to load.
        /// </summary>
        public ModuleType CurrentModuleType
        {
            get
            {
                return ModuleType.MonitorManager;
            }
        }

        /// <summary>
        /// Only operators with the browse privilege get the tree menus, the shared tree view and
        /// the node handlers. Others only get EffectRadius set to CaptureCount.
        /// </summary>
        public void Init()
        {
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.MonitorManager, PrivilegeTag.Browse, false))
            {
                EffectRadius = 0;
                // Both shared roots get the menus registered for this module's type.
                NormalViewNode.LoadMenu(DeviceTreeHelper.Single.ServiceNode, (int)((IModuleControl)this).CurrentModuleType, true);
                NormalViewNode.LoadMenu(PersonnelTreeHelper.Single.ServiceNode, (int)((IModuleControl)this).CurrentModuleType, true);
                if (DeviceTreeHelper.Single.ServiceNode != null && PersonnelTreeHelper.Single.ServiceNode != null)
                {
                    // The shared device helper and the menu manager are both handed this control's
                    // device tree view.
                    DeviceTreeHelper.Single.TreeView = this.devTreeCtr.Tree;
                    MJMenuManager.Single.SetTreeView((int)ModuleType.MonitorManager, this.devTreeCtr.Tree);
                    DeviceTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                    PersonnelTreeHelper.Single.ServiceNode.Mode = SelectedMode.Multi;
                    // Both roots start unchecked in multi-select mode, so no node is preselected
                    // when the page opens.
                    DeviceTreeHelper.Single.ServiceNode.IsChecked = false;
                    PersonnelTreeHelper.Single.ServiceNode.IsChecked = false;

                    // Same remove-then-add hooking as in the load handlers, so calling Init
                    // repeatedly still leaves one handler per node.
                    DeviceTreeHelper.Single.ServiceNode.Foreach(DeviceTreeHelper.Single.ServiceNode, delegate(BaseViewNode node)
                    {
                        node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                        node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                    });
                    PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, delegate(BaseViewNode node)
                    {
                        node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
                        node.CheckedChanged += new EventHandler(Single_NodeCheckChanged);
                    });

                    // Refresh still waits until both trees report finished before loading
                    // anything.
                    Refresh();
                }
            }
            else
            {
                EffectRadius = CaptureCount;
            }
        }

        /// <summary>
        /// Detaches the node handlers from both shared trees. The live card and capture
        /// subscriptions on DeviceTreeHelper and the EndLoading handlers are not touched here.
        /// </summary>
        public void Dispose()
        {
            DeviceTreeHelper.Single.ServiceNode.Foreach(DeviceTreeHelper.Single.ServiceNode, delegate(BaseViewNode node)
            {
                node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
            });

            PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, delegate(BaseViewNode node)
            {
                node.CheckedChanged -= new EventHandler(Single_NodeCheckChanged);
            });
        }
        #endregion


        #region private method

        /// <summary>
        /// 初始化刷卡记录右键菜单
        /// 根据当前选中行的信息初始化刷卡记录操作菜单
        /// 复制卡号
        /// </summary>
        private void CurrentDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Builds a fresh context menu on every right-button press, based on the row under the
            // cursor.
            BaseNotifyPropertyChanged row = SwingCardGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu cm = null;
            cm = new ContextMenu();

            MenuItem miClientrecord = null;

            List<SwingCardRecord> recordList = new List<SwingCardRecord>();
            if (row != null)
            {
                // If one row is selected, or the clicked row is outside the selection, only the
                // clicked row counts; otherwise every selected row does. Example: with three rows
                // selected, right-clicking one of them considers all three.
                if (SwingCardGrid.SelectedItems.Count == 1
                  || !SwingCardGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as SwingCardRecord);
                }
                else
                {
                    foreach (SwingCardRecord rd in SwingCardGrid.SelectedItems)
                    {
                        recordList.Add(rd);
                    }
                }

                List<SwingCardRecord> tmpList = recordList.FindAll(c => !string.IsNullOrWhiteSpace(c.CardNo));
                // The copy item appears only when exactly one of those records has a card number.
                // With none, or with two or more, the menu stays empty.
                if (tmpList.Count == 1 && !string.IsNullOrWhiteSpace(tmpList[0].CardNo))
                {
                    //复制卡号
                    miClientrecord = new MenuItem();
                    // The item's click copies that single card number to the clipboard.
                    miClientrecord.Header = LanguageManager.GetString(CommKey.Comm_Key2788);
                    miClientrecord.Click += delegate(Object o, RoutedEventArgs ex)
                    {
                        Clipboard.SetText(tmpList[0].CardNo);
                    };
                    cm.Items.Add(miClientrecord);
                }
            }
            // Assigned even when empty, which replaces the menu from the previous click.
            SwingCardGrid.ContextMenu = cm;
        }

        /// <summary>
        /// Selecting a row rebuilds the capture list from the disk cache for that record's date.
        /// </summary>
        private void CurrentDataGrid_SelectionChanged(object sender, RoutedEventArgs e)
        {
            SwingCardRecord record = swingCardDataGrid.CurrentDataGrid.SelectedItem as SwingCardRecord;
            if (record != null)
            {
                InitCapturePicture(record);
            }
        }

        /// <summary>
        /// 选择区域树节点后重新加载刷卡记录
        /// </summary>
        private void Single_NodeCheckChanged(object sender, EventArgs e)
        {
            // Only door nodes, or nodes whose ServiceNode is a DeviceServer, rebuild the filter.
            // Check changes on other nodes, including personnel nodes that fail both tests, are
            // ignored.
            NormalViewNode node = sender as NormalViewNode;
            if (BaseObject.IsSubclassOf(node.ObjectInfo.ObjectType, ObjectType.Door)
                || node.ServiceNode.ObjectInfo.ObjectType == ObjectType.DeviceServer) //特殊处理根节点 
            {
                // Super administrators use the strict checked-door set. Other operators use
                // SelectedDoorV2, which falls back to every door in the tree when none is checked.
                if (PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
                {
                    swingCardDataGrid.SetFilterCondition(CurrentMonitorType, SelectedDoor, SelectedPersonnel);
                }
                else
                {
                    //防止子节点不也选中，用V2
                    swingCardDataGrid.SetFilterCondition(CurrentMonitorType, SelectedDoorV2, SelectedPersonnel);
                }
                // The filter is set before the reload so that the new query uses it.
                swingCardDataGrid.Refresh(null);
            }
        }

        /// <summary>
        /// 筛选指定的动态类型信息
        /// </summary>
        private void MonitorType_Checked(Object sender, EventArgs e)
        {
            // Rebuilds CurrentMonitorType from scratch on every toggle, holding the int value of
            // each checked type; with none checked it becomes an empty set. Until this first runs,
            // CurrentMonitorType is null, and that null is what Refresh and
            // Single_NodeCheckChanged pass to the grid.
            if (MonitorTypeList != null && MonitorTypeList.Count > 0)
            {
                CurrentMonitorType = new HashSet<int>();

                foreach (MonitorTypeRecord checkRecord in MonitorTypeList)
                {
                    if (checkRecord.IsChecked)
                    {
                        CurrentMonitorType.Add((int)checkRecord.MonitorType);
                    }
                }

                // Same door choice as Single_NodeCheckChanged: the strict set for super
                // administrators and the fallback set for everyone else.
                if (PrivilegeHelper.Single.CurrentOperator.IsSuperAdmin)
                {
                    swingCardDataGrid.SetFilterCondition(CurrentMonitorType, SelectedDoor, SelectedPersonnel);
                }
                else
                {
                    //防止子节点不也选中，用V2
                    swingCardDataGrid.SetFilterCondition(CurrentMonitorType, SelectedDoorV2, SelectedPersonnel);
                }

                swingCardDataGrid.Refresh(null);
            }

        }

        /// <summary>
        /// 双击图像
        /// </summary>
        private void ListBox_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            // Opens the selected capture picture full screen in a modal dialog.
            if (listBox.SelectedItem != null && listBox.SelectedItem is CapturePicturelRecord)
            {
                CapturePicturelRecord record = listBox.SelectedItem as CapturePicturelRecord;
                if (record != null)
                {
                    PhotoFullScreenDialog dialog = new PhotoFullScreenDialog(record.IMG);
                    dialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 通过记录信息显示抓拍图片
        /// 防止左边设备或人员图标被清除，兼容抓拍只有有图片
        /// </summary>
        private void Pic_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Only records with a positive personnel ID replace the overlay picture. The capture
            // list's selection is then cleared.
            if (pictureListBox.SelectedItem != null && pictureListBox.SelectedItem is SwingCardRecord)
            {
                SwingCardRecord record = pictureListBox.SelectedItem as SwingCardRecord;
                if (record != null && record.PersonnelID > 0)
                {
                    NewPersonnelPicture = record;
                    ShowAnimation();
                    listBox.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// 添加区域管理对话框
        /// </summary>
        private void btnAreaManager_Click(Object sender, RoutedEventArgs e)
        {
            AreaManagerDialog dialog = new AreaManagerDialog();
            dialog.ShowDialog(null);
        }

        /// <summary>
        /// 添加区域监控对话框
        /// </summary>
        private void btnAreaMonitor_Click(Object sender, RoutedEventArgs e)
        {
            // Area monitor selection is refused while auto display is configured, and also until
            // both trees have finished loading. Each case shows its own localized message.
            if (!LCDConfig.Single.UseAutoDisplay)
            {
                if (PersonnelTreeHelper.Single.IsFinished && DeviceTreeHelper.Single.IsFinished)
                {
                    SelectAreaMonitorDialog dialog = new SelectAreaMonitorDialog();
                    dialog.ShowDialog(delegate(DialogResultEventArgs dialogArgs)
                    {
                        if (dialogArgs.DialogResult == DialogResultEx.OK)
                        {
                            // Only an OK result hands the chosen monitor list to the shared
                            // full-screen display.
                            LCDFullScreenDialog.Single.SetMonitorList(dialog.AreaMonitorList);
                        }
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1946));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2254));
            }
        }

        private void btnAutoSetting_Click(Object sender, RoutedEventArgs e)
        {
            AutoDisplayAreaMonitorSetting dialog = new AutoDisplayAreaMonitorSetting();
            dialog.ShowDialog(null);
        }

        /// <summary>
        /// 添加数据采集对话框
        /// </summary>
        private void btnGather_Click(Object sender, RoutedEventArgs e)
        {
            // Lets the user pick areas and doors, then opens the gather dialog with the chosen
            // nodes, deduplicated by identity.
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi);
            dialog.VisibilityType.Add(ObjectType.Area); //只显示区域和门节点
            dialog.VisibilityType.Add(ObjectType.Door);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
            {
                Dictionary<IdentityGUID, BaseViewNode> dic = new Dictionary<IdentityGUID, BaseViewNode>();
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        foreach (SelectedNodeRecord record in dialog.SelectedTreeNodeList)
                        {
                            IdentityGUID guid = record.Node.Identity;
                            // For a checked door whose parent is an MJNetDevice, the parent device
                            // node is collected instead of the door, once per device. Example: two
                            // checked doors under the same device yield one entry.
                            if (BaseObject.IsSubclassOf(guid.TypeID, ObjectType.Door))//点击复选框获取设备
                            {
                                if (record.Node.Parent != null && record.Node.Parent.ObjectInfo != null
                                    && record.Node.Parent.ObjectInfo is MJNetDevice
                                     && record.IsChecked
                                    && !dic.ContainsKey(record.Node.Parent.ObjectInfo.Identity))
                                {
                                    dic.Add(record.Node.Parent.ObjectInfo.Identity, record.Node.Parent);
                                }
                            }
                            else if (BaseObject.IsSubclassOf(record.Node.Identity.TypeID, ObjectType.Door) && record.IsChecked)
                            {
                                if (!dic.ContainsKey(record.Node.ObjectInfo.Identity))
                                {
                                    dic.Add(record.Node.ObjectInfo.Identity, record.Node);
                                }
                            }
                            else if (BaseObject.IsSubclassOf(record.Node.Identity.TypeID, ObjectType.Area) && record.IsChecked)
                            {
                                // Checked areas are added as themselves, once per identity.
                                if (!dic.ContainsKey(record.Node.ObjectInfo.Identity))
                                {
                                    dic.Add(record.Node.ObjectInfo.Identity, record.Node);
                                }
                            }
                        }

                        // The dialog opens whenever the user confirmed a non-empty selection, even
                        // if no node qualified and the list is empty.
                        GatherRecordDialog gatherRecordDialog = new GatherRecordDialog(dic.Values.ToList());
                        gatherRecordDialog.ShowDialog(null);
                    }
                }
            });
        }

        /// <summary>
        /// 语音播放报警记录配置
        /// </summary>
        private void btnVoiceAlarm_Click(Object sender, RoutedEventArgs e)
        {
            // Opens the editor on the alarm record list held by SpeechSoundsHelper.
            AlarmManagerDialog dialog = new AlarmManagerDialog(SpeechSoundsHelper.Single.AlarmRecordList);
            dialog.ShowDialog(null);
        }

        /// <summary>
        /// 添加导出刷卡记录对话框
        /// </summary>
        private void btnExport_Click(Object sender, RoutedEventArgs e)
        {
            // The export dialog receives the grid's current ConditionString.
            ExportCardRecordDialog dialog = new ExportCardRecordDialog(swingCardDataGrid.ConditionString);
            dialog.ShowDialog(null);
        }

        /// <summary>
        /// 监控显示“清空” checked
        /// </summary>
        private void ClearCheck_Changed(Object sender, RoutedEventArgs e)
        {
            // Clearing only empties the view and resets its counters; nothing is reloaded until
            // the option is unchecked, when ClearUnCheck_Changed calls the grid's Refresh.
            swingCardDataGrid.TotalCount = 0;
            swingCardDataGrid.CurrentPage = 0;
            swingCardDataGrid.TotalPage = 0;
            swingCardDataGrid.RecordList.Clear();
        }

        private void ClearUnCheck_Changed(Object sender, RoutedEventArgs e)
        {
            swingCardDataGrid.Refresh(null);
        }


        /// <summary>
        /// Replaces CapturePictureList with a new collection that holds at most the one cached
        /// picture whose file-name time matches the record to the second.
        /// </summary>
        private void InitCapturePicture(SwingCardRecord record)
        {
            CapturePictureList = new ObservableCollection<CapturePicturelRecord>();
            //输出抓拍图片
            string cachPath = Path.Combine(PathHelper.AppPath, "Cache", "Local", record.CreateDateTime.ToString("yyyyMMdd"));
            // Pictures are stored in a folder named after the record's date in yyyyMMdd form.
            // Without that folder, the list stays empty.
            if (Directory.Exists(cachPath))
            {
                FileInfo[] fs = FileHelper.GetFiles(cachPath);
                // Sorted by creation time, newest first, so if several files match the same
                // second, the newest one is picked.
                SortAsFileCreationTime(ref fs);
                List<FileInfo> fsList = fs.ToList<FileInfo>();
                int index = fsList.FindIndex(c =>
                {
                    // A file name counts only if it splits into exactly six underscore-separated
                    // parts. The first six characters of the sixth part are read as HHmmss and
                    // combined with the record's date. Example: a sixth part that starts with
                    // 143005 gives that date at 14:30:05.
                    string[] names = c.Name.Split(new string[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                    string dt = record.CreateDateTime.ToString("yyyyMMdd");//抓拍图片目录亦是被创建的日期
                    if (names != null && names.Length == 6)
                    {
                        DateTime date = DateTime.Parse(string.Format("{0}-{1}-{2} {3}:{4}:{5}", dt.Substring(0, 4), dt.Substring(4, 2), dt.Substring(6, 2), names[5].Substring(0, 2), names[5].Substring(2, 2), names[5].Substring(4, 2)));
                        // The comparison is exact equality, and the parsed time has no fraction of
                        // a second, so it matches only a record time that also falls on a whole
                        // second.
                        if (date == record.CreateDateTime)//秒数级别
                        {
                            return true;
                        }
                    }
                    return false;
                });

                //排除找图失败情况
                if (index == -1)
                {
                    // When no file matches, the freshly emptied list stays in place.
                    return;
                }

                var tmp = CapturePicturelRecord.Create(record.CreateDateTime.ToString("yyyyMMdd"), fs[index]);
                tmp.Record = record;
                if (tmp != null)
                {
                    CapturePictureList.Add(tmp);
                }

                if (CapturePictureList.Count > 0)
                {
                    // Selecting the first entry brings the found picture into view in the list
                    // box.
                    listBox.SelectedIndex = 0;
                }
            }
        }

        private void SortAsFileCreationTime(ref FileInfo[] arrFi)
        {
            // Comparing y with x reverses the order, which puts the newest file first.
            Array.Sort(arrFi, (x, y) => y.CreationTime.CompareTo(x.CreationTime));
        }

        /// <summary>
        /// Does nothing until both trees report finished. Each tree's load handler calls it, so
        /// only the second tree to finish triggers the load.
        /// </summary>
        private void Refresh()
        {
            if (PersonnelTreeHelper.Single.IsFinished && DeviceTreeHelper.Single.IsFinished)
            {
                // Operators who are not super administrators always get a door and personnel
                // filter built from the V2 properties, and records are loaded only if at least one
                // door was found. Super administrators reload with the filter the grid already
                // has.
                if (!this.swingCardDataGrid.Communication.CurrentOperator.IsSuperAdmin)
                {
                    swingCardDataGrid.SetFilterCondition(CurrentMonitorType, this.SelectedDoorV2, this.SelectedPersonnelV2);
                    if (SelectedDoorV2.Count > 0)
                    {
                        swingCardDataGrid.Refresh(null);
                    }
                }
                else
                {
                    swingCardDataGrid.Refresh(null);
                }
            }
        }

        /// <summary>
        /// Stops any running cycle first, creates the timer once with a 2000 ms interval, and then
        /// starts it.
        /// </summary>
        protected void StartShowImgTime()
        {
            StopShowImgTime();
            if (m_ShowImgTime == null)
            {
                m_ShowImgTime = new System.Timers.Timer();
                m_ShowImgTime.Elapsed += new ElapsedEventHandler(m_ShowImg_Elapsed);
                m_ShowImgTime.Interval = 2000;
            }
            m_ShowImgTime.Start();
        }

        protected void StopShowImgTime()
        {
            // Before the first start the timer does not exist yet, so there is nothing to stop.
            if (m_ShowImgTime != null)
            {
                m_ShowImgTime.Stop();
            }
        }

        /// <summary>
        /// Each tick hides the overlay grid if more than five seconds have passed since the last
        /// ShowAnimation. Example: a picture shown 4 s before a tick survives it, while one shown 6
        /// s before is hidden.
        /// </summary>
        private void m_ShowImg_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if ((DateTime.Now - lastRecordTime).TotalSeconds > 5)
                {
                    // The timer thread cannot touch the grid directly, so the change is queued to
                    // the UI thread.
                    this.Dispatcher.BeginInvoke(new Action(delegate()
                    {
                        grid.Visibility = System.Windows.Visibility.Collapsed;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Errors from the check are written to the log at Error level.
                Log.WriteLog(String.Format("延迟抓拍时异常 原因：{0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                // Restarting in finally keeps the ticks coming even after an exception.
                StartShowImgTime();
            }
        }


        #endregion

    }
}
