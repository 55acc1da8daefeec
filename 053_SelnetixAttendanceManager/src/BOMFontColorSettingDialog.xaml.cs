/*
 * Lets the user choose the font color for each attendance exception type and writes the choices
 * back to the shared color config. On first load and after a reset, the list is rebuilt from
 * AttendanceColorConfig.Single.ColorDic, keeping only keys that are defined
 * AttendanceExceptionType values. Picking a color changes only the list's records. The config's
 * ColorDic is updated and saved only when OK is clicked.
 */
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// BOMFontColorSettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BOMFontColorSettingDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty AttendanceExceptionColorListProperty =
            DependencyProperty.Register("AttendanceExceptionColorList", typeof(ObservableCollection<AttendanceExceptionColorRecord>), typeof(BOMFontColorSettingDialog), new PropertyMetadata(null));

        public BOMFontColorSettingDialog()
        {
            this.InitializeComponent();
            this.Loaded += SchedualDialog_Loaded;
        }

        void SchedualDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself on its first run, so the list is built once even if
            // Loaded fires again.
            this.Loaded -= SchedualDialog_Loaded;
            this.AttendanceExceptionColorList = new ObservableCollection<AttendanceExceptionColorRecord>();
            foreach (var p in AttendanceColorConfig.Single.ColorDic)
            {
                // ColorDic keys are ints. A key that is not a defined AttendanceExceptionType is
                // skipped, so no record with an unnamed type is shown.
                if (Enum.IsDefined(typeof(AttendanceExceptionType), (AttendanceExceptionType)p.Key))
                {
                    var record = new AttendanceExceptionColorRecord();
                    record.Name = LanguageManager.GetString((AttendanceExceptionType)p.Key);
                    record.FontColor = p.Value.Color;
                    record.Type = (AttendanceExceptionType)p.Key;
                    this.AttendanceExceptionColorList.Add(record);
                }
            }
        }

        public ObservableCollection<AttendanceExceptionColorRecord> AttendanceExceptionColorList
        {
            get { return (ObservableCollection<AttendanceExceptionColorRecord>)GetValue(AttendanceExceptionColorListProperty); }
            set { SetValue(AttendanceExceptionColorListProperty, value); }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The Border's Tag carries the record of the clicked row.
            var record = (sender as Border).Tag as AttendanceExceptionColorRecord;
            var dialog = new System.Windows.Forms.ColorDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var selectedColor = dialog.Color;
                // FromRgb drops the chosen color's alpha, so the brush is always fully opaque.
                // Cancelling the picker leaves the record as it was.
                record.FontColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(selectedColor.R, selectedColor.G, selectedColor.B));
            }
        }

        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // DefaultConfig runs on the shared singleton at once, before OK is clicked. The list
            // is then rebuilt from its ColorDic, and setting the property replaces the bound
            // collection.
            AttendanceColorConfig.Single.DefaultConfig();
            this.AttendanceExceptionColorList = new ObservableCollection<AttendanceExceptionColorRecord>();
            foreach (var p in AttendanceColorConfig.Single.ColorDic)
            {
                if (Enum.IsDefined(typeof(AttendanceExceptionType), (AttendanceExceptionType)p.Key))
                {
                    var record = new AttendanceExceptionColorRecord();
                    record.Name = LanguageManager.GetString((AttendanceExceptionType)p.Key);
                    record.FontColor = p.Value.Color;
                    record.Type = (AttendanceExceptionType)p.Key;
                    this.AttendanceExceptionColorList.Add(record);
                }
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            foreach (var p in this.AttendanceExceptionColorList)
            {
                // Each record's Type came from a ColorDic key, so the indexer finds an entry for
                // every record. The brush is stored there, and the config is saved once after the
                // loop.
                var colorRecord = AttendanceColorConfig.Single.ColorDic[(int)p.Type];
                colorRecord.Color = p.FontColor;
            }
            AttendanceColorConfig.Single.SaveConfig();
            this.DialogResult = DialogResultEx.OK;
        }
    }
}
