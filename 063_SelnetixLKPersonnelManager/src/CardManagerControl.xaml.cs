/*
 * Lists the cards under the card service node focused in the personnel tree and runs card
 * operations from menu-item handlers. Init fills the bound CardInfoList from LKCardHelper's
 * per-service node dictionary. After the first load, LKCardHelper's add, remove and change events
 * patch the grid's ItemsSource in place. Delete and unbind walk the selected records one at a time
 * through CommFunction.AsynForeachList, and each step continues only when its command callback
 * calls nextAction. The loss and blacklist handlers first query CardAuthorize rows for the first
 * selected card, grouped by device type and IP, then push the updated authorization to
 * BHCommDevice groups and send the card's new state.
 */
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Data;

namespace Selnetix.LK.PersonnelManager
{
    /// <summary>
    /// CardManagerControl.xaml 的交互逻辑
    /// </summary>
    public partial class CardManagerControl : UserControl, IBindingControl
    {
        /// <summary>
        /// Backs CardInfoList so XAML can bind the grid to it. The default is null, and the
        /// constructor replaces it with an empty collection.
        /// </summary>
        public static readonly DependencyProperty CardInfoListProperty = DependencyProperty.Register("CardInfoList", typeof(ObservableCollection<BaseNotifyPropertyChanged>),
           typeof(CardManagerControl), new PropertyMetadata(null));

        public static readonly DependencyProperty CardNoProperty = DependencyProperty.Register("CardNo", typeof(string), typeof(CardManagerControl), new PropertyMetadata(string.Empty));

        public CardManagerControl()
        {
            this.InitializeComponent();

            // The collection must exist before Init runs, because Init calls Clear on it without a
            // null check.
            this.CardInfoList = new ObservableCollection<BaseNotifyPropertyChanged>();
            // Event subscription is deferred to Loaded. The handler detaches itself, so the
            // LKCardHelper handlers are registered once even if Loaded fires again.
            this.Loaded += new RoutedEventHandler(this.CardManagerControl_Loaded);
        }

        /// <summary>
        /// Exposes the paging grid from XAML. The LKCardHelper event handlers edit whatever
        /// collection is bound as its ItemsSource, not CardInfoList directly.
        /// </summary>
        public BaseDataGrid DataGrid
        {
            get
            {
                return this.pagingDataGrid;
            }
        }

        /// <summary>
        /// Set by the host. The handlers treat null and empty alike as nothing selected. Modify and
        /// the loss and blacklist handlers act only on the first entry.
        /// </summary>
        public List<CardInfoRecord> SelectedRecords { get; set; }

        /// <summary>
        /// Reports this view as the card manager to IBindingControl consumers.
        /// </summary>
        public ObjectType TreeType
        {
            get
            {
                return ObjectType.CardManager;
            }
        }

        public void Init()
        {
            // Init rebuilds from scratch. If no node is focused, or its ServiceID has no entry in
            // CardNodeDic, the list stays empty.
            CardInfoList.Clear();
            var node = LKPersonnelTreeHelper.Single.TreeView.FocusNode;
            if (node != null)
            {
                Dictionary<int, BaseViewNode> childNodeDic;
                if (LKCardHelper.Single.CardNodeDic.TryGetValue(node.Identity.ServiceID, out childNodeDic))
                {
                    CardInfoRecord cardInfoRecord;
                    // Each child node's ObjectInfo is taken as a Card and wrapped by CreateV2. The
                    // dictionary's int key is not used.
                    foreach (KeyValuePair<int, BaseViewNode> item in childNodeDic)
                    {
                        cardInfoRecord = CardInfoRecord.CreateV2(item.Value.ObjectInfo as Card);
                        CardInfoList.Add(cardInfoRecord);
                    }
                }
            }
        }

        public void Exit()
        {
        }

        public ObservableCollection<BaseNotifyPropertyChanged> CardInfoList
        {
            get
            {
                return (ObservableCollection<BaseNotifyPropertyChanged>)this.GetValue(CardInfoListProperty);
            }
            set
            {
                this.SetValue(CardInfoListProperty, value);
            }
        }

        public string CardNo
        {
            get
            {
                return (string)this.GetValue(CardNoProperty);
            }
            set
            {
                this.SetValue(CardNoProperty, value);
            }
        }

        private void CardManagerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler first keeps a second Loaded, which WPF raises whenever the
            // control is re-attached, from subscribing the three handlers again.
            this.Loaded -= new RoutedEventHandler(this.CardManagerControl_Loaded);

            //注册卡信息列表改变的事件
            LKCardHelper.Single.CardInfoAdded += new EventHandler<Selnetix.YKT.Windows.CardInfoEventArgs>(this.Single_CardInfoAdded);
            //删除卡信息
            LKCardHelper.Single.CardInfoRemove += new EventHandler<Selnetix.YKT.Windows.CardInfoEventArgs>(this.Single_CardInfoRemove);
            //修改卡信息
            LKCardHelper.Single.CardInfoChanged += new EventHandler<Selnetix.YKT.Windows.CardInfoChangedEventArgs>(this.Single_CardInfoChanged);
        }

        private void item_AddCard_Click(object sender, RoutedEventArgs e)
        {
            // Opens the editor in Add mode with no record. This handler adds nothing to the list;
            // rows appear only through Init or Single_CardInfoAdded.
            var window = new EditCardInfoDialog(BusinessType.Add, null);
            window.ShowDialog(null);
        }

        private void item_DeleteCard_Click(object sender, RoutedEventArgs e)
        {
            // The whole delete runs inside the dialog callback, so Cancel changes nothing. The
            // selection is checked only after the prompt, so an empty selection still shows the
            // prompt.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key71), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (DialogResultEx.OK != dialogResult)
                {
                    return;
                }

                if (SelectedRecords == null || SelectedRecords.Count == 0)
                {
                    return;
                }

                // Copying the selection gives the loop a fixed list even if SelectedRecords is
                // replaced while commands are still in flight.
                var deleteRecords = new List<Selnetix.YKT.Windows.CardInfoRecord>();
                foreach (var item in SelectedRecords)
                {
                    deleteRecords.Add(item);
                }

                // AsynForeachList hands each record to the body and moves to the next one only
                // when nextAction is called. The completion callback here does nothing.
                CommFunction.AsynForeachList<Selnetix.YKT.Windows.CardInfoRecord>(deleteRecords,
                    (item, nextAction) =>
                    {
                        // Cmd0x0004 is sent with the card's identity. Only an OK result removes
                        // the record, but nextAction runs either way, so a failed card stays
                        // listed and the loop goes on.
                        YKTCmdHelper.Cmd0x0004((deleteResult) =>
                       {
                           if (YKTResultCodeHelper.IsOK(deleteResult))
                           {
                               // IndexOf matches the record instance. If Init rebuilt the list or
                               // Single_CardInfoChanged replaced the record, the lookup gives -1
                               // and nothing is removed here.
                               var index = CardInfoList.IndexOf(item);
                               if (index != -1)
                               {
                                   CardInfoList.RemoveAt(index);
                               }
                           }
                           nextAction();
                       }, new IdentityGUID(ObjectType.Card, item.CardInfo.ID)
                       );
                    },
                    () =>
                    {
                    });
            });
        }

        private void item_ModifyCard_Click(object sender, RoutedEventArgs e)
        {
            // Only the first selected record is opened for editing. A null or empty selection does
            // nothing.
            if (SelectedRecords != null && SelectedRecords.Count > 0)
            {
                var window = new EditCardInfoDialog(BusinessType.Modify, SelectedRecords[0]);
                window.ShowDialog(null);
            }
        }

        private void item_DeleteBinding_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same confirm-then-loop pattern as delete, with its own prompt.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key73), MessageBoxButtons.OKCancel, (dialogResult) =>
            {
                if (DialogResultEx.OK != dialogResult)
                {
                    return;
                }

                if (SelectedRecords == null || SelectedRecords.Count == 0)
                {
                    return;
                }

                var deleteRecords = new List<Selnetix.YKT.Windows.CardInfoRecord>();
                foreach (var item in SelectedRecords)
                {
                    deleteRecords.Add(item);
                }

                CommFunction.AsynForeachList<Selnetix.YKT.Windows.CardInfoRecord>(deleteRecords,
                    (item, nextAction) =>
                    {
                        // The local binding relation is dropped and the card is reset (PersonnelID
                        // 0, NoUse) before Cmd0x0005 sends it. These in-memory changes stay
                        // whatever result code comes back, and the code is not inspected.
                        LKCardHelper.Single.RemoveBindingReletion(item.CardInfo);
                        item.CardInfo.PersonnelID = 0;
                        item.CardInfo.CardState = (int)CardState.NoUse;
                        YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                        {
                            nextAction();
                        }, item.CardInfo);


                    },
                    () =>
                    {
                        // Shown once, after every selected record has been processed.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key74));
                    });
            });
        }

        /// <summary>
        /// 挂失
        /// </summary>
        private void item_AddLoss_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedRecords == null || SelectedRecords.Count == 0)
            {
                return;
            }
            // Asks for the first selected card's authorization rows with target state Loss.
            // GetAuthorizeByCardNo has already set Status 1 on each BHCommDevice row's parameters,
            // so the groups passed on carry the new status.
            GetAuthorizeByCardNo(SelectedRecords[0].CardNo, CardState.Loss, (resultDic) =>
            {
                // Each entry pairs one device ObjectType with its IP-keyed groups. Entries are
                // handled one at a time.
                CommFunction.AsynForeachList(resultDic.ToList(),
                    (item, nextAction) =>
                    {
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        BLAuthorize blAuthorize = new BLAuthorize();
                        // Only BHCommDevice subtypes are pushed. Other types, such as DK402 rows,
                        // skip straight to the next entry.
                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            // When Authorize reports a non-empty result list, the card is marked
                            // Loss and sent with Cmd0x0005. The next device-type entry starts from
                            // that command's callback.
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    SelectedRecords[0].CardInfo.CardState = (int)CardState.Loss;
                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    },
                    () =>
                    {
                        // Completion message after all entries are processed.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key75));
                    });
            });
        }

        /// <summary>
        /// 解挂
        /// </summary>
        private void item_RemoveLoss_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedRecords == null || SelectedRecords.Count == 0)
            {
                return;
            }
            // Same flow as loss, but the target state is Used, which makes GetAuthorizeByCardNo
            // set Status 0 on BHCommDevice rows.
            GetAuthorizeByCardNo(SelectedRecords[0].CardNo, CardState.Used, (resultDic) =>
            {
                CommFunction.AsynForeachList(resultDic.ToList(),
                   (item, nextAction) =>
                   {
                       DKAuthorize dkAuthorize = new DKAuthorize();

                       BLAuthorize blAuthorize = new BLAuthorize();
                       // Non-BHCommDevice groups are skipped without any device command.
                       if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                       {
                           blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                           {
                               if (resultList != null && resultList.Count > 0)
                               {
                                   // The card returns to Used only after a non-empty Authorize
                                   // result. Cmd0x0005's callback then advances the loop.
                                   SelectedRecords[0].CardInfo.CardState = (int)CardState.Used;
                                   YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                   {
                                       nextAction();
                                   }, SelectedRecords[0].CardInfo);
                               }
                           });
                       }
                       else
                       {
                           nextAction();
                       }
                   },
                   () =>
                   {
                       MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key77));
                   });
            });
        }

        /// <summary>
        /// 黑名单
        /// </summary>
        private void item_AddBlacklist_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedRecords == null || SelectedRecords.Count == 0)
            {
                return;
            }
            // Target state Blacklist makes GetAuthorizeByCardNo set Status 2 on BHCommDevice rows
            // before they are pushed.
            GetAuthorizeByCardNo(SelectedRecords[0].CardNo, CardState.Blacklist, (resultDic) =>
            {
                CommFunction.AsynForeachList(resultDic.ToList(),
                    (item, nextAction) =>
                    {
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        BLAuthorize blAuthorize = new BLAuthorize();
                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    // The card is marked Blacklist and sent once Authorize reports
                                    // results.
                                    SelectedRecords[0].CardInfo.CardState = (int)CardState.Blacklist;
                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    },
                    () =>
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key78));
                    });
            });
        }

        /// <summary>
        /// 删除黑名单
        /// </summary>
        private void item_RemoveBlacklist_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedRecords == null || SelectedRecords.Count == 0)
            {
                return;
            }
            // Also targets Used (Status 0), exactly like removing a loss. Only the completion
            // message differs.
            GetAuthorizeByCardNo(SelectedRecords[0].CardNo, CardState.Used, (resultDic) =>
            {
                CommFunction.AsynForeachList(resultDic.ToList(),
                    (item, nextAction) =>
                    {
                        DKAuthorize dkAuthorize = new DKAuthorize();

                        BLAuthorize blAuthorize = new BLAuthorize();
                        if (BaseObject.IsSubclassOf(item.Key, ObjectType.BHCommDevice))
                        {
                            blAuthorize.Authorize(item.Value, (resultList, isFinished) =>
                            {
                                if (resultList != null && resultList.Count > 0)
                                {
                                    // Restores Used on the card after a non-empty Authorize
                                    // result.
                                    SelectedRecords[0].CardInfo.CardState = (int)CardState.Used;
                                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                    {
                                        nextAction();
                                    }, SelectedRecords[0].CardInfo);
                                }
                            });
                        }
                        else
                        {
                            nextAction();
                        }
                    },
                    () =>
                    {
                        // Completion message for removing from the blacklist.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key79));
                    });
            });
        }

        #region 信息列表改变时触发的事件
        private void Single_CardInfoAdded(object sender, Selnetix.YKT.Windows.CardInfoEventArgs e)
        {
            // Ignored when the event carries no card or the grid has no bound source. Otherwise a
            // new CreateV2 record is appended to that source.
            if (null != e.CardInfo && this.DataGrid.ItemsSource != null)
            {
                var cardInfoRecord = Selnetix.YKT.Windows.CardInfoRecord.CreateV2(e.CardInfo);
                var obList = this.DataGrid.ItemsSource as ObservableCollection<BaseNotifyPropertyChanged>;

                obList.Add(cardInfoRecord);
            }
        }

        private void Single_CardInfoRemove(object sender, Selnetix.YKT.Windows.CardInfoEventArgs e)
        {
            // The bound source is searched by CardInfo.ID rather than by instance, so records
            // built by Init or by earlier events are found alike.
            if (this.DataGrid.ItemsSource != null && e.CardInfo != null && this.DataGrid.ItemsSource != null)
            {
                var obList = this.DataGrid.ItemsSource as ObservableCollection<BaseNotifyPropertyChanged>;

                // The cast assumes every item in the bound collection is a CardInfoRecord.
                var old = obList.FirstOrDefault(c => ((c as Selnetix.YKT.Windows.CardInfoRecord).CardInfo).ID == e.CardInfo.ID);
                if (old != null)
                {
                    obList.Remove(old);
                }
            }
        }

        private void Single_CardInfoChanged(object sender, Selnetix.YKT.Windows.CardInfoChangedEventArgs e)
        {
            if (this.DataGrid.ItemsSource != null && e.OldCardInfo != null && e.NewCardInfo != null)
            {
                var obList = this.DataGrid.ItemsSource as ObservableCollection<BaseNotifyPropertyChanged>;
                // Looks up the old record by ID. A fresh CreateV2 record then replaces it at the
                // same index, so the grid keeps its row order.
                var old = obList.First(c => ((c as Selnetix.YKT.Windows.CardInfoRecord).CardInfo).ID == e.OldCardInfo.ID);
                if (old != null)
                {
                    var cardInfoRecord = Selnetix.YKT.Windows.CardInfoRecord.CreateV2(e.NewCardInfo);
                    var index = obList.IndexOf(old);
                    if (index != -1)
                    {
                        obList[index] = cardInfoRecord;
                    }
                }
            }
        }
        #endregion

        #region 数据库查询
        /// <summary>
        /// Builds a nested grouping: device ObjectType, then device IP, then a list of
        /// CardAuthorize. resultAction is called from the query callback, with an empty dictionary
        /// when no rows come back.
        /// </summary>
        private void GetAuthorizeByCardNo(string cardNo, CardState cardState, Action<Dictionary<ObjectType, Dictionary<string, List<CardAuthorize>>>> resultAction)
        {
            Dictionary<ObjectType, Dictionary<string, List<CardAuthorize>>> cardAuthorizeDic = new Dictionary<ObjectType, Dictionary<string, List<CardAuthorize>>>();
            Dictionary<string, List<CardAuthorize>> itemDic = new Dictionary<string, List<CardAuthorize>>();
            // Every row starts with this one default parameter object. It is replaced only for
            // BHCommDevice and DK402 device types, so rows of other types share this instance.
            BLAuthorizeParamsInfo paramsInfo = new BLAuthorizeParamsInfo();
            paramsInfo.InitDefaultValue();
            // Single quotes in the card number are doubled before it is embedded in the SQL text.
            // A null number becomes an empty string.
            string sqlCommand = string.Format("select * from CardAuthorize where CardNo = '{0}'", (cardNo ?? string.Empty).Replace("'", "''"));
            // Cmd0x0008 takes the SQL text and returns a DataTable to this callback.
            YKTCmdHelper.Cmd0x0008(dataTable =>
             {
                 if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                 {
                     CardAuthorize cardAuthorize;
                     int valueRead = 0;
                     uint passwordUintValue;
                     foreach (DataRow row in dataTable.Rows)
                     {
                         cardAuthorize = new CardAuthorize();
                         cardAuthorize.AuthorizeParams = paramsInfo;
                         cardAuthorize.PersonnelName = DBHelper.GetData<string>(row["PersonnelName"]);
                         // Reset for each row, because Read advances valueRead as an offset into
                         // that row's Data bytes.
                         valueRead = 0;
                         var deviceTypeValue = DBHelper.GetData<ObjectType>(row["DeviceTypeID"]);
                         var deviceIDValue = DBHelper.GetData<int>(row["DeviceID"]);
                         var doorTypeValue = DBHelper.GetData<ObjectType>(row["DoorTypeID"]);
                         var doorIDValue = DBHelper.GetData<int>(row["DoorID"]);
                         var passwordValue = DBHelper.GetData<string>(row["Password"]);
                         var dataValue = DBHelper.GetData<byte[]>(row["Data"]);
                         // The stored password is decrypted before it is parsed.
                         passwordValue = EncryptDecryptHelper.Decrypt(passwordValue);
                         cardAuthorize.ID = DBHelper.GetData<int>(row["ID"]);
                         cardAuthorize.DeviceGuid = new IdentityGUID(deviceTypeValue, deviceIDValue);
                         cardAuthorize.DoorGuid = new IdentityGUID(doorTypeValue, doorIDValue);
                         cardAuthorize.PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]);
                         cardAuthorize.CardID = DBHelper.GetData<int>(row["CardID"]);
                         cardAuthorize.CardNo = DBHelper.GetData<string>(row["CardNo"]);
                         cardAuthorize.SDID = DBHelper.GetData<int>(row["SDID"]);
                         // If the decrypted text is not a valid uint, Password keeps its default.
                         if (uint.TryParse(passwordValue, out passwordUintValue))
                         {
                             cardAuthorize.Password = passwordUintValue;
                         }
                         // Rows whose device has no node in the device tree are parsed but left
                         // out of the result.
                         var itemNode = DeviceTreeHelper.Single.GetNode(cardAuthorize.DeviceGuid);

                         if (BaseObject.IsSubclassOf(deviceTypeValue, ObjectType.BHCommDevice))
                         {
                             var authorizeParams = new BLAuthorizeParamsInfo();
                             authorizeParams.Read(dataValue, ref valueRead);
                             cardAuthorize.AuthorizeParams = authorizeParams;
                             // Status follows the requested state: Loss gives 1, Blacklist 2, Used
                             // 0. Any other state keeps the value read from Data. DK402 rows never
                             // get a status change.
                             switch (cardState)
                             {
                                 case CardState.Loss:
                                     authorizeParams.Status = 1;
                                     break;
                                 case CardState.Blacklist:
                                     authorizeParams.Status = 2;
                                     break;
                                 case CardState.Used:
                                     authorizeParams.Status = 0;
                                     break;
                                 default:
                                     break;
                             }
                         }
                         else if (BaseObject.IsSubclassOf(deviceTypeValue, ObjectType.DK402))
                         {
                             var authorizeParams = new DKAuthorizeParamsInfo();
                             authorizeParams.Read(dataValue, ref valueRead);
                             cardAuthorize.AuthorizeParams = authorizeParams;
                         }

                         if (itemNode != null)
                         {
                             // Groups by the tree node's object type and IP rather than the row's
                             // DeviceTypeID. The node's ObjectInfo is assumed to be an
                             // MJNetDevice.
                             MJNetDevice mjnetDevice = itemNode.ObjectInfo as MJNetDevice;

                             // Example: rows r1 and r2 on IP A and r3 on IP B, all of one type T,
                             // give {T: {A: [r1, r2], B: [r3]}}.
                             if (cardAuthorizeDic.TryGetValue(mjnetDevice.ObjectType, out itemDic))
                             {
                                 if (itemDic.ContainsKey(mjnetDevice.IP))
                                 {
                                     itemDic[mjnetDevice.IP].Add(cardAuthorize);
                                 }
                                 else
                                 {
                                     itemDic.Add(mjnetDevice.IP, new List<CardAuthorize>() { cardAuthorize });
                                 }
                             }
                             else
                             {
                                 itemDic = new Dictionary<string, List<CardAuthorize>>();
                                 itemDic.Add(mjnetDevice.IP, new List<CardAuthorize>() { cardAuthorize });
                                 cardAuthorizeDic.Add(mjnetDevice.ObjectType, itemDic);
                             }
                         }
                     }
                 }
                 // Runs after the loop, and also when the table is null or empty, so callers
                 // always get a dictionary to iterate.
                 resultAction(cardAuthorizeDic);
             }, sqlCommand);
        }
        #endregion
    }
}
