/*
 * Shows a list of the client sessions that currently have a logged-in operator, built from the
 * client manager's connection list. The list is filled once when the window loads. A right-click
 * on the grid attaches a context menu whose single item clears the list and rebuilds it from the
 * connection list as it stands at that moment.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// BrowseClientConnectDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BrowseClientConnectDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Dependency property that backs ClicentInfoList, so the grid binding sees when the
        /// collection object is replaced.
        /// </summary>
        public static readonly DependencyProperty ClicentInfoListProperty = DependencyProperty.Register("ClicentInfoList", typeof(ObservableCollection<ClientInfoRecord>), typeof(BrowseClientConnectDialog), new PropertyMetadata(null));
        public BrowseClientConnectDialog()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(BrowseClientConnectDialog_Loaded);
        }

        void BrowseClientConnectDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unhooks itself, so the list is built only on the first Loaded event,
            // even if the window loads again.
            this.Loaded -= new RoutedEventHandler(BrowseClientConnectDialog_Loaded);
            ClicentInfoList = new ObservableCollection<ClientInfoRecord>();
            foreach (YKTCommunication item in YKTClientManager.Single.ClientConnectList)
            {
                // Create returns null for sessions with no CurrentOperator, so those are skipped
                // here.
                ClientInfoRecord record = ClientInfoRecord.Create(item);
                if (record != null)
                    ClicentInfoList.Add(record);
            }
        }

        public ObservableCollection<ClientInfoRecord> ClicentInfoList
        {
            get { return (ObservableCollection<ClientInfoRecord>)GetValue(ClicentInfoListProperty); }
            set { SetValue(ClicentInfoListProperty, value); }
        }

        /// <summary>
        /// A new menu is built on each right-click and replaces the previous one, so the refresh
        /// item and its handler are never stacked up.
        /// </summary>
        private void BaseDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContextMenu menu = null;
            menu = new ContextMenu();
            MenuItem refush = null;
            refush = new MenuItem();
            refush.Header = LanguageManager.GetString(CommKey.Comm_Key1413);
            refush.Click += new RoutedEventHandler((o, ex) =>
                {
                    // Clearing the existing collection, rather than assigning a new one, keeps the
                    // grid bound to the same object.
                    ClicentInfoList.Clear();
                    foreach (YKTCommunication item in YKTClientManager.Single.ClientConnectList)
                    {
                        // Skips null sessions and sessions without an operator, for which
                        // Create returns null.
                        if (item != null && item.CurrentOperator != null)
                            ClicentInfoList.Add(ClientInfoRecord.Create(item));
                    }
                });
            menu.Items.Add(refush);
            this.dataGrid.ContextMenu = menu;
        }
    }
}
