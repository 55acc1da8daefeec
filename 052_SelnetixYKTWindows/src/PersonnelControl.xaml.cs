/*
 * Code-behind for a user control that exposes the personnel record it displays as the
 * CurrentRecord dependency property, so XAML can bind to it; the constructor only loads the
 * markup.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Microsoft.Win32;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// Interaction logic for PersonnelControl.xaml
    /// </summary>
    public partial class PersonnelControl : UserControl
    {
        /// <summary>
        /// Registered with empty metadata, so the default is null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty CurrentRecordProperty = DependencyProperty.Register("CurrentRecord", typeof(LKPersonnelInfoRecord), typeof(PersonnelControl), new PropertyMetadata());
        public LKPersonnelInfoRecord CurrentRecord
        {
            get { return (LKPersonnelInfoRecord)this.GetValue(CurrentRecordProperty); }
            set { this.SetValue(CurrentRecordProperty, value); }
        }
		public PersonnelControl()
        {
            this.InitializeComponent();
        }
    }
}
