/*
 * Shows card records in a paged grid, lets the user add, edit, copy, delete, unbind, report lost,
 * suspend and restore cards, and registers cards that come from a serial card reader or are typed
 * into a text box. The grid is kept in step with the shared CardHelper through its add, remove and
 * change events, which are subscribed on the first Loaded event. Each right click rebuilds
 * SelectedRecords and a new context menu, and the menu handlers read that list later, not the
 * grid's live selection. Actions on several cards, and state changes, run as chains of
 * asynchronous commands through CommFunction.AsynForeachList, where each step calls nextAction to
 * move on. A state change first fetches the card's stored device authorizations through
 * GetAuthorizeByCardNo, rewrites their status, pushes them to the devices and then saves the card.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.BM.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// CardManagerControl.xaml 的交互逻辑
    /// </summary>
    public partial class CardManagerControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Builds the two choice lists and the serial helper before anything is shown. Setting
        /// SelectedWiegandType to its registered default does not change the value, so WPF raises
        /// no change callback for that assignment. That callback writes through SerialPortUtil, so
        /// it can only run once the helper exists, and the Type assignment below gives the helper
        /// its starting type directly.
        /// </summary>
        public CardManagerControl()
        {
            InitializeComponent();

            this.WiegandTypeList = Selnetix.YKT.Windows.CommHelper.Fill<WiegandType>();
            this.CardSenderTypeList = Selnetix.YKT.Windows.CommHelper.Fill<CardSenderType>();

            this.SelectedWiegandType = WiegandType.Wiegand26Byte3;

            this.SerialPortUtil = new FCSerialPortUtil();
            this.SerialPortUtil.Type = SelectedWiegandType;
            // The handler stays attached for the life of the control. SerialPortUtil_DataReceived
            // turns each non-empty numeric reading into a card and a personnel binding.
            this.SerialPortUtil.DataReceived += SerialPortUtil_DataReceived;

            // Subscriptions to the shared singletons and to the grid are left to the first Loaded
            // event.
            this.Loaded += CardManagerControl_Loaded;
        }

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is removed from the
        /// visual tree and added again. Removing this handler first means the CardHelper events
        /// below are subscribed only once, so each card event changes the grid once and does not
        /// add duplicate rows.
        /// </summary>
        private void CardManagerControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= CardManagerControl_Loaded;

            CardHelper.Single.CardInfoAdded += Single_CardInfoAdded;
            CardHelper.Single.CardInfoRemove += Single_CardInfoRemove;
            CardHelper.Single.CardInfoChanged += Single_CardInfoChanged;

            // Removing before adding keeps a single right-click handler even if this code runs
            // again for the same grid.
            this.DataGrid.PreviewMouseRightButtonDown -= DataGrid_PreviewMouseRightButtonDown;
            this.DataGrid.PreviewMouseRightButtonDown += DataGrid_PreviewMouseRightButtonDown;

            // Links the dragging of card rows from this grid to the personnel tree. The
            // "path_card" argument is passed as it stands.
            new CardInfoDragDropHanlder(this.DataGrid, PersonnelTreeHelper.Single.TreeView, "path_card");
        }

        #region Property

        /// <summary>
        /// 卡片数据源
        /// </summary>
        public BaseDataGrid DataGrid
        {
            // Read through the paging control on every access, so each handler works on whichever
            // grid instance the paging control holds at that moment.
            get { return this.pagingDataGrid.CurrentDataGrid; }
        }

        /// <summary>
        /// 选中的卡片
        /// </summary>
        public List<CardInfoRecord> SelectedRecords { get; set; }

        /// <summary>
        /// 复制的卡片基本信息
        /// </summary>
        public CardInfoRecord CopyRecord { get; private set; }

        /// <summary>
        /// 视图树的树结构类型
        /// </summary>
        public ObjectType TreeType
        {
            get { return ObjectType.CardManager; }
        }

        #endregion

        #region IBindingControl 成员

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Focus is queued at Render priority and not set here, so it runs after pending layout
            // work, when the text box can accept focus. Other reader types need no focus because
            // their readings arrive through DataReceived.
            if (this.SelectedCardSenderType == CardSenderType.Keyboard)
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { this.txtCard.Focus(); }));

            //查询数据
            this.pagingDataGrid.QueryCardAction();
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Exit()
        {

        }

        #endregion

        /// <summary>
        /// Created once in the constructor. Its Wiegand type follows SelectedWiegandType, and
        /// SwitchButton_Checked and SwitchButton_Unchecked open and close its port.
        /// </summary>
        public FCSerialPortUtil SerialPortUtil { get; private set; }

        #region UseCardSender

        /// <summary>
        /// 是否开启吸卡器
        /// </summary>
        public bool UseCardSender
        {
            // Besides any change by the user, SwitchButton_Checked sets this back to false when no
            // port number is found or when opening the port fails.
            get { return (bool)GetValue(UseCardSenderProperty); }
            set { this.SetValue(UseCardSenderProperty, value); }
        }

        public static readonly DependencyProperty UseCardSenderProperty =
            DependencyProperty.Register("UseCardSender", typeof(bool), typeof(CardManagerControl), new PropertyMetadata(false));

        #endregion

        #region LampBrush

        /// <summary>
        /// Indicator colour for the reader port: red by default, lime after a successful open and
        /// white after the switch is turned off.
        /// </summary>
        public SolidColorBrush LampBrush
        {
            get { return (SolidColorBrush)GetValue(LampBrushProperty); }
            set { SetValue(LampBrushProperty, value); }
        }

        public static readonly DependencyProperty LampBrushProperty =
            DependencyProperty.Register("LampBrush", typeof(SolidColorBrush), typeof(CardManagerControl), new PropertyMetadata(Brushes.Red));

        #endregion

        #region Icon

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(string), typeof(CardManagerControl), new PropertyMetadata("path_lamp"));

        #endregion

        #region WiegandTypeList

        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<WiegandType, string>> WiegandTypeList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<KeyValuePair<WiegandType, string>>)GetValue(WiegandTypeListProperty); }
            set { SetValue(WiegandTypeListProperty, value); }
        }

        public static readonly DependencyProperty WiegandTypeListProperty =
            DependencyProperty.Register("WiegandTypeList", typeof(System.Collections.ObjectModel.ObservableCollection<KeyValuePair<WiegandType, string>>), typeof(CardManagerControl), new PropertyMetadata(null));

        #endregion

        #region SelectedWiegandType

        public WiegandType SelectedWiegandType
        {
            get { return (WiegandType)GetValue(SelectedWiegandTypeProperty); }
            set { SetValue(SelectedWiegandTypeProperty, value); }
        }

        /// <summary>
        /// The change callback copies each new Wiegand type onto SerialPortUtil, so after the
        /// constructor the helper's type matches the selection.
        /// </summary>
        public static readonly DependencyProperty SelectedWiegandTypeProperty =
            DependencyProperty.Register("SelectedWiegandType", typeof(WiegandType), typeof(CardManagerControl), new PropertyMetadata(WiegandType.Wiegand26Byte3, (o, e) =>
            {
                var control = o as CardManagerControl;
                var wiegandType = (WiegandType)e.NewValue;

                // The sender is this control type because the property is registered on
                // CardManagerControl. The helper is assigned in the constructor before any change
                // of value can occur.
                control.SerialPortUtil.Type = wiegandType;
            }));

        #endregion

        #region CardNo

        /// <summary>
        /// Holds the number typed for manual entry. btnAddCard_Click checks that it parses as an
        /// unsigned 64-bit integer and clears it afterwards.
        /// </summary>
        public string CardNo
        {
            get { return (string)GetValue(CardNoProperty); }
            set { SetValue(CardNoProperty, value); }
        }

        public static readonly DependencyProperty CardNoProperty =
            DependencyProperty.Register("CardNo", typeof(string), typeof(CardManagerControl), new PropertyMetadata(string.Empty));

        #endregion

        #region 读卡方式

        /// <summary>
        /// Choices for how cards are read. In this class only the Keyboard value changes behaviour,
        /// by moving focus to the text box.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<CardSenderType, string>> CardSenderTypeList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<KeyValuePair<CardSenderType, string>>)GetValue(CardSenderTypeListProperty); }
            set { SetValue(CardSenderTypeListProperty, value); }
        }

        public static readonly DependencyProperty CardSenderTypeListProperty =
            DependencyProperty.Register("CardSenderTypeList", typeof(System.Collections.ObjectModel.ObservableCollection<KeyValuePair<CardSenderType, string>>), typeof(CardManagerControl), new PropertyMetadata(null));

        public CardSenderType SelectedCardSenderType
        {
            get { return (CardSenderType)GetValue(SelectedCardSenderTypeProperty); }
            set { SetValue(SelectedCardSenderTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to Keyboard. The callback fires only when the value changes, so the first
        /// keyboard focus comes from Init and not from here.
        /// </summary>
        public static readonly DependencyProperty SelectedCardSenderTypeProperty =
            DependencyProperty.Register("SelectedCardSenderType", typeof(CardSenderType), typeof(CardManagerControl), new PropertyMetadata(CardSenderType.Keyboard, (o, e) =>
            {
                var sender = o as CardManagerControl;
                // Switching to any other reader type leaves focus where it is.
                if (sender.SelectedCardSenderType == CardSenderType.Keyboard)
                {
                    sender.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { sender.txtCard.Focus(); }));
                }
            }));

        #endregion

        /// <summary>
        /// 显示右键菜单
        /// </summary>
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetRow yields the record under the mouse, or null when the click lands on empty grid
            // space. Null leads to a menu that holds only the add item.
            var cardInfo = this.DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));

            //创建菜单
            var contextMenu = new ContextMenu();
            MenuItem item = null;

            // A new list is built on every right click and replaces the previous one. All menu
            // handlers read this list afterwards, not the grid's live selection.
            this.SelectedRecords = new List<CardInfoRecord>();

            // The clicked row is always included. If it is the only selection, or is not part of
            // the selection, it is used alone; otherwise the whole selection is used. Example:
            // with rows A, B and C selected, right-clicking B gives [A, B, C], while
            // right-clicking an unselected row D gives [D].
            if (cardInfo != null)
            {
                //要包含本身
                if (this.DataGrid.SelectedItems.Count == 1 || !this.DataGrid.SelectedItems.Contains(cardInfo))
                {
                    this.SelectedRecords.Add(cardInfo as CardInfoRecord);
                }
                else
                {
                    foreach (CardInfoRecord selectedCard in this.DataGrid.SelectedItems)
                    {
                        this.SelectedRecords.Add(selectedCard);
                    }
                }

                // Edit, copy, paste and the state actions act on SelectedRecords[0] only, so they
                // are offered only when a single record is chosen.
                if (this.SelectedRecords.Count == 1)
                {
                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key1166);//修改卡片
                    item.Click += item_ModifyCard_Click;
                    contextMenu.Items.Add(item);

                    new Separator();

                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key1881);//复制
                    item.Click += item_CopyCard_Click;
                    contextMenu.Items.Add(item);

                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key1879);//粘贴卡
                    item.Click += item_PasteCard_Click;
                    contextMenu.Items.Add(item);

                    new Separator();

                    // The state actions depend on the current state. Used offers report loss and
                    // suspend, Loss offers cancel loss and suspend, and Blacklist offers resume.
                    // Any other state, such as NoUse, adds no state action.
                    switch (this.SelectedRecords[0].CardState)
                    {
                        case CardState.Used:
                            item = new MenuItem();
                            item.Header = LanguageManager.GetString(CommKey.Comm_Key1873);//挂失卡片
                            item.Click += item_AddLoss_Click;
                            contextMenu.Items.Add(item);

                            item = new MenuItem();
                            item.Header = LanguageManager.GetString(CommKey.Comm_Key1874);//报停卡片
                            item.Click += item_AddBlacklist_Click;
                            contextMenu.Items.Add(item);
                            break;
                        case CardState.Loss:
                            item = new MenuItem();
                            item.Header = LanguageManager.GetString(CommKey.Comm_Key1875);//解除挂失
                            item.Click += item_RemoveLoss_Click;
                            contextMenu.Items.Add(item);

                            item = new MenuItem();
                            item.Header = LanguageManager.GetString(CommKey.Comm_Key1874);//报停卡片
                            item.Click += item_AddBlacklist_Click;
                            contextMenu.Items.Add(item);
                            break;
                        case CardState.Blacklist:
                            item = new MenuItem();
                            item.Header = LanguageManager.GetString(CommKey.Comm_Key1876);//解停卡片
                            item.Click += item_RemoveBlacklist_Click;
                            contextMenu.Items.Add(item);
                            break;
                    }

                    new Separator();
                }

                // Delete is offered for any non-empty selection and handles every record in it.
                if (this.SelectedRecords.Count >= 1)
                {
                    item = new MenuItem();
                    item.Header = LanguageManager.GetString(CommKey.Comm_Key455);//删除卡片
                    item.Click += item_DeleteCard_Click;
                    contextMenu.Items.Add(item);

                    // Unbinding appears when at least one record is bound to personnel
                    // (PersonnelID above 0), but item_DeleteBinding_Click then processes every
                    // selected record. Example: with three records selected and one of them bound,
                    // the count is 1, so the item is shown, and choosing it unbinds all three and
                    // resets them to NoUse.
                    var bindingCount = this.SelectedRecords.Count(c => c.CardInfo.PersonnelID > 0);
                    if (bindingCount > 0)
                    {
                        new Separator();
                        item = new MenuItem();
                        item.Header = LanguageManager.GetString(CommKey.Comm_Key1877);//删除绑定关系
                        item.Click += item_DeleteBinding_Click;
                        contextMenu.Items.Add(item);
                    }
                }
            }
            else
            {
                item = new MenuItem();
                item.Header = LanguageManager.GetString(CommKey.Comm_Key1878);//添加卡片
                item.Click += item_AddCard_Click;
                contextMenu.Items.Add(item);
            }

            // The grid's ContextMenu is replaced on every press, before the menu opens, so it
            // matches the row that was just clicked.
            this.DataGrid.ContextMenu = contextMenu;
        }

        /// <summary>
        /// 添加卡片
        /// </summary>
        private void item_AddCard_Click(object sender, RoutedEventArgs e)
        {
            // Opens the add dialog modally. This handler does not touch the grid itself.
            var editDialog = new EditCardInfoDialog(BusinessType.Add);
            editDialog.ShowDialog();
        }

        /// <summary>
        /// 删除卡片
        /// </summary>
        private void item_DeleteCard_Click(object sender, RoutedEventArgs e)
        {
            // Cards are deleted only inside the confirm callback and only for the OK result.
            // Cancel leaves everything unchanged.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key71), MessageBoxButtons.OK | MessageBoxButtons.Cancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    // Checked inside the callback because SelectedRecords is read when the user
                    // confirms, not when the menu item was clicked.
                    if (this.SelectedRecords == null || this.SelectedRecords.Count == 0)
                        return;

                    //获取数据集合
                    List<CardInfoRecord> recordList = new List<CardInfoRecord>();
                    // The records are copied into a separate list, and that list is handed to the
                    // loop. After every record has been handled, the completion step queries the
                    // grid again and shows the finished message.
                    foreach (CardInfoRecord record in this.SelectedRecords)
                        recordList.Add(record);

                    //循环
                    CommFunction.AsynForeachList(recordList, (item, nextAction) =>
                    {
                        //解绑人员
                        if (item.CardInfo.PersonnelID > 0)
                        {
                            PersonnelTreeHelper.Single.UnAuthorizeToPersonnel(new List<int>() { item.CardInfo.PersonnelID }, () =>
                            {
                                #region 删除卡

                                // Cmd0x0004 receives the card's identity, built from type Card,
                                // the card's ID and 0. Its result is not checked on this path, and
                                // the query at the end shows whatever remains.
                                YKTCmdHelper.Cmd0x0004(deleteResult =>
                                {
                                    nextAction();
                                }, new IdentityGUID(ObjectType.Card, item.CardInfo.ID, 0));

                                #endregion
                            });
                        }
                        else if (!string.IsNullOrWhiteSpace(item.CardNo))
                        {
                            PersonnelTreeHelper.Single.UnAuthorizeToCard(new List<int>() { item.CardInfo.ID }, () =>
                            {
                                #region 删除卡

                                YKTCmdHelper.Cmd0x0004(deleteResult =>
                                {
                                    nextAction();
                                }, new IdentityGUID(ObjectType.Card, item.CardInfo.ID, 0));

                                #endregion
                            });
                        }
                        else
                        {
                            #region 删除卡

                            // Only this path, for cards with neither personnel nor card number,
                            // removes the row from the grid at once, and only when the command
                            // reports success.
                            YKTCmdHelper.Cmd0x0004(deleteResult =>
                            {
                                //移除
                                if (YKTResultCodeHelper.IsOK(deleteResult))
                                {
                                    var itemSource = this.DataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>;

                                    // IndexOf returns -1 when the record is no longer in the
                                    // current page's source, for example after
                                    // Single_CardInfoRemove has already dropped the row with that
                                    // ID.
                                    var removeIndex = itemSource.IndexOf(item);
                                    if (removeIndex != -1)
                                        itemSource.RemoveAt(removeIndex);
                                }
                                nextAction();
                            }, new IdentityGUID(ObjectType.Card, item.CardInfo.ID, 0));

                            #endregion
                        }
                    }, () =>
                    {
                        //刷新
                        this.pagingDataGrid.QueryCardAction();
                        //提示
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                    });
                }
            });
        }

        /// <summary>
        /// 修改卡片
        /// </summary>
        private void item_ModifyCard_Click(object sender, RoutedEventArgs e)
        {
            // Only the first record is edited. The menu offers this item only when a single record
            // is chosen.
            if (this.SelectedRecords != null && this.SelectedRecords.Count > 0)
            {
                var editDialog = new EditCardInfoDialog(BusinessType.Modify, this.SelectedRecords[0]);
                editDialog.ShowDialog();
            }
        }

        /// <summary>
        /// 复制卡片
        /// </summary>
        private void item_CopyCard_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedRecords != null && this.SelectedRecords.Count > 0)
            {
                // CopyRecord keeps this record until the next copy, and later right clicks do not
                // change it, so it can be pasted onto a card chosen afterwards.
                this.CopyRecord = this.SelectedRecords[0];
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1882));
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1883));
            }
        }


        /// <summary>
        /// 粘贴卡片
        /// </summary>
        private void item_PasteCard_Click(object sender, RoutedEventArgs e)
        {
            // Pasting needs a record copied earlier and a current target. If either is missing,
            // the same message as a failed copy is shown.
            if (this.CopyRecord != null && this.SelectedRecords != null && this.SelectedRecords.Count > 0)
            {
                // The copied card's info is passed first and the target card's info second.
                var dialog = new PasteCardAuthorizeDialog(this.CopyRecord.CardInfo, this.SelectedRecords[0].CardInfo);
                dialog.ShowDialog();
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1883));
            }
        }

        /// <summary>
        /// 删除绑定关系
        /// </summary>
        private void item_DeleteBinding_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same confirm-then-loop pattern as deletion, but the cards are kept and
            // only their binding and authorizations are removed.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key73), MessageBoxButtons.OK | MessageBoxButtons.Cancel, dialogResult =>
            {
                if (dialogResult == DialogResultEx.OK)
                {
                    if (this.SelectedRecords == null || this.SelectedRecords.Count == 0)
                        return;

                    List<CardInfoRecord> recordList = new List<CardInfoRecord>();
                    foreach (var record in this.SelectedRecords)
                        recordList.Add(record);

                    //循环
                    CommFunction.AsynForeachList(recordList, (item, nextAction) =>
                    {
                        #region 取消授权权限

                        // For each card, its authorizations are removed, then the binding is
                        // dropped in CardHelper, the card is reset to unbound NoUse and it is
                        // saved with Cmd0x0005. nextAction runs after the save answers, whatever
                        // its result.
                        PersonnelTreeHelper.Single.UnAuthorizeToCard(new List<int>() { item.CardInfo.ID }, () =>
                        {
                            CardHelper.Single.RemoveBindingReletion(item.CardInfo);

                            //修改卡状态
                            item.CardInfo.PersonnelID = 0;
                            // CardInfoRecord keeps its own CardState next to the card's integer
                            // field, so both are set. This keeps the grid row consistent before
                            // the final query.
                            item.CardInfo.CardState = (int)CardState.NoUse;
                            item.CardState = CardState.NoUse;

                            YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                            {
                                nextAction();
                            }, item.CardInfo);

                        }, false);

                        #endregion
                    }, () =>
                    {
                        //刷新
                        this.pagingDataGrid.QueryCardAction();
                        //提示
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key74));
                    });
                }
            });
        }

        /// <summary>
        /// 挂失卡片
        /// </summary>
        private void item_AddLoss_Click(object sender, RoutedEventArgs e)
        {
            // Report loss fetches every stored authorization for the card with the device status
            // rewritten for Loss, pushes the authorizations to the devices one device type at a
            // time, and saves the card's new state.
            if (this.SelectedRecords == null || this.SelectedRecords.Count == 0)
                return;

            // For Loss, GetAuthorizeByCardNo writes status 0x01 on BHCommDevice authorizations.
            // The result maps device type to device IP to a list of authorizations.
            GetAuthorizeByCardNo(this.SelectedRecords[0].CardNo, CardState.Loss, resultDic =>
            {
                if (resultDic.Count > 0)
                {
                    // Each loop step handles one device type together with its IP-to-list
                    // dictionary.
                    var enumerableList = resultDic.ToList();
                    CommFunction.AsynForeachList(enumerableList, (item, nextAction) =>
                    {
                        BLAuthorize blAuthorize = null;
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        blAuthorize = new BLAuthorize();

                        // Only BHCommDevice types are pushed. Other types, DK402 among them, are
                        // skipped by calling nextAction at once, and GetAuthorizeByCardNo does not
                        // rewrite their status either.
                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            // Authorize receives every authorization for this device type, grouped
                            // by IP. When its callback reports a non-empty result list, the card's
                            // state is set to Loss and saved, and then the loop moves on. With two
                            // BHCommDevice types, the card is saved once for each type.
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    this.SelectedRecords[0].CardInfo.CardState = (int)CardState.Loss;
                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, this.SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    }, () =>
                    {
                        // Shown after every device type has been handled.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key75));
                    });
                }
                else
                {
                    // An empty result means the card has no stored authorization rows, or none of
                    // its devices is in the device tree. Nothing is changed.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key76));
                }
            });
        }

        /// <summary>
        /// 解除挂失
        /// </summary>
        private void item_RemoveLoss_Click(object sender, RoutedEventArgs e)
        {
            // Cancel loss follows the same flow as report loss, but asks for CardState.Used, so
            // BHCommDevice statuses become 0x00 and the card is saved as Used.
            if (this.SelectedRecords == null || this.SelectedRecords.Count == 0)
                return;

            GetAuthorizeByCardNo(this.SelectedRecords[0].CardNo, CardState.Used, resultDic =>
            {
                if (resultDic.Count > 0)
                {
                    var enumerableList = resultDic.ToList();
                    CommFunction.AsynForeachList(enumerableList, (item, nextAction) =>
                    {
                        BLAuthorize blAuthorize = null;
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        blAuthorize = new BLAuthorize();

                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    this.SelectedRecords[0].CardInfo.CardState = (int)CardState.Used;

                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, this.SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    }, () =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key77));
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key76));
                }
            });
        }

        /// <summary>
        /// 报停卡片
        /// </summary>
        private void item_AddBlacklist_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedRecords == null || this.SelectedRecords.Count == 0)
                return;

            // Suspend follows the same flow with CardState.Blacklist, which writes status 0x02 and
            // saves the card as Blacklist. It is offered for cards in the Used and Loss states.
            GetAuthorizeByCardNo(this.SelectedRecords[0].CardNo, CardState.Blacklist, resultDic =>
            {
                if (resultDic.Count > 0)
                {
                    var enumerableList = resultDic.ToList();
                    CommFunction.AsynForeachList(enumerableList, (item, nextAction) =>
                    {
                        BLAuthorize blAuthorize = null;
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        blAuthorize = new BLAuthorize();

                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    this.SelectedRecords[0].CardInfo.CardState = (int)CardState.Blacklist;

                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, this.SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    }, () =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key78));
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key76));
                }
            });
        }

        /// <summary>
        /// 解除报停
        /// </summary>
        private void item_RemoveBlacklist_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedRecords == null || this.SelectedRecords.Count == 0)
                return;

            // Resume uses CardState.Used, as cancel loss does, so both write the same statuses and
            // the same state. They differ only in the message shown at the end.
            GetAuthorizeByCardNo(this.SelectedRecords[0].CardNo, CardState.Used, resultDic =>
            {
                if (resultDic.Count > 0)
                {
                    var enumerableList = resultDic.ToList();
                    CommFunction.AsynForeachList(enumerableList, (item, nextAction) =>
                    {
                        BLAuthorize blAuthorize = null;
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        blAuthorize = new BLAuthorize();

                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    this.SelectedRecords[0].CardInfo.CardState = (int)CardState.Used;

                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, this.SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    }, () =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key79));
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key76));
                }
            });
        }

        /// <summary>
        /// 监听添加卡片
        /// </summary>
        private void Single_CardInfoAdded(object sender, CardInfoEventArgs e)
        {
            // Ignored when the event carries no card, or before the first query has set an
            // ItemsSource. Otherwise a new record is appended to the current source.
            if (e.CardInfo != null)
            {
                if (this.DataGrid.ItemsSource != null)
                {
                    var newItem = CardInfoRecord.Create(e.CardInfo);

                    var itemSource = this.DataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>;
                    // Adding to the ObservableCollection updates the grid through its
                    // collection-changed notification.
                    itemSource.Add(newItem);
                }
            }
        }

        /// <summary>
        /// 监听移除卡片
        /// </summary>
        private void Single_CardInfoRemove(object sender, CardInfoEventArgs e)
        {
            // Removes the row whose card ID matches the ID of the event's card. Rows are matched
            // by ID, not by reference.
            if (this.DataGrid.ItemsSource != null)
            {
                if (e.CardInfo != null)
                {
                    if (this.DataGrid.ItemsSource != null)
                    {
                        var itemSource = this.DataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>;
                        if (itemSource != null)
                        {
                            // The search runs over a ToList snapshot, and the found item is then
                            // removed from the live collection. Only the first match is removed.
                            var findItem = itemSource.ToList().Find(c => (c as CardInfoRecord).CardInfo.ID == e.CardInfo.ID);
                            if (findItem != null)
                            {
                                itemSource.Remove(findItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 监听修改卡片
        /// </summary>
        private void Single_CardInfoChanged(object sender, CardInfoChangedEventArgs e)
        {
            // Finds the row by the old card's ID and replaces it with a fresh record built from
            // the new card info.
            if (this.DataGrid.ItemsSource != null)
            {
                if (e.OldCardInfo != null && e.NewCardInfo != null)
                {
                    if (this.DataGrid.ItemsSource != null)
                    {
                        var itemSource = this.DataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>;
                        if (itemSource != null)
                        {
                            var findItem = itemSource.ToList().Find(c => (c as CardInfoRecord).CardInfo.ID == e.OldCardInfo.ID);
                            if (findItem != null)
                            {
                                var newItem = CardInfoRecord.Create(e.NewCardInfo);

                                // Replacing through the indexer keeps the row in its position, and
                                // ObservableCollection reports the change as a replace.
                                var index = itemSource.IndexOf(findItem);
                                if (index != -1)
                                    itemSource[index] = newItem;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 第三方读卡
        /// </summary>
        private void btnCpu_Click(object sender, RoutedEventArgs e)
        {
            // Opens the third-party reader dialog modally. Nothing in this class reads its
            // results.
            var dialog = new CpuCardSenderManager();
            dialog.ShowDialog();
        }

        /// <summary>
        /// 按卡号获取授权
        /// </summary>
        private void GetAuthorizeByCardNo(string cardNo, CardState cardState, Action<Dictionary<ObjectType, Dictionary<string, List<CardAuthorize>>>> resultAction)
        {
            // Reads the CardAuthorize table by card number and builds a map from device type to
            // device IP to the card's authorizations. Example: rows r1 and r2 on the device at IP
            // A and row r3 on IP B, all of type T, give {T: {A: [r1, r2], B: [r3]}}. resultAction
            // is called from the query callback once all rows are read, with an empty map when the
            // table is null or empty.
            Dictionary<ObjectType, Dictionary<string, List<CardAuthorize>>> cardAuthorizeDic = new Dictionary<ObjectType, Dictionary<string, List<CardAuthorize>>>();
            Dictionary<string, List<CardAuthorize>> itemDic = new Dictionary<string, List<CardAuthorize>>();

            // Default parameters shared by every row whose device is neither a BHCommDevice nor a
            // DK402. Those rows all keep this one instance.
            var paramsInfo = new BLAuthorizeParamsInfo();
            paramsInfo.InitDefaultValue();

            // Single quotes in the card number are doubled, and a null number becomes empty, so
            // the value stays inside one SQL string literal.
            var sql = string.Format("select * from CardAuthorize where CardNo = '{0}'", (cardNo ?? string.Empty).Replace("'", "''"));
            YKTCmdHelper.Cmd0x0008(dataTable =>
            {
                if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        var itemInfo = new CardAuthorize();
                        itemInfo.AuthorizeParams = paramsInfo;
                        itemInfo.PersonnelName = DBHelper.GetData<string>(dataRow["PersonnelName"]);

                        // index is the read position in the row's Data bytes. It starts at 0 for
                        // each row, and each Read call advances it.
                        var index = 0;
                        var deviceType = DBHelper.GetData<ObjectType>(dataRow["DeviceTypeID"]);
                        var deviceID = DBHelper.GetData<int>(dataRow["DeviceID"]);
                        var doorType = DBHelper.GetData<ObjectType>(dataRow["DoorTypeID"]);
                        var doorID = DBHelper.GetData<int>(dataRow["DoorID"]);
                        var password = DBHelper.GetData<string>(dataRow["Password"]);
                        var data = DBHelper.GetData<byte[]>(dataRow["Data"]);

                        // The stored password is decrypted and used only if it parses as an
                        // unsigned 32-bit number. Otherwise Password keeps its default.
                        password = EncryptDecryptHelper.Decrypt(password);
                        itemInfo.ID = DBHelper.GetData<int>(dataRow["ID"]);
                        itemInfo.DeviceGuid = new IdentityGUID(deviceType, deviceID, 0);
                        itemInfo.DoorGuid = new IdentityGUID(doorType, doorID, 0);
                        itemInfo.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                        itemInfo.CardID = DBHelper.GetData<int>(dataRow["CardID"]);
                        itemInfo.CardNo = DBHelper.GetData<string>(dataRow["CardNo"]);
                        itemInfo.SDID = DBHelper.GetData<int>(dataRow["SDID"]);

                        uint passNum = 0;
                        if (UInt32.TryParse(password, out passNum))
                        {
                            itemInfo.Password = passNum;
                        }

                        //找到设备节点
                        var deviceNode = DeviceTreeHelper.Single.GetNode(itemInfo.DeviceGuid);

                        // Only BHCommDevice authorizations get a new status: Loss writes 0x01,
                        // Blacklist writes 0x02 and Used writes 0x00. Any other state leaves the
                        // status that was read from Data.
                        if (BaseObject.IsSubclassOf(deviceType, ObjectType.BHCommDevice))
                        {
                            var authorizeParams = new BLAuthorizeParamsInfo();
                            authorizeParams.Read(data, ref index);
                            itemInfo.AuthorizeParams = authorizeParams;

                            switch (cardState)
                            {
                                case CardState.Loss:
                                    authorizeParams.Status = 0x01;
                                    break;
                                case CardState.Blacklist:
                                    authorizeParams.Status = 0x02;
                                    break;
                                case CardState.Used:
                                    authorizeParams.Status = 0x00;
                                    break;
                            }
                        }
                        else if (BaseObject.IsSubclassOf(deviceType, ObjectType.DK402))
                        {
                            // DK402 parameters are parsed, but their status is left as stored.
                            var authorizeParams = new DKAuthorizeParamsInfo();
                            authorizeParams.Read(data, ref index);
                            itemInfo.AuthorizeParams = authorizeParams;
                        }

                        // Rows whose device is not in the device tree are dropped. Entries are
                        // grouped by the device object's own ObjectType and by its IP, so several
                        // doors on one device share a list.
                        if (deviceNode != null)
                        {
                            var netDevInfo = deviceNode.ObjectInfo as MJNetDevice;

                            // itemDic is reused as the out variable, so before anything is added
                            // it points at the inner map for the current device type.
                            if (cardAuthorizeDic.TryGetValue(netDevInfo.ObjectType, out itemDic))
                            {
                                if (itemDic.ContainsKey(netDevInfo.IP))
                                {
                                    itemDic[netDevInfo.IP].Add(itemInfo);
                                }
                                else
                                {
                                    itemDic.Add(netDevInfo.IP, new List<CardAuthorize>() { itemInfo });
                                }
                            }
                            else
                            {
                                itemDic = new Dictionary<string, List<CardAuthorize>>();
                                itemDic.Add(netDevInfo.IP, new List<CardAuthorize>() { itemInfo });
                                cardAuthorizeDic.Add(netDevInfo.ObjectType, itemDic);
                            }
                        }
                    }
                }

                // Runs inside the query callback, so callers receive the map only after the query
                // has finished.
                resultAction(cardAuthorizeDic);
            }, sql);
        }

        /// <summary>
        /// 打开
        /// </summary>
        private void SwitchButton_Checked(object sender, RoutedEventArgs e)
        {
            // GetComNum returns -1 when no port number is available. In that case the port is not
            // opened, the switch state is reset and a message is shown.
            var comNum = SerialHelper.GetComNum();
            SerialPortUtil.PortName = string.Format("COM{0}", comNum);

            if (comNum != -1)
            {
                // OpenPort reports errors through the callback, which resets UseCardSender and
                // shows the error. The lamp turns lime only when OpenPort returns true.
                var result = SerialPortUtil.OpenPort(errorStr =>
                {
                    this.UseCardSender = false;
                    MessageBoxEx.ShowDialog(errorStr);
                });
                if (result)
                    this.LampBrush = Brushes.Lime;
            }
            else
            {
                this.UseCardSender = false;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key80));
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void SwitchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // Closes the port only if it is open. The lamp turns white either way.
            if (this.SerialPortUtil.IsOpen)
            {
                this.SerialPortUtil.ClosePort(errorStr => { MessageBoxEx.ShowDialog(errorStr); });
            }

            this.LampBrush = Brushes.White;
        }


        /// <summary>
        /// Handles one reading from the serial reader. A non-empty numeric reading leads to one of
        /// three cases: an unknown card is created and bound to a personnel record; a known card
        /// with no bound personnel gets a new personnel record and a binding; a known card that is
        /// already bound is left as it is, with no message. Non-numeric readings are ignored.
        /// </summary>
        private void SerialPortUtil_DataReceived(DataReceivedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.DataReceived))
            {
                ulong result = 0;
                // The lookup below and the new card's Name and CardNo all use the parsed value's
                // ToString, as the manual entry does. A reading with leading zeros, such as
                // "00123", is looked up and stored as "123".
                if (ulong.TryParse(e.DataReceived, out result))
                {
                    //搜索卡
                    var findCard = CardHelper.Single.GetCardInfo(result.ToString());
                    // For an unknown number the card is created first. The personnel record and
                    // the binding follow in its callback because both need the card's new ID.
                    if (findCard == null)
                    {
                        //创建卡
                        var newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                        newCardInfo.Name = result.ToString();
                        newCardInfo.CardNo = result.ToString();
                        // New cards start as unbound IC cards in the NoUse state with an empty
                        // remark.
                        newCardInfo.CardType = (int)CardType.IC;
                        newCardInfo.CardState = (int)CardState.NoUse;
                        newCardInfo.Remark = string.Empty;

                        CardHelper.Single.CreateCardObject(newCardInfo, (resultCode, newCard) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The ID of the created card is copied back onto the local object.
                                newCardInfo.ID = newCard.ID;

                                //创建人员
                                var newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                                // Placeholder personnel are named with a localized prefix followed
                                // by the card number. This path takes the prefix from
                                // Comm_Key3235, while the manual path takes it from Comm_Key2974
                                // for new cards, so the same number can produce different names.
                                newPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), newCard.CardNo);
                                newPersonnel.Nationality = (int)NationCode.Other;
                                newPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                                // An existing personnel node with exactly this name is reused
                                // instead of creating a second record, and the new card is bound
                                // to it.
                                var personnelNode = PersonnelTreeHelper.Single.GetNode(newPersonnel.Name);
                                if (personnelNode == null)
                                {
                                    // The personnel record is created, and the card is then bound
                                    // to the ID of the returned record. Binding failures are shown
                                    // together with the result text.
                                    PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode2, newPersonnel2) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                        {
                                            //绑定卡到人员
                                            PersonnelTreeHelper.Single.BindingCardInfo(newCard, newPersonnel2.ID, resultCode3 =>
                                            {
                                                if (!YKTResultCodeHelper.IsOK(resultCode3))
                                                {
                                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key81), LanguageManager.GetString(resultCode3)));
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // If the personnel record cannot be created, the card
                                            // is reset to unbound NoUse and saved with Cmd0x0005.
                                            // Only an error from that save is reported.
                                            newCard.PersonnelID = 0;
                                            newCard.CardState = (int)CardState.NoUse;

                                            YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode6))
                                                {
                                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key82), LanguageManager.GetString(resultCode6)));
                                                    return;
                                                }
                                            }, newCard);
                                        }
                                    });
                                }
                                else
                                {
                                    //绑定卡到人员
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCard, personnelNode.Identity.ID, resultCode3 =>
                                    {
                                        if (!YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key81), LanguageManager.GetString(resultCode3)));
                                        }
                                    });
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key83), LanguageManager.GetString(resultCode)));
                                return;
                            }
                        });
                    }
                    else
                    {
                        // For a known number only its binding is checked. GetBindingPersonnel
                        // looks the personnel up by card number.
                        var findCardInfo = findCard.ObjectInfo as Card;
                        var findPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel(findCardInfo.CardNo);
                        if (findPersonnel == null)
                        {
                            // newCardInfo is the same object as findCardInfo, so a reset below
                            // changes the card held by the found node.
                            var newCardInfo = findCard.ObjectInfo as Card;

                            //创建人员
                            var newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                            // Unlike in the new-card case, this placeholder gets no Nationality
                            // value.
                            newPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), newCardInfo.CardNo);
                            newPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode2, newPersonnel2) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    //绑定卡到人员
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel2.ID, resultCode3 =>
                                    {
                                        if (!YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key81), LanguageManager.GetString(resultCode3)));
                                        }
                                    });
                                }
                                else
                                {
                                    newCardInfo.PersonnelID = 0;
                                    newCardInfo.CardState = (int)CardState.NoUse;

                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode6))
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key82), LanguageManager.GetString(resultCode6)));
                                            return;
                                        }
                                    }, newCardInfo);
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加卡片
        /// </summary>
        private void btnAddCard_Click(object sender, RoutedEventArgs e)
        {
            // Manual entry follows the same three cases as a serial reading, except that a card
            // which is already bound shows a message and new cards get extra personnel fields.
            // Empty or non-numeric input shows a message and returns, keeping the typed text.
            if (string.IsNullOrWhiteSpace(this.CardNo))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key84));
                return;
            }

            ulong result = 0;
            // Input such as "12a" or "-5" fails to parse here.
            if (!ulong.TryParse(CardNo, out result))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key85));
                return;
            }

            //搜索卡
            var findCard = CardHelper.Single.GetCardInfo(result.ToString());
            if (findCard == null)
            {
                var newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                // As in the serial path, both Name and CardNo come from the parsed value. For
                // example, "007" is stored as "7", which matches the key used in the lookup above.
                newCardInfo.Name = result.ToString();
                newCardInfo.CardNo = result.ToString();
                newCardInfo.CardType = (int)CardType.IC;
                newCardInfo.CardState = (int)CardState.NoUse;
                newCardInfo.Remark = string.Empty;

                CardHelper.Single.CreateCardObject(newCardInfo, (resultCode, newCard) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        newCardInfo.ID = newCard.ID;

                        //创建人员
                        var newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        // New personnel from manual entry use the Comm_Key2974 prefix. Only on
                        // this path do they also get attendance enabled, ClassesID 1, FeatureType
                        // 2 and a FaceID.
                        newPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key2974), newCard.CardNo);
                        newPersonnel.Nationality = (int)NationCode.Other;
                        newPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                        newPersonnel.UseAttendance = true;
                        newPersonnel.ClassesID = 1;
                        newPersonnel.FeatureType = 2;
                        // FaceID is a new GUID string for each personnel record created here.
                        newPersonnel.FaceID = Guid.NewGuid().ToString();

                        // As in the serial path, an existing node with this name gets the card
                        // bound to it instead of a new record being created.
                        var personnelNode = PersonnelTreeHelper.Single.GetNode(newPersonnel.Name);
                        if (personnelNode == null)
                        {
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode2, newPersonnel2) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    //绑定卡到人员
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCard, newPersonnel2.ID, resultCode3 =>
                                    {
                                        if (!YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key81), LanguageManager.GetString(resultCode3)));
                                        }
                                    });
                                }
                                else
                                {
                                    // If the personnel record cannot be created, the card is reset
                                    // to unbound NoUse and saved. Only an error from that save is
                                    // shown.
                                    newCard.PersonnelID = 0;
                                    newCard.CardState = (int)CardState.NoUse;

                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode6))
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key82), LanguageManager.GetString(resultCode6)));
                                            return;
                                        }
                                    }, newCard);
                                }
                            });
                        }
                        else
                        {
                            //绑定卡到人员
                            PersonnelTreeHelper.Single.BindingCardInfo(newCard, personnelNode.Identity.ID, resultCode3 =>
                            {
                                if (!YKTResultCodeHelper.IsOK(resultCode3))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key81), LanguageManager.GetString(resultCode3)));
                                }
                            });
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key83), LanguageManager.GetString(resultCode)));
                        return;
                    }
                });
            }
            else
            {
                // For an existing card, a personnel record is created only when none is bound to
                // its number.
                var findCardInfo = findCard.ObjectInfo as Card;
                var findPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel(findCardInfo.CardNo);
                if (findPersonnel == null)
                {
                    var newCardInfo = findCard.ObjectInfo as Card;

                    //创建人员
                    var newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                    // The placeholder for an existing card uses the Comm_Key3235 prefix, the same
                    // as the serial path, not the new-card prefix above.
                    newPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), newCardInfo.CardNo);
                    newPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                    PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode2, newPersonnel2) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode2))
                        {
                            //绑定卡到人员
                            PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel2.ID, resultCode3 =>
                            {
                                if (!YKTResultCodeHelper.IsOK(resultCode3))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key81), LanguageManager.GetString(resultCode3)));
                                }
                            });
                        }
                        else
                        {
                            newCardInfo.PersonnelID = 0;
                            newCardInfo.CardState = (int)CardState.NoUse;

                            YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode6))
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key82), LanguageManager.GetString(resultCode6)));
                                    return;
                                }
                            }, newCardInfo);
                        }
                    });
                }
                else
                {
                    // The card is already bound, so only a message is shown and nothing is
                    // changed.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key86)));
                }
            }

            // Reached on every path past the input checks, right after the commands have been
            // started. The text is cleared and focus returned while the creation and binding
            // callbacks may still be pending, so the next number can be typed at once.
            this.CardNo = string.Empty;
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
            {
                this.txtCard.Focus();
            }));
        }
    }
}
