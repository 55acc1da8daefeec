/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Selnetix.DataBase;
using Selnetix.Language;
using Selnetix.CustomControl;
using System.Data.Common;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    public partial class FilterToolBar : UserControl
    {
        public FilterToolBar()
        {
            InitializeComponent();
        }
    }
}
