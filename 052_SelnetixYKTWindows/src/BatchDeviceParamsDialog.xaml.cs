/*
 * Dialog that applies one operation, one item at a time, to every checked device or door of a
 * given type in the device tree. The constructor fixes the target ObjectType and one of two
 * callbacks: ProcessAction for devices, or ProcessAction2 for doors with their owning device. On
 * first load it builds a DeviceInfoRecord for each checked node. OK walks those records in order
 * through AsynForeachList, and the next item starts once the current callback reports a result
 * code. Stop sets a flag, and every remaining item is then marked as stopped instead of being
 * processed.
 */
#region << 引 用 >>

using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

#endregion

namespace Selnetix.YKT.Windows
{
    public partial class BatchDeviceParamsDialog : BasePopupWindowV2
    {
        #region << 构 造 函 数 声 明 区 >>

        /// <summary>
        /// 终端参数的构造函数
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="resultAction"></param>
        public BatchDeviceParamsDialog( ObjectType objectType, Action<MJNetDevice, Action<YKTResultCode>> resultAction )
        {
            InitializeComponent();

            this.CurrentType = objectType;
            this.ProcessAction = resultAction;
            // The record list is built on Loaded, and the handler detaches itself so the list is
            // built only once.
            this.Loaded += BatchDeviceParamsDialog_Loaded;
        }
        /// <summary>
        /// This overload sets only ProcessAction2, which door rows use; ProcessAction stays null.
        /// </summary>
        public BatchDeviceParamsDialog( ObjectType objectType, Action<MJNetDevice, Door, Action<YKTResultCode>> resultAction )
        {
            InitializeComponent();

            this.CurrentType = objectType;
            this.ProcessAction2 = resultAction;
            this.Loaded += BatchDeviceParamsDialog_Loaded;
        }
        #endregion

        #region << 属 性 声 明 区 >>

        public ObjectType CurrentType { get; set; }
        public Action<MJNetDevice, Action<YKTResultCode>> ProcessAction { get; set; }
        public Action<MJNetDevice, Door, Action<YKTResultCode>> ProcessAction2 { get; set; }
        /// <summary>
        /// Each read walks the whole tree from ServiceNode and returns a new list of checked nodes
        /// whose type is CurrentType or a subtype of it. Nothing is cached, so the result follows
        /// any check changes made while the dialog is open.
        /// </summary>
        public List<BaseViewNode> CurrentNodes
        {
            get
            {
                m_CurrentNodes = new List<BaseViewNode>();

                if( DeviceTreeHelper.Single.ServiceNode != null )
                {
                    DeviceTreeHelper.Single.ServiceNode.Foreach( DeviceTreeHelper.Single.ServiceNode, node =>
                    {
                        if( node.IsChecked && BaseObject.IsSubclassOf( (ObjectType)node.TypeID, this.CurrentType ) )
                        {
                            m_CurrentNodes.Add( node );
                        }
                    } );
                }

                return m_CurrentNodes;
            }
        }

        /// <summary>
        /// This is the bound list of rows. Each row carries the device, and for door rows the door,
        /// that OK later passes to the callbacks.
        /// </summary>
        public static readonly DependencyProperty DeviceInfoListProperty = DependencyProperty.Register( "DeviceInfoList", typeof( ObservableCollection<DeviceInfoRecord> ), typeof( BatchDeviceParamsDialog ), new PropertyMetadata( null ) );
        public ObservableCollection<DeviceInfoRecord> DeviceInfoList
        {
            get { return (ObservableCollection<DeviceInfoRecord>)GetValue( DeviceInfoListProperty ); }
            set { SetValue( DeviceInfoListProperty, value ); }
        }
        #endregion

        #region << 事 件 声 明 区 >>

        #region > 系 统 事 件 <

        private void BatchDeviceParamsDialog_Loaded( object sender, RoutedEventArgs e )
        {
            this.Loaded -= BatchDeviceParamsDialog_Loaded;
            this.DeviceInfoList = new ObservableCollection<DeviceInfoRecord>();
            // CurrentNodes is evaluated twice here, and each evaluation walks the tree again.
            if( this.CurrentNodes.Count > 0 )
            {
                this.CurrentNodes.ForEach( node =>
                {
                    if( node.ObjectInfo != null )
                    {
                        MJNetDevice device;
                        DeviceInfoRecord record;

                        record = new DeviceInfoRecord();
                        // For a door node the device is taken from its parent node, so the door
                        // must sit directly under its device in the tree. The door object is kept
                        // in record.Door for ProcessAction2.
                        if( BaseObject.IsSubclassOf( node.ObjectInfo.ObjectType, ObjectType.Door ) )
                        {                           
                            device = node.Parent.ObjectInfo as MJNetDevice;

                            record.Door = node.ObjectInfo;
                        }
                        else
                        {
                            device = node.ObjectInfo as MJNetDevice;
                        }

                        // Network fields are copied from the device, so door rows show their
                        // device's IP, MAC and serial number.
                        record.Gateway = device.Gateway;
                        record.IP = device.IP;
                        record.MAC = device.MAC;
                        record.Model = device.Model;
                        record.SerialNumber = device.SerialNumber;
                        record.SubMask = device.SubMask;

                        record.ID = node.Data.ID;
                        record.ObjectType = (ObjectType)node.Data.TypeID;
                        record.Name = node.Data.NodeName;
                        // Online maps to AlreadConnect, and every other node state maps to
                        // NoConnect.
                        record.State = node.NodeState == TreeNodeState.Online ? DeviceConnState.AlreadConnect : DeviceConnState.NoConnect;
                        record.Location = node.Location;

                        record.Device = device;
                        this.DeviceInfoList.Add( record );
                    }
                } );
            }
        }

        #endregion

        #region > 自 定 义 事 件 <

        protected override void OnOKClick( object sender, RoutedEventArgs e )
        {
            // The stop flag is reset at the start of each run, so an earlier Stop does not carry
            // over.
            this.isStop = false;
            this.OKButton.IsEnabled = false;
            if( this.DeviceInfoList.Count > 0 && this.CurrentNodes.Count > 0 )
            {
                if( this.ProcessAction != null || this.ProcessAction2 != null )
                {
                    // The loop runs over a ToList snapshot rather than the bound collection
                    // itself, while the rows' status fields update as it goes.
                    Selnetix.Comm.CommFunction.AsynForeachList<DeviceInfoRecord>( this.DeviceInfoList.ToList(), ( item, nextAction ) =>
                     {
                         if( !this.isStop )
                         {
                             // The row shows as in progress before its callback is invoked.
                             item.Status = OperatorType.InProcessOf;

                             if( BaseObject.IsSubclassOf( item.ObjectType, ObjectType.Device ) )
                             {
                                 this.ProcessAction( item.Device as MJNetDevice, resultCode =>
                                 {
                                     item.ResultCode = resultCode;
                                     item.Status = OperatorType.Finish;

                                     // The result text is picked by IsOK from two language keys,
                                     // while the raw code stays in ResultCode.
                                     item.ResultStr = YKTResultCodeHelper.IsOK( resultCode ) ? LanguageManager.GetString( CommKey.Comm_Key1889 ) : LanguageManager.GetString( CommKey.Comm_Key1890 );

                                     nextAction();
                                 } );
                             }
                             else if( BaseObject.IsSubclassOf( item.ObjectType, ObjectType.Door ) )
                             {
                                 this.ProcessAction2( item.Device as MJNetDevice, item.Door as Door, resultCode =>
                                 {
                                     item.ResultCode = resultCode;
                                     item.Status = OperatorType.Finish;

                                     item.ResultStr = YKTResultCodeHelper.IsOK( resultCode ) ? LanguageManager.GetString( CommKey.Comm_Key1889 ) : LanguageManager.GetString( CommKey.Comm_Key1890 );

                                     nextAction();
                                 } );
                             }
                         }
                         else
                         {
                             // After Stop, every remaining item is still visited but only marked
                             // Stop and skipped, so the loop still reaches its completion action.
                             item.Status = OperatorType.Stop;
                             nextAction();
                         }
                     }, () =>
                        {
                            // The completion action runs after the last item and re-enables OK so
                            // the batch can be run again.
                            this.OKButton.IsEnabled = true;
                            MessageBoxEx.ShowDialog( LanguageManager.GetString( CommKey.Comm_Key1045 ) );
                        } );
                }
            }
        }

        protected override void OnCancelClick( object sender, RoutedEventArgs e )
        {
            this.Close();
        }

        protected override void OnStopClick( object sender, RoutedEventArgs e )
        {
            // This only sets the flag. The item already in progress finishes, and the flag is
            // checked when each following item starts.
            this.isStop = true;
        }

        #endregion

        #endregion

        #region << 方 法 声 明 区 >>
        #endregion

        #region << 字 段 声 明 区 >>

        private List<BaseViewNode> m_CurrentNodes;

        private bool isStop;

        #endregion

    }
}
