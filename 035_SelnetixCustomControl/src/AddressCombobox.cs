/*
 * A ComboBox whose drop-down lets the user pick an address one level at a time: province, city,
 * county, town and village, each in its own ListBox on a tab of the template's TabControl. Picking
 * an entry in one box loads that record's ChildItems into the next box, clears the deeper boxes,
 * tab headers and *Item properties, and moves to the next tab. Each pick also rebuilds Address and
 * AddressCode as the dot-joined names and IDs of the path so far. ProvinceList is filled from
 * AddressHelper.AddressDic, and SetAddressCode walks a stored code back down the same chain of
 * selections.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnetix.Comm;
using System.Collections.ObjectModel;
using System.Windows.Interactivity;
using Selnetix.Config;
using System.Linq;
using Selnetix.Language;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// The handlers address tabs by fixed index, so the template's TabControl must hold five
    /// BaseTabItem tabs in the order province, city, county, town, village (indices 0 to 4).
    /// </summary>
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_Village", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Province", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_TabControl", Type = typeof(TabControl))]
    [TemplatePart(Name = "PART_City", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_County", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Town", Type = typeof(ListBox))]
    public class AddressComboBox : ComboBox
    {
        public AddressComboBox()
        {
            // The collection is created per instance here because the dependency property's
            // default is null; a collection used as a metadata default would be shared by every
            // AddressComboBox.
            ProvinceList = new ObservableCollection<AddressRecord>();
            this.Loaded += AddressComboBox_Loaded;
            DropDownOpened += AddressComboBox_DropDownOpened;
        }

        #region Event handle

        void AddressComboBox_Loaded(object sender, RoutedEventArgs e)
        {

            // Detaching makes the fill run once, even if Loaded is raised again when the control
            // is moved in the visual tree.
            this.Loaded -= AddressComboBox_Loaded;

            // Only the dictionary's values are used, and each one becomes a top-level entry whose
            // ChildItems feed the city box.
            var dic = AddressHelper.AddressDic;
            if (dic != null)
            {
                foreach (var item in dic)
                {
                    ProvinceList.Add(item.Value);
                }
            }

        }

        void AddressComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // This is a fallback for when AddressDic was still null at Loaded; the Count check
            // keeps an already filled list from getting duplicates.
            if (ProvinceList.Count == 0)
            {
                var dic = AddressHelper.AddressDic;
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        ProvinceList.Add(item.Value);
                    }
                }
            }
        }

        #endregion

        #region UI Widget

        /// <summary>
        /// Each part getter calls CommHelper.GetWidget on every access and caches nothing, so
        /// results are only meaningful once the template has been applied.
        /// </summary>
        protected ListBox ProvinceBox
        {
            get
            {
                return CommHelper.GetWidget<ListBox>(this, "PART_Province");
            }
        }

        protected ListBox CityBox
        {
            get
            {
                return CommHelper.GetWidget<ListBox>(this, "PART_City");
            }
        }

        protected ListBox CountyBox
        {
            get
            {
                return CommHelper.GetWidget<ListBox>(this, "PART_County");
            }
        }

        protected ListBox TownBox
        {
            get
            {
                return CommHelper.GetWidget<ListBox>(this, "PART_Town");
            }
        }

        protected ListBox VillageBox
        {
            get
            {
                return CommHelper.GetWidget<ListBox>(this, "PART_Village");
            }
        }

        protected TabControl TabCtr
        {
            get
            {
                return CommHelper.GetWidget<TabControl>(this, "PART_TabControl");
            }
        }

        protected Popup PopupCtr
        {
            get
            {
                return CommHelper.GetWidget<Popup>(this, "PART_Popup");
            }
        }
        #endregion

        #region "   Dependency Property"

        /// <summary>
        /// The *Item properties hold the record chosen at each level; a pick at one level resets
        /// every deeper *Item to null.
        /// </summary>
        public static readonly DependencyProperty ProvinceItemProperty =
                           DependencyProperty.Register("ProvinceItem", typeof(AddressRecord), typeof(AddressComboBox), new PropertyMetadata(null));

        public static readonly DependencyProperty CityItemProperty =
                               DependencyProperty.Register("CityItem", typeof(AddressRecord), typeof(AddressComboBox), new PropertyMetadata(null));

        public static readonly DependencyProperty CountyItemProperty =
                         DependencyProperty.Register("CountyItem", typeof(AddressRecord), typeof(AddressComboBox), new PropertyMetadata(null));

        public static readonly DependencyProperty TownItemProperty =
                             DependencyProperty.Register("TownItem", typeof(AddressRecord), typeof(AddressComboBox), new PropertyMetadata(null));

        public static readonly DependencyProperty VillageItemProperty =
                                DependencyProperty.Register("VillageItem", typeof(AddressRecord), typeof(AddressComboBox), new PropertyMetadata(null));

        /// <summary>
        /// These name strings are assigned by the handlers but not reset when a higher level
        /// changes, so they can still hold an earlier deeper pick.
        /// </summary>
        public static readonly DependencyProperty ProvinceProperty =
                                    DependencyProperty.Register("Province", typeof(string), typeof(AddressComboBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CityProperty =
                                   DependencyProperty.Register("City", typeof(string), typeof(AddressComboBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CountyProperty =
                                 DependencyProperty.Register("County", typeof(string), typeof(AddressComboBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TownProperty =
                                     DependencyProperty.Register("Town", typeof(string), typeof(AddressComboBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty VillageProperty =
                                          DependencyProperty.Register("Village", typeof(string), typeof(AddressComboBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ProvinceListProperty =
                                     DependencyProperty.Register("ProvinceList", typeof(ObservableCollection<AddressRecord>), typeof(AddressComboBox), new PropertyMetadata(null));

        /// <summary>
        /// Address and AddressCode bind two-way by default, so a bound source receives the
        /// dot-joined path without Mode=TwoWay in XAML.
        /// </summary>
        public static readonly DependencyProperty AddressProperty =
                                     DependencyProperty.Register("Address", typeof(string), typeof(AddressComboBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty AddressCodeProperty =
                              DependencyProperty.Register("AddressCode", typeof(string), typeof(AddressComboBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region Clr

        public AddressRecord ProvinceItem
        {
            get
            {
                return (AddressRecord)this.GetValue(ProvinceItemProperty);
            }
            set
            {
                this.SetValue(ProvinceItemProperty, value);
            }
        }

        public AddressRecord CityItem
        {
            get
            {
                return (AddressRecord)this.GetValue(CityItemProperty);
            }
            set
            {
                this.SetValue(CityItemProperty, value);
            }
        }

        public AddressRecord CountyItem
        {
            get
            {
                return (AddressRecord)this.GetValue(CountyItemProperty);
            }
            set
            {
                this.SetValue(CountyItemProperty, value);
            }
        }

        public AddressRecord TownItem
        {
            get
            {
                return (AddressRecord)this.GetValue(TownItemProperty);
            }
            set
            {
                this.SetValue(TownItemProperty, value);
            }
        }

        public AddressRecord VillageItem
        {
            get
            {
                return (AddressRecord)this.GetValue(VillageItemProperty);
            }
            set
            {
                this.SetValue(VillageItemProperty, value);
            }
        }

        public string Province
        {
            get
            {
                return (string)this.GetValue(ProvinceProperty);
            }
            set
            {
                this.SetValue(ProvinceProperty, value);
            }
        }

        public string City
        {
            get
            {
                return (string)this.GetValue(CityProperty);
            }
            set
            {
                this.SetValue(CityProperty, value);
            }
        }

        public string County
        {
            get
            {
                return (string)this.GetValue(CountyProperty);
            }
            set
            {
                this.SetValue(CountyProperty, value);
            }
        }

        public string Town
        {
            get
            {
                return (string)this.GetValue(TownProperty);
            }
            set
            {
                this.SetValue(TownProperty, value);
            }
        }

        public string Village
        {
            get
            {
                return (string)this.GetValue(VillageProperty);
            }
            set
            {
                this.SetValue(VillageProperty, value);
            }
        }

        public ObservableCollection<AddressRecord> ProvinceList
        {
            get
            {
                return (ObservableCollection<AddressRecord>)this.GetValue(ProvinceListProperty);
            }
            set
            {
                this.SetValue(ProvinceListProperty, value);
            }
        }

        public string Address
        {
            get
            {
                return (string)this.GetValue(AddressProperty);
            }
            set
            {
                this.SetValue(AddressProperty, value);
            }
        }

        public string AddressCode
        {
            get
            {
                return (string)this.GetValue(AddressCodeProperty);
            }
            set
            {
                this.SetValue(AddressCodeProperty, value);
            }
        }

        #endregion

        #region Override
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // With StaysOpen false, the popup closes when the user clicks outside it.
            PopupCtr.StaysOpen = false;
            // The five SelectionChanged handlers are wired only when the tab control part exists;
            // the ListBox parts are then used without their own null checks.
            if (TabCtr != null)
            {
                ProvinceBox.SelectionChanged += ProvinceBox_SelectionChanged;
                CityBox.SelectionChanged += CityBox_SelectionChanged;
                CountyBox.SelectionChanged += CountyBox_SelectionChanged;
                TownBox.SelectionChanged += TownBox_SelectionChanged;
                VillageBox.SelectionChanged += VillageBox_SelectionChanged;
            }
        }
        #endregion

        #region Private func

        /// <summary>
        /// Starts a fresh path: the province becomes the whole Address and its ID the whole
        /// AddressCode, for example ID 3 gives "3". Everything below the province is then reset.
        /// </summary>
        private void ProvinceBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetHeader(sender);
            if (ProvinceBox.SelectedItem != null)
            {
                ProvinceItem = ProvinceBox.SelectedItem as AddressRecord;
                Province = ProvinceItem.Name;
                // Replacing the city list can drop CityBox's selection and raise its
                // SelectionChanged with a null SelectedItem; that handler's null guard makes that
                // call do nothing.
                CityBox.ItemsSource = ProvinceItem.ChildItems;

                Address = ProvinceItem.Name;
                AddressCode = ProvinceItem.ID.ToString();

                (TabCtr.Items[1] as BaseTabItem).Header = string.Empty;
                (TabCtr.Items[2] as BaseTabItem).Header = string.Empty;
                (TabCtr.Items[3] as BaseTabItem).Header = string.Empty;
                (TabCtr.Items[4] as BaseTabItem).Header = string.Empty;

                // Deeper records are cleared so that a later pick cannot join names or IDs from a
                // previous province.
                CityItem = null;
                CountyItem = null;
                TownItem = null;
                VillageItem = null;


                // Emptying the deeper lists keeps the tabs from showing children of the old city,
                // county or town.
                CountyBox.ItemsSource = null;
                TownBox.ItemsSource = null;
                VillageBox.ItemsSource = null;

                // SetHeader has already run with the province tab selected, so that tab got the
                // province name; only after that does the view move to the city tab.
                TabCtr.SelectedIndex = 1;
            }
        }


        private void CityBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetHeader(sender);

            if (CityBox.SelectedItem != null)
            {
                CityItem = CityBox.SelectedItem as AddressRecord;
                City = CityItem.Name;
                CountyBox.ItemsSource = CityItem.ChildItems;

                // This assumes ProvinceItem is already set. For example, province "P" with ID 3
                // and city "C" with ID 7 give Address "P.C" and AddressCode "3.7".
                Address = ProvinceItem.Name + "." + CityItem.Name;
                AddressCode = string.Format("{0}.{1}", ProvinceItem.ID, CityItem.ID);

                (TabCtr.Items[2] as BaseTabItem).Header = string.Empty;
                (TabCtr.Items[3] as BaseTabItem).Header = string.Empty;
                (TabCtr.Items[4] as BaseTabItem).Header = string.Empty;

                CountyItem = null;
                TownItem = null;
                VillageItem = null;


                TownBox.ItemsSource = null;
                VillageBox.ItemsSource = null;

                TabCtr.SelectedIndex = 2;
            }
        }

        private void CountyBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetHeader(sender);
            if (CountyBox.SelectedItem != null)
            {
                CountyItem = CountyBox.SelectedItem as AddressRecord;
                County = CountyItem.Name;
                TownBox.ItemsSource = CountyItem.ChildItems;

                // Each level appends one segment, so county "K" with ID 12 extends the example to
                // "P.C.K" and "3.7.12".
                Address = ProvinceItem.Name + "." + CityItem.Name + "." + CountyItem.Name;
                AddressCode = string.Format("{0}.{1}.{2}", ProvinceItem.ID, CityItem.ID, CountyItem.ID);

                (TabCtr.Items[3] as BaseTabItem).Header = string.Empty;
                (TabCtr.Items[4] as BaseTabItem).Header = string.Empty;


                TownItem = null;
                VillageItem = null;

                VillageBox.ItemsSource = null;

                TabCtr.SelectedIndex = 3;
            }
        }
        private void TownBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetHeader(sender);
            if (TownBox.SelectedItem != null)
            {
                TownItem = TownBox.SelectedItem as AddressRecord;
                Town = TownItem.Name;
                // Replacing the village list can fire the village handler, which closes the
                // drop-down; the IsDropDownOpen assignment below runs after that.
                VillageBox.ItemsSource = TownItem.ChildItems;

                Address = ProvinceItem.Name + "." + CityItem.Name + "." + CountyItem.Name + "." + TownItem.Name;
                AddressCode = string.Format("{0}.{1}.{2}.{3}", ProvinceItem.ID, CityItem.ID, CountyItem.ID, TownItem.ID);

                (TabCtr.Items[4] as BaseTabItem).Header = string.Empty;


                VillageItem = null;

                TabCtr.SelectedIndex = 4;

                // The drop-down is reopened so the village tab stays visible after a town is
                // picked, even if the village handler closed it while the list was swapped.
                IsDropDownOpen = true;
            }
        }
        private void VillageBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetHeader(sender);

            // A village is accepted only while a town is selected, since its Address and code are
            // built on top of the whole chain above it.
            if (TownBox.SelectedItem != null && VillageBox.SelectedItem != null)
            {
                VillageItem = VillageBox.SelectedItem as AddressRecord;
                Village = VillageItem.Name;

                Address = ProvinceItem.Name + "." + CityItem.Name + "." + CountyItem.Name + "." + TownItem.Name + "." + VillageItem.Name;
                AddressCode = string.Format("{0}.{1}.{2}.{3}.{4}", ProvinceItem.ID, CityItem.ID, CountyItem.ID, TownItem.ID, VillageItem.ID);
            }

            // This runs on every village selection change, including a cleared selection, so the
            // drop-down closes after the final level and whenever the village list is replaced.
            IsDropDownOpen = false;


        }

        /// <summary>
        /// Labels the tab that is current when the call is made with the name of the record just
        /// picked. Each handler calls it before changing SelectedIndex, so the label lands on the
        /// tab the pick came from. A null record or no selected tab leaves all headers as they are.
        /// </summary>
        private void SetHeader(object sender)
        {
            var record = (sender as ListBox).SelectedItem as AddressRecord;
            int index = TabCtr.SelectedIndex;
            if (index != -1 && record != null)
            {
                BaseTabItem item = TabCtr.Items[index] as BaseTabItem;
                item.Header = record.Name;
            }
        }
        #endregion

        #region Public func


        /// <summary>
        /// Restores selections from a code such as "3.7.12". It selects the province with ID 3,
        /// then city 7 among that province's children, then county 12. Each level works only
        /// because setting SelectedIndex runs that box's handler at once, and the handler fills the
        /// next box's ItemsSource before the next segment is looked up.
        /// </summary>
        public void SetAddressCode(string addressCode)
        {
            if (!string.IsNullOrWhiteSpace(addressCode))
            {
                // RemoveEmptyEntries drops empty segments, so "3..7" is read as two segments, "3"
                // and "7", and 7 is matched as the city.
                string[] codes = addressCode.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                var provinceList = ProvinceBox.ItemsSource as ObservableCollection<AddressRecord>;
                int code;
                if (codes.Length > 0 && int.TryParse(codes[0], out code) && provinceList != null)
                {
                    // FindIndex returns -1 when no province has the ID, and a SelectedIndex of -1
                    // clears the province selection.
                    int index = provinceList.ToList().FindIndex(c => c.ID == code);
                    ProvinceBox.SelectedIndex = index;
                }
                // A segment that does not parse skips only its own level; deeper segments are
                // still tried against whatever lists the boxes hold.
                if (codes.Length > 1 && int.TryParse(codes[1], out code))
                {
                    // The level is matched only when the box's ItemsSource is a
                    // List<AddressRecord>; for any other collection type the as-cast gives null
                    // and the selection is left unchanged.
                    var cityList = CityBox.ItemsSource as List<AddressRecord>;
                    if (cityList != null)
                    {
                        int index = cityList.FindIndex(c => c.ID == code);
                        CityBox.SelectedIndex = index;
                    }
                }
                if (codes.Length > 2 && int.TryParse(codes[2], out code))
                {
                    var countyList = CountyBox.ItemsSource as List<AddressRecord>;
                    if (countyList != null)
                    {
                        int index = countyList.FindIndex(c => c.ID == code);
                        CountyBox.SelectedIndex = index;
                    }
                }
                if (codes.Length > 3 && int.TryParse(codes[3], out code))
                {
                    var townList = TownBox.ItemsSource as List<AddressRecord>;
                    if (townList != null)
                    {
                        int index = townList.FindIndex(c => c.ID == code);
                        TownBox.SelectedIndex = index;
                    }
                }
                if (codes.Length > 4 && int.TryParse(codes[4], out code))
                {
                    var villageList = VillageBox.ItemsSource as List<AddressRecord>;
                    if (villageList != null)
                    {
                        int index = villageList.FindIndex(c => c.ID == code);
                        VillageBox.SelectedIndex = index;
                    }
                }
            }
        }

        #endregion


    }
}
