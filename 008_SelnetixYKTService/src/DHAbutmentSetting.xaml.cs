/*
 * Edits the listen port and the name/password list for this integration, working on rows copied
 * from MelnoNexConfig. Rows are added through EditPasswordDialog, edited in place through the same
 * dialog, or removed through a right-click menu. Nothing reaches the configuration until OK. The
 * OK handler then checks that names and passwords are unique, rebuilds the configuration
 * dictionary keyed by each password's MD5, saves it, and closes the window once the user confirms
 * the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Selnetix.Config;
using Selnetix.Language;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using Selnetix.Comm;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// DHAbutmentSetting.xaml 的交互逻辑
    /// </summary>
    public partial class DHAbutmentSetting : BasePopupWindowV2
    {
        /// <summary>
        /// The metadata default of 6000 only holds until Loaded copies the configured port over it.
        /// </summary>
        public static readonly DependencyProperty ListenPortProperty = DependencyProperty.Register("ListenPort", typeof(int), typeof(DHAbutmentSetting), new PropertyMetadata(6000));
        public int ListenPort
        {
            get { return (int)GetValue(ListenPortProperty); }
            set { SetValue(ListenPortProperty, value); }
        }
        public static readonly DependencyProperty PasswordListProperty = DependencyProperty.Register("PasswordList", typeof(ObservableCollection<PasswordRecord>), typeof(DHAbutmentSetting), new PropertyMetadata(null));
        public ObservableCollection<PasswordRecord> PasswordList
        {
            get { return (ObservableCollection<PasswordRecord>)GetValue(PasswordListProperty); }
            set { SetValue(PasswordListProperty, value); }
        }

        public  DHAbutmentSetting()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(DHAbutmentSetting_Loaded);
        }

        void DHAbutmentSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unhooks itself, so the rows are copied from the configuration only once.
            this.Loaded -= new RoutedEventHandler(DHAbutmentSetting_Loaded);
            this.PasswordList = new ObservableCollection<PasswordRecord>();
            Dictionary<string, DHPasswordInfo> userInfoDic = MelnoNexConfig.Single.UserInfoDic;
            ListenPort = MelnoNexConfig.Single.ListenPort;
            PasswordRecord record;
            // Each entry is copied into a new PasswordRecord, so edits in the grid change the
            // copies and leave the configuration untouched until OK.
            foreach (KeyValuePair<string, DHPasswordInfo> item in userInfoDic)
            {
                record = new PasswordRecord();
                record.Name = item.Value.Name;
                record.Password = item.Value.Password;
                PasswordList.Add(record);
            }
        }

        /// <summary>
        /// The dialog is given no record, so it creates a new one; the row is added only when the
        /// dialog reports Yes.
        /// </summary>
        private void btnAddPassword_Click(object sender, RoutedEventArgs e)
        {
            EditPasswordDialog dialog = new EditPasswordDialog(Selnetix.CustomControl.BusinessType.Add);
            dialog.ShowDialog((dialogArgs) =>
                {
                    if (dialogArgs.DialogResult == Selnetix.CustomControl.DialogResultEx.Yes)
                    {
                        PasswordList.Add(dialog.CurrentRecord);
                    }
                });
        }

        private void password_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContextMenu menu = null;
            MenuItem modifyItem = null;
            MenuItem deleteItem = null;

            // Finds the row under the mouse; a click outside any row gives null and leaves the
            // menu empty.
            BaseNotifyPropertyChanged getRecord = this.passwordGrid.GetRow(sender, e.GetPosition((IInputElement)sender));
            menu = new ContextMenu();
            List<PasswordRecord> recordList = new List<PasswordRecord>();
            if (getRecord != null)
            {
                modifyItem = null;
                // Only the clicked row is used when it is the single selection or lies outside the
                // selection; otherwise the whole selection is used. For example, with three rows
                // selected, a right-click on one of them deletes all three, while a right-click on
                // an unselected row acts on that row alone.
                if (this.passwordGrid.SelectedItems.Count == 1 || !this.passwordGrid.SelectedItems.Contains(getRecord))
                {
                    recordList.Add(getRecord as PasswordRecord);
                }
                else
                {
                    foreach (PasswordRecord item in this.passwordGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

                if (recordList.Count == 1)
                {
                    modifyItem = new MenuItem();
                    modifyItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    modifyItem.Click += new RoutedEventHandler((o, ex) =>
                    {
                        // The dialog gets the grid's own record and writes into it, so the row
                        // changes at once through its change notifications.
                        EditPasswordDialog dialog = new EditPasswordDialog(BusinessType.Modify, getRecord as PasswordRecord);
                        dialog.ShowDialog(null);
                    });
                    menu.Items.Add(modifyItem);
                }

                if (recordList.Count >= 1)
                {
                    deleteItem = new MenuItem();
                    deleteItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    deleteItem.Click += new RoutedEventHandler((o, ex) =>
                    {
                        // recordList is captured when the menu is built, so Delete removes the
                        // rows chosen at that right-click.
                        recordList.ForEach(c => { PasswordList.Remove(c); });
                    });
                    menu.Items.Add(deleteItem);
                }
            }

            this.passwordGrid.ContextMenu = menu;
        }

        /// <summary>
        /// Rejects the save if any name or any password appears twice, because saved entries are
        /// keyed by the password's MD5 (as MelnoNexConfig reads them back).
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // For example, three rows where two share a name give two distinct names against a
            // count of three, and the save is refused.
            var distinctNames = PasswordList.Select(c => { return c.Name; }).Distinct().ToList();
            var distinctPasswords = PasswordList.Select(c => { return c.Password; }).Distinct().ToList();
            if (distinctNames.Count != PasswordList.Count||distinctPasswords.Count!=PasswordList.Count)
            {
                Selnetix.CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1483));
                return;
            }
            MelnoNexConfig.Single.ListenPort = ListenPort;
            // The dictionary is replaced rather than merged, so rows deleted in the grid also
            // disappear from the saved configuration.
            MelnoNexConfig.Single.UserInfoDic = new Dictionary<string, DHPasswordInfo>();
            DHPasswordInfo info;
            foreach (PasswordRecord item in PasswordList)
            {
                info = new DHPasswordInfo();
                info.Name = item.Name;
                info.Password = item.Password;
                info.MD5 = EncryptDecryptHelper.MD5Encrypt32(item.Password);
                if (!MelnoNexConfig.Single.UserInfoDic.ContainsKey(info.MD5))
                {
                    MelnoNexConfig.Single.UserInfoDic.Add(info.MD5, info);
                }
            }

            MelnoNexConfig.Single.SaveConfig();
            Selnetix.CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1484), (dialogResult) =>
            {
                this.Close();
            });
        }
    }
}
