/*
 * Hosts a search-device child control and passes this control's lifecycle calls straight through
 * to it. Init starts the child and Exit shuts it down, so a caller should pair the two calls. To
 * the tree-binding interface it reports the device-server tree type.
 */
using System.Windows;
using System.Windows.Controls;

using Selnetix.Language;
using Selnetix.DataStructure;

using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.Controls;
using Selnetix.Config;
using Selnetix.FC8800.Protocol;
using LEDComm;
using Selnetix.FC8800.Struct;
using System.Windows.Forms.Integration;
using Selnetix.F370_390.SDK;
using Selnetix.Search;
using Selnetix.Comm;
using System.Xml.Serialization;
using Selnetix.MJDeviceManager;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// AllDeviceControl.xaml 的交互逻辑
    /// </summary>
    public partial class AllDeviceControl : UserControl, IBindingControl
    {
        public AllDeviceControl()
        {
            InitializeComponent();
        }

        public void Exit()
        {
            searchDeviceControl.Exit();
        }

        public void Init()
        {
            searchDeviceControl.Init();
        }
       

        #region IBindingControl 成员

        public ObjectType TreeType
        {
            get { return ObjectType.DeviceServer; }
        }

        #endregion
    }
}
