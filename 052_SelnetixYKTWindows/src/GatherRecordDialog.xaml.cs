/*
 * Downloads stored records from the selected access-control devices and passes them on to be saved
 * through Cmd0x0017. The constructor fills the option lists. The Loaded handler builds one
 * GatherRecord row per selected node and shows only the option panels whose device families are
 * present. OnOKClick walks the rows one after another and sends each to a Query*Record method,
 * chosen by the row's own or its parent's type. Each query converts the raw replies into
 * SwingCardInfo objects, through CreateSwingCardInfoToBH or a SwingCardRecord factory plus
 * FillObject, and returns them in one callback. The queries share the IsStop flag and the option
 * properties the user set, and update the row's counters and State as replies arrive.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.Comm;
    using Selnetix.Config;
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.F370_390.SDK;
    using Selnetix.F396.Struct;
    using Selnetix.F398.Struct;
    using Selnetix.FC8800.Struct;
    using Selnetix.Language;
    using Selnetix.YKT.Comm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 回档对话框
    /// </summary>
    public partial class GatherRecordDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Builds every collection before the window loads, because GatherRecordDialog_Loaded adds
        /// to DeviceGatherList and the queries read RecordModuleList. The node list is only stored
        /// here. It is turned into GatherRecord rows once the Loaded event fires.
        /// </summary>
        public GatherRecordDialog(List<BaseViewNode> nodeList)
        {
            // Loads the XAML part of the class first, so that the named controls used later, such
            // as OKButton and StopButton, exist before any handler touches them.
            this.InitializeComponent();

            // The caller's list is kept by reference, not copied. A null list is tolerated by the
            // Loaded handler, which then adds no rows and leaves every panel collapsed.
            this.SelectedNodes = nodeList;

            // Starts empty. GatherRecordDialog_Loaded adds one row per node, and OnOKClick walks a
            // snapshot of this collection.
            this.DeviceGatherList = new ObservableCollection<GatherRecord>();

            this.GatherCountList = new ObservableCollection<KeyValuePair<int, string>>();

            this.RecordModuleList = new ObservableCollection<ListBoxItemRecord>();

            // Options for the F390 panel. The chosen value, SelectedF390RecordType, starts at
            // ReadMark.All and is what QueryF390Record sends to the controller.
            this.F390RecordTypeList = CommHelper.Fill<ReadMark>();


            // Options for the F398 panel. SelectedF395DB starts at F395DBType.NewRecord, and
            // QueryF398Record sends it to the controller cast to an int.
            this.F395DBList = CommHelper.Fill<F395DBType>();

            //下载数量
            this.GatherCountList.Add(new KeyValuePair<int, string>(1, LanguageManager.GetString(CommKey.Comm_Key3267)));
            // The int key is what SelectedGatherCount holds, and its default of 1 selects the
            // first entry. Key 0 switches QueryBHRecord, QueryBMRecord and QueryDTRecord to
            // reading each module from index 1 up to its MaxCount and counting MaxCount in the
            // total. Key 1 reads only from the handle's FirstInde to its LastIndex.
            this.GatherCountList.Add(new KeyValuePair<int, string>(0, LanguageManager.GetString(CommKey.Comm_Key3268)));

            //模块类型
            foreach (RecordModuleType itemvalue in Enum.GetValues(typeof(RecordModuleType)))
            {
                // One checkbox item for each RecordModuleType value, added in enum order.
                ListBoxItemRecord tempItem = new ListBoxItemRecord();
                tempItem.Name = LanguageManager.GetString(itemvalue);
                // Only ReadCard, Alarm and System start checked. The handle-based queries download
                // only the modules whose item is still checked when OK is pressed.
                tempItem.IsChecked = itemvalue == RecordModuleType.ReadCard || itemvalue == RecordModuleType.Alarm || itemvalue == RecordModuleType.System;
                // Tag holds the enum's int value. The queries match position i in the device's
                // handle list to Tag i + 1, so the first handle belongs to the module whose value
                // is 1, the second to value 2, and so on.
                tempItem.Tag = (int)itemvalue;
                this.RecordModuleList.Add(tempItem);
            }

            // Filling DeviceGatherList and choosing which panels to show waits for the Loaded
            // event.
            this.Loaded += this.GatherRecordDialog_Loaded;
        }

        /// <summary>
        /// Chains to the first constructor and then replaces BeginTime and EndTime. In this class
        /// those two values are sent only by QueryS7Record, so the month defaults no longer apply
        /// to that query.
        /// </summary>
        public GatherRecordDialog(List<BaseViewNode> nodeList,DateTime beginTime,DateTime endTime)
            : this(nodeList)
        {
            this.BeginTime = beginTime;
            this.EndTime = endTime;
        }


        #region 属性
        /// <summary>
        /// A plain CLR property, not a dependency property, so changes raise no binding notice. It
        /// is read in the Loaded handler to build the rows and set the panel visibilities.
        /// </summary>
        public List<BaseViewNode> SelectedNodes { get; set; }

        /// <summary>
        /// DeviceGatherList
        /// </summary>
        public ObservableCollection<GatherRecord> DeviceGatherList
        {
            // The registered default is null. The constructor replaces it with an empty collection
            // before anything reads it.
            get { return (ObservableCollection<GatherRecord>)GetValue(DeviceGatherListProperty); }
            set { this.SetValue(DeviceGatherListProperty, value); }
        }

        /// <summary>
        /// GatherCountList
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> GatherCountList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(GatherCountListProperty); }
            set { this.SetValue(GatherCountListProperty, value); }
        }

        /// <summary>
        /// SelectedGatherCount
        /// </summary>
        public int SelectedGatherCount
        {
            get
            {
                // Holds the key of the chosen GatherCountList entry, 1 by default. A value of 0
                // selects the full-read branch. The value is also compared with lastIndex when the
                // size of the closing batch is worked out in the batch loops.
                return (int)GetValue(SelectedGatherCountProperty);
            }
            set
            {
                this.SetValue(SelectedGatherCountProperty, value);
            }
        }

        //---------------------------八路

        /// <summary>
        /// BLExpanderVisibility
        /// </summary>
        public Visibility BLExpanderVisibility
        {
            // Set in the Loaded handler when any selected node's own type derives from
            // BHCommDevice or DK402. Those are the types OnOKClick sends to QueryBHRecord,
            // QueryBMRecord and QueryDTRecord.
            get { return (Visibility)GetValue(BLExpanderVisibilityProperty); }
            set { this.SetValue(BLExpanderVisibilityProperty, value); }
        }

        //---------------------------S700
        /// <summary>
        /// S7ExpanderVisibility
        /// </summary>
        public Visibility S7ExpanderVisibility
        {
            // Set when any node's own type derives from ObjectType.S7. OnOKClick routes rows to
            // QueryS7Record by the parent's type instead.
            get { return (Visibility)GetValue(S7ExpanderVisibilityProperty); }
            set { this.SetValue(S7ExpanderVisibilityProperty, value); }
        }

        //------------------------F390

        /// <summary>
        /// F390ExpanderVisibility
        /// </summary>
        public Visibility F390ExpanderVisibility
        {
            // Set when any node's own type derives from F390CommDoor. OnOKClick routes rows to
            // QueryF390Record when the parent's type derives from F390.
            get { return (Visibility)GetValue(F390ExpanderVisibilityProperty); }
            set { this.SetValue(F390ExpanderVisibilityProperty, value); }
        }

        /// <summary>
        /// RecordModuleList
        /// </summary>
        public ObservableCollection<ListBoxItemRecord> RecordModuleList
        {
            // Read afresh at the start of every handle-based query, so checkbox changes made
            // before OK is pressed decide which modules are downloaded.
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(RecordModuleListProperty); }
            set { this.SetValue(RecordModuleListProperty, value); }
        }


        /// <summary>
        /// 是否在下载中
        /// </summary>
        public bool IsInProcessOfLoading
        {
            // Set true by OnOKClick and false again by finishAction or by OnStopClick.
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { this.SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// BeginTime
        /// </summary>
        public DateTime BeginTime
        {
            // The default is the first day of the month in which the dependency property was
            // registered, keeping that moment's time of day. Metadata defaults are computed once,
            // when the static field is initialised. Example: on the 17th, AddDays(1 - 17) moves
            // back 16 days to the 1st.
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { this.SetValue(BeginTimeProperty, value); }
        }

        /// <summary>
        /// EndTime
        /// </summary>
        public DateTime EndTime
        {
            // The default is the last day of that same month. From the 1st, AddMonths(1) reaches
            // the 1st of the next month and AddDays(-1) steps back one day, so a 30-day month ends
            // on the 30th.
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { this.SetValue(EndTimeProperty, value); }
        }

        /// <summary>
        /// F390RecordTypeList
        /// </summary>
        public ObservableCollection<KeyValuePair<ReadMark, string>> F390RecordTypeList
        {
            get { return (ObservableCollection<KeyValuePair<ReadMark, string>>)GetValue(F390RecordTypeListProperty); }
            set { this.SetValue(F390RecordTypeListProperty, value); }
        }

        /// <summary>
        /// SelectedF390RecordType
        /// </summary>
        public ReadMark SelectedF390RecordType
        {
            // Sent unchanged to Cmd0xF3900010 by QueryF390Record. It starts at ReadMark.All.
            get { return (ReadMark)GetValue(SelectedF390RecordTypeProperty); }
            set { this.SetValue(SelectedF390RecordTypeProperty, value); }
        }

        //-----------F398
        /// <summary>
        /// F398ExpanderVisibility
        /// </summary>
        public Visibility F398ExpanderVisibility
        {
            // Set when any node's own type derives from F398CommDoor. Rows are routed to
            // QueryF398Record by a parent deriving from F398.
            get { return (Visibility)GetValue(F398ExpanderVisibilityProperty); }
            set { this.SetValue(F398ExpanderVisibilityProperty, value); }
        }

        /// <summary>
        /// F395DBList
        /// </summary>
        public ObservableCollection<KeyValuePair<F395DBType, string>> F395DBList
        {
            get { return (ObservableCollection<KeyValuePair<F395DBType, string>>)GetValue(F395DBListProperty); }
            set { this.SetValue(F395DBListProperty, value); }
        }

        /// <summary>
        /// SelectedF395DB
        /// </summary>
        public F395DBType SelectedF395DB
        {
            // QueryF398Record casts this value to int before sending it to Cmd0xF398000A.
            get { return (F395DBType)GetValue(SelectedF395DBProperty); }
            set { this.SetValue(SelectedF395DBProperty, value); }
        }

        //------------F396
        /// <summary>
        /// BeginTimeF396
        /// </summary>
        public DateTime BeginTimeF396
        {
            // Has the same first-of-month default as BeginTime but is stored separately. Only
            // QueryF396Record sends this pair, inside a GetLogDataRecord.
            get { return (DateTime)GetValue(BeginTimeF396Property); }
            set { this.SetValue(BeginTimeF396Property, value); }
        }

        /// <summary>
        /// EndTimeF396
        /// </summary>
        public DateTime EndTimeF396
        {
            get { return (DateTime)GetValue(EndTimeF396Property); }
            set { this.SetValue(EndTimeF396Property, value); }
        }

        /// <summary>
        /// F396ExpanderVisibility
        /// </summary>
        public Visibility F396ExpanderVisibility
        {
            // Set when any node's own type derives from F396Door. Rows are routed to
            // QueryF396Record by a parent deriving from F396Device.
            get { return (Visibility)GetValue(F396ExpanderVisibilityProperty); }
            set { this.SetValue(F396ExpanderVisibilityProperty, value); }
        }
        #endregion

        /// <summary>
        /// DeviceGatherList
        /// </summary>
        public static readonly DependencyProperty DeviceGatherListProperty = DependencyProperty.Register("DeviceGatherList", typeof(ObservableCollection<GatherRecord>), typeof(GatherRecordDialog), new PropertyMetadata(null));

        /// <summary>
        /// GatherCountList
        /// </summary>
        public static readonly DependencyProperty GatherCountListProperty = DependencyProperty.Register("GatherCountList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(GatherRecordDialog), new PropertyMetadata(null));

        /// <summary>
        /// SelectedGatherCount
        /// </summary>
        public static readonly DependencyProperty SelectedGatherCountProperty = DependencyProperty.Register("SelectedGatherCount", typeof(int), typeof(GatherRecordDialog), new PropertyMetadata(1));

        /// <summary>
        /// BLExpanderVisibility
        /// </summary>
        public static readonly DependencyProperty BLExpanderVisibilityProperty = DependencyProperty.Register("BLExpanderVisibility", typeof(Visibility), typeof(GatherRecordDialog), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// S7ExpanderVisibility
        /// </summary>
        public static readonly DependencyProperty S7ExpanderVisibilityProperty = DependencyProperty.Register("S7ExpanderVisibility", typeof(Visibility), typeof(GatherRecordDialog), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// F390ExpanderVisibility
        /// </summary>
        public static readonly DependencyProperty F390ExpanderVisibilityProperty = DependencyProperty.Register("F390ExpanderVisibility", typeof(Visibility), typeof(GatherRecordDialog), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// RecordModuleList
        /// </summary>
        public static readonly DependencyProperty RecordModuleListProperty = DependencyProperty.Register("RecordModuleList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(GatherRecordDialog), new PropertyMetadata(null));


        /// <summary>
        /// 是否在下载中
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(GatherRecordDialog), new PropertyMetadata(false));

        /// <summary>
        /// BeginTime
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register(
            "BeginTime",
            typeof(DateTime),
            typeof(GatherRecordDialog),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));

        /// <summary>
        /// EndTime
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register(
            "EndTime",
            typeof(DateTime),
            typeof(GatherRecordDialog),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)
            .AddMonths(1)
            .AddDays(-1)));
    
        /// <summary>
        /// F390RecordTypeList
        /// </summary>
        public static readonly DependencyProperty F390RecordTypeListProperty = DependencyProperty.Register("F390RecordTypeList", typeof(ObservableCollection<KeyValuePair<ReadMark, string>>), typeof(GatherRecordDialog), new PropertyMetadata(null));

        /// <summary>
        /// SelectedF390RecordType
        /// </summary>
        public static readonly DependencyProperty SelectedF390RecordTypeProperty = DependencyProperty.Register("SelectedF390RecordType", typeof(ReadMark), typeof(GatherRecordDialog), new PropertyMetadata(ReadMark.All));

        //---------F398
        /// <summary>
        /// F398ExpanderVisibility
        /// </summary>
        public static readonly DependencyProperty F398ExpanderVisibilityProperty = DependencyProperty.Register("F398ExpanderVisibility", typeof(Visibility), typeof(GatherRecordDialog), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// F395DBList
        /// </summary>
        public static readonly DependencyProperty F395DBListProperty = DependencyProperty.Register("F395DBList", typeof(ObservableCollection<KeyValuePair<F395DBType, string>>), typeof(GatherRecordDialog), new PropertyMetadata(null));

        /// <summary>
        /// SelectedF395DB
        /// </summary>
        public static readonly DependencyProperty SelectedF395DBProperty = DependencyProperty.Register("SelectedF395DB", typeof(F395DBType), typeof(GatherRecordDialog), new PropertyMetadata(F395DBType.NewRecord));

        //-------------F396
        /// <summary>
        /// BeginTimeF396
        /// </summary>
        public static readonly DependencyProperty BeginTimeF396Property = DependencyProperty.Register(
            "BeginTimeF396",
            typeof(DateTime),
            typeof(GatherRecordDialog),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));

        /// <summary>
        /// EndTimeF396
        /// </summary>
        public static readonly DependencyProperty EndTimeF396Property = DependencyProperty.Register(
            "EndTimeF396",
            typeof(DateTime),
            typeof(GatherRecordDialog),
            new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));

        /// <summary>
        /// F396ExpanderVisibility
        /// </summary>
        public static readonly DependencyProperty F396ExpanderVisibilityProperty = DependencyProperty.Register("F396ExpanderVisibility", typeof(Visibility), typeof(GatherRecordDialog), new PropertyMetadata(Visibility.Collapsed));
        #region Event

        /// <summary>
        /// Runs once. It unsubscribes itself first, so a later Loaded event, such as the window
        /// being placed in a visual tree again, does not add a second row for each node.
        /// </summary>
        private void GatherRecordDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= this.GatherRecordDialog_Loaded;
            // Stop stays disabled until OnOKClick starts a download.
            this.StopButton.IsEnabled = false;
            if (this.SelectedNodes != null)
            {
                this.SelectedNodes.ForEach((c) =>
                    {
                        // GatherRecord.Create builds the row for the node. The download later
                        // reads Node, its TypeID and its Parent from that row.
                        this.DeviceGatherList.Add(GatherRecord.Create(c));
                    });

                // Each panel is visible as soon as one selected node matches its type. A mixed
                // selection can show several panels at once, and a selection that matches none
                // leaves all of them collapsed.
                this.BLExpanderVisibility = this.SelectedNodes.Count(c => BaseObject.IsSubclassOf(c.ObjectInfo.Identity.TypeID, ObjectType.BHCommDevice) || BaseObject.IsSubclassOf(c.ObjectInfo.Identity.TypeID, ObjectType.DK402)) > 0 ? Visibility.Visible : Visibility.Collapsed;

                this.S7ExpanderVisibility = this.SelectedNodes.Count(c => BaseObject.IsSubclassOf(c.ObjectInfo.Identity.TypeID, ObjectType.S7)) > 0 ? Visibility.Visible : Visibility.Collapsed;

                this.F390ExpanderVisibility = this.SelectedNodes.Count(c => BaseObject.IsSubclassOf(c.ObjectInfo.Identity.TypeID, ObjectType.F390CommDoor)) > 0 ? Visibility.Visible : Visibility.Collapsed;

                this.F398ExpanderVisibility = this.SelectedNodes.Count(c => BaseObject.IsSubclassOf(c.ObjectInfo.Identity.TypeID, ObjectType.F398CommDoor)) > 0 ? Visibility.Visible : Visibility.Collapsed;

                this.F396ExpanderVisibility = this.SelectedNodes.Count(c => BaseObject.IsSubclassOf(c.ObjectInfo.Identity.TypeID, ObjectType.F396Door)) > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Starts a download over every row, handling one row at a time. Each row's query collects
        /// records, excuteAction saves them, and the row's continuation then moves on to the next
        /// row. After the last row, finishAction restores the buttons and shows a message.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            this.IsInProcessOfLoading = true;
            this.OKButton.IsEnabled = false;
            this.StopButton.IsEnabled = true;
            // IsStop is cleared for the new run. The batch loops in QueryBHRecord, QueryBMRecord
            // and QueryDTRecord check it before every request.
            this.IsStop = false;
            if (this.DeviceGatherList != null && this.DeviceGatherList.Count > 0)
            {
                this.DeviceGatherList.ToList().ForEach((c) =>
                    {
                        // Every row is reset to Wait before the first one starts, so a row from an
                        // earlier run does not keep its old Finish or Error state until it is
                        // reached.
                        c.State = OperatorType.Wait;
                    });

                // Saves one list of converted records through Cmd0x0017 and calls callback once a
                // reply marks the save as finished. Each OK reply sets State to InProcessOf, or to
                // Finish on the last one, and adds its positive count to AlreadySaveCount. A
                // failed reply sets Error, but the chain still continues when that reply has
                // isFinish set.
                Action<GatherRecord, List<SwingCardInfo>, Action> excuteAction = (record, swingCardList, callback) =>
                {
                    if (swingCardList != null && swingCardList.Count > 0)
                    {
                        YKTCmdHelper.Cmd0x0017((resultCode, isFinish, count) =>
                            {
                                if (resultCode.IsOK())
                                {
                                    record.State = isFinish ? OperatorType.Finish : OperatorType.InProcessOf;
                                    if (count > 0)
                                    {
                                        record.AlreadySaveCount += count;
                                    }
                                }
                                else
                                {
                                    record.State = OperatorType.Error;
                                }
                                // The continuation runs only on the finishing reply, whether that
                                // reply succeeded or failed. Intermediate replies only update the
                                // row.
                                if (isFinish)
                                {
                                    callback();
                                }
                            }, swingCardList);
                    }
                    else
                    {
                        // An empty or null list skips the command entirely. The row is marked
                        // Finish and the chain moves on at once.
                        record.State = OperatorType.Finish;
                        callback();
                    }
                };

                // ToList takes a copy. The loop walks this copy, so rows added to DeviceGatherList
                // while the run is in progress are not visited.
                var tempList = this.DeviceGatherList.ToList();
                // Chooses a query by testing types in this order, and the first match wins. First
                // BHCommDevice on the row's own type; then S7, MJSerialPortDevice, F390, F398 and
                // F396Device on the parent's type; then DK402 on the row's own type. Each branch
                // passes nextAction on, either directly or through excuteAction's callback, and
                // that is what lets the next row start.
                Action<GatherRecord, Action> gatherAction = (gatherItem, nextAction) =>
                {
                    if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.TypeID, ObjectType.BHCommDevice))
                    {
                        // The DK402 type uses the smaller batch size and validity
                        // filter of QueryBMRecord. Other types use QueryBHRecord.
                        if (gatherItem.Node.TypeID == (int)ObjectType.DK402)
                        {
                            this.QueryBMRecord(gatherItem, (resultCode, resultList) =>
                            {
                                // The query's result code is stored on the row. excuteAction
                                // afterwards changes only State, so ResultCode keeps the outcome
                                // of the read.
                                gatherItem.ResultCode = resultCode;
                                excuteAction(gatherItem, resultList, () =>
                                {
                                    nextAction();
                                });
                            });
                        }
                        else
                        {
                            this.QueryBHRecord(gatherItem, (resultCode, resultList) =>
                                {
                                    gatherItem.ResultCode = resultCode;
                                    excuteAction(gatherItem, resultList, () =>
                                        {
                                            nextAction();
                                        });
                                });
                        }
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.Parent.TypeID, ObjectType.S7))
                    {
                        // S7 results are saved in chunks rather than all at once. Each chunk waits
                        // for the previous chunk's save to report finished before it is sent.
                        this.QueryS7Record(gatherItem, (resultCode, resultList) =>
                            {
                                gatherItem.ResultCode = resultCode;
                                //500条记录回调一次
                                var chunked = resultList.Select((v, i) => new
                                {
                                    Value = v,
                                    Index = i
                                })
                                .GroupBy(p => p.Index / UPDATE_MAX_COUNT)
                                .Select(p => p.Select(v => v.Value).ToList()).ToList();
                                // Example: 1,234 records give the index / 500 groups 0, 1 and 2,
                                // which hold 500, 500 and 234 records. An empty result produces no
                                // chunks, so only the completion action runs, and it marks the row
                                // Finish.
                                chunked.AsynForeachList((cListItem, nextAction2) =>
                                    {
                                        excuteAction(gatherItem, cListItem, () =>
                                            {
                                                nextAction2();
                                            }
                                        );
                                    }, () =>
                                    {
                                        // State is set to Finish after the last chunk is saved.
                                        // This overwrites whatever the individual chunk saves
                                        // left, including Error.
                                        gatherItem.State = OperatorType.Finish;
                                        resultList = null;
                                        nextAction();
                                    });
                            });
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.Parent.TypeID, ObjectType.MJSerialPortDevice))
                    {
                        this.QueryDKRecord(gatherItem, (resultCode, resultList) =>
                            {
                                // State is set to Finish before the save starts. excuteAction then
                                // sets it again from the save replies: InProcessOf, Finish or
                                // Error.
                                gatherItem.State = OperatorType.Finish;
                                gatherItem.ResultCode = resultCode;
                                excuteAction(gatherItem, resultList, () =>
                                {
                                    nextAction();
                                });
                            });
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.Parent.TypeID, ObjectType.F390))
                    {
                        this.QueryF390Record(gatherItem, (resultCode, resultList) =>
                        {
                            // As in the serial-port branch, the row is marked Finish before
                            // saving. The save replies then decide its final State.
                            gatherItem.State = OperatorType.Finish;
                            gatherItem.ResultCode = resultCode;
                            excuteAction(gatherItem, resultList, () =>
                            {
                                nextAction();
                            });
                        });
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.Parent.TypeID, ObjectType.F398))
                    {
                        this.QueryF398Record(gatherItem, (resultCode, resultList) =>
                        {
                            // The row is marked Finish before saving, and the save replies then
                            // replace that State.
                            gatherItem.State = OperatorType.Finish;
                            gatherItem.ResultCode = resultCode;
                            excuteAction(gatherItem, resultList, () =>
                            {
                                nextAction();
                            });
                        });
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.Parent.TypeID, ObjectType.F396Device))
                    {
                        this.QueryF396Record(gatherItem, (resultCode, resultList) =>
                        {
                            // The row is marked Finish before saving, and the save replies then
                            // replace that State.
                            gatherItem.State = OperatorType.Finish;
                            gatherItem.ResultCode = resultCode;
                            excuteAction(gatherItem, resultList, () =>
                            {
                                nextAction();
                            });
                        });
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)gatherItem.Node.TypeID, ObjectType.DK402))
                    {
                        // Only reached by rows whose own type derives from DK402 but not from
                        // BHCommDevice, and whose parent matched none of the earlier tests. Rows
                        // deriving from both types were already taken by the first branch.
                        this.QueryDTRecord(gatherItem, (resultCode, resultList) =>
                        {
                            gatherItem.ResultCode = resultCode;
                            excuteAction(gatherItem, resultList, () =>
                            {
                                nextAction();
                            });
                        });
                    }
                    else
                    {
                        // A row of any other type is skipped with no query and no state change, so
                        // it stays at Wait.
                        nextAction();
                    }
                };

                // Runs after the last row calls its continuation. It re-enables OK, disables Stop
                // and shows the completion message from Comm_Key1314.
                Action finishAction = () =>
                {
                    this.IsInProcessOfLoading = false;
                    this.OKButton.IsEnabled = true;
                    this.StopButton.IsEnabled = false;
                    this.IsInProcessOfLoading = false;
                    Selnetix.CustomControl.MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1314));
                };


                // Passes the snapshot to AsynForeachList with gatherAction as the per-row step,
                // whose second argument is the continuation each branch calls, and finishAction as
                // the completion.
                tempList.AsynForeachList(gatherAction, finishAction);
            }


        }

        /// <summary>
        /// Only raises IsStop and resets the buttons; commands already sent are not cancelled. The
        /// batch loops in QueryBHRecord, QueryBMRecord and QueryDTRecord see the flag before their
        /// next request, set the row to Stop and return without calling their continuation. The S7,
        /// serial-port, F390, F398 and F396 queries never read the flag.
        /// </summary>
        protected override void OnStopClick(object sender, RoutedEventArgs e)
        {
            this.IsStop = true;
            this.OKButton.IsEnabled = true;
            this.StopButton.IsEnabled = false;
            this.IsInProcessOfLoading = false;
        }
        #endregion

        #region Helper
        /// <summary>
        /// The number of records requested per batch by QueryBHRecord and QueryDTRecord.
        /// </summary>
        public const int DOWNLOAD_MAX_COUNT = 50;

        /// <summary>
        /// The smaller batch size that QueryBMRecord uses with Cmd0x8040026V2.
        /// </summary>
        public const int DOWNLOAD_BM_MAX_COUNT = 20;

        /// <summary>
        /// The chunk size OnOKClick uses when saving S7 results. Each chunk becomes one
        /// excuteAction call.
        /// </summary>
        public const int UPDATE_MAX_COUNT = 500;

        /// <summary>
        /// Reads the record handles of a networked device and downloads each checked module in
        /// batches. Cmd0x8040021 returns one handle per module, and the checked ones are collected
        /// in dict. Their sizes are summed into TotalCount. excuteItemAction then handles one
        /// module at a time, and for each module excuteAction requests batches until its range is
        /// covered. All modules share one result list, which is passed with OK after the last
        /// module, or with READ_FAIL if the handle read fails.
        /// </summary>
        private void QueryBHRecord(GatherRecord record, Action<Selnetix.YKT.Comm.YKTResultCode, List<SwingCardInfo>> callBack)
        {
            // The counters and State are reset here, so a row that is run again starts from zero.
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var mjDevice = record.Node.ObjectInfo as MJNetDevice;
            var recordList = new List<SwingCardInfo>();
            YKTCmdHelper.Cmd0x8040021(mjDevice,
                (resultCode, handleList) =>
                {
                    if (resultCode.IsOK())
                    {
                        if (handleList != null && handleList.Count > 0)
                        {
                            var tmpCount = 0;
                            Action<int, int, RecordModuleType, Action> excuteAction = null;
                            var dict = new Dictionary<RecordModuleType, RecordHandleInfo>();
                            for (int i = 0; i < handleList.Count; i++)
                            {
                                // A handle is kept only if a checked RecordModuleList item has Tag
                                // i + 1. Handles for unchecked modules, or for positions beyond
                                // the enum, are dropped.
                                var tempItem = this.RecordModuleList.ToList().Find(c => c.Tag == i + 1 && c.IsChecked);
                                if (tempItem != null && !(dict.ContainsKey((RecordModuleType)(i + 1))))
                                {
                                    dict.Add((RecordModuleType)(i + 1), handleList[i]);
                                }
                            }

                            // TotalCount is the sum of the per-module counts. With
                            // SelectedGatherCount 0, each module counts MaxCount. Otherwise equal
                            // indexes count 0. FirstInde 10 with LastIndex 30 counts 30 - 10 + 1 =
                            // 21. A wrapped range with MaxCount 1000, FirstInde 900 and LastIndex
                            // 100 counts 1000 - 900 + 100 = 200.
                            dict.ToList().ForEach(c =>
                                {
                                    var count = 0;
                                    if (this.SelectedGatherCount == 0)
                                    {
                                        count = c.Value.MaxCount;
                                    }
                                    else if (c.Value.FirstInde == c.Value.LastIndex)
                                    {
                                        count = 0;
                                    }
                                    else if (c.Value.LastIndex > c.Value.FirstInde)
                                    {
                                        count = c.Value.LastIndex - c.Value.FirstInde + 1;
                                    }
                                    else if (c.Value.LastIndex < c.Value.FirstInde)
                                    {
                                        count = c.Value.MaxCount - c.Value.FirstInde + c.Value.LastIndex;
                                    }
                                    else if (c.Value.LoopMode == SaveRecordMode.Loop)
                                    {
                                        count = c.Value.MaxCount;
                                    }
                                    tmpCount += count;
                                });

                            record.TotalCount = tmpCount.ToString();

                            // Requests one batch starting at firstIndex. When the final reply for
                            // that batch arrives, it calls itself from firstIndex + downloadCount
                            // until the range is done, and then calls resultAction. The variable
                            // is declared as null first so that the lambda can refer to itself.
                            excuteAction = (firstIndex, lastIndex, moduleType, resultAction) =>
                            {
                                System.Diagnostics.Debug.Print(string.Format("起始序号：{0}，结束序号：{1}", firstIndex, lastIndex));
                                if (this.IsStop)
                                {
                                    record.State = OperatorType.Stop;
                                    return;
                                }
                                int downloadCount = 0;
                                // Full batches of 50 are requested while firstIndex + 50 is still
                                // below lastIndex. With the range 1 to 120, requests start at 1
                                // and at 51 for 50 records each. At 101, 151 is not below 120, so
                                // with SelectedGatherCount 1 the closing batch is 120 - 101 = 19
                                // records, and a negative difference is clamped to 0.
                                if ((firstIndex + DOWNLOAD_MAX_COUNT) < lastIndex)
                                {
                                    downloadCount = DOWNLOAD_MAX_COUNT;
                                }
                                else
                                {
                                    // With the 0 and 1 keys that GatherCountList offers, this
                                    // branch is taken only when lastIndex is smaller than the key,
                                    // for example lastIndex 0 with key 1. It then adds one to the
                                    // difference.
                                    if (this.SelectedGatherCount > lastIndex)
                                    {
                                        downloadCount = lastIndex - firstIndex + 1;
                                    }
                                    else
                                    {
                                        downloadCount = lastIndex - firstIndex;
                                        if (downloadCount <= 0)
                                        {
                                            downloadCount = 0;
                                        }
                                    }
                                }
                                // The callback can run several times for one request. Records from
                                // every OK reply are converted and appended, but only the reply
                                // whose isFollowUp is false decides the next step.
                                YKTCmdHelper.Cmd0x8040026(mjDevice, moduleType, firstIndex, downloadCount, (resultCode2, resultRecordList, isFollowUp) =>
                                    {
                                        if (resultCode2.IsOK() && resultRecordList != null && resultRecordList.Count > 0)
                                        {
                                            // AlreadyGatherCount counts raw records received,
                                            // including any that CreateSwingCardInfoToBH returns
                                            // as null and that are therefore not added to
                                            // recordList.
                                            record.AlreadyGatherCount += resultRecordList.Count;
                                            resultRecordList.ForEach(c =>
                                                {
                                                    var cardInfo = this.CreateSwingCardInfoToBH(mjDevice.Identity, c);
                                                    if (cardInfo != null)
                                                    {
                                                        recordList.Add(cardInfo);
                                                    }
                                                
                                                });
                                        }
                                        if (!isFollowUp)
                                        {
                                            if (resultRecordList != null)
                                            {
                                                // The module ends when the final reply brought no
                                                // records or when the next start would pass
                                                // lastIndex. Otherwise the next batch begins right
                                                // after this one.
                                                if (resultRecordList.Count > 0&& ((firstIndex + downloadCount) <= lastIndex))
                                                {
                                                    excuteAction(firstIndex + downloadCount, lastIndex, moduleType, resultAction);
                                                }
                                                else
                                                {
                                                    resultAction();
                                                }
                                            }
                                            else
                                            {
                                                // A null list on the final reply still advances to
                                                // the next batch while the range has records left.
                                                if (downloadCount > 0 && ((firstIndex + downloadCount) <= lastIndex))
                                                {
                                                    excuteAction(firstIndex + downloadCount, lastIndex, moduleType, resultAction);
                                                }
                                                else
                                                {
                                                    resultAction();
                                                }
                                            }
                                        }
                                    });
                            };
                            var tempList = dict.ToList();
                            Action<KeyValuePair<RecordModuleType, RecordHandleInfo>, Action> excuteItemAction = (item, nextAction) =>
                                {
                                    // Modules whose LastIndex is 0 or below are skipped without
                                    // sending any command.
                                    if (item.Value.LastIndex > 0)
                                    {
                                        var rhInfo = new RecordHandleInfoV2();
                                        rhInfo.FirstIndex = 1;
                                        if (this.SelectedGatherCount == 0)
                                        {
                                            
                                            // The full read first sends a RecordHandleInfoV2 whose
                                            // FirstIndex is 1, and only then reads indexes 1 to
                                            // MaxCount. If that send fails, the module is skipped
                                            // and the next one starts.
                                            YKTCmdHelper.Cmd0x8040024(mjDevice.IP, item.Key, rhInfo, (resultCode2) =>
                                                {
                                                    if (resultCode2.IsOK())
                                                    {
                                                        excuteAction(1, item.Value.MaxCount, item.Key, () =>
                                                        {
                                                            var rhInfo2 = new RecordHandleInfoV2();
                                                            rhInfo2.LoopMode = SaveRecordMode.NoLoop;
                                                            rhInfo2.FirstIndex = item.Value.LastIndex;
                                                            YKTCmdHelper.Cmd0x8040024(mjDevice.IP, item.Key, rhInfo2, (resultCode3) =>
                                                                {
                                                                    // The reply to the closing Cmd0x8040024 is not
                                                                    // examined. The next module starts whether it
                                                                    // succeeded or not.
                                                                    nextAction();
                                                                });
                                                        });
                                                    }
                                                    else
                                                    {
                                                        nextAction();
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            // The windowed read covers FirstInde to LastIndex as
                                            // the handle reported them. After it, the same NoLoop
                                            // handle with FirstIndex set to LastIndex is sent as
                                            // in the full read.
                                            excuteAction(item.Value.FirstInde, item.Value.LastIndex, item.Key, () =>
                                            {
                                                //下载完成后，需要停止，避免在之后图片回调记录到之前抢断的地方，重新判断
                                                var rhInfo3 = new RecordHandleInfoV2();
                                                rhInfo3.LoopMode = SaveRecordMode.NoLoop;
                                                rhInfo3.FirstIndex = item.Value.LastIndex;
                                                YKTCmdHelper.Cmd0x8040024(mjDevice.IP, item.Key, rhInfo3, (resultCode3) =>
                                                    {
                                                        nextAction();
                                                    });
                                            });
                                        }
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                };

                            // The shared recordList returns to OnOKClick only after every kept
                            // module has called its continuation. A module stopped through IsStop
                            // never calls it, so callBack is not reached in that case.
                            tempList.AsynForeachList(excuteItemAction, () =>
                            {
                                callBack(YKTResultCode.OK, recordList);
                            });

                        }
                        else
                        {
                            // A device that reports no handles still answers OK with an empty
                            // list, which excuteAction in OnOKClick turns into the Finish state
                            // without saving anything.
                            callBack(YKTResultCode.OK, recordList);
                        }
                    }
                    else
                    {
                        // A failed handle read answers READ_FAIL with the empty list. OnOKClick
                        // stores that code on the row and, since the list is empty, marks the row
                        // Finish.
                        callBack(YKTResultCode.READ_FAIL, recordList);
                    }
                });
        }

        /// <summary>
        /// Follows the same flow as QueryBHRecord for the rows it receives, with three more
        /// differences. A null final reply always advances by downloadCount. The full-read branch
        /// runs whatever LastIndex is. Only the windowed branch skips modules whose LastIndex is 0
        /// or below.
        /// </summary>
        private void QueryBMRecord(GatherRecord record, Action<Selnetix.YKT.Comm.YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var mjDevice = record.Node.ObjectInfo as MJNetDevice;
            var recordList = new List<SwingCardInfo>();
            YKTCmdHelper.Cmd0x8040021(mjDevice,
                (resultCode, handleList) =>
                {
                    if (resultCode.IsOK())
                    {
                        if (handleList != null && handleList.Count > 0)
                        {
                            var tmpCount = 0;
                            Action<int, int, RecordModuleType, Action> excuteAction = null;
                            var dict = new Dictionary<RecordModuleType, RecordHandleInfo>();
                            for (int i = 0; i < handleList.Count; i++)
                            {
                                var tempItem = this.RecordModuleList.ToList().Find(c => c.Tag == i + 1 && c.IsChecked);
                                if (tempItem != null && !(dict.ContainsKey((RecordModuleType)(i + 1))))
                                {
                                    dict.Add((RecordModuleType)(i + 1), handleList[i]);
                                }
                            }

                            dict.ToList().ForEach(c =>
                            {
                                var count = 0;
                                if (this.SelectedGatherCount == 0)
                                {
                                    count = c.Value.MaxCount;
                                }
                                else if (c.Value.FirstInde == c.Value.LastIndex)
                                {
                                    count = 0;
                                }
                                else if (c.Value.LastIndex > c.Value.FirstInde)
                                {
                                    count = c.Value.LastIndex - c.Value.FirstInde + 1;
                                }
                                else if (c.Value.LastIndex < c.Value.FirstInde)
                                {
                                    count = c.Value.MaxCount - c.Value.FirstInde + c.Value.LastIndex;
                                }
                                else if (c.Value.LoopMode == SaveRecordMode.Loop)
                                {
                                    count = c.Value.MaxCount;
                                }
                                tmpCount += count;
                            });

                            record.TotalCount = tmpCount.ToString();

                            excuteAction = (firstIndex, lastIndex, moduleType, resultAction) =>
                            {
                                System.Diagnostics.Debug.Print(string.Format("起始序号：{0}，结束序号：{1}", firstIndex, lastIndex));
                                if (this.IsStop)
                                {
                                    record.State = OperatorType.Stop;
                                    return;
                                }
                                int downloadCount = 0;
                                // Example: the range 1 to 45 gives requests at 1 and at 21 for 20
                                // records each. At 41, 61 is not below 45, so with
                                // SelectedGatherCount 1 the closing request is 45 - 41 = 4
                                // records.
                                if ((firstIndex + DOWNLOAD_BM_MAX_COUNT) < lastIndex)
                                {
                                    downloadCount = DOWNLOAD_BM_MAX_COUNT;
                                }
                                else
                                {
                                    if (this.SelectedGatherCount > lastIndex)
                                    {
                                        downloadCount = lastIndex - firstIndex + 1;
                                    }
                                    else
                                    {
                                        downloadCount = lastIndex - firstIndex;
                                        if (downloadCount <= 0)
                                        {
                                            downloadCount = 0;
                                        }
                                    }
                                }
                                YKTCmdHelper.Cmd0x8040026V2(mjDevice, moduleType, firstIndex, downloadCount, (resultCode2, resultRecordList, isFollowUp) =>
                                {
                                    System.Diagnostics.Debug.Print(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    if (resultCode2.IsOK() && resultRecordList != null && resultRecordList.Count > 0)
                                    {
                                        // Only ReadCard replies are filtered. If any entry's
                                        // IsValid is true, the list is replaced by the valid
                                        // entries alone. If none is valid, the list is emptied,
                                        // AlreadyGatherCount gains nothing, and a final reply ends
                                        // the module because its count is 0.
                                        if (moduleType== RecordModuleType.ReadCard)
                                        {
                                            var tempCount = resultRecordList.FindIndex(c => (c as Selnetix.FC8800.Struct.RecordReadCardFormatInfoBM).IsValid);
                                            if (tempCount != -1)
                                            {
                                                //先删除无效数据
                                                var tempList2 = resultRecordList.FindAll(c => (c as Selnetix.FC8800.Struct.RecordReadCardFormatInfoBM).IsValid);
                                                if (tempList2.Count>0)
                                                {
                                                    resultRecordList = tempList2;    
                                                }
                                            }
                                            else
                                            {
                                                resultRecordList.Clear();
                                            }
                                        }

                                        record.AlreadyGatherCount += resultRecordList.Count;
                                        resultRecordList.ForEach(c =>
                                        {
                                            var cardInfo = this.CreateSwingCardInfoToBH(mjDevice.Identity, c);
                                            if (cardInfo != null)
                                            {
                                                recordList.Add(cardInfo);
                                            }
                                        });
                                    }
                                    if (!isFollowUp)
                                    {
                                        if (resultRecordList != null)
                                        {
                                            if (resultRecordList.Count > 0 && ((firstIndex + downloadCount) <= lastIndex))
                                            {
                                                excuteAction(firstIndex + downloadCount, lastIndex, moduleType, resultAction);
                                            }
                                            else
                                            {
                                                resultAction();
                                            }
                                        }
                                        else
                                        {
                                            excuteAction(firstIndex + downloadCount, lastIndex, moduleType, resultAction);
                                        }
                                    }
                                });
                            };
                            var tempList = dict.ToList();
                            Action<KeyValuePair<RecordModuleType, RecordHandleInfo>, Action> excuteItemAction = (item, nextAction) =>
                            {
                                
                                var rhInfo = new RecordHandleInfoV2();
                                rhInfo.FirstIndex = 1;
                                // Unlike QueryBHRecord, this full-read branch is not guarded by
                                // LastIndex being above 0.
                                if (this.SelectedGatherCount == 0)
                                {

                                    YKTCmdHelper.Cmd0x8040024(mjDevice.IP, item.Key, rhInfo, (resultCode2) =>
                                    {
                                        if (resultCode2.IsOK())
                                        {
                                            excuteAction(1, item.Value.MaxCount, item.Key, () =>
                                            {
                                                var rhInfo2 = new RecordHandleInfoV2();
                                                rhInfo2.LoopMode = SaveRecordMode.NoLoop;
                                                rhInfo2.FirstIndex = item.Value.LastIndex;
                                                YKTCmdHelper.Cmd0x8040024(mjDevice.IP, item.Key, rhInfo2, (resultCode3) =>
                                                {
                                                    nextAction();
                                                });
                                            });
                                        }
                                        else
                                        {
                                            nextAction();
                                        }
                                    });
                                }
                                else
                                {
                                    // Only the windowed branch skips modules with no records, in
                                    // the same way QueryBHRecord does for both branches.
                                    if (item.Value.LastIndex > 0)
                                    {
                                        excuteAction(item.Value.FirstInde, item.Value.LastIndex, item.Key, () =>
                                        {
                                            //下载完成后，需要停止，避免在之后图片回调记录到之前抢断的地方，重新判断
                                            var rhInfo3 = new RecordHandleInfoV2();
                                            rhInfo3.LoopMode = SaveRecordMode.NoLoop;
                                            rhInfo3.FirstIndex = item.Value.LastIndex;
                                            YKTCmdHelper.Cmd0x8040024(mjDevice.IP, item.Key, rhInfo3, (resultCode3) =>
                                            {
                                                nextAction();
                                            });
                                        });
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                    
                                }
                            };

                            tempList.AsynForeachList(excuteItemAction, () =>
                            {
                                callBack(YKTResultCode.OK, recordList);
                            });

                        }
                        else
                        {
                            callBack(YKTResultCode.OK, recordList);
                        }
                    }
                    else
                    {
                        callBack(YKTResultCode.READ_FAIL, recordList);
                    }
                });
        }

        /// <summary>
        /// Asks the parent device for records between BeginTime and EndTime. Each OK reply is
        /// converted with CreateSwingCardRecordToS7, tagged as a device record, completed by
        /// FillObject and appended. callBack runs on the reply marked finished, or on the first
        /// failed reply, and carries whatever was collected up to then.
        /// </summary>
        private void QueryS7Record(GatherRecord record, Action<YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var recordList = new List<SwingCardInfo>();

            S7CommInfo info = new S7CommInfo();
            // The device is the row's parent, while the row node itself is what the converted
            // records are created against.
            info.Device = record.Node.Parent.ObjectInfo;
            info.CardNo1 = "??????????";
            info.StartTime = this.BeginTime;
            info.EndTime = this.EndTime;
            YKTCmdHelper.Cmd0xS700008(info, (YKTResultCode resultCode, List<S7CommInfo> resultList, bool isFinish) =>
            {
                if (resultCode.IsOK())
                {
                    resultList.ForEach(c =>
                    {
                        var cardInfo = SwingCardRecord.CreateSwingCardRecordToS7(record.Node, c);
                        cardInfo.MonitorType = MonitorType.Device;
                        this.FillObject(cardInfo);
                        recordList.Add(cardInfo);
                    });
                    // AlreadyGatherCount grows with every OK reply, so the row shows progress
                    // before the query finishes.
                    record.AlreadyGatherCount += resultList.Count;
                    record.TotalCount += resultList.Count;
                    if (isFinish)
                    {
                        callBack(resultCode, recordList);
                    }
                }
                else
                {
                    callBack(resultCode, recordList);
                }
            });

        }

        /// <summary>
        /// Reads the records of one door on a serial-port device. The parent's ObjectInfo supplies
        /// the device, and the door's Tag is sent as SDID. Replies are converted with
        /// CreateSwingCardRecordToDK and completed by FillObject. A failed reply calls callBack
        /// with the records gathered so far.
        /// </summary>
        private void QueryDKRecord(GatherRecord record, Action<YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var recordList = new List<SwingCardInfo>();

            var doorNode = record.Node;
            DevBaseInfo info = new DevBaseInfo();
            info.Device = record.Node.Parent.ObjectInfo;
            info.SDID = (doorNode.ObjectInfo as Door).Tag;
            YKTCmdHelper.Cmd0x402000A(info, (YKTResultCode resultCode, List<DK402CommInfo> resultList, bool isFinish) =>
            {
                if (resultCode.IsOK())
                {
                    resultList.ForEach(c =>
                    {
                        // The row node is passed to the factory, so each converted record is
                        // created against the door itself, not the device.
                        var cardInfo = SwingCardRecord.CreateSwingCardRecordToDK(record.Node, c);
                        cardInfo.MonitorType = MonitorType.Device;
                        this.FillObject(cardInfo);
                        recordList.Add(cardInfo);
                    });
                    record.AlreadyGatherCount += resultList.Count;
                    record.TotalCount += resultList.Count;
                    if (!isFinish)
                    {
                        callBack(resultCode, recordList);
                    }
                }
                else
                {
                    callBack(resultCode, recordList);
                }
            });
        }

        /// <summary>
        /// Finds the controller from the door's ObjectInfo.Parent and sends its IP together with
        /// SelectedF390RecordType. A reply arrives as a dictionary; every list in it is converted
        /// with CreateSwingCardRecordToF390, and null conversions are dropped. callBack runs only
        /// on a reply with isFinish set, whether that reply succeeded or failed. A controller
        /// missing from the tree answers DevNotExist at once with an empty list.
        /// </summary>
        private void QueryF390Record(GatherRecord record, Action<YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var recordList = new List<SwingCardInfo>();
            var controlerNode = DeviceTreeHelper.Single.GetNode(record.Node.ObjectInfo.Parent);
            if (controlerNode!=null)
            {
                YKTCmdHelper.Cmd0xF3900010((controlerNode.ObjectInfo as Selnetix.DataStructure.MJNetDevice).IP, this.SelectedF390RecordType, (resultCode, resultDic, isFinish) =>
                    {
                        if (resultCode.IsOK())
                        {
                            resultDic.ToList().ForEach(c =>
                                {
                                    c.Value.ForEach(d =>
                                        {
                                            var cardInfo = SwingCardRecord.CreateSwingCardRecordToF390(record.Node, d);
                                            if (cardInfo!=null)
                                            {
                                                cardInfo.MonitorType = MonitorType.Device;
                                                this.FillObject(cardInfo);
                                                recordList.Add(cardInfo);
                                                // Counted one by one, so AlreadyGatherCount includes
                                                // only the records that converted successfully.
                                                record.AlreadyGatherCount += 1;
                                            }
                                        });
                                });
                            if (isFinish)
                            {
                                callBack(resultCode, recordList);
                            }
                        }
                        else
                        {
                            // A failed reply that is not the last is ignored, and the query keeps
                            // waiting for the finishing reply.
                            if (isFinish)
                            {
                                callBack(resultCode, recordList);
                            }
                        }
                        
                    });
            }
            else
            {
                callBack(Selnetix.YKT.Comm.YKTResultCode.DevNotExist, recordList);
            }
        }

        /// <summary>
        /// Works like QueryF390Record, but sends SelectedF395DB as an int and receives no result
        /// code, so it always answers OK. A reply that contains records calls back only when
        /// isFinished is set. A null or empty reply calls back at once, whatever isFinished says.
        /// </summary>
        private void QueryF398Record(GatherRecord record, Action<YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var recordList = new List<SwingCardInfo>();
            var controlerNode = DeviceTreeHelper.Single.GetNode(record.Node.ObjectInfo.Parent);
            if (controlerNode != null)
            {
                YKTCmdHelper.Cmd0xF398000A((controlerNode.ObjectInfo as Selnetix.DataStructure.MJNetDevice).IP, (int)this.SelectedF395DB, (resultList, isFinished) =>
                    {
                        if (resultList != null && resultList.Count > 0)
                        {
                            resultList.ForEach(c =>
                            {
                                var cardInfo = SwingCardRecord.CreateSwingCardRecordToF398(record.Node, c);
                                if (cardInfo!=null)
                                {
                                    cardInfo.MonitorType = MonitorType.Device;
                                    this.FillObject(cardInfo);
                                    recordList.Add(cardInfo);
                                    record.AlreadyGatherCount += 1;
                                }
                            });
                            if (isFinished)
                            {
                                callBack(YKTResultCode.OK, recordList);
                            }
                        }
                        else
                        {
                            callBack(YKTResultCode.OK, recordList);
                        }
                        
                    });
            }
            else
            {
                callBack(Selnetix.YKT.Comm.YKTResultCode.DevNotExist, recordList);
            }
        }

        /// <summary>
        /// Sends the controller's IP together with a GetLogDataRecord that holds the BeginTimeF396
        /// to EndTimeF396 range. Each OK reply is converted with CreateSwingCardRecordToF396 and
        /// completed by FillObject. callBack runs on the finishing reply or on the first failed
        /// one, and a missing controller answers DevNotExist.
        /// </summary>
        private void QueryF396Record(GatherRecord record, Action<YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var recordList = new List<SwingCardInfo>();
            var logData = new GetLogDataRecord();
            logData.BeginTime = this.BeginTimeF396;
            logData.EndTime = this.EndTimeF396;
            var controlerNode = DeviceTreeHelper.Single.GetNode(record.Node.ObjectInfo.Parent);
            if (controlerNode!=null)
            {
                YKTCmdHelper.Cmd0xF3960006((controlerNode.ObjectInfo as Selnetix.DataStructure.MJNetDevice).IP, logData, (resultCode,resultList,isFinish) =>
                    {
                        if (resultCode.IsOK())
                        {
                            resultList.ForEach(c =>
                            {
                                var cardInfo = SwingCardRecord.CreateSwingCardRecordToF396(record.Node, c);
                                cardInfo.MonitorType = MonitorType.Device;
                                this.FillObject(cardInfo);
                                recordList.Add(cardInfo);
                            });
                            record.AlreadyGatherCount += resultList.Count;
                            record.TotalCount += resultList.Count;
                            if (isFinish)
                            {
                                callBack(resultCode, recordList);
                            }
                        }
                        else
                        {
                            callBack(resultCode, recordList);
                        }
                    });
            }
            else
            {
                callBack(Selnetix.YKT.Comm.YKTResultCode.DevNotExist, recordList);
            }
        }

        /// <summary>
        /// Follows the same flow as QueryBHRecord using Cmd0x58160021 for handles, Cmd0x58160026
        /// for batches of DOWNLOAD_MAX_COUNT and Cmd0x58160024 for the RecordHandleInfoV2 sends.
        /// Like QueryBMRecord, it advances after a null final reply without checking the range, and
        /// runs the full-read branch whatever LastIndex is.
        /// </summary>
        private void QueryDTRecord(GatherRecord record, Action<YKTResultCode, List<SwingCardInfo>> callBack)
        {
            record.AlreadyGatherCount = 0;
            record.AlreadySaveCount = 0;
            record.State = OperatorType.InProcessOf;
            var mjDevice = record.Node.ObjectInfo as MJNetDevice;
            var recordList = new List<SwingCardInfo>();

            YKTCmdHelper.Cmd0x58160021(mjDevice,
                (resultCode, handleList) =>
                {
                    if (resultCode.IsOK())
                    {
                        if (handleList != null && handleList.Count > 0)
                        {
                            var tmpCount = 0;
                            Action<int, int, RecordModuleType, Action> excuteAction = null;
                            var dict = new Dictionary<RecordModuleType, RecordHandleInfo>();
                            for (int i = 0; i < handleList.Count; i++)
                            {
                                var tempItem = this.RecordModuleList.ToList().Find(c => c.Tag == i + 1 && c.IsChecked);
                                if (tempItem != null && !(dict.ContainsKey((RecordModuleType)(i + 1))))
                                {
                                    dict.Add((RecordModuleType)(i + 1), handleList[i]);
                                }
                            }

                            dict.ToList().ForEach(c =>
                            {
                                var count = 0;
                                if (this.SelectedGatherCount == 0)
                                {
                                    count = c.Value.MaxCount;
                                }
                                else if (c.Value.FirstInde == c.Value.LastIndex)
                                {
                                    count = 0;
                                }
                                else if (c.Value.LastIndex > c.Value.FirstInde)
                                {
                                    count = c.Value.LastIndex - c.Value.FirstInde + 1;
                                }
                                else if (c.Value.LastIndex < c.Value.FirstInde)
                                {
                                    count = c.Value.MaxCount - c.Value.FirstInde + c.Value.LastIndex;
                                }
                                else if (c.Value.LoopMode == SaveRecordMode.Loop)
                                {
                                    count = c.Value.MaxCount;
                                }
                                tmpCount += count;
                            });

                            record.TotalCount = tmpCount.ToString();

                            excuteAction = (firstIndex, lastIndex, moduleType, resultAction) =>
                            {
                                System.Diagnostics.Debug.Print(string.Format("起始序号：{0}，结束序号：{1}", firstIndex, lastIndex));
                                if (this.IsStop)
                                {
                                    record.State = OperatorType.Stop;
                                    return;
                                }
                                int downloadCount = 0;
                                if ((firstIndex + DOWNLOAD_MAX_COUNT) < lastIndex)
                                {
                                    downloadCount = DOWNLOAD_MAX_COUNT;
                                }
                                else
                                {
                                    if (this.SelectedGatherCount > lastIndex)
                                    {
                                        downloadCount = lastIndex - firstIndex + 1;
                                    }
                                    else
                                    {
                                        downloadCount = lastIndex - firstIndex;
                                        if (downloadCount <= 0)
                                        {
                                            downloadCount = 0;
                                        }
                                    }
                                }
                                YKTCmdHelper.Cmd0x58160026(mjDevice, moduleType, firstIndex, downloadCount, (resultCode2, resultRecordList, isFollowUp) =>
                                {
                                    if (resultCode2.IsOK() && resultRecordList != null && resultRecordList.Count > 0)
                                    {
                                        record.AlreadyGatherCount += resultRecordList.Count;
                                        resultRecordList.ForEach(c =>
                                        {
                                            // The same conversion as QueryBHRecord uses, keyed on
                                            // each record's ModuleType. Null results are dropped
                                            // but still counted in AlreadyGatherCount.
                                            var cardInfo = this.CreateSwingCardInfoToBH(mjDevice.Identity, c);
                                            if (cardInfo != null)
                                            {
                                                recordList.Add(cardInfo);
                                            }

                                        });
                                    }
                                    if (!isFollowUp)
                                    {
                                        if (resultRecordList != null)
                                        {
                                            if (resultRecordList.Count > 0 && ((firstIndex + downloadCount) <= lastIndex))
                                            {
                                                excuteAction(firstIndex + downloadCount, lastIndex, moduleType, resultAction);
                                            }
                                            else
                                            {
                                                resultAction();
                                            }
                                        }
                                        else
                                        {
                                            excuteAction(firstIndex + downloadCount, lastIndex, moduleType, resultAction);
                                        }
                                    }
                                });
                            };
                            var tempList = dict.ToList();
                            Action<KeyValuePair<RecordModuleType, RecordHandleInfo>, Action> excuteItemAction = (item, nextAction) =>
                            {
                                var rhInfo = new RecordHandleInfoV2();
                                rhInfo.FirstIndex = 1;
                                if (this.SelectedGatherCount == 0)
                                {

                                    YKTCmdHelper.Cmd0x58160024(mjDevice.IP, item.Key, rhInfo, (resultCode2) =>
                                    {
                                        if (resultCode2.IsOK())
                                        {
                                            excuteAction(1, item.Value.MaxCount, item.Key, () =>
                                            {
                                                var rhInfo2 = new RecordHandleInfoV2();
                                                rhInfo2.LoopMode = SaveRecordMode.NoLoop;
                                                rhInfo2.FirstIndex = item.Value.LastIndex;
                                                YKTCmdHelper.Cmd0x58160024(mjDevice.IP, item.Key, rhInfo2, (resultCode3) =>
                                                {
                                                    nextAction();
                                                });
                                            });
                                        }
                                        else
                                        {
                                            nextAction();
                                        }
                                    });
                                }
                                else
                                {
                                    // As in QueryBMRecord, only the windowed read skips modules
                                    // whose LastIndex is 0 or below.
                                    if (item.Value.LastIndex > 0)
                                    {
                                        excuteAction(item.Value.FirstInde, item.Value.LastIndex, item.Key, () =>
                                        {
                                            //下载完成后，需要停止，避免在之后图片回调记录到之前抢断的地方，重新判断
                                            var rhInfo3 = new RecordHandleInfoV2();
                                            rhInfo3.LoopMode = SaveRecordMode.NoLoop;
                                            rhInfo3.FirstIndex = item.Value.LastIndex;
                                            YKTCmdHelper.Cmd0x58160024(mjDevice.IP, item.Key, rhInfo3, (resultCode3) =>
                                            {
                                                nextAction();
                                            });
                                        });
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                }
                            };

                            tempList.AsynForeachList(excuteItemAction, () =>
                            {
                                callBack(YKTResultCode.OK, recordList);
                            });

                        }
                        else
                        {
                            callBack(YKTResultCode.OK, recordList);
                        }
                    }
                    else
                    {
                        callBack(YKTResultCode.READ_FAIL, recordList);
                    }
                });
        }

        /// <summary>
        /// 类型转化
        /// </summary>
        /// <param name="devIdentity"></param>
        /// <param name="recordHandle"></param>
        /// <returns></returns>
        private SwingCardInfo CreateSwingCardInfoToBH(IdentityGUID devIdentity, BaseRecordHandle recordHandle)
        {
            // Remains null for module types not listed below, and for ReadCard records of neither
            // known format. All three callers drop a null result.
            SwingCardInfo swingCardInfo = null;
            switch (recordHandle.ModuleType)
            {
                case RecordModuleType.ReadCard:
                    // Both ReadCard formats copy the same fields, including the card number and an
                    // AccessSign taken from the record. These are the only cases that give
                    // FillObject a card number to look up.
                    if (recordHandle is RecordReadCardFormatInfo)
                    {
                        var tempInfo = recordHandle as RecordReadCardFormatInfo;
                        swingCardInfo = new SwingCardInfo();
                        swingCardInfo.CardNo = tempInfo.CardNo;
                        swingCardInfo.SDID = (int)tempInfo.DoorNum;
                        swingCardInfo.CreateDateTime = tempInfo.DTime;
                        swingCardInfo.DeviceGuid = devIdentity;
                        swingCardInfo.State = (int)tempInfo.State;
                        swingCardInfo.MonitorType = MonitorType.Device;
                        swingCardInfo.AccessSign = (int)tempInfo.AccessSign;
                        this.FillObject(swingCardInfo);
                    }
                    else if (recordHandle is RecordReadCardFormatInfoBM)
                    {
                        var tempInfo = recordHandle as RecordReadCardFormatInfoBM;
                        swingCardInfo = new SwingCardInfo();
                        swingCardInfo.CardNo = tempInfo.CardNo;
                        swingCardInfo.SDID = (int)tempInfo.DoorNum;
                        swingCardInfo.CreateDateTime = tempInfo.DTime;
                        swingCardInfo.DeviceGuid = devIdentity;
                        swingCardInfo.State = (int)tempInfo.State;
                        swingCardInfo.MonitorType = MonitorType.Device;
                        swingCardInfo.AccessSign = (int)tempInfo.AccessSign;
                        this.FillObject(swingCardInfo);
                    }
                    break;
                case RecordModuleType.GoOutSwitch:
                    // Exit-switch records carry no card number, and their AccessSign is fixed to
                    // Out.
                    var outSwitchInfo = recordHandle as RecordOutSwitchFormatInfo;
                    swingCardInfo = new SwingCardInfo();
                    swingCardInfo.SDID = (int)outSwitchInfo.DoorNum;
                    swingCardInfo.CreateDateTime = outSwitchInfo.DTime;
                    swingCardInfo.DeviceGuid = devIdentity;
                    swingCardInfo.State = (int)outSwitchInfo.State;
                    swingCardInfo.MonitorType = MonitorType.OutDoorSwitch;
                    swingCardInfo.AccessSign = (int)AccessSignType.Out;
                    this.FillObject(swingCardInfo);
                    break;
                case RecordModuleType.DoorSensor:
                    // Door sensor, software and alarm records fill SDID, time and state and set
                    // their own MonitorType. They leave CardNo and AccessSign unset, so FillObject
                    // adds only door details to them.
                    var doorSensorInfo = recordHandle as RecordDoorSensorFormatInfo;
                    swingCardInfo = new SwingCardInfo();
                    swingCardInfo.SDID = (int)doorSensorInfo.DoorNum;
                    swingCardInfo.CreateDateTime = doorSensorInfo.DTime;
                    swingCardInfo.DeviceGuid = devIdentity;
                    swingCardInfo.State = (int)doorSensorInfo.State;
                    swingCardInfo.MonitorType = MonitorType.DoorSensor;
                    this.FillObject(swingCardInfo);
                    break;
                case RecordModuleType.SoftwareOperator:
                    var remoteOpenInfo = recordHandle as RecordRemoteOpenDoorFormatInfo;
                    swingCardInfo = new SwingCardInfo();
                    swingCardInfo.SDID = (int)remoteOpenInfo.DoorNum;
                    swingCardInfo.CreateDateTime = remoteOpenInfo.DTime;
                    swingCardInfo.DeviceGuid = devIdentity;
                    swingCardInfo.State = (int)remoteOpenInfo.State;
                    swingCardInfo.MonitorType = MonitorType.Software;
                    this.FillObject(swingCardInfo);
                    break;
                case RecordModuleType.Alarm:
                    var alarmInfo = recordHandle as RecordAlarmFormatInfo;
                    swingCardInfo = new SwingCardInfo();
                    swingCardInfo.SDID = (int)alarmInfo.DoorNum;
                    swingCardInfo.CreateDateTime = alarmInfo.DTime;
                    swingCardInfo.DeviceGuid = devIdentity;
                    swingCardInfo.State = (int)alarmInfo.State;
                    swingCardInfo.MonitorType = MonitorType.Alarm;
                    this.FillObject(swingCardInfo);
                    break;
                case RecordModuleType.System:
                    // System records carry no door number, so SDID is not set here. FillObject
                    // then matches a door by whatever value SDID holds.
                    var systemInfo = recordHandle as RecordSystemFormatInfo;
                    swingCardInfo = new SwingCardInfo();
                    swingCardInfo.CreateDateTime = systemInfo.DTime;
                    swingCardInfo.DeviceGuid = devIdentity;
                    swingCardInfo.State = (int)systemInfo.State;
                    swingCardInfo.MonitorType = MonitorType.System;
                    this.FillObject(swingCardInfo);
                    break;
            }
            return swingCardInfo;
        }

        /// <summary>
        /// Adds door, location, personnel and card details to a record in place, using the
        /// DeviceGuid, SDID and CardNo already set on it. A null record is left alone. It is called
        /// for every converted record, both from CreateSwingCardInfoToBH and from the query
        /// methods.
        /// </summary>
        private void FillObject(SwingCardInfo cardInfo)
        {
            if (cardInfo != null)
            {
                BaseViewNode doorNode = null;
                var deviceNode = DeviceTreeHelper.Single.GetNode(cardInfo.DeviceGuid);
                // The device's Childs are walked in order, looking each GUID up in the device
                // tree. GUIDs with no node are skipped.
                var doorGuidList = (deviceNode.ObjectInfo as Selnetix.DataStructure.Device).Childs.ToList();
                foreach (var doorGuidItem in doorGuidList)
                {
                    var tempNode = DeviceTreeHelper.Single.GetNode(doorGuidItem);
                    if (tempNode != null)
                    {
                        // The first child door whose Tag equals SDID is chosen. SDID 255 matches
                        // whichever child is found first.
                        if ((tempNode.ObjectInfo as Selnetix.DataStructure.Door).Tag == cardInfo.SDID||cardInfo.SDID==255)
                        {
                            doorNode = tempNode;
                            break;
                        }
                    }
                }
                if (doorNode != null)
                {
                    // Only set when a door matched, since DevLocation and DoorGuid come from that
                    // door's node.
                    cardInfo.DevLocation = doorNode.LocationEasy;
                    cardInfo.DoorGuid = doorNode.Identity;
                }
                // Locations longer than 190 characters keep only their last 190. A 250-character
                // path becomes Substring(60).
                if (cardInfo.DevLocation.Length > 190)
                {
                    cardInfo.DevLocation = cardInfo.DevLocation.Substring(cardInfo.DevLocation.Length - 190);
                }
                // Personnel and card lookups run only for records with a card number that is not
                // blank, so only ReadCard records can receive them.
                if (!string.IsNullOrWhiteSpace(cardInfo.CardNo))
                {
                    var binderNode = PersonnelTreeHelper.Single.GetBindingPersonnel(cardInfo.CardNo);
                    var cardNode = CardHelper.Single.GetCardInfo(cardInfo.CardNo);
                    // Personnel fields are filled only when a person is bound to the card. The
                    // card type is filled independently whenever the card itself is known.
                    if (binderNode != null)
                    {
                        var personnelInfo = binderNode.ObjectInfo as Personnel;
                        cardInfo.Name = personnelInfo.Name;
                        cardInfo.PersonnelID = personnelInfo.ID;
                        cardInfo.PhoneNumber = personnelInfo.PhoneNumber;
                        cardInfo.CredentialsNum = personnelInfo.CredentialsNum;
                        cardInfo.Sex = personnelInfo.Sex;
                        cardInfo.Nation = LanguageManager.GetString(personnelInfo.Nation);
                        cardInfo.PerLocation = binderNode.Location;

                        // The same 190-character tail rule used for DevLocation applies to the
                        // personnel location.
                        if (cardInfo.PerLocation.Length > 190)
                        {
                            cardInfo.PerLocation = cardInfo.PerLocation.Substring(cardInfo.PerLocation.Length - 190);
                        }
                    }
                    if (cardNode != null)
                    {
                        cardInfo.CardType = (cardNode.ObjectInfo as Card).CardType;
                    }
                }
            }
        }

        private System.Data.DataTable ConvertToTable(List<SwingCardInfo> cardInfoList)
        {
            DataTable m_DataTable = new DataTable();
            m_DataTable.TableName = "SwingCard";
            if (cardInfoList != null && cardInfoList.Count > 0)
            {
                m_DataTable.Columns.Add("Name");
                m_DataTable.Columns.Add("PersonnelID");
                m_DataTable.Columns.Add("PhoneNumber");
                m_DataTable.Columns.Add("CredentialsNum");
                m_DataTable.Columns.Add("Sex");
                m_DataTable.Columns.Add("NativePlace");
                m_DataTable.Columns.Add("Nation");
                m_DataTable.Columns.Add("CardNo");
                m_DataTable.Columns.Add("CardType");
                m_DataTable.Columns.Add("State");
                m_DataTable.Columns.Add("MonitorType");
                m_DataTable.Columns.Add("AccessSign");
                m_DataTable.Columns.Add("DevLocation");
                m_DataTable.Columns.Add("PerLocation");
                m_DataTable.Columns.Add("DeviceID");
                m_DataTable.Columns.Add("DeviceTypeID");
                m_DataTable.Columns.Add("DoorID");
                m_DataTable.Columns.Add("DoorTypeID");
                m_DataTable.Columns.Add("SDID");
                m_DataTable.Columns.Add("CreateDateTime");
                m_DataTable.Columns.Add("ServiceID");

                cardInfoList.ForEach(c =>
                {
                    m_DataTable.Rows.Add(c.Name, c.PersonnelID, c.PhoneNumber, c.CredentialsNum, (int)c.Sex, c.NativePlace, c.Nation, c.CardNo, c.CardType, c.State, (int)c.MonitorType, c.AccessSign, c.DevLocation, c.PerLocation, c.DeviceGuid.ID, (int)c.DeviceGuid.TypeID, c.DoorGuid.ID, (int)c.DoorGuid.TypeID, c.SDID, c.CreateDateTime, c.ServiceID);
                });
            }
            return m_DataTable;
        }
        #endregion
    }
}
