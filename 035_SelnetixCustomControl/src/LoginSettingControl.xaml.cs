/*
 * Shows a popup for editing a list of server entries, each with a name, address and port. When the
 * window is built, it copies the entries from the ServiceInfoConfig singleton into a bindable
 * collection, or adds one blank row if the config has none. The add and delete buttons change only
 * that collection. OK runs three checks in order: blank fields, IP format, then unique names. The
 * first check that fails shows a localized warning and returns, and only input that passes all
 * three is copied back to the config, saved, and announced through ServiceInfoChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using Selnetix.Config;
using Selnetix.Comm;
using System.Windows.Threading;
using Selnetix.Language;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// LoginSettingControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoginSettingControl : BasePopupWindowV2
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginSettingControl()
        {
            this.InitializeComponent();

            //初始化设置信息
            this.InitInfo();
        }

        /// <summary>
        /// 初始化设置信息
        /// </summary>
        public void InitInfo()
        {
            // Each call makes a new collection and new records, so edits in the dialog leave the
            // config's objects untouched until OK copies them back.
            this.ServiceInfoList = new ObservableCollection<ServiceInfoRecord>();

            //获取配置信息
            var config = ServiceInfoConfig.Single;
            var serverInfo = config.ServiceInfoList;
            if (serverInfo != null && serverInfo.Count > 0)
            {
                serverInfo.ForEach(c =>
                {
                    this.ServiceInfoList.Add(new ServiceInfoRecord
                    {
                        Name = c.Name,
                        Address = c.Address,
                        Port = c.Port
                    });
                });
            }
            else
            {
                // With no saved entries, the grid still gets one editable row whose fields are all
                // default.
                this.ServiceInfoList.Add(new ServiceInfoRecord());
            }
        }

        #region 属性
        /// <summary>
        /// 背景图片
        /// </summary>
        public static readonly DependencyProperty BackgroundImgProperty =
                DependencyProperty.Register("BackgroundImg", typeof(string), typeof(LoginSettingControl), new PropertyMetadata("icon_loginbackground"));
        /// <summary>
        /// 背景图片
        /// </summary>
        public string BackgroundImg
        {
            get { return (string)GetValue(BackgroundImgProperty); }
            set { SetValue(BackgroundImgProperty, value); }
        }

        /// <summary>
        /// 服务信息列表
        /// </summary>
        public static readonly DependencyProperty ServiceInfoListProperty =
                DependencyProperty.Register("ServiceInfoList", typeof(ObservableCollection<ServiceInfoRecord>), typeof(LoginSettingControl), new PropertyMetadata(null));
        /// <summary>
        /// 服务信息列表
        /// </summary>
        public ObservableCollection<ServiceInfoRecord> ServiceInfoList
        {
            get { return (ObservableCollection<ServiceInfoRecord>)GetValue(ServiceInfoListProperty); }
            set { SetValue(ServiceInfoListProperty, value); }
        }

        #endregion

        #region 事件
        /// <summary>
        /// Raised only after a successful save in OnOKClick, with null event args.
        /// </summary>
        public event EventHandler ServiceInfoChanged;
        #endregion

        /// <summary>
        /// 增加服务信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddTimePermit_Click(object sender, RoutedEventArgs e)
        {
           
            //新增服务信息记录
            this.ServiceInfoList.Add(new ServiceInfoRecord());
        }

        /// <summary>
        /// 删除服务信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteTimePermit_Click(object sender, RoutedEventArgs e)
        {
            // The delete button's Tag carries the row it belongs to.
            var row = (sender as PathButton).Tag as ServiceInfoRecord;

            int index = this.ServiceInfoList.IndexOf(row);

            // IndexOf gives -1 for a row not in the list. The Count > 1 guard means a click on the
            // last remaining row does nothing, so the list never drops below one row.
            if (index != -1 && this.ServiceInfoList.Count > 1)
            {
                this.ServiceInfoList.RemoveAt(index);
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // If the list is null or empty, nothing is checked or saved, and DialogResult is not
            // set.
            if (this.ServiceInfoList != null && this.ServiceInfoList.Count > 0)
            {
                //空行校验
                int emptyRowsCount = this.ServiceInfoList.ToList().Where(c =>
                {
                    // A row fails if either its name or its address is null, empty or whitespace.
                    // Port is not checked.
                    if (string.IsNullOrWhiteSpace(c.Name) || string.IsNullOrWhiteSpace(c.Address))
                    {
                        return true;
                    }
                    return false;
                }).Count();

                if (emptyRowsCount > 0)
                {
                    //弹框警告
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1391));
                  
                    return;
                }

                //IP地址校验
                int notIPsCount = this.ServiceInfoList.Where(c =>
                {
                    // Blank addresses were already rejected above, so CheckIP only sees non-blank
                    // strings.
                    return !NetHelper.CheckIP(c.Address);
                }).Count();

                if (notIPsCount > 0)
                {
                    //弹框警告
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1390));
                    return;
                }

                //名称唯一性检查
                int nameRepeats = this.ServiceInfoList.Select(c => c.Name).Distinct().ToList().Count;
                if (nameRepeats != this.ServiceInfoList.Count)
                {
                    //弹框警告
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1389));
                    return;
                }

                //配置信息
                ServiceInfoConfig.Single.ServiceInfoList = new List<ServiceInfoRecord>();
                this.ServiceInfoList.ToList().ForEach(c =>
                {
                    ServiceInfoConfig.Single.ServiceInfoList.Add(new ServiceInfoRecord
                    {
                        Name = c.Name,
                        Address = c.Address,
                        Port = c.Port
                    });
                });
                // The save happens before the event fires, so handlers that read ServiceInfoConfig
                // see the new list.
                ServiceInfoConfig.Single.SaveConfig();

                #region 保存之后触发事件
                if (ServiceInfoChanged!=null)
                {
                    ServiceInfoChanged(this,null);
                }
                #endregion

                // DialogResult is set only on this success path. Every failed check returns before
                // it.
                DialogResult = DialogResultEx.OK;
            }
        }
    }
}
