/*
 * Edits the LCD auto-display settings in a popup window. On first load it copies the stored
 * LCDConfig values into dependency properties that the XAML binds to, then requests the area list
 * through YKTCmdHelper.Cmd0x0025 and pre-checks each area whose ID is in the saved selection. A
 * header checkbox and the per-row checkboxes keep each other in step. On OK the settings and
 * checked area IDs are written back and saved; with auto display on, the checked areas also go to
 * LCDFullScreenDialog.
 */
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Selnetix.YKT.Windows
{
    public partial class AutoDisplayAreaMonitorSetting : CustomControl.BasePopupWindowV2
    {
        public AutoDisplayAreaMonitorSetting()
        {
            InitializeComponent();
            // Init is deferred to Loaded, so the area request starts only once the window is in
            // the visual tree.
            this.Loaded += SelectedAreaMonitorDialog_Loaded;
        }

        /// <summary>
        /// Set by CheckBox_Loaded2 when the header checkbox loads; chk_Area_Checked2 dereferences
        /// it, so it is null until then.
        /// </summary>
        public CheckBox AreaChkBox { get; private set; }
        /// <summary>
        /// Rebuilt in OnOKClick, where it holds the CurrentObject of each checked row; it stays an
        /// empty list when auto display is off or validation fails.
        /// </summary>
        public List<AreaManagerObject> AreaMonitorList { get; set; }

        #region AreaManagerRecordList
        /// <summary>
        /// Starts empty in Init and is filled row by row inside the Cmd0x0025 callback.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<AreaManagerRecord> AreaManagerRecordList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<AreaManagerRecord>)GetValue(AreaManagerRecordListProperty); }
            set { SetValue(AreaManagerRecordListProperty, value); }
        }

        public static readonly DependencyProperty AreaManagerRecordListProperty =
            DependencyProperty.Register("AreaManagerRecordList", typeof(System.Collections.ObjectModel.ObservableCollection<AreaManagerRecord>), typeof(AutoDisplayAreaMonitorSetting), new PropertyMetadata(null));

        #endregion

        #region UseAutoDisplay
        public bool UseAutoDisplay
        {
            get { return (bool)GetValue(UseAutoDisplayProperty); }
            set { SetValue(UseAutoDisplayProperty, value); }
        }

        public static readonly DependencyProperty UseAutoDisplayProperty =
            DependencyProperty.Register("UseAutoDisplay", typeof(bool), typeof(AutoDisplayAreaMonitorSetting), new PropertyMetadata(false));

        #endregion

        #region LCDDisplayTypeList

        /// <summary>
        /// Choices for the display type selector, produced by CommHelper.Fill for the
        /// LCDDisplayType enum.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<LCDDisplayType, string>> LCDDisplayTypeList
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<KeyValuePair<LCDDisplayType, string>>)GetValue(LCDDisplayTypeListProperty); }
            set { SetValue(LCDDisplayTypeListProperty, value); }
        }

        public static readonly DependencyProperty LCDDisplayTypeListProperty =
            DependencyProperty.Register("LCDDisplayTypeList", typeof(System.Collections.ObjectModel.ObservableCollection<KeyValuePair<LCDDisplayType, string>>), typeof(AutoDisplayAreaMonitorSetting), new PropertyMetadata(null));

        #endregion

        #region SelectedLCDDisplayType
        public LCDDisplayType SelectedLCDDisplayType
        {
            get { return (LCDDisplayType)GetValue(SelectedLCDDisplayTypeProperty); }
            set { SetValue(SelectedLCDDisplayTypeProperty, value); }
        }

        public static readonly DependencyProperty SelectedLCDDisplayTypeProperty =
            DependencyProperty.Register("SelectedLCDDisplayType", typeof(LCDDisplayType), typeof(AutoDisplayAreaMonitorSetting), new PropertyMetadata(LCDDisplayType.Main));

        #endregion
        
        #region Second
        public int Second
        {
            get { return (int)GetValue(SecondProperty); }
            set { SetValue(SecondProperty, value); }
        }

        public static readonly DependencyProperty SecondProperty =
            DependencyProperty.Register("Second", typeof(int), typeof(AutoDisplayAreaMonitorSetting), new PropertyMetadata(0));

        #endregion

        void SelectedAreaMonitorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means Init, and the area request, run only once even if Loaded
            // fires again.
            this.Loaded -= SelectedAreaMonitorDialog_Loaded;
            this.Init();
        }

        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            AreaChkBox = sender as CheckBox;
        }
        private void chk_Area_Checked(object sender, RoutedEventArgs e)
        {
            // ToList copies the collection so List.ForEach can be used; every row is set checked.
            AreaManagerRecordList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            AreaManagerRecordList.ToList().ForEach(c => c.IsChecked = false);
        }

        private void chk_Area_Checked2(object sender, RoutedEventArgs e)
        {
            // The header becomes checked only when every row is checked and unchecked only when
            // none is; a mix leaves it unchanged. With 3 rows: 3 checked gives true, 0 gives
            // false, 1 or 2 change nothing. An empty list matches the first branch (0 == 0), so
            // the header is checked.
            if (AreaManagerRecordList.ToList().Count(c => c.IsChecked) == AreaManagerRecordList.Count)
            {
                AreaChkBox.IsChecked = true;
            }
            else if (AreaManagerRecordList.ToList().Count(c => c.IsChecked) == 0)
            {
                AreaChkBox.IsChecked = false;
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            AreaMonitorList = new List<AreaManagerObject>();
            // These values and the emptied SelectedAreaList are assigned before validation, so the
            // in-memory config holds them even when a message box below keeps the dialog open.
            LCDConfig.Single.UseAutoDisplay = this.UseAutoDisplay;
            LCDConfig.Single.SelectedLCDDisplayType = (int)SelectedLCDDisplayType;
            LCDConfig.Single.Second = this.Second;
            LCDConfig.Single.SelectedAreaList = new HashSet<int>();

            // With auto display on, OK needs a non-empty list (else the Comm_Key1923 message) and
            // at least one checked row (else Comm_Key1922); in both failure cases DialogResult is
            // not set.
            if (this.UseAutoDisplay)
            {
                if (AreaManagerRecordList != null && AreaManagerRecordList.Count > 0)
                {
                    if (AreaManagerRecordList.Count(c => c.IsChecked) > 0)
                    {
                        AreaMonitorList = AreaManagerRecordList.ToList().FindAll(c => c.IsChecked).Select(c => c.CurrentObject).ToList();
                        
                        // IDs go into a HashSet, so duplicate IDs collapse to one entry.
                        List<int> areaIDs = AreaManagerRecordList.ToList().FindAll(c => c.IsChecked).Select(c => c.CurrentObject.ID).ToList();
                        LCDConfig.Single.SelectedAreaList = new HashSet<int>(areaIDs);
                        LCDConfig.Single.SaveConfig();
                        // The full-screen display gets the checked area objects only on this path,
                        // not when auto display is off.
                        LCDFullScreenDialog.Single.SetMonitorList(AreaMonitorList);
                        this.DialogResult = CustomControl.DialogResultEx.OK;
                    }
                    else
                    {
                        CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1922));
                    }
                }
                else
                {
                    CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1923));
                }
            }
            else
            {
                // With auto display off, the checked IDs are still saved so the selection is
                // restored next time; this path does not test AreaManagerRecordList for null and
                // accepts zero checked rows.
                List<int> areaIDs = AreaManagerRecordList.ToList().FindAll(c => c.IsChecked).Select(c => c.CurrentObject.ID).ToList();
                LCDConfig.Single.SelectedAreaList = new HashSet<int>(areaIDs);
                LCDConfig.Single.SaveConfig();
                this.DialogResult = CustomControl.DialogResultEx.OK;
            }
        }

        void Init()
        {
            UseAutoDisplay = LCDConfig.Single.UseAutoDisplay;
            // The config stores the display type as an int, cast back to the enum here and to int
            // again in OnOKClick.
            SelectedLCDDisplayType = (LCDDisplayType)LCDConfig.Single.SelectedLCDDisplayType;
            Second = LCDConfig.Single.Second;
            // Captured before the request so the callback can mark each returned area checked by
            // ID.
            var tmpSelectArea = LCDConfig.Single.SelectedAreaList;
            AreaManagerRecordList = new System.Collections.ObjectModel.ObservableCollection<AreaManagerRecord>();
            LCDDisplayTypeList = CommHelper.Fill<LCDDisplayType>();
            YKTCmdHelper.Cmd0x0025((rc,areaObjList) =>
                {
                    if (YKTResultCodeHelper.IsOK(rc))
                    {
                        areaObjList.ForEach(c =>
                        {
                            AreaManagerRecord areaManagerRecord = AreaManagerRecord.Create(c);
                            areaManagerRecord.IsChecked = tmpSelectArea.Contains(areaManagerRecord.CurrentObject.ID);

                            AreaManagerRecordList.Add(areaManagerRecord);
                        });
                    }
                    else
                    {
                        // The error text is the Comm_Key1924 string followed by the string for the
                        // result code; no rows are added, so the list stays empty.
                        CustomControl.MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1924) + LanguageManager.GetString(rc));
                        return;
                    }
                }
            );
        }
    }

    /// <summary>
    /// Maps a bool to Visibility, with the converter parameter picking the direction: parameter 1
    /// gives true to Collapsed and false to Visible, any other integer gives true to Visible and
    /// false to Collapsed. The value must be a bool and the parameter must parse as an int, or the
    /// cast or int.Parse throws.
    /// </summary>
    class BooleanConvertToVisibilyConverter : System.Windows.Data.IValueConverter
    {
        public Object Convert(Object value, Type targetType,
                              Object parameter, System.Globalization.CultureInfo culture)
        {
            bool logicalValue = (bool)value;
            int type = int.Parse(parameter.ToString());
            if (logicalValue)
            {
                if (type == 1)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            else
            {
                if (type == 1)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Object ConvertBack(Object value, Type targetType,
                                  Object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns false whatever the input, so a two-way binding writes false back.
            return false;
        }
    }
}
