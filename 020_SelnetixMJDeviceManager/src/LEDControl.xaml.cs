/*
 * A WPF user control that edits one LED display object: its pages of text rows, the card-swipe
 * event display time and the four enter/leave messages, the doors it covers, and its power switch
 * and brightness. Init clones the LED held by the focused device-tree node, and ParseParams copies
 * that clone's values into dependency properties that the XAML binds to. The button handlers
 * change those properties and collections, and the save handler writes them back into the clone
 * and sends it to the device through YKTCmdHelper commands. SelectedLEDPage drives CurrentPage
 * through its change callback, so LEDPageList must be set before SelectedLEDPage changes. Power
 * and brightness each have their own button, and each sends only that one value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Selnetix.Comm;
using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// LEDControl.xaml 的交互逻辑
    /// </summary>
    public partial class LEDControl : UserControl, IBindingControl
    {
        public LEDControl()
        {
            this.InitializeComponent();
        }

        #region 数据绑定

        /// <summary>
        /// The clone made by Init. Every handler writes into this object and sends it, so Init must
        /// have loaded an LED before any button is used.
        /// </summary>
        public LED CurrentObject { get; set; }

        /// <summary>
        /// The header check box of the door list, captured by CheckBox_Loaded1. chk_Device_Checked2
        /// sets its state to follow the row check boxes.
        /// </summary>
        public CheckBox DevChkBox{get;private set;}

        public ObservableCollection<LEDPage> LEDPageList
        {
            get
            {
                return (ObservableCollection<LEDPage>)GetValue(LEDPageListProperty);
            }
            set
            {
                SetValue(LEDPageListProperty, value);
            }
        }
        public static readonly DependencyProperty LEDPageListProperty = DependencyProperty.Register("LEDPageList", typeof(ObservableCollection<LEDPage>), typeof(LEDControl), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<int, string>> LEDPageKeyPairList
        {
            get
            {
                return (ObservableCollection<KeyValuePair<int, string>>)GetValue(LEDPageKeyPairListProperty);
            }
            set
            {
                SetValue(LEDPageKeyPairListProperty, value);
            }
        }
        public static readonly DependencyProperty LEDPageKeyPairListProperty = DependencyProperty.Register("LEDPageKeyPairList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(LEDControl), new PropertyMetadata(null));

        public int SelectedLEDPage
        {
            get
            {
                return (int)GetValue(SelectedLEDPageProperty);
            }
            set
            {
                SetValue(SelectedLEDPageProperty, value);
            }
        }
        /// <summary>
        /// The callback runs only when the value really changes. It looks up the page whose Index
        /// equals the new value. For -1, or for an index with no matching page, it leaves
        /// CurrentPage as it was. Because it reads LEDPageList, that list must be set before this
        /// property changes.
        /// </summary>
        public static readonly DependencyProperty SelectedLEDPageProperty =DependencyProperty.Register(
                "SelectedLEDPage", typeof(int), typeof(LEDControl), new PropertyMetadata(-1, new PropertyChangedCallback((o, e) =>
                {
                    LEDControl control = o as LEDControl;
                    LEDPage page=control.LEDPageList.ToList().Find(c => c.Index == (int)e.NewValue);
                    if (page != null)
                    {
                        control.CurrentPage = page;
                    }
                })));

        public int DisplaySecond
        {
            get
            {
                return (int)GetValue(DisplaySecondProperty);
            }
            set
            {
                SetValue(DisplaySecondProperty, value);
            }
        }
        /// <summary>
        /// Default of 60 seconds. No handler here reads or writes it, so only the XAML binding uses
        /// it.
        /// </summary>
        public static readonly DependencyProperty DisplaySecondProperty =DependencyProperty.Register("DisplaySecond",typeof(int), typeof(LEDControl), new PropertyMetadata(60));

        public LEDPage CurrentPage
        {
            get
            {
                return (LEDPage)GetValue(CurrentPageProperty);
            }
            set
            {
                SetValue(CurrentPageProperty, value);
            }
        }
        public static readonly DependencyProperty CurrentPageProperty =DependencyProperty.Register("CurrentPage", typeof(LEDPage), typeof(LEDControl), new PropertyMetadata(null));

        public int EventDisplaySecond
        {
            get
            {
                return (int)GetValue(EventDisplaySecondProperty);
            }
            set
            {
                SetValue(EventDisplaySecondProperty, value);
            }
        }
        /// <summary>
        /// The default of 30 matches the value that btnDefault_Click restores.
        /// </summary>
        public static readonly DependencyProperty EventDisplaySecondProperty =DependencyProperty.Register("EventDisplaySecond",typeof(int), typeof(LEDControl), new PropertyMetadata(30));
       
        public string EnterSucceedContent
        {
            get
            {
                return (string)GetValue(EnterSucceedContentProperty);
            }
            set
            {
                SetValue(EnterSucceedContentProperty, value);
            }
        }
        public static readonly DependencyProperty EnterSucceedContentProperty =
            DependencyProperty.Register("EnterSucceedContent", typeof(string), typeof(LEDControl), new PropertyMetadata(string.Empty));

        public string EnterFailedContent
        {
            get
            {
                return (string)GetValue(EnterFailedContentProperty);
            }
            set
            {
                SetValue(EnterFailedContentProperty, value);
            }
        }
        public static readonly DependencyProperty EnterFailedContentProperty = DependencyProperty.Register(
                "EnterFailedContent", typeof(string), typeof(LEDControl), new PropertyMetadata(string.Empty));

        public string LeaveSucceedContent
        {
            get
            {
                return (string)GetValue(LeaveSucceedContentProperty);
            }
            set
            {
                SetValue(LeaveSucceedContentProperty, value);
            }
        }
        public static readonly DependencyProperty LeaveSucceedContentProperty =DependencyProperty.Register(
                "LeaveSucceedContent",typeof(string), typeof(LEDControl), new PropertyMetadata(string.Empty)); 

        public string LeaveFailedContent
        {
            get
            {
                return (string)GetValue(LeaveFailedContentProperty);
            }
            set
            {
                SetValue(LeaveFailedContentProperty, value);
            }
        }
        public static readonly DependencyProperty LeaveFailedContentProperty =DependencyProperty.Register("LeaveFailedContent",typeof(string), typeof(LEDControl), new PropertyMetadata(string.Empty)); 
        
        public ObservableCollection<DoorInfoRecord> DoorInfoList
        {
            get
            {
                return (ObservableCollection<DoorInfoRecord>)GetValue(DoorInfoListProperty);
            }
            set
            {
                SetValue(DoorInfoListProperty, value);
            }
        }       
        public static readonly DependencyProperty DoorInfoListProperty = DependencyProperty.Register("DoorInfoList", typeof(ObservableCollection<DoorInfoRecord>), typeof(LEDControl), new PropertyMetadata(null));

        public bool PowerSwitch
        {
            get
            {
                return (bool)GetValue(PowerSwitchProperty);
            }
            set
            {
                SetValue(PowerSwitchProperty, value);
            }
        }
        public static readonly DependencyProperty PowerSwitchProperty = DependencyProperty.Register("PowerSwitch", typeof(bool), typeof(LEDControl), new PropertyMetadata(true));

        public int Lighteness
        {
            get
            {
                return (int)GetValue(LightenessProperty);
            }
            set
            {
                SetValue(LightenessProperty, value);
            }
        }
        /// <summary>
        /// Default brightness of 4. btnSetLighteness_Click and btnSave_Click copy it into the LED
        /// object.
        /// </summary>
        public static readonly DependencyProperty LightenessProperty = DependencyProperty.Register("Lighteness", typeof(int), typeof(LEDControl), new PropertyMetadata(4));

        #endregion 数据绑定

        #region IBindingControl 成员

        public ObjectType TreeType
        {
            get { return ObjectType.LED; }
        }

        /// <summary>
        /// If there is no focused node, nothing is loaded and CurrentObject keeps its earlier
        /// value. If the node's ObjectInfo is not an LED, the `as` cast gives null and ParseParams
        /// returns at once when its argument is null.
        /// </summary>
        public void Init()
        {            
            BaseViewNode focusNode = DeviceTreeHelper.Single.TreeView.FocusNode;
            if (focusNode != null)
            {
                CurrentObject = BaseObject.Clone(focusNode.ObjectInfo as LED);
                this.ParseParams(CurrentObject);
            }
        }

        public void Exit()
        {
        }

        #endregion IBindingControl 成员

        #region 逻辑处理

        /// <summary>
        /// Rebuilds every bound collection and value from the given LED. It finishes by selecting
        /// page 0 so that CurrentPage points into the new page list.
        /// </summary>
        private void ParseParams(LED led)
        {
            if (led == null)
            {
                return;
            }

            // Resetting to -1 first makes the later assignment of 0 a real change. That way the
            // callback fires again and CurrentPage moves to the new list's page even when page 0
            // was already selected.
            this.SelectedLEDPage = -1;
            this.LEDPageList = new ObservableCollection<LEDPage>();
            this.LEDPageKeyPairList = new ObservableCollection<KeyValuePair<int, string>>();
            this.DoorInfoList = new ObservableCollection<DoorInfoRecord>();
            // The bound page list becomes the LED's own PageList. Adding or removing pages and
            // rows then edits that collection in place.
            this.LEDPageList = led.PageList;
            foreach (LEDPage page in this.LEDPageList)
            {
                // Each label is a localized prefix followed by the one-based page number, so Index
                // 0 is shown as prefix + "1". The key stays the zero-based Index so that it
                // matches SelectedLEDPage.
                LEDPageKeyPairList.Add(new KeyValuePair<int, string>(page.Index, string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3243), page.Index + 1)));
            }
            EventDisplaySecond=led.BrushCardEventSecond;
            EnterSucceedContent = led.EnterTheDoorSuccessContent;
            EnterFailedContent = led.EnterTheDoorFaildContent;
            LeaveSucceedContent = led.LeaveTheDoorSuccessContent;
            LeaveFailedContent = led.LeaveTheDoorFaildContent;
            // This reads from CurrentObject instead of led. When called from Init the two are the
            // same object.
            this.PowerSwitch = this.CurrentObject.PowerSwitch;
            this.Lighteness = this.CurrentObject.Lighteness;
            // Each included door GUID is resolved through the device tree. GUIDs with no node get
            // no record. Because save rebuilds IncludeDoorList from DoorInfoList, those GUIDs are
            // not sent again.
            if (led.IncludeDoorList.Count > 0)
            {
                led.IncludeDoorList.ToList().ForEach(c =>
                    {
                        BaseViewNode node = DeviceTreeHelper.Single.GetNode(c);
                        if (node != null)
                        {
                            DoorInfoRecord doorInfo = DoorInfoRecord.Create(node);
                            DoorInfoList.Add(doorInfo);
                        }
                    });
            }
            // If the list has no page with Index 0, the callback finds nothing and CurrentPage
            // keeps its previous value.
            if (this.LEDPageList.Count > 0)
            {
                this.SelectedLEDPage = 0;
            }
        }

        private void btnAdjust_Click(object sender, RoutedEventArgs e)
        {
            //校正
            YKTCmdHelper.Cmd0x3002((result) =>
                {
                    // A failure is only written to the log, so the user gets no dialog. Only
                    // success shows a message.
                    if (YKTResultCodeHelper.IsError(result))
                    {
                        Log.WriteLog("校正LED时间失败 原因：" + LanguageManager.GetString(result), LogLevel.Error);
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key696));
                    }
                }, this.CurrentObject);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // All edited values are copied into the clone first, because the commands below send
            // CurrentObject itself.
            this.CurrentObject.PageList = LEDPageList;
            this.CurrentObject.BrushCardEventSecond = this.EventDisplaySecond;
            this.CurrentObject.EnterTheDoorSuccessContent = this.EnterSucceedContent;
            this.CurrentObject.EnterTheDoorFaildContent = this.EnterFailedContent;
            this.CurrentObject.LeaveTheDoorSuccessContent = this.LeaveSucceedContent;
            this.CurrentObject.LeaveTheDoorFaildContent = this.LeaveFailedContent;
            // The door set is rebuilt from the records' GUIDs. Because it is a HashSet, a GUID
            // that appears twice is stored once.
            this.CurrentObject.IncludeDoorList = new HashSet<IdentityGUID>(
                this.DoorInfoList.ToList().Select(c => c.DoorGuid));
            this.CurrentObject.PowerSwitch = this.PowerSwitch;
            this.CurrentObject.Lighteness = this.Lighteness;
            //发送控制端
            YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                {
                    // The page content is sent with Cmd0x3001 only after Cmd0x0005 reports OK. The
                    // success dialog is shown right after Cmd0x3001 is issued. A Cmd0x3001 failure
                    // only goes to the log.
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        //更改LED节目
                        YKTCmdHelper.Cmd0x3001((resultCode2) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode2))
                                {
                                    Log.WriteLog("发送文字矩阵失败 原因：" + LanguageManager.GetString(resultCode2), LogLevel.Error);
                                }
                            }, this.CurrentObject);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key694));
                    }
                    else
                    {
                        // On failure the localized failure text is followed by the localized text
                        // for the result code.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key695) + LanguageManager.GetString(resultCode));
                    }
                }, this.CurrentObject);
        }

        /// <summary>
        /// Resets the pages to a single empty page with Index 0, sets the event time to 30 and
        /// clears all four messages. Doors, power and brightness are left unchanged. Nothing is
        /// sent until save.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            SelectedLEDPage = -1;
            // This is a new collection, so the LED's PageList is no longer the bound list.
            // btnSave_Click assigns it back to the LED.
            LEDPageList = new ObservableCollection<LEDPage>();
            LEDPageKeyPairList = new ObservableCollection<KeyValuePair<int, string>>();
            LEDPageList.Clear();
            LEDPageList.Add(new LEDPage()
            {
                Index = 0,                
            });
             foreach (LEDPage page in LEDPageList)
             {
                 LEDPageKeyPairList.Add(new KeyValuePair<int, string>(page.Index,string.Format("{0}{1}",LanguageManager.GetString(CommKey.Comm_Key3243),page.Index+1)));
              }
            this.EventDisplaySecond = 30;
            this.EnterSucceedContent = string.Empty;
            this.EnterFailedContent = string.Empty;
            this.LeaveSucceedContent = string.Empty;
            this.LeaveFailedContent = string.Empty;
            if (this.LEDPageList.Count > 0)
            {
                this.SelectedLEDPage = 0;
            }
        }

        /// <summary>
        /// Chooses the smallest free page index of at least 1. Index 0 is used only when the list
        /// is empty. For example, with indexes {0,1,3}, index goes -1→0 (below 1, so the loop
        /// repeats), then 1 (taken), then 2, which is the result.
        /// </summary>
        private void  btnAddPage_Click(object sender, RoutedEventArgs e)
        {
            int index = -1;
            List<int> indexList;
            do
            {
                if (LEDPageList.Count == 0)
                {
                    index = 0;
                    break;
                }
                indexList = LEDPageList.Select(c => c.Index).ToList();
                index = index + 1;
            } while (indexList.Contains(index) || index < 1);
            LEDPage page = new LEDPage();
            page.Index = index;
            // The label entry and the page are added together and in the same order, so
            // btnDeletePage_Click can remove the last item of both lists.
            this.LEDPageKeyPairList.Add(new KeyValuePair<int, string>(index, string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3243), index + 1)));
            this.LEDPageList.Add(page);
            // Setting the new index fires the callback, which makes the new page CurrentPage.
            this.SelectedLEDPage = page.Index;
        }

        private void btnDeletePage_Click(object sender, RoutedEventArgs e)
        {
            // Always keeps at least one page. The last page and its label are removed as a pair
            // because they were appended as a pair.
            if (LEDPageList.Count > 1)
            {
                LEDPageKeyPairList.RemoveAt(LEDPageKeyPairList.Count - 1);
                LEDPageList.RemoveAt(LEDPageList.Count - 1);
                // Selects the page that is now last, and the callback moves CurrentPage to it.
                SelectedLEDPage = LEDPageList[LEDPageList.Count - 1].Index;
            }
        }

        /// <summary>
        /// Gives the new row the smallest free Order of at least 1, searched over the current
        /// page's rows. With no rows the first row gets Order 1. With orders {1,2,4} it gets 3.
        /// </summary>
        private void  btnAddRow_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPage != null)
            {
                int index = -1;
                List<int> indexList;
                do
                {
                    // This tests the page count, not the row count. Any page list that holds
                    // CurrentPage is not empty, so normally the search loop runs.
                    if (LEDPageList.Count == 0)
                    {
                        index = 0;
                        break;
                    }
                    indexList = this.CurrentPage.Rows.Select(c => c.Order).ToList();
                    index = index + 1;
                } while (indexList.Contains(index) || index < 1);
                RowContent row = new RowContent();
                row.Order = index;
                this.CurrentPage.Rows.Add(row);
            }
        }

        /// <summary>
        /// Removes the last row of the current page. If the page has no rows, nothing happens.
        /// </summary>
        private void btnDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentPage != null && this.CurrentPage.Rows.Count > 0)
            {
                this.CurrentPage.Rows.RemoveAt(this.CurrentPage.Rows.Count - 1);
            }
        }

        /// <summary>
        /// Opens the edit dialog for the selected row. On OK it finds the row with the same Order
        /// and assigns the edited object into that slot. The assignment goes through the
        /// ObservableCollection indexer, so the grid is notified of the replacement.
        /// </summary>
        private void pageGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (pageGrid.SelectedItem != null)
            {
                RowContent tmpRow = pageGrid.SelectedItem as RowContent;
                EditLEDRowContentDialog dialog = new EditLEDRowContentDialog(tmpRow);
                dialog.ShowDialog((dialogArgs) =>
                    {
                        if (dialogArgs.DialogResult == DialogResultEx.OK)
                        {
                            List<RowContent> rowContentList = this.CurrentPage.Rows.ToList();
                            // If two rows share an Order, the first match is the one replaced.
                            int index = rowContentList.FindIndex(c => c.Order == tmpRow.Order);
                            if (index != -1)
                            {
                                this.CurrentPage.Rows[index]= tmpRow;
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Opens a multi-select device dialog. From the nodes picked, it adds only those whose type
        /// is Door or a subtype of Door and whose GUID is not already in the list.
        /// </summary>
        private void btnAddDoor_Click(object sender, RoutedEventArgs e)
        {
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi);
            dialog.ShowDialog((dialogResultArgs) =>
                {
                    if (dialogResultArgs.DialogResult == DialogResultEx.OK
                    && dialog.SelectedTreeNodeList != null
                    && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        // A snapshot of the GUIDs already present, taken once before the selected
                        // nodes are checked against it.
                        List<IdentityGUID> tempDoorGUIDList = DoorInfoList.ToList().Select(c => c.DoorGuid).ToList();
                        foreach (SelectedNodeRecord nodeRecord in dialog.SelectedTreeNodeList)
                        {
                            if (BaseObject.IsSubclassOf((ObjectType)nodeRecord.Node.TypeID, ObjectType.Door)
                                && !tempDoorGUIDList.Contains(nodeRecord.Node.Identity))
                            {
                                DoorInfoRecord info = DoorInfoRecord.Create(nodeRecord.Node);
                                DoorInfoList.Add(info);
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Removes every checked door record. The checked ones are gathered into a separate list
        /// first, so DoorInfoList is not changed while it is being enumerated. If no record is
        /// checked, a prompt is shown instead.
        /// </summary>
        private void btnDeleteDoor_Click(object sender, RoutedEventArgs e)
        {
            List<DoorInfoRecord> checkedList = this.DoorInfoList.ToList().FindAll(c => c.IsChecked);
            if (checkedList.Count > 0)
            {
                checkedList.ForEach(c => DoorInfoList.Remove(c));
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key697));
            }
        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            DevChkBox = sender as CheckBox;
        }

        /// <summary>
        /// The header check box checks every door record.
        /// </summary>
        private void chk_Device_Checked(object sender, RoutedEventArgs e)
        {
            this.DoorInfoList.ToList().ForEach(c => c.IsChecked = true);
        }

        /// <summary>
        /// The header check box unchecks every door record.
        /// </summary>
        private void chk_Device_UnChecked(object sender, RoutedEventArgs e)
        {
            this.DoorInfoList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Keeps the header check box in step with the rows. It is set to checked when all rows are
        /// checked and to unchecked when none are. When only some rows are checked, the header is
        /// left as it is.
        /// </summary>
        private void chk_Device_Checked2(object sender, RoutedEventArgs e)
        {
            if (this.DoorInfoList.ToList().Count(c => c.IsChecked) == this.DoorInfoList.Count)
            {
                DevChkBox.IsChecked = true;
            }
            else if (this.DoorInfoList.ToList().Count(c => c.IsChecked) == 0)
            {
                DevChkBox.IsChecked = false;
            }
        }

        /// <summary>
        /// Sends only the power state with Cmd0x3003. The value is also written into CurrentObject,
        /// so a later save carries the same state.
        /// </summary>
        private void btnSetPower_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentObject.PowerSwitch = this.PowerSwitch;
            //开机状态
            YKTCmdHelper.Cmd0x3003((resultCode2) =>
            {
                if (YKTResultCodeHelper.IsError(resultCode2))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key698) + LanguageManager.GetString(resultCode2));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key699));
                }
            }, this.CurrentObject);
        }

        /// <summary>
        /// Sends only the brightness with Cmd0x3004. As with power, the value is stored in
        /// CurrentObject first, so it is sent with the command and kept for a later save.
        /// </summary>
        private void btnSetLighteness_Click(object sender, RoutedEventArgs e)
        {
            this.CurrentObject.Lighteness = this.Lighteness;
            //调光
            YKTCmdHelper.Cmd0x3004((resultCode2) =>
            {
                if (YKTResultCodeHelper.IsError(resultCode2))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key700) + LanguageManager.GetString(resultCode2));
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key701));
                }
            }, this.CurrentObject);
        }
        #endregion 逻辑处理
    }
}
