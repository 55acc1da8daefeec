/*
 * Lets the user pick a special field type for LED text and turns that choice into a placeholder
 * string in Mask. On load it fills the type list and, once the personnel tree has finished
 * loading, the department list; if the tree is not ready it shows a message and closes. Choosing
 * DepartmentCount makes the department picker visible through a property callback. OK builds the
 * marker from the chosen type and, for departments, from the chosen department.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using LEDComm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.Language;
using CommHelper = Selnetix.YKT.Windows.CommHelper;


namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// InsertLEDSpecialTypeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InsertLEDSpecialTypeDialog : Selnetix.CustomControl.BasePopupWindowV2
    {
        public InsertLEDSpecialTypeDialog()
        {
            InitializeComponent();
            Loaded += InsertLEDSpecialTypeDialog_Loaded;
        }

        /// <summary>
        /// Read by the caller after OK; it stays null if the selected type has no case in
        /// OnOKClick.
        /// </summary>
        public string Mask { get; set; }

        private void InsertLEDSpecialTypeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes at once, so the lists are filled only on the first Loaded event.
            Loaded -= InsertLEDSpecialTypeDialog_Loaded;
            // The type list is filled before the personnel-tree check, so it is set even when the
            // dialog then closes.
            LEDSpecialTypeList = CommHelper.Fill<LEDSpecialType>();
            if (Selnetix.YKT.Windows.PersonnelTreeHelper.Single.IsFinished == false)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1219), (dialogResult) =>
                {
                    this.Close();
                });
                return;
            }
            Dictionary<IdentityGUID, string> departmentInfo = Selnetix.YKT.Windows.PersonnelTreeHelper.Single.GetNodeDepartment();
            // A null or empty department result leaves DepartmentList at its default of null.
            if (departmentInfo!= null && departmentInfo.Count > 0)
            {
                DepartmentList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>(departmentInfo);
            }
        }

        public static readonly DependencyProperty LEDSpecialTypeListProperty =
            DependencyProperty.Register("LEDSpecialTypeList", typeof(ObservableCollection<KeyValuePair<LEDSpecialType, string>>), typeof(InsertLEDSpecialTypeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<LEDSpecialType, string>> LEDSpecialTypeList
        {
            get { return (ObservableCollection<KeyValuePair<LEDSpecialType, string>>)GetValue(LEDSpecialTypeListProperty); }
            set { SetValue(LEDSpecialTypeListProperty, value); }
        }

        /// <summary>
        /// The default is YMD, so DepVisibility starts Collapsed. The callback runs only when the
        /// value changes, and it shows the department picker just for DepartmentCount.
        /// </summary>
        public static readonly DependencyProperty SelectedLEDSpecialTypeProperty =
            DependencyProperty.Register("SelectedLEDSpecialType", typeof(LEDSpecialType), typeof(InsertLEDSpecialTypeDialog), new PropertyMetadata(LEDSpecialType.YMD,
                (o, e) =>
                {
                    InsertLEDSpecialTypeDialog dialog = o as InsertLEDSpecialTypeDialog;
                    dialog.DepVisibility = (LEDSpecialType)e.NewValue == LEDSpecialType.DepartmentCount ? Visibility.Visible : Visibility.Collapsed;
                }));
        public LEDSpecialType SelectedLEDSpecialType
        {
            get { return (LEDSpecialType)GetValue(SelectedLEDSpecialTypeProperty); }
            set { SetValue(SelectedLEDSpecialTypeProperty, value); }
        }

        public static readonly DependencyProperty DepartmentListProperty =
            DependencyProperty.Register("DepartmentList", typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>), typeof(InsertLEDSpecialTypeDialog), new PropertyMetadata(null));
        public ObservableCollection<KeyValuePair<IdentityGUID, string>> DepartmentList
        {
            get { return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)GetValue(DepartmentListProperty); }
            set { SetValue(DepartmentListProperty, value); }
        }

        public static readonly DependencyProperty SelectedDepartmentProperty =
            DependencyProperty.Register("SelectedDepartment", typeof(IdentityGUID), typeof(InsertLEDSpecialTypeDialog), new PropertyMetadata(IdentityGUID.Empty));
        public IdentityGUID SelectedDepartment
        {
            get { return (IdentityGUID)GetValue(SelectedDepartmentProperty); }
            set { SetValue(SelectedDepartmentProperty, value); }
        }

        public static readonly DependencyProperty DepVisibilityProperty =
            DependencyProperty.Register("DepVisibility", typeof(Visibility), typeof(InsertLEDSpecialTypeDialog), new PropertyMetadata(Visibility.Collapsed));
        public Visibility DepVisibility
        {
            get { return (Visibility)GetValue(DepVisibilityProperty); }
            set { SetValue(DepVisibilityProperty, value); }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            switch (SelectedLEDSpecialType)
            { 
                case LEDSpecialType.UseCount:
                    Mask = "#UseCount#";
                    break;
                case LEDSpecialType.DepartmentCount:
                    Mask = string.Format("#@{0}_{1}#", (int)SelectedDepartment.TypeID, SelectedDepartment.ID);
                    break;
                case LEDSpecialType.HMS:
                    Mask = string.Format("#HMS#");
                    break;
                case LEDSpecialType.InCount:
                    Mask = string.Format("#InCount#");
                    break;
                case LEDSpecialType.OutCount:
                    Mask = string.Format("#OutCount#");
                    break;
                case LEDSpecialType.Week:
                    Mask = string.Format("#Week#");
                    break;
                case LEDSpecialType.YMD:
                    Mask = string.Format("#YMD#");
                    break;
            }
            DialogResult = DialogResultEx.OK;
        }
    }
}
