/*
 * A WPF popup that copies card authorizations from one access controller to another after the user
 * confirms. It reads the source device's CardAuthorize rows through Cmd0x0008 and rebinds each row
 * to the target device. Each row is matched to one of the target's doors by door Tag equal to the
 * row's SDID. The matched rows go to an authorizer chosen by the target's DoorType. Its callback
 * fills the result list and the success and error counters, and IsInProcessOfLoading stays true
 * from confirmation until a result or an error comes back.
 */
using System;
using Selnetix.CustomControl;
using System.Collections.ObjectModel;
using Selnetix.DataStructure;
using System.Windows;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selnetix.Communication;

namespace Selnetix.YKT.Windows
{    
    public partial class PasteAuthorizeDialog : BasePopupWindow
    {
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="copyDevice">被复制授权的门禁控制器</param>
        /// <param name="pasteDevice">需要复制授权到的目标门禁控制器</param>
        public PasteAuthorizeDialog(MJNetDevice copyDevice, MJNetDevice pasteDevice)
        {
            // The result collection is created in the Loaded handler, not here, so it is null
            // until the window has loaded.
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PasteAuthorizeDialog_Loaded);

            this.CopyDevice = copyDevice;
            this.PasteDevice = pasteDevice;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 被复制授权的门禁控制器
        /// </summary>
        public MJNetDevice CopyDevice { get; private set; }

        /// <summary>
        /// 需要复制授权到的目标门禁控制器
        /// </summary>
        public MJNetDevice PasteDevice { get; private set; }

        /// <summary>
        /// 导入是否可用
        /// </summary>
        public bool PasteEnabled
        {
            get { return (bool)GetValue(ImportEnabledProperty); }
            set { SetValue(ImportEnabledProperty, value); }
        }
        /// <summary>
        /// PasteEnabled is registered under the name ImportEnabled, so markup bindings have to use
        /// that name to reach it.
        /// </summary>
        public static readonly DependencyProperty ImportEnabledProperty =
            DependencyProperty.Register("ImportEnabled", typeof(bool), typeof(PasteAuthorizeDialog), new PropertyMetadata(true));

        /// <summary>
        /// 导入结果集合
        /// </summary>
        public ObservableCollection<AuthorizeResultRecord> AuthorizeResultList
        {
            get { return (ObservableCollection<AuthorizeResultRecord>)GetValue(AuthorizeResultListProperty); }
            set { SetValue(AuthorizeResultListProperty, value); }
        }
        /// <summary>
        /// Defaults to null and is only set in the Loaded handler; btnPaste_Click calls Clear on
        /// it, so it relies on that handler having run.
        /// </summary>
        public static readonly DependencyProperty AuthorizeResultListProperty =
            DependencyProperty.Register("AuthorizeResultList", typeof(ObservableCollection<AuthorizeResultRecord>), typeof(PasteAuthorizeDialog), new PropertyMetadata(null));

        /// <summary>
        /// 成功导入的记录数
        /// </summary>
        public int SuccessCount
        {
            get { return (int)GetValue(SuccessCountProperty); }
            set { SetValue(SuccessCountProperty, value); }
        }
        /// <summary>
        /// The two counters are reset at the start of each paste and grow with every batch of
        /// results reported.
        /// </summary>
        public static readonly DependencyProperty SuccessCountProperty =
            DependencyProperty.Register("SuccessCount", typeof(int), typeof(PasteAuthorizeDialog), new PropertyMetadata(0));

        /// <summary>
        /// 导入失败的记录数
        /// </summary>
        public int ErrorCount
        {
            get { return (int)GetValue(ErrorCountProperty); }
            set { SetValue(ErrorCountProperty, value); }
        }
        public static readonly DependencyProperty ErrorCountProperty =
            DependencyProperty.Register("ErrorCount", typeof(int), typeof(PasteAuthorizeDialog), new PropertyMetadata(0));

        /// <summary>
        /// 是否处于复制或者导入的过程中
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }
        /// <summary>
        /// Set true when the user confirms a paste; every exit path in btnPaste_Click sets it back
        /// to false.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(PasteAuthorizeDialog), new PropertyMetadata(false));

        #endregion
        #region 窗口事件
        /// <summary>
        /// 窗口开始加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasteAuthorizeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself so that the result list is created only once, even if
            // Loaded fires again.
            this.Loaded -= new RoutedEventHandler(PasteAuthorizeDialog_Loaded);

            this.AuthorizeResultList = new ObservableCollection<AuthorizeResultRecord>();
        }
        #endregion

        #region 导出导入事件
        /// <summary>
        /// 点击关闭按钮时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 点击复制按钮时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPaste_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is read or sent until the user confirms; the message names the source and
            // target devices.
            try
            {
                MessageBoxEx.ShowDialog(
                      string.Format(
                          LanguageManager.GetString(CommKey.Comm_Key1880),
                          this.CopyDevice.Name,
                          this.PasteDevice.Name
                      )
                    , MessageBoxButtons.OKCancel
                    , new Action<DialogResultEx>(
                        (DialogResultEx dialogResult) =>
                        {
                            // Cancel or any other result leaves the current results and counters
                            // untouched.
                            if (dialogResult == DialogResultEx.OK)
                            {
                                this.IsInProcessOfLoading = true;

                                // Old results and counters are cleared so that each run shows only
                                // its own outcome.
                                this.AuthorizeResultList.Clear();
                                this.SuccessCount = 0;
                                this.ErrorCount = 0;

                                // The query selects every CardAuthorize row whose DeviceID and
                                // DeviceTypeID match the source device; it is passed as the single
                                // argument to Cmd0x0008.
                                string whereExpression = string.Format("select * from CardAuthorize where DeviceID={0} and DeviceTypeID={1}", this.CopyDevice.ID, this.CopyDevice.TypeID);

                                // The authorizer takes a map from device IP to rows; here it has
                                // exactly one entry, the target device's IP.
                                Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                                authorizeDic.Add(this.PasteDevice.IP, new List<CardAuthorize>());

                                List<Door> doorList = new List<Door>();
                                // Only the target's children that resolve to a tree node and whose
                                // type derives from Door are kept as match candidates for the
                                // rows.
                                foreach (IdentityGUID childId in this.PasteDevice.Childs)
                                {
                                    BaseViewNode childNode = DeviceTreeHelper.Single.GetNode(childId);
                                    if (childNode != null && BaseObject.IsSubclassOf((ObjectType)childNode.TypeID, ObjectType.Door) == true)
                                    {
                                        doorList.Add(childNode.ObjectInfo as Door);
                                    }
                                }

                                YKTCmdHelper.Cmd0x0008(new Action<DataTable>(
                                    (DataTable dataTable) =>
                                    {
                                        // A null table, a null Rows collection or zero rows all
                                        // mean there is nothing to copy, and end with the
                                        // Comm_Key1798 message.
                                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                                        {
                                            foreach (DataRow row in dataTable.Rows)
                                            {
                                                CardAuthorize authorize = new CardAuthorize();
                                                // FillObject loads the row's fields; the owning
                                                // device is then replaced by the target device, so
                                                // the copy belongs to it.
                                                authorize.FillObject(row, null);
                                                authorize.DeviceGuid = this.PasteDevice.Identity;

                                                // Rows are matched to target doors by door Tag
                                                // against the row's SDID; for example, a row with
                                                // SDID 2 goes to the target door whose Tag is 2.
                                                // Rows with no matching door are dropped without a
                                                // result record.
                                                int doorIndex = doorList.FindIndex(c => c.Tag == authorize.SDID);
                                                if (doorIndex != -1)
                                                {
                                                    authorize.DoorGuid = doorList[doorIndex].Identity;
                                                    authorizeDic[this.PasteDevice.IP].Add(authorize);
                                                }
                                            }

                                            BaseAuthorize authorizeActionObject = null;
                                            // Only these four door types have an authorizer; any
                                            // other DoorType leaves the object null and ends with
                                            // the Comm_Key1797 message.
                                            switch (this.PasteDevice.DoorType)
                                            {
                                                case ObjectType.DK402Door:
                                                    authorizeActionObject = new DKAuthorize();
                                                    break;
                                                case ObjectType.S7Door:
                                                    authorizeActionObject = new S7Authorize();
                                                    break;
                                                case ObjectType.BHCommDoor:
                                                    authorizeActionObject = new BLAuthorize();
                                                    break;
                                                case ObjectType.CU5816A:
                                                    authorizeActionObject = new CU5816Authorize();
                                                    break;
                                            }
                                            if (authorizeActionObject != null)
                                            {
                                                // The authorizer gets the full map even if every row
                                                // was dropped, in which case the IP's list is empty.
                                                authorizeActionObject.Authorize(
                                                    authorizeDic
                                                    , new Action<List<AuthorizeResultRecord>, bool>(
                                                        (List<AuthorizeResultRecord> resultRecordList, bool isFinished) =>
                                                        {
                                                            // Each time the callback runs, its records are
                                                            // appended and counted: OK codes go to SuccessCount
                                                            // and every other code goes to ErrorCount.
                                                            resultRecordList.ForEach(c => this.AuthorizeResultList.Add(c));
                                                            this.SuccessCount += resultRecordList.Count(c => c.ResultCode == YKTResultCode.OK);
                                                            this.ErrorCount += resultRecordList.Count(c => c.ResultCode != YKTResultCode.OK);

                                                            // The loading flag is cleared on every callback,
                                                            // whatever the value of isFinished.
                                                            this.IsInProcessOfLoading = false;
                                                        }
                                                    )
                                                );
                                            }
                                            else
                                            {
                                                this.IsInProcessOfLoading = false;
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1797));
                                            }
                                        }
                                        else
                                        {
                                            this.IsInProcessOfLoading = false;
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1798));
                                        }
                                    }
                                ), new object[] { whereExpression });
                            }
                        }
                    )
                );
            }
            catch (Exception ex)
            {                
                // Clears the loading flag and shows the exception message inside the localized
                // Comm_Key1792 text.
                this.IsInProcessOfLoading = false;

                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1792), ex.Message));
            }
        }
        #endregion
    }
}
