/*
 * Imports an .xls sheet of controller, door and card rows and sends card-to-door authorizations to
 * each controller in turn, reporting per-record results. btnImport_Click loads the sheet with
 * NPOIHelper and groups the valid rows by controller into a set of door identities and a set of
 * card IDs. It then passes the groups to CommFunction.AsynForeachList, which processes one group
 * at a time. For each group, the door's object type picks the authorize class and parameter block.
 * Each result callback appends records to AuthorizeResultList, updates SuccessCount and
 * ErrorCount, and moves on to the next group; the completion action clears IsInProcessOfLoading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.CustomControl;
using System.IO;
using System.Data;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ImportAuthorizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ImportAuthorizeDialog : BasePopupWindow
    {
        public ImportAuthorizeDialog()
        {
            InitializeComponent();
            // The collection is created per instance here because the property's metadata default
            // is null, and btnImport_Click calls Clear on it before every import.
            AuthorizeResultList = new ObservableCollection<AuthorizeResultRecord>();
        }

     
        /// <summary>
        /// 文件
        /// </summary>
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string, which btnImport_Click treats the same as no file chosen.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(ImportAuthorizeDialog), new PropertyMetadata(string.Empty));




        /// <summary>
        /// 导入启动状态
        /// </summary>
        public bool ImportEnabled
        {
            get { return (bool)GetValue(ImportEnabledProperty); }
            set { SetValue(ImportEnabledProperty, value); }
        }

        public static readonly DependencyProperty ImportEnabledProperty =
            DependencyProperty.Register("ImportEnabled", typeof(bool), typeof(ImportAuthorizeDialog), new PropertyMetadata(true));




        /// <summary>
        /// 结果集
        /// </summary>
        public ObservableCollection<AuthorizeResultRecord> AuthorizeResultList
        {
            get { return (ObservableCollection<AuthorizeResultRecord>)GetValue(AuthorizeResultListProperty); }
            set { SetValue(AuthorizeResultListProperty, value); }
        }

        /// <summary>
        /// The default is null rather than a collection because a reference-type default in
        /// dependency property metadata would be one object shared by every dialog instance.
        /// </summary>
        public static readonly DependencyProperty AuthorizeResultListProperty =
            DependencyProperty.Register("AuthorizeResultList", typeof(ObservableCollection<AuthorizeResultRecord>), typeof(ImportAuthorizeDialog), new PropertyMetadata(null));




        /// <summary>
        /// 进行成功授权数量
        /// </summary>
        public int SuccessCount
        {
            get { return (int)GetValue(SuccessCountProperty); }
            set { SetValue(SuccessCountProperty, value); }
        }

        /// <summary>
        /// Reset to 0 at the start of each import and increased only by the authorize result
        /// callbacks.
        /// </summary>
        public static readonly DependencyProperty SuccessCountProperty =
            DependencyProperty.Register("SuccessCount", typeof(int), typeof(ImportAuthorizeDialog), new PropertyMetadata(0));




        /// <summary>
        /// 进行授权错误数量
        /// </summary>
        public int ErrorCount
        {
            get { return (int)GetValue(ErrorCountProperty); }
            set { SetValue(ErrorCountProperty, value); }
        }

        /// <summary>
        /// Holds the count of result records whose ResultCode is not OK; it is reset together with
        /// SuccessCount.
        /// </summary>
        public static readonly DependencyProperty ErrorCountProperty =
            DependencyProperty.Register("ErrorCount", typeof(int), typeof(ImportAuthorizeDialog), new PropertyMetadata(0));




        /// <summary>
        /// 加载中
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// Set true once the sheet has loaded and grouping starts; set false by the completion
        /// action, or by the catch block if the click handler throws.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(ImportAuthorizeDialog), new PropertyMetadata(false));



        /// <summary>
        /// 浏览文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrower_Click(object sender, RoutedEventArgs e)
        {
            // A Windows Forms dialog limited to *.xls files and a single selection; if the user
            // cancels, FilePath keeps its previous value.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "Excel File|*.xls";
            dialog.Multiselect = false;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = dialog.FileName;
            }
        }

        /// <summary>
        /// 浏览完成
        /// </summary>
        /// <param name="path"></param>
        private void SelectedFileCallBack(string path)
        {
            // Accepts the path only if the file exists; otherwise the message is formatted with
            // the rejected path and FilePath is left unchanged.
            if (File.Exists(path))
            {
                FilePath = path;
            }
            else
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1211), path));
            }
        }


        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }



        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            Action AsynCompleteAction = null;
            try
            {
                //清空数据
                AuthorizeResultList.Clear();

                // The results and counters are cleared before the path is validated, so even a
                // rejected import wipes the previous run's output.
                SuccessCount = 0;
                ErrorCount = 0;


                // A null, empty or whitespace path stops here with a message and no loading state
                // set.
                if (string.IsNullOrWhiteSpace(FilePath))
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1212)));

                    return;
                }

                if (File.Exists(FilePath))
                {

                    // The sheet becomes a DataTable; a null table goes to the Comm_Key1215 message
                    // instead of any authorization.
                    DataTable serialPortTable = NPOIHelper.ImportExceltoDt(FilePath);
                    if (serialPortTable!=null)
                    {
                        //导入开始
                        //一条授权数据是EA指令对应的一条数据，合并门数和卡号
                        IsInProcessOfLoading = true;
                        // The key is the controller identity, Item1 holds its door identities and
                        // Item2 holds card IDs. Both HashSets drop duplicates, so repeated rows
                        // add nothing. For example, rows (A, 1, card 5), (A, 2, card 5) and (A, 1,
                        // card 7) give one entry A with two doors and cards {5, 7}. Both whole
                        // lists then go into one Authorize call, so pairing is per controller, not
                        // per row.
                        Dictionary<IdentityGUID, Tuple<HashSet<IdentityGUID>, HashSet<int>>> dicAuthoriz = new Dictionary<IdentityGUID, Tuple<HashSet<IdentityGUID>, HashSet<int>>>();
                        foreach (DataRow item in serialPortTable.Rows)
                        {

                            // The sheet must have columns named SN, Door and CardNo; a missing
                            // column makes the DataRow indexer throw, which lands in the catch
                            // block's error message.
                            string codeStr = DBHelper.GetData<string>(item["SN"]); //SN
                            string doorStr = DBHelper.GetData<string>(item["Door"]); //门号
                            string cardNoStr = DBHelper.GetData<string>(item["CardNo"]);//卡号
                            var devNode = DeviceTreeHelper.Single.GetNode(codeStr);
                            var cardNode = CardHelper.Single.GetCardInfo(cardNoStr);
                            int doorindex = 0;
                            // A row is skipped without any message unless Door parses as a
                            // positive integer, both lookups succeed, and the door fits the
                            // device. Door numbers are 1-based: a device with 4 items accepts 1 to
                            // 4, and Door 5 fails because 4 > 4 is false.
                            if (int.TryParse(doorStr, out doorindex) && doorindex > 0 && devNode != null && cardNode != null && devNode.Items.Count > doorindex - 1)
                            {
                                // The first valid row for a controller creates its pair of sets;
                                // later rows for the same controller only add to those sets.
                                if (!dicAuthoriz.ContainsKey(devNode.Identity))
                                {
                                    dicAuthoriz.Add(devNode.Identity, new Tuple<HashSet<IdentityGUID>, HashSet<int>>(new HashSet<IdentityGUID>() { devNode.Items[doorindex - 1].Identity }, new HashSet<int>() { cardNode.Identity.ID }));
                                }
                                else
                                {
                                    dicAuthoriz[devNode.Identity].Item1.Add(devNode.Items[doorindex - 1].Identity);
                                    dicAuthoriz[devNode.Identity].Item2.Add(cardNode.Identity.ID);
                                }
                            }
                            
                        }


                        #region MyRegion
                        //DKAuthorize要用的参数，S7授权用的参数和楼宇梯控授权用的参数
                        DKAuthorizeParamsInfo dkParamsInfo = new DKAuthorizeParamsInfo();
                        // The three parameter blocks are built once and reused for every group of
                        // the matching device type.
                        dkParamsInfo.AuthorizeType = 0x32;
                        dkParamsInfo.HolidayLimit = 0x30;
                        dkParamsInfo.PermissionLimit = 0x00;

                        S7AuthorizeParamsInfo s7ParamsInfo = new S7AuthorizeParamsInfo();
                        s7ParamsInfo.AuthorizeType = 0x31;
                        s7ParamsInfo.HolidayLimit = 0x31;
                        s7ParamsInfo.PermissionLimit = 0x00;
                        // The validity time is computed once, as the current time plus 50 years.
                        s7ParamsInfo.ValidityTime = DateTime.Now.AddYears(50);

                        BLAuthorizeParamsInfo bLParamsInfo = new BLAuthorizeParamsInfo();
                        bLParamsInfo.OpenDoorTimeInterval = 0x01;
                        bLParamsInfo.ValidityTime = DateTime.Now.AddYears(50);
                        bLParamsInfo.OpenDoorCount = 0xFFFF;
                        bLParamsInfo.Privilege = 0x00;
                        bLParamsInfo.HolidayLimit = false;
                        bLParamsInfo.Status = 0x00;
                        bLParamsInfo.Password = 0x00;
                        #endregion

                        // The dictionary is copied to a list because AsynForeachList walks a list
                        // of items.
                        List<KeyValuePair<IdentityGUID, Tuple<HashSet<IdentityGUID>, HashSet<int>>>> authorizeItemList = dicAuthoriz.ToList();

                        //异步遍历List中的值，并在list执行完后执行回调
                        Action<KeyValuePair<IdentityGUID, Tuple<HashSet<IdentityGUID>, HashSet<int>>>, Action> AsynAction =
                            (authorizeItem, nextAction) =>
                            {
                                // Door and card records are rebuilt here from the stored
                                // identities, so each group is looked up again when its turn
                                // comes.
                                List<DoorInfoRecord> doorList = new List<DoorInfoRecord>();
                                List<CardInfoRecord> cardList = new List<CardInfoRecord>();

                                authorizeItem.Value.Item1.ToList().ForEach(c =>
                                {
                                    // A door identity that no longer resolves to a node, or whose
                                    // record cannot be created, is left out of doorList.
                                    BaseViewNode doorNode = DeviceTreeHelper.Single.GetNode(c);
                                    if (doorNode != null)
                                    {
                                        DoorInfoRecord record = DoorInfoRecord.Create(doorNode);
                                        if (record != null)
                                        {
                                            doorList.Add(record);
                                        }
                                    }
                                });


                                authorizeItem.Value.Item2.ToList().ForEach(c =>
                                {
                                    // Cards are fetched by ID again; nulls from the lookup or from
                                    // CardInfoRecord.Create are dropped.
                                    BaseViewNode cardNode = CardHelper.Single.GetCardInfo(c);
                                    if (cardNode != null)
                                    {
                                        CardInfoRecord record = CardInfoRecord.Create(cardNode.ObjectInfo as Card);
                                        if (record != null)
                                        {
                                            cardList.Add(record);
                                        }
                                    }
                                });

                                BaseAuthorize authorize = null;
                                IStructSerializable para = null;
                                // First() always has an element, because each set is created with
                                // one entry. The TypeID of that first door chooses the protocol
                                // for the whole group.
                                IdentityGUID guid = authorizeItem.Value.Item1.First();
                                switch (guid.TypeID)
                                {
                                    case ObjectType.DK402:
                                        //DK授权
                                        para = dkParamsInfo;
                                        authorize = new DKAuthorize();
                                        break;
                                    case ObjectType.S7:
                                        //S7授权
                                        para = s7ParamsInfo;
                                        authorize = new S7Authorize();
                                        break;
                                    case ObjectType.BHCommDevice:
                                        //楼宇梯控授权
                                        para = bLParamsInfo;
                                        authorize = new BLAuthorize();
                                        break;



                                }


                                // Each callback delivers a batch of result records. Calling
                                // nextAction at the end of the handler is what moves
                                // AsynForeachList on to the next controller group.
                                authorize.Authorize(cardList, doorList,para, (resultRecordList, isFinished) =>
                                {
                                    resultRecordList.ForEach(c =>
                                    {
                                        AuthorizeResultList.Add(c);
                                    });

                                    // Every record counts once, either as OK or as not OK; for
                                    // example, a batch with three OK records and one failure adds
                                    // 3 to SuccessCount and 1 to ErrorCount.
                                    SuccessCount += resultRecordList.Count(c => c.ResultCode == YKTResultCode.OK);
                                    ErrorCount += resultRecordList.Count(c => c.ResultCode != YKTResultCode.OK);

                                    //周期性回调委托，回调函数不再注册其他异步方法，继续循环
                                    nextAction();
                                });
                            };

                        // The completion action closes the loading state and shows the Comm_Key766
                        // message.
                        if (AsynCompleteAction == null)
                        {
                            // This runs once after the last controller. It clears
                            // IsInProcessOfLoading when the walk completes.
                            AsynCompleteAction = () =>
                            {
                                IsInProcessOfLoading = false;
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key766));
                            };
                        }
                        
                        // The click handler returns after this call; the per-group callbacks and
                        // the completion action carry the rest of the import.
                        CommFunction.AsynForeachList(authorizeItemList, AsynAction, AsynCompleteAction);
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1215)));
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1211), FilePath));
                }
            }
            catch (Exception ex)
            {
                // The loading flag is cleared so the UI does not stay in the loading state after
                // an exception; the exception message is placed into the Comm_Key1216 text.
                IsInProcessOfLoading = false;
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1216),ex.Message));
                return;
            }
        }



        /// <summary>
        /// Reads the cell as a string and returns the enum that CommHelper.GetEnumType produces for
        /// it. It returns null when the cell is blank or whitespace, or when the helper returns
        /// null.
        /// </summary>
        private Enum ConvertToType<T>(DataRow item, string columnName) where T : struct
        {
            string value = DBHelper.GetData<string>(item[columnName]);
            if (!string.IsNullOrWhiteSpace(value))
            {
                Enum enumType = CommHelper.GetEnumType<T>(value);
                if (enumType != null)
                {
                    return enumType;
                }
            }

            return null;
        }
    }





}
