/*
 * Popup that lets the user pick one default head record from two lists, people and animal, taken
 * from DefaultHeadConfig.Single when the window first loads. The lists are dependency properties,
 * so bound controls refresh when the lists are replaced. The chosen record is tracked from list
 * selection changes, and the caller reads it after the OK button sets DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.Config;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SelectedDefaultHeadDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedDefaultHeadDialog : BasePopupWindow
    {
        public SelectedDefaultHeadDialog()
        {
            InitializeComponent();

            // Config is set before Loaded fires, so a caller may swap it after construction but
            // before the dialog is shown.
            Config = DefaultHeadConfig.Single;
            this.Loaded += SelectedDefaultHeadDialog_Loaded;
        }

        public static readonly DependencyProperty DefaultHeadPeopleListProperty =
            DependencyProperty.Register("DefaultHeadPeopleList", typeof(ObservableCollection<DefaultHeadRecord>), typeof(SelectedDefaultHeadDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty DefaultHeadAnimalListProperty =
            DependencyProperty.Register("DefaultHeadAnimalList", typeof(ObservableCollection<DefaultHeadRecord>), typeof(SelectedDefaultHeadDialog), new PropertyMetadata(null));

        public DefaultHeadConfig Config { get; set; }

        public DefaultHeadRecord SelectedRecord { get; private set; }

        public ObservableCollection<DefaultHeadRecord> DefaultHeadPeopleList
        {
            get { return (ObservableCollection<DefaultHeadRecord>)GetValue(DefaultHeadPeopleListProperty); }
            set { SetValue(DefaultHeadPeopleListProperty, value); }
        }

        public ObservableCollection<DefaultHeadRecord> DefaultHeadAnimalList
        {
            get { return (ObservableCollection<DefaultHeadRecord>)GetValue(DefaultHeadAnimalListProperty); }
            set { SetValue(DefaultHeadAnimalListProperty, value); }
        }

        void SelectedDefaultHeadDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooking keeps the lists from being rebuilt if Loaded is raised again.
            this.Loaded -= SelectedDefaultHeadDialog_Loaded;
            // Both lists start empty, so bindings get a collection even when the config has no
            // entries or lacks one of the types.
            DefaultHeadPeopleList = new ObservableCollection<DefaultHeadRecord>();
            DefaultHeadAnimalList = new ObservableCollection<DefaultHeadRecord>();

            if (Config.DefaultHeadDic != null && Config.DefaultHeadDic.Count > 0)
            {
                // Returns the record values stored for one type, or null when that type has no
                // entry; in that case the empty list set above is kept.
                var getHeadList = new Func<HeadPortraitType, List<DefaultHeadRecord>>(type => {
                         if (Config.DefaultHeadDic.ContainsKey(type))
                             return Config.DefaultHeadDic[type].Select(c => c.Value).ToList();
                         return null;
                });

                var listPeople = getHeadList(HeadPortraitType.People);
                var listAnimal = getHeadList(HeadPortraitType.Animal);
                if (listPeople != null)
                    DefaultHeadPeopleList = new ObservableCollection<DefaultHeadRecord>(listPeople);
                if (listAnimal != null)
                    DefaultHeadAnimalList = new ObservableCollection<DefaultHeadRecord>(listAnimal);
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            // Whichever list box changed last decides SelectedRecord. Clearing a selection sets it
            // to null, so a caller must check it after OK.
            SelectedRecord = listbox.SelectedItem as DefaultHeadRecord;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // OK does not require a selection; SelectedRecord may still be null here.
            this.DialogResult = DialogResultEx.OK;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }
    }
}
