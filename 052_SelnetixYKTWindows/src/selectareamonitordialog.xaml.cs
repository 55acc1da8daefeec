/*
 * Lets the user pick one or more areas and hands the chosen ones back to the caller. When the
 * dialog first loads, Init asks for the area list through YKTCmdHelper.Cmd0x0025 and wraps each
 * returned object in an AreaManagerRecord row in the bound collection. A header checkbox ticks or
 * unticks every row, and ticking single rows updates the header. On OK, the CurrentObject of each
 * ticked row goes into AreaMonitorList and the dialog closes with OK; otherwise a message is shown
 * and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 统计区域LCD屏
    /// </summary>
    public partial class SelectAreaMonitorDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Bindable row collection; it stays null until Init assigns a new, empty collection.
        /// </summary>
        public static readonly DependencyProperty AreaManagerRecordListProperty = DependencyProperty.Register("AreaManagerRecordList", typeof(ObservableCollection<AreaManagerRecord>), typeof(SelectAreaMonitorDialog),
            new PropertyMetadata(null));

        public ObservableCollection<AreaManagerRecord> AreaManagerRecordList
        {
            get { return (ObservableCollection<AreaManagerRecord>)GetValue(AreaManagerRecordListProperty); }
            set { SetValue(AreaManagerRecordListProperty, value); }
        }

        /// <summary>
        /// Captured by CheckBox_Loaded2 when the header checkbox loads. chk_Area_Checked2 reads it,
        /// so that checkbox must have loaded before any row is ticked.
        /// </summary>
        public System.Windows.Controls.CheckBox AreaChkBox { get; private set; }

        /// <summary>
        /// The caller reads this after OK. Every OK click replaces it with a new list, which stays
        /// empty unless some rows are ticked.
        /// </summary>
        public List<AreaManagerObject> AreaMonitorList { get; set; }

        public SelectAreaMonitorDialog()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(SelectedAreaMonitorDialog_Loaded);
        }



        private void SelectedAreaMonitorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes Init run only once, even if Loaded fires again when the
            // window is re-attached.
            Loaded -= SelectedAreaMonitorDialog_Loaded;
            Init();
        }



        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            this.AreaChkBox = sender as System.Windows.Controls.CheckBox;
        }

        private void chk_Area_Checked(object sender, RoutedEventArgs e)
        {
            AreaManagerRecordList.ToList().ForEach(c =>
            {
                c.IsChecked = true;
            });
        }

        private void chk_Area_UnChecked(object sender, RoutedEventArgs e)
        {
            AreaManagerRecordList.ToList().ForEach(c =>
            {
                c.IsChecked = false;
            });
        }

        private void chk_Area_Checked2(object sender, RoutedEventArgs e)
        {
            // The header becomes ticked only when all rows are ticked, and unticked only when none
            // are; a partial state leaves it as it was. With 3 of 5 rows ticked, neither branch
            // runs. With zero rows, 0 == 0, so the header is ticked.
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
            this.AreaMonitorList = new List<AreaManagerObject>();
            // An empty or null list shows one message, and rows with none ticked show another; in
            // both cases DialogResult is not set, so the dialog stays open.
            if (this.AreaManagerRecordList != null && this.AreaManagerRecordList.Count > 0)
            {
                if (this.AreaManagerRecordList.ToList().Count(c => c.IsChecked) > 0)
                {
                    this.AreaMonitorList = this.AreaManagerRecordList.ToList().FindAll(c => c.IsChecked).Select(c => c.CurrentObject).ToList();
                    this.DialogResult = DialogResultEx.OK;
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1932));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1933));
            }

        }

        private void Init()
        {
            // The collection is created before the request, so the rows the callback appends land
            // in the bound collection. On failure it stays empty.
            this.AreaManagerRecordList = new ObservableCollection<AreaManagerRecord>();

            YKTCmdHelper.Cmd0x0025((YKTResultCode resultCode, List<AreaManagerObject> areaObjList) =>
            {
                if (resultCode.IsOK())
                {
                    areaObjList.ForEach(c =>
                    {
                        var item = AreaManagerRecord.Create(c);
                        AreaManagerRecordList.Add(item);
                    });
                }
                else
                {
                    // The message is a fixed prefix string followed by the localized text for the
                    // failing result code.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1849) + LanguageManager.GetString(resultCode));
                }
            });

        }

    }
}
