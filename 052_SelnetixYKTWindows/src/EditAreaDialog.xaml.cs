/*
 * Collects a name, remark and optional map image for an Area, then either creates a new Area under
 * the focused tree node or changes the node's existing one. In edit mode the constructor fills the
 * dependency properties from the node. The image click handler and the clear button change
 * MapSource. OnProcessOKClick turns the current values into an Area and sends it through
 * YKTCmdHelper. OK stays disabled until the reply callback runs, which closes the dialog on
 * success or shows a localized failure message built from the server's result code.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditAreaDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditAreaDialog : BusinessPopupWindow
    {
        /// <summary>
        /// Opens in either create or edit mode. The map panel is hidden when the focused node's
        /// service node holds an Organize object.
        /// </summary>
        public EditAreaDialog(BusinessType type, BaseViewNode focusNode)
        {
            InitializeComponent();

            this.BusinessType = type;
            this.FocusNode = focusNode;

            // Only a NormalViewNode carries a ServiceNode to check; for any other node type the
            // map panel keeps its default Visible state.
            if (this.FocusNode is NormalViewNode)
            {
                ServiceViewNode serviceNode = (this.FocusNode as NormalViewNode).ServiceNode;

                if (serviceNode.ObjectInfo.TypeID == (int)ObjectType.Organize)
                {
                    this.DisplayMap = Visibility.Collapsed;
                }
            }

            // In Add mode, or when the node has no object, the fields keep their registered
            // defaults: empty name and remark and no map.
            if (this.BusinessType == BusinessType.Modify && focusNode.ObjectInfo != null)
            {
                // ModifyObject is the node's own object reference, not a copy, so the changes made
                // on OK act on the same object the node holds.
                this.ModifyObject = focusNode.ObjectInfo;
                this.AreaName = this.ModifyObject.Name;
                this.Remark = this.ModifyObject.Remark;
                this.MapSource = ImageHelper.ByteArrayToBitmapImage((this.ModifyObject as Area).MapBuff);
            }
        }

        #region 参数属性
        /// <summary>
        /// In Add mode only its Identity is used, as the parent the new Area is created under; OK
        /// refuses to run when it is null.
        /// </summary>
        public BaseViewNode FocusNode
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only in Modify mode; it stays null in Add mode.
        /// </summary>
        public BaseObject ModifyObject
        {
            get;
            private set;
        }
        #endregion

        #region 附加属性
        /// <summary>
        /// The empty-string default means Add mode opens with a blank name; OK reads the current
        /// value back when it builds or changes the Area.
        /// </summary>
        public static readonly DependencyProperty AreaNameProperty = DependencyProperty.Register("AreaName", typeof(string), typeof(EditAreaDialog), new PropertyMetadata(String.Empty));

        public string AreaName
        {
            get { return (string)GetValue(AreaNameProperty); }
            set { this.SetValue(AreaNameProperty, value); }
        }

        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register("Remark", typeof(string), typeof(EditAreaDialog), new PropertyMetadata(String.Empty));

        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { this.SetValue(RemarkProperty, value); }
        }

        public static readonly DependencyProperty MapSourceProperty = DependencyProperty.Register("MapSource", typeof(ImageSource), typeof(EditAreaDialog), new PropertyMetadata(null));

        public ImageSource MapSource
        {
            get { return (ImageSource)GetValue(MapSourceProperty); }
            set { this.SetValue(MapSourceProperty, value); }
        }

        /// <summary>
        /// Defaults to Visible; the constructor is the only code here that changes it.
        /// </summary>
        public static readonly DependencyProperty DisplayMapProperty = DependencyProperty.Register("DisplayMap", typeof(Visibility), typeof(EditAreaDialog), new PropertyMetadata(Visibility.Visible));

        public Visibility DisplayMap
        {
            get { return (Visibility)GetValue(DisplayMapProperty); }
            set { this.SetValue(DisplayMapProperty, value); }
        }
        #endregion

        #region 地图事件
        /// <summary>
        /// A press of any mouse button on the map image opens the file picker; cancelling leaves
        /// the current map as it is.
        /// </summary>
        private void Image_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.Filter = "Picture|*.jpg;*.png;*.gif;*.jpeg;*.bmp";
            dialog.Multiselect = false;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fileName = dialog.FileName;
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
                    // Integer division truncates to whole megabytes, so the real limit is just
                    // under 2 MiB: 2,097,151 bytes gives 1 and is accepted, while 2,097,152 bytes
                    // gives 2 and is rejected with a message.
                    if (fileInfo.Length / 1024 / 1024 < 2)
                    {
                        this.MapSource = ImageHelper.GetImageSource(fileName);
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1082));
                    }
                }
            }
        }
        #endregion

        #region 执行
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            // Disabling OK first keeps a second press from sending a duplicate request while a
            // reply is pending; every path that ends the attempt turns it back on.
            this.BtnOK.IsEnabled = false;

            if (this.FocusNode == null)
            {
                this.BtnOK.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
                return;
            }

            switch (this.BusinessType)
            {
                case BusinessType.Add:
                    {
                        Area newObject = BaseObject.Create(ObjectType.Area) as Area;
                        newObject.Name = this.AreaName;
                        newObject.Remark = this.Remark;
                        // The map goes to the server as bytes taken from MapSource cast to
                        // BitmapImage, so after the clear button the converter receives null.
                        newObject.MapBuff = ImageHelper.BitmapImageToByteArray(this.MapSource as BitmapImage);

                        YKTCmdHelper.Cmd0x0003(
                            (messageBag) =>
                            {
                                this.BtnOK.IsEnabled = true;
                                // On failure the dialog stays open with the entered values, so the
                                // user can correct them and press OK again.
                                if (messageBag.Head.IsFailed)
                                {
                                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1083), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                }
                                else
                                {
                                    this.Close();
                                }
                            }, newObject, this.FocusNode.Identity
                            );
                    }
                    break;
                case BusinessType.Modify:
                    {
                        // The shared object is changed before the request is sent. If the server
                        // rejects it, the previous values are put back.
                        string oldName = this.ModifyObject.Name;
                        string oldRemark = this.ModifyObject.Remark;
                        byte[] oldMap = (this.ModifyObject as Area).MapBuff;
                        // Unlike the building, floor and room dialogs, the Area edit is sent even
                        // when nothing changed, and the map bytes are always rebuilt from
                        // MapSource.
                        this.ModifyObject.Name = this.AreaName;
                        this.ModifyObject.Remark = this.Remark;
                        (this.ModifyObject as Area).MapBuff = ImageHelper.BitmapImageToByteArray(this.MapSource as BitmapImage);

                        YKTCmdHelper.Cmd0x0005(
                               (newObject, resultCode) =>
                               {
                                   this.BtnOK.IsEnabled = true;
                                   // A null object in the reply marks failure; resultCode is then
                                   // turned into localized text for the message.
                                   if (newObject == null)
                                   {
                                       this.ModifyObject.Name = oldName;
                                       this.ModifyObject.Remark = oldRemark;
                                       (this.ModifyObject as Area).MapBuff = oldMap;
                                       MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1084), LanguageManager.GetString(resultCode)));
                                   }
                                   else
                                   {
                                       this.Close();
                                   }
                               }, this.ModifyObject
                               );
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the shown map; the next OK passes a null image to BitmapImageToByteArray and
        /// stores whatever it returns as the Area's map bytes.
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            this.MapSource = null;
        }
        #endregion
    }
}
