/*
 * The dialog asks the cloud for the objects of one ObjectType and shows them as checkable
 * BindPointRecord rows. The header checkbox, kept once it loads, checks or clears every row. Each
 * row's check handler sets the header to checked when all rows are checked and to unchecked when
 * none are, and leaves it alone otherwise. OK sets DialogResultEx.OK only when at least one row is
 * checked, warns when none are, and cancels when the list is empty.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SelectedBindingServiceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedBindingServiceDialog : BasePopupWindowV2
    {
        #region Fields

        public static readonly DependencyProperty ServicePointListProperty = DependencyProperty.Register("ServicePointList", typeof(ObservableCollection<BindPointRecord>), typeof(SelectedBindingServiceDialog), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public SelectedBindingServiceDialog(ObjectType objectType)
        {
            this.InitializeComponent();

            // The object type is stored before Loaded, so both the request and its error message
            // use the type the caller gave.
            this.ObjType = objectType;
            // The list is created here rather than on load, so the check handlers and OK find an
            // empty collection instead of null before the reply arrives.
            this.ServicePointList = new ObservableCollection<BindPointRecord>();

            this.Loaded += new RoutedEventHandler(SelectedBindingServiceDialog_Loaded);
        }

        #endregion

        #region Properties

        /// <summary>
        /// 关键字段，固定下此变量，非常有必要
        /// </summary>
        public ObjectType ObjType { get; set; }

        public CheckBox DevChkBox { get; private set; }

        public ObservableCollection<BindPointRecord> ServicePointList
        {
            get { return (ObservableCollection<BindPointRecord>)this.GetValue(ServicePointListProperty); }
            set { this.SetValue(ServicePointListProperty, value); }
        }

        #endregion

        #region Events

        private void SelectedBindingServiceDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(SelectedBindingServiceDialog_Loaded);

            // On success each returned object becomes one row through BindPointRecord.Create. On
            // failure nothing is added, and the message names the object type.
            CloudCmdHelper.Cmd0x5006((resultCode, objList) =>
                {
                    if (CloudResultCodeHelper.IsOK(resultCode))
                    {
                        objList.ForEach(c =>
                        {
                            this.ServicePointList.Add(BindPointRecord.Create(c));
                        });
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1329),LanguageManager.GetString(ObjType)));
                    }
                },ObjType);
        }

        #endregion

        #region Help function

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            // Keeping the header checkbox lets the row handler set it; it stays null until that
            // checkbox has loaded.
            this.DevChkBox = sender as CheckBox;
        }

        private void chk_Device_Checked(object sender, RoutedEventArgs e)
        {
            // The list is copied before iterating. Each IsChecked assignment raises its own change
            // notification for the bound row.
            this.ServicePointList.ToList<BindPointRecord>().ForEach(c =>
            {
                c.IsChecked = true;
            });
        }

        private void chk_Device_UnChecked(object sender, RoutedEventArgs e)
        {
            this.ServicePointList.ToList<BindPointRecord>().ForEach(c =>
            {
                c.IsChecked = false;
            });
        }

        private void chk_Device_Checked2(object sender, RoutedEventArgs e)
        {
            // Example with 3 rows: checking the third after two others gives 3 == 3 and sets the
            // header checked. Clearing the last checked row gives 0 and clears it. With 1 or 2
            // checked the header is left as it was. An empty list already meets the first test (0
            // == 0).
            if (this.ServicePointList.ToList().Count(c => c.IsChecked) == this.ServicePointList.Count)
            {
                this.DevChkBox.IsChecked = true;
            }
            else if (this.ServicePointList.ToList().Count(c => c.IsChecked) == 0)
            {
                this.DevChkBox.IsChecked = false;
            }
        }

        #endregion

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (this.ServicePointList != null && this.ServicePointList.Count > 0)
            {
                // Example: with 5 rows and none checked, the warning is shown and no result is
                // set. With one or more checked, the result is OK.
                int number = this.ServicePointList.ToList().Count(c => c.IsChecked);
                if (number == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1330));
                }
                else
                {
                    this.DialogResult = DialogResultEx.OK;
                }
            }
            else
            {
                // A null or empty list, such as after a failed request, ends with Cancel instead
                // of a warning.
                this.DialogResult = DialogResultEx.Cancel;
            }
        }
    }

    /// <summary>
    /// Row model for one returned object, and every setter except Identity raises a change
    /// notification for the grid binding.
    /// </summary>
    public class BindPointRecord : Selnetix.Comm.BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 数据标识
        /// </summary>
        public IdentityGUID Identity { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        private string m_Name;
        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; OnPropertyChanged("Name"); }
        }

        private DateTime m_CreateTime;
        public DateTime CreateTime
        {
            get { return this.m_CreateTime; }
            // CreateTime also notifies CreateTimeDes, because that text is derived from it and has
            // no setter of its own.
            set { this.m_CreateTime = value; OnPropertyChanged("CreateTime"); OnPropertyChanged("CreateTimeDes"); }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return this.m_IsChecked; }
            set { this.m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public string CreateTimeDes
        {
            // The format is year-month-day followed by 24-hour time to the second.
            get { return this.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// IsChecked is not set, so every created row starts unchecked.
        /// </summary>
        public static BindPointRecord Create(BaseObject obj)
        {
            return new BindPointRecord()
            {
                Name = obj.Name,
                Identity = obj.Identity,
                CreateTime = obj.CreateDateTime,
            };
        }
    }
}
