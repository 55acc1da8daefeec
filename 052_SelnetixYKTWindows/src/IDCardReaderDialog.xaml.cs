/*
 * Runs an ID-card reader popup. On first load it connects to the reader device. Each click of the
 * read button fills the bound display properties from the card and adds a personnel record to
 * PersonnelRecordList, unless a record with the same credential number is already there. Checked
 * records can be added one at a time under the personnel tree's focused node, or removed from a
 * right-click menu, while a header checkbox and the row checkboxes keep each other in step.
 * CreatePersonnel reads the TimeValidity property, so it must run after the display fields are
 * filled.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Selnetix.CustomControl;
using Selnetix.IDCard;
using Selnetix.Language;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Search;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// IDCardReaderDialog.xaml 的交互逻辑
    /// </summary>
    public partial class IDCardReaderDialog : BasePopupWindow
    {
        public static readonly DependencyProperty PersonnelRecordListProperty = DependencyProperty.Register("PersonnelRecordList"
            , typeof(ObservableCollection<PersonnelInfoRecord>)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(null));
        /// <summary>
        /// Rows shown in the grid. The registered default is null, and the constructor gives each
        /// dialog its own empty collection.
        /// </summary>
        public ObservableCollection<PersonnelInfoRecord> PersonnelRecordList
        {
            get { return (ObservableCollection<PersonnelInfoRecord>)GetValue(PersonnelRecordListProperty); }
            set { SetValue(PersonnelRecordListProperty, value); }
        }
        // proposal:读卡描述
        public static readonly DependencyProperty DescriptProperty = DependencyProperty.Register("Descript"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2551)));
        /// <summary>
        /// Status text shown to the user. Its default string is fetched once, when the static
        /// property is registered, so it uses the language that is active at that moment.
        /// </summary>
        public string Descript
        {
            get { return (string)GetValue(DescriptProperty); }
            set { SetValue(DescriptProperty, value); }
        }
        public static readonly DependencyProperty PersonnelNameProperty = DependencyProperty.Register("PersonnelName"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string PersonnelName
        {
            get { return (string)GetValue(PersonnelNameProperty); }
            set { SetValue(PersonnelNameProperty, value); }
        }
        public static readonly DependencyProperty SexProperty = DependencyProperty.Register("Sex"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string Sex
        {
            get { return (string)GetValue(SexProperty); }
            set { SetValue(SexProperty, value); }
        }
        public static readonly DependencyProperty NationProperty = DependencyProperty.Register("Nation"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string Nation
        {
            get { return (string)GetValue(NationProperty); }
            set { SetValue(NationProperty, value); }
        }
        public static readonly DependencyProperty YearProperty = DependencyProperty.Register("Year"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        /// <summary>
        /// Year, Month and Day are cut from the card's Birth string at offsets 0, 4 and 6, which
        /// assumes a yyyyMMdd layout.
        /// </summary>
        public string Year
        {
            get { return (string)GetValue(YearProperty); }
            set { SetValue(YearProperty, value); }
        }
        public static readonly DependencyProperty MonthProperty = DependencyProperty.Register("Month"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string Month
        {
            get { return (string)GetValue(MonthProperty); }
            set { SetValue(MonthProperty, value); }
        }
        public static readonly DependencyProperty DayProperty = DependencyProperty.Register("Day"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string Day
        {
            get { return (string)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string Location
        {
            get { return (string)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
        public static readonly DependencyProperty CredentialsNumProperty = DependencyProperty.Register("CredentialsNum"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string CredentialsNum
        {
            get { return (string)GetValue(CredentialsNumProperty); }
            set { SetValue(CredentialsNumProperty, value); }
        }
        public static readonly DependencyProperty PersonnelIMGProperty = DependencyProperty.Register("PersonnelIMG"
            , typeof(ImageSource)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(null));
        public ImageSource PersonnelIMG
        {
            get { return (ImageSource)GetValue(PersonnelIMGProperty); }
            set { SetValue(PersonnelIMGProperty, value); }
        }
        public static readonly DependencyProperty IssuingAuthorityProperty = DependencyProperty.Register("IssuingAuthority"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        public string IssuingAuthority
        {
            get { return (string)GetValue(IssuingAuthorityProperty); }
            set { SetValue(IssuingAuthorityProperty, value); }
        }
        public static readonly DependencyProperty TimeValidityProperty = DependencyProperty.Register("TimeValidity"
            , typeof(string)
            , typeof(IDCardReaderDialog)
            , new PropertyMetadata(string.Empty));
        /// <summary>
        /// Shows "begin - end". CreatePersonnel later copies this text into the record's Remark.
        /// </summary>
        public string TimeValidity
        {
            get { return (string)GetValue(TimeValidityProperty); }
            set { SetValue(TimeValidityProperty, value); }
        }
        public IDCardReaderDialog()
        {
            InitializeComponent();
            PersonnelRecordList = new ObservableCollection<PersonnelInfoRecord>();
            this.Loaded += IDCardReaderDialog_Loaded;
        }
        // proposal:是否加载读卡设备
        void IDCardReaderDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself so the device connection is tried only on the first load, even if
            // the window loads again.
            this.Loaded -= IDCardReaderDialog_Loaded;
            var checkDeviceResult = IDCardHelper.Single.ConnectDevice();
            // Only a positive result counts as connected. Zero or a negative value shows an error
            // box and leaves Descript at its default.
            if (checkDeviceResult > 0)
            {
                Descript = LanguageManager.GetString(CommKey.Comm_Key2546);
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2550));
            }
        }
        // proposal:点击读卡
        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null result means no card was read and only changes the status text. Any
                // exception from reading or parsing is shown by the catch below.
                var idCardInfo = IDCardHelper.Single.ReadIDCard();
                if (idCardInfo != null)
                {
                    Descript = LanguageManager.GetString(CommKey.Comm_Key2547);
                    PersonnelName = idCardInfo.Name;
                    Sex = idCardInfo.Sex;
                    Nation = idCardInfo.Nation;
                    // For example, Birth "19900215" gives Year "1990", Month "02" and Day "15". A
                    // Birth shorter than eight characters makes Substring throw, and the catch
                    // below reports it.
                    Year = idCardInfo.Birth.Substring(0, 4);
                    Month = idCardInfo.Birth.Substring(4, 2);
                    Day = idCardInfo.Birth.Substring(6, 2);
                    CredentialsNum = idCardInfo.IDNum;
                    IssuingAuthority = idCardInfo.SignOrg;
                    PersonnelIMG = ImageHelper.GetBitmapImage(idCardInfo.IMG);
                    TimeValidity = string.Format("{0} - {1}", idCardInfo.BeginValidity, idCardInfo.EndValidity);
                    Location = idCardInfo.Address;
                    // 具体的人员信息
                    var personnelInfo = CreatePersonnel(idCardInfo);
                    // Duplicates are found by credential number. Reading the same card again
                    // refreshes the display fields but adds no second row, which keeps each
                    // credential number unique in the list.
                    var i = PersonnelRecordList.ToList().FindIndex(c => c.CredentialsNum == personnelInfo.CredentialsNum);
                    if (i == -1)
                    {
                        PersonnelRecordList.Add(personnelInfo);
                    }
                }
                else
                {
                    Descript = LanguageManager.GetString(CommKey.Comm_Key2548);
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2552), ex.Message));
            }
        }
        // proposal:点击添加人员--只用于身份证读卡
        private void btnAddPersonnel_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in this order: a focused tree node, then a non-empty list, then at
            // least one checked row. The focused node's Identity becomes the parent of every
            // person created.
            if (PersonnelTreeHelper.Single.TreeView.FocusNode != null)
            {
                if (PersonnelRecordList.Count > 0)
                {
                    var selItems = PersonnelRecordList.ToList().FindAll(c => c.IsChecked == true);
                    if (selItems != null && selItems.Count > 0)
                    {
                        // The per-item callback calls nextAction only after
                        // CreateNoDistributionPersonnel reports back, so records are handed over
                        // one at a time. The last lambda is the completion step that shows the
                        // final message.
                        CommFunction.AsynForeachList<PersonnelInfoRecord>(selItems
                        , (item, nextAction) =>
                        {
                            var tmpPersonnel = item.ConvertToPersonnel();
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(tmpPersonnel, (resultCode, newPersonnel) =>
                            {
                                // The result code returned for each record is turned into
                                // localized text on that row.
                                item.ResultStr = LanguageManager.GetString(resultCode);
                                this.pagingDataGrid.ScrollIntoView(tmpPersonnel);
                                nextAction.Invoke();
                            }, PersonnelTreeHelper.Single.TreeView.FocusNode.Identity, true);
                        }, () =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2558));
                        });
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2554));
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2555));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2557));
            }
        }
        // proposal:人员右键清空
        private void personnel_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            pagingDataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));

            ContextMenu cm = null;
            // A new single-item context menu is built on every right-button press and replaces the
            // grid's previous one.
            cm = new ContextMenu();
            MenuItem item = null;

            item = new MenuItem();
            item.Header = LanguageManager.GetString(CommKey.Comm_Key2267);
            item.Click += (o, ex) =>
            {
                // The clear action works on the checked rows, not on the row under the mouse. An
                // empty list does nothing and shows no message.
                if (PersonnelRecordList.Count > 0)
                {
                    var selRecordList = PersonnelRecordList.ToList().FindAll(c => c.IsChecked == true);
                    if (selRecordList.Count > 0)
                    {
                        // selRecordList is a separate List, so removing items from the collection
                        // while looping is allowed.
                        foreach (var selRecord in selRecordList)
                        {
                            // The index is looked up again for each record because every RemoveAt
                            // shifts the positions that follow. Since credential numbers are
                            // unique in the list, each lookup matches at most one row.
                            var index = PersonnelRecordList.ToList().FindIndex(c => c.CredentialsNum == selRecord.CredentialsNum);
                            if (index != -1)
                            {
                                PersonnelRecordList.RemoveAt(index);
                            }
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2556));
                    }
                }
            };
            cm.Items.Add(item);

            this.pagingDataGrid.ContextMenu = cm;
        }
        // proposal:人员全选功能
        CheckBox PerChkBox = null;
        /// <summary>
        /// Keeps a reference to the header checkbox when it loads. chk_Per_Checked2 dereferences
        /// this field, so it is null until that Loaded event has fired.
        /// </summary>
        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as System.Windows.Controls.CheckBox;
        }
        /// <summary>
        /// ToList copies only the references, so setting IsChecked changes the records in
        /// PersonnelRecordList themselves.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            var perList = PersonnelRecordList;
            if (perList != null)
            {
                perList.ToList().ForEach(c =>
                {
                    c.IsChecked = true;
                });
            }
        }
        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            var perList = PersonnelRecordList;
            if (perList != null)
            {
                perList.ToList().ForEach(c =>
                {
                    c.IsChecked = false;
                });
            }
        }
        /// <summary>
        /// The header becomes checked when every row is checked and unchecked when none are; a
        /// mixed state leaves it as it is. For example, 2 of 3 checked matches neither branch. An
        /// empty list counts 0 == 0 and checks the header.
        /// </summary>
        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            var perList = PersonnelRecordList;
            if (perList != null)
            {
                if (perList.ToList().Count(c => c.IsChecked == true) == perList.Count)
                {
                    PerChkBox.IsChecked = true;
                }
                else if (perList.ToList().Count(c => c.IsChecked == true) == 0)
                {
                    PerChkBox.IsChecked = false;
                }
            }
        }
        #region 方法
        // 创建人员信息
        private PersonnelInfoRecord CreatePersonnel(IDCardInfo idCardInfo)
        {
            // Builds a record from card data. Exceptions thrown here, such as a short Birth or ID
            // number, or an invalid date, reach the catch in btnRead_Click.
            var record = new PersonnelInfoRecord();
            // This first guess matches the card's nation text against the Name of each
            // NationlityDic entry and casts the matching key to NationType. The NationList loop
            // further down replaces it if that loop finds a match.
            if (!string.IsNullOrWhiteSpace(idCardInfo.Nation))
            {
                foreach (var item in LocationHelper.Single.NationlityDic)
                {
                    if (item.Value.Name == idCardInfo.Nation)
                    {
                        record.Nation = (NationType)item.Key;
                        break;
                    }
                }
            }
            // TryParse rejects non-digit text. A numeric but impossible date, such as month 13,
            // still makes the DateTime constructor throw. If parsing fails, Birthday is left
            // unset.
            int year, month, day;
            if (int.TryParse(idCardInfo.Birth.Substring(0, 4), out year) && int.TryParse(idCardInfo.Birth.Substring(4, 2), out month) && int.TryParse(idCardInfo.Birth.Substring(6, 2), out day))
            {
                record.Birthday = new DateTime(year, month, day);
            }
            record.Name = idCardInfo.Name;
            // Any sex string other than the localized text for SexType.Man is mapped to Woman.
            record.SexType = idCardInfo.Sex == LanguageManager.GetString(SexType.Man) ? SexType.Man : SexType.Woman;
            record.CredentialsNum = idCardInfo.IDNum;
            record.IssuingAuthority = idCardInfo.SignOrg;
            record.Location = idCardInfo.Address;
            record.HeadPortrait = ImageHelper.GetBitmapImage(idCardInfo.IMG);
            // Reads the TimeValidity dependency property set earlier in btnRead_Click, not a value
            // from idCardInfo, so this method depends on that order.
            record.Remark = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key2553), TimeValidity);
            record.UseFaceRecognition = true;
            record.FaceID = Guid.NewGuid().ToString();

            // Every entry of NationlityDic becomes a nationality option, and the first one is
            // selected. First() throws if the dictionary is empty.
            foreach (var item in LocationHelper.Single.NationlityDic)
            {
                record.NationalityList.Add(item);
            }
            record.Nationality = 0;
            record.Nationality = record.NationalityList.First().Key;

            // Each entry's value has the "族" character removed before it is compared, so a card
            // nation given without that suffix can still match. The first match wins.
            foreach (var item in record.NationList)
            {
                if (item.Value.Replace("族", "") == idCardInfo.Nation)
                {
                    record.Nation = item.Key;
                    break;
                }
            }

            // Native-place options come from the Items of the first nationality group, keyed by
            // ID. ToDictionary throws on duplicate IDs. With no items, NativePlace is left unset.
            var nativeplaceGroup = record.NationalityList.First();
            var nativePlaceItems = nativeplaceGroup.Value != null ? nativeplaceGroup.Value.Items : null;
            if (nativePlaceItems != null && nativePlaceItems.Count > 0)
            {
                var nativePlaceDic = nativePlaceItems.ToDictionary(c => c.ID, c => c);
                foreach (var item in nativePlaceDic)
                {
                    record.NativePlaceList.Add(item);
                }
                record.NativePlace = record.NativePlaceList.First().Key;
            }
            int idPre = 0;
            // The first two digits of the ID number are used as an address code. For example,
            // "11…" looks up key 11 in AddressCodeDic, and the city name found there is matched
            // against the native-place names. With no match, the first native place stays
            // selected.
            if (!string.IsNullOrWhiteSpace(record.CredentialsNum) && int.TryParse(record.CredentialsNum.Substring(0, 2), out idPre) && IDCardHelper.Single.AddressCodeDic.ContainsKey(idPre))
            {
                var cityName = IDCardHelper.Single.AddressCodeDic[idPre];
                foreach (var item in record.NativePlaceList)
                {
                    if (item.Value.Name == cityName)
                    {
                        record.NativePlace = item.Key;
                        break;
                    }
                }
            }
            return record;
        }
        #endregion
    }
}
