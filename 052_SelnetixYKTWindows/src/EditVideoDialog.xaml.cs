/*
 * Collects the settings of one video device in a popup. The form starts blank for a new device
 * under the selected tree node, or pre-filled from an existing Video object, and the values are
 * sent to the server on OK. Every editable value lives in a dependency property: the constructor
 * seeds them, a change callback on the brand property rewrites the login fields and port, and
 * OnProcessOKClick validates them through IsCheck before copying them into a Video and calling
 * YKTCmdHelper. The face-recognition personnel list grows from a tree selection dialog and shrinks
 * by removing checked rows, with a header check box kept in step with the rows. Server replies
 * arrive in callbacks that either close the window or show a localized error carrying the result
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Collections.ObjectModel;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditVideoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditVideoDialog : BusinessPopupWindow
    {
        /// <param name="type">业务类型</param>
        /// <param name="focusNode">选中节点</param>
        public EditVideoDialog(BusinessType type, BaseViewNode focusNode)
        {
            InitializeComponent();
            this.BusinessType = type;
            this.FocusNode = focusNode;

            // The collection is created in both modes so the add, remove and OK handlers can
            // always enumerate it; in add mode it stays empty until people are added.
            this.PersonnelList = new ObservableCollection<PersonnelInfoRecord>();
            // Each option list holds enum value and display text pairs produced by
            // CommHelper.Fill, one list per choice the user picks from.
            this.VideoBrandList = CommHelper.Fill<VideoBrand>();
            this.VideoDoorModeList = CommHelper.Fill<VideoDoorMode>();
            this.VideoChannlList = CommHelper.Fill<VideoChannl>();

            // Pre-filling happens only in modify mode and only when the node carries an object;
            // otherwise every property keeps its registered default, such as port 37777 and
            // interval 3.
            if (this.BusinessType == BusinessType.Modify && focusNode.ObjectInfo != null)
            {
                this.ModifyObject = focusNode.ObjectInfo;
                var video = focusNode.ObjectInfo as Video;
                this.VideoName = video.Name;
                // Setting the brand can fire the brand change callback, which overwrites UserName,
                // Password and Port with brand defaults; those three are assigned after this line,
                // so the stored device values are the ones that remain.
                this.SelectedVideoBrand = video.Brand;
                this.SelectedVideoDoorMode = video.Mode;
                this.SelectedVideoChannl = video.Channl;
                this.IP = video.IP;
                this.Port = video.Port;
                this.UserName = video.UserName;
                this.Password = video.Password;
                this.Remark = video.Remark;
                this.FaceRecognitionInterval = video.FaceRecognitionInterval;
                this.UseFaceRecognition = video.UseFaceRecognition;
                this.ModifyObject.Remark = Remark;

                // IDs whose node PersonnelTreeHelper cannot find are skipped, so a person no
                // longer in the tree drops out of the list and out of the ID set saved on OK.
                if (video.FacePersonnelIDList.Count > 0)
                {
                    foreach (int id in video.FacePersonnelIDList)
                    {
                        var node = PersonnelTreeHelper.Single.GetNode(id);
                        if(node != null)
                        {
                            PersonnelInfoRecord record = new PersonnelInfoRecord();
                            record.ID = node.Identity.ID;
                            record.Name = node.NodeName;
                            this.PersonnelList.Add(record);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 选中节点
        /// </summary>
        public BaseViewNode FocusNode { get; private set; }
        /// <summary>
        /// 待修改对象
        /// </summary>
        public BaseObject ModifyObject { get; private set; }


        /// <summary>
        /// Wraps VideoNameProperty; IsCheck refuses OK while this is null, empty or only
        /// whitespace.
        /// </summary>
        public string VideoName
        {
            get { return (string)GetValue(VideoNameProperty); }
            set { SetValue(VideoNameProperty, value); }
        }
        /// <summary>
        /// 视频名称
        /// </summary>
        public static readonly DependencyProperty VideoNameProperty =
            DependencyProperty.Register("VideoName", typeof(string), typeof(EditVideoDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The option lists are registered with a null default and are replaced in the constructor,
        /// so they are filled before the window is shown.
        /// </summary>
        public ObservableCollection<KeyValuePair<VideoBrand, string>> VideoBrandList
        {
            get { return (ObservableCollection<KeyValuePair<VideoBrand, string>>)GetValue(VideoBrandListProperty); }
            set { SetValue(VideoBrandListProperty, value); }
        }
        /// <summary>
        /// 视频品牌集合
        /// </summary>
        public static readonly DependencyProperty VideoBrandListProperty =
            DependencyProperty.Register("VideoBrandList", typeof(ObservableCollection<KeyValuePair<VideoBrand, string>>), typeof(EditVideoDialog), new PropertyMetadata(null));

        public VideoBrand SelectedVideoBrand
        {
            get { return (VideoBrand)GetValue(SelectedVideoBrandProperty); }
            set { SetValue(SelectedVideoBrandProperty, value); }
        }
        /// <summary>
        /// On a change to Melnonex or Hikvision this callback replaces the login and port with that
        /// brand's defaults, throwing away anything typed before. Other brands leave them as they
        /// are. The default brand is Melnonex, and the Port, UserName and Password defaults match its
        /// values, so a new dialog starts consistent without the callback running.
        /// </summary>
        public static readonly DependencyProperty SelectedVideoBrandProperty =
            DependencyProperty.Register("SelectedVideoBrand", typeof(VideoBrand), typeof(EditVideoDialog), new PropertyMetadata(VideoBrand.MELNONEX, new PropertyChangedCallback((o, e) =>
            {
                // The registered owner type is EditVideoDialog, so the cast yields the dialog
                // whose brand changed, and e.NewValue is the brand just chosen.
                var dialog = o as EditVideoDialog;
                var brand = (VideoBrand)e.NewValue;
                // A property changed callback runs only when the value actually changes, so
                // reselecting the current brand keeps whatever login and port the user typed.
                switch (brand)
                {
                    case VideoBrand.MELNONEX:
                        {
                            dialog.UserName = "admin";
                            dialog.Password = "admin";
                            dialog.Port = 37777;
                        }
                        break;
                    case VideoBrand.HIK_VISON:
                        {
                            dialog.UserName = "admin";
                            dialog.Password = "123456admin";
                            dialog.Port = 8000;
                        }
                        break;
                    default:
                        break;
                }
            })));

        public ObservableCollection<KeyValuePair<VideoDoorMode, string>> VideoDoorModeList
        {
            get { return (ObservableCollection<KeyValuePair<VideoDoorMode, string>>)GetValue(VideoDoorModeListProperty); }
            set { SetValue(VideoDoorModeListProperty, value); }
        }
        public static readonly DependencyProperty VideoDoorModeListProperty =
            DependencyProperty.Register("VideoDoorModeList", typeof(ObservableCollection<KeyValuePair<VideoDoorMode, string>>), typeof(EditVideoDialog), new PropertyMetadata(null));

        /// <summary>
        /// Starts at VideoDoorMode.EnterTheDoor for a new device and is copied into Video.Mode on
        /// OK.
        /// </summary>
        public VideoDoorMode SelectedVideoDoorMode
        {
            get { return (VideoDoorMode)GetValue(SelectedVideoDoorModeProperty); }
            set { SetValue(SelectedVideoDoorModeProperty, value); }
        }
        public static readonly DependencyProperty SelectedVideoDoorModeProperty =
            DependencyProperty.Register("SelectedVideoDoorMode", typeof(VideoDoorMode), typeof(EditVideoDialog), new PropertyMetadata(VideoDoorMode.EnterTheDoor));

        public ObservableCollection<KeyValuePair<VideoChannl, string>> VideoChannlList
        {
            get { return (ObservableCollection<KeyValuePair<VideoChannl, string>>)GetValue(VideoChannlListProperty); }
            set { SetValue(VideoChannlListProperty, value); }
        }
        public static readonly DependencyProperty VideoChannlListProperty =
            DependencyProperty.Register("VideoChannlList", typeof(ObservableCollection<KeyValuePair<VideoChannl, string>>), typeof(EditVideoDialog), new PropertyMetadata(null));

        /// <summary>
        /// Starts at VideoChannl.HD for a new device and is copied into Video.Channl on OK.
        /// </summary>
        public VideoChannl SelectedVideoChannl
        {
            get { return (VideoChannl)GetValue(SelectedVideoChannlProperty); }
            set { SetValue(SelectedVideoChannlProperty, value); }
        }
        public static readonly DependencyProperty SelectedVideoChannlProperty =
            DependencyProperty.Register("SelectedVideoChannl", typeof(VideoChannl), typeof(EditVideoDialog), new PropertyMetadata(VideoChannl.HD));

        /// <summary>
        /// IsCheck passes this value through NetHelper.CheckIP and blocks OK when that check fails.
        /// </summary>
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        /// <summary>
        /// IP
        /// </summary>
        public static readonly DependencyProperty IPProperty =
            DependencyProperty.Register("IP", typeof(string), typeof(EditVideoDialog), new PropertyMetadata(string.Empty));


        /// <summary>
        /// The default 37777 is the same port the brand callback assigns for VideoBrand.MELNONEX,
        /// the registered default brand.
        /// </summary>
        public int Port
        {
            get { return (int)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }
        /// <summary>
        /// 端口
        /// </summary>
        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register("Port", typeof(int), typeof(EditVideoDialog), new PropertyMetadata(37777));

        /// <summary>
        /// UserName and Password default to the same values the brand callback assigns for the
        /// default brand; in modify mode the stored values replace them.
        /// </summary>
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }
        /// <summary>
        /// 登录名
        /// </summary>
        public static readonly DependencyProperty UserNameProperty =
            DependencyProperty.Register("UserName", typeof(string), typeof(EditVideoDialog), new PropertyMetadata("admin"));

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(EditVideoDialog), new PropertyMetadata("admin"));

        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(string), typeof(EditVideoDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 使用人脸识别
        /// </summary>
        public bool UseFaceRecognition
        {
            get { return (bool)GetValue(UseFaceRecognitionProperty); }
            set { SetValue(UseFaceRecognitionProperty, value); }
        }
        /// <summary>
        /// When true, IsCheck also requires FaceRecognitionInterval to be at least 1.
        /// </summary>
        public static readonly DependencyProperty UseFaceRecognitionProperty =
            DependencyProperty.Register("UseFaceRecognition", typeof(bool), typeof(EditVideoDialog), new PropertyMetadata(false));

        /// <summary>
        /// 需要识别的人员
        /// </summary>
        public ObservableCollection<PersonnelInfoRecord> PersonnelList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(PersonnelListProperty); }
            set { SetValue(PersonnelListProperty, value); }
        }
        /// <summary>
        /// 需要识别的人员
        /// </summary>
        public static readonly DependencyProperty PersonnelListProperty =
            DependencyProperty.Register("PersonnelList", typeof(ObservableCollection<PersonnelInfoRecord>), typeof(EditVideoDialog), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 3. IsCheck enforces a minimum of 1 only while UseFaceRecognition is on, so
        /// with it off a value of 0 or below is saved as it is.
        /// </summary>
        public int FaceRecognitionInterval
        {
            get { return (int)GetValue(FaceRecognitionIntervalProperty); }
            set { SetValue(FaceRecognitionIntervalProperty, value); }
        }
        public static readonly DependencyProperty FaceRecognitionIntervalProperty =
            DependencyProperty.Register("FaceRecognitionInterval", typeof(int), typeof(EditVideoDialog), new PropertyMetadata(3));


        /// <summary>
        /// Runs when OK is pressed. In add mode a new Video is built and sent with Cmd0x0003 under
        /// the focus node's identity; in modify mode the existing object is updated and sent with
        /// Cmd0x0005. The window closes only from a success callback, so a failed request leaves it
        /// open with the entered values.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            // A null focus node stops both modes with a message, and no request is sent.
            if (this.FocusNode != null)
            {
                switch (this.BusinessType)
                {
                    case BusinessType.Add://新建
                        {
                            // The button is disabled before validation and the request so a second
                            // click cannot send a duplicate add. It is turned back on either when
                            // validation fails or when the reply callback runs, whatever the
                            // outcome.
                            this.BtnOK.IsEnabled = false;
                            if (IsCheck())
                            {
                                // BaseObject.Create with ObjectType.Video supplies the object,
                                // which is then filled field by field from the dialog's
                                // properties.
                                Video video = BaseObject.Create(ObjectType.Video) as Video;
                                video.Name = VideoName;
                                video.Brand = SelectedVideoBrand;
                                video.Mode = SelectedVideoDoorMode;
                                video.Channl = SelectedVideoChannl;
                                video.IP = IP;
                                video.Port = Port;
                                video.UserName = UserName;
                                video.Password = Password;
                                video.Remark = Remark;
                                video.FaceRecognitionInterval = FaceRecognitionInterval;
                                video.UseFaceRecognition = UseFaceRecognition;
                                // A HashSet drops repeated IDs; the add handler already keeps the
                                // list free of duplicates, so this mainly turns the records into
                                // the ID set that Video stores.
                                video.FacePersonnelIDList = new HashSet<int>(this.PersonnelList.Select(c => c.ID));
                                YKTCmdHelper.Cmd0x0003((YKTMessageBag messageBag) =>
                                {
                                    this.BtnOK.IsEnabled = true;
                                    // A failed head shows the localized add-failure text with the
                                    // translated result code substituted, and the dialog stays
                                    // open for another attempt.
                                    if (messageBag.Head.IsFailed)
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1182), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                    }
                                    else
                                    {
                                        this.Close();
                                    }
                                }, video, FocusNode.Identity);

                            }
                            else
                            {
                                this.BtnOK.IsEnabled = true;
                            }
                        }
                        break;
                    case BusinessType.Modify://修改
                        {
                            // Modify proceeds only when the stored object is a Video and
                            // validation passes; otherwise the button is just re-enabled.
                            if (this.ModifyObject is Video && IsCheck())
                            {
                                // The existing object itself is changed rather than a copy, so the
                                // same instance passed to Cmd0x0005 carries the new values.
                                Video video = this.ModifyObject as Video;
                                video.Name = VideoName;
                                video.Brand = SelectedVideoBrand;
                                video.Mode = SelectedVideoDoorMode;
                                video.Channl = SelectedVideoChannl;
                                video.IP = IP;
                                video.Port = Port;
                                video.UserName = UserName;
                                video.Password = Password;
                                video.Remark = Remark;
                                video.UseFaceRecognition = UseFaceRecognition;
                                video.FaceRecognitionInterval = FaceRecognitionInterval;
                                video.FacePersonnelIDList = new HashSet<int>(this.PersonnelList.Select(c => c.ID));
                                YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode) =>
                                {
                                    // A non-null object in the reply means success; a null one
                                    // brings up the modify-failure message with the translated
                                    // result code.
                                    if (newObject != null)
                                    {
                                        this.Close();
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1183), LanguageManager.GetString(resultCode)));
                                    }

                                }, this.ModifyObject);
                            }
                            else
                            {
                                this.BtnOK.IsEnabled = true;
                            }
                        }
                        break;
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
            }
        }

        /// <summary>
        /// Checks run in a fixed order: name, then interval, then IP. The first failure shows its
        /// own message and returns false, so the user sees one problem at a time; a blank name with
        /// a bad IP, for example, reports only the name.
        /// </summary>
        private bool IsCheck()
        {

            if (string.IsNullOrWhiteSpace(this.VideoName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }
            if (this.UseFaceRecognition)
            {
                // An interval of 0 is rejected only when face recognition is on; the same 0 passes
                // when it is off.
                if (this.FaceRecognitionInterval < 1)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1184));
                    return false;
                }
            }

            if (!Selnetix.Comm.NetHelper.CheckIP(this.IP))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key991));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens a multi-select personnel tree dialog and, on OK, appends each chosen person not
        /// already in the list, matching by node ID. Picking someone who is already listed
        /// therefore still leaves a single row.
        /// </summary>
        private void btnAddPer_Click(object sender, RoutedEventArgs e)
        {
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Personnel, SelectedMode.Multi);
            dialog.ShowDialog((dialogResultArgs) =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        foreach (var item in dialog.SelectedTreeNodeList)
                        {
                            // ToList runs on every pass, so each lookup sees the records added
                            // earlier in this same loop as well as the ones present before.
                            var preson = this.PersonnelList.ToList().Find(c => c.ID == item.Node.Identity.ID);
                            if (preson == null)
                            {
                                PersonnelInfoRecord record = new PersonnelInfoRecord();
                                record.ID = item.Node.Identity.ID;
                                record.Name = item.Node.NodeName;
                                this.PersonnelList.Add(record);
                            }
                        }
                    }
                }
            });
        }

        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Removes every checked row, or shows a message when none is checked; counting first on a
        /// copy decides which of the two happens.
        /// </summary>
        private void btnDeletePer_Click(object sender, RoutedEventArgs e)
        {
            List<PersonnelInfoRecord> items = this.PersonnelList.ToList();
            int count = items.Count(c => c.IsChecked);
            if (count > 0)
            {
                // Count() is evaluated again on each pass, so the bound shrinks as rows are
                // removed.
                for (int i = 0; i < this.PersonnelList.Count(); i++)
                {
                    if (this.PersonnelList[i].IsChecked)
                    {
                        this.PersonnelList.RemoveAt(i);
                        // Stepping i back by one rechecks the index that the next row has shifted
                        // into. With rows A checked, B checked and C unchecked, A is removed at 0,
                        // i returns to 0, B is removed there, and then C at 0 is kept.
                        i--;
                    }
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1186));
            }
        }

        /// <summary>
        /// Holds the header check box, captured when it loads, so the row handler can set it to
        /// reflect the rows.
        /// </summary>
        System.Windows.Controls.CheckBox PerChkBox;
        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as System.Windows.Controls.CheckBox;
        }


        /// <summary>
        /// Checking the header marks every record as checked.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            this.PersonnelList.ToList().ForEach(c => c.IsChecked = true);
        }

        /// <summary>
        /// Unchecking the header clears the mark on every record.
        /// </summary>
        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            this.PersonnelList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Runs when a row's check state changes and syncs the header. All rows checked sets it,
        /// none checked clears it, and a mix leaves it as it was.
        /// </summary>
        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            var temp = this.PersonnelList.ToList();
            // Relies on PerChkBox having been captured by CheckBox_Loaded2 before any row changes.
            if (temp.Count(c => c.IsChecked) == this.PersonnelList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (temp.Count(c => c.IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }
    }
}
