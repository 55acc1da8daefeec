/*
 * Supplies the patrol map module, which reports PatrolModuleType.PatrolMap to its host. The
 * constructor only runs InitializeComponent, and Init and Dispose have empty bodies, so calls to
 * them have no effect here.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using Selnetix.YKT.Windows;

namespace Selnetix.PatrolManager
{
    public partial class PatrolMapControl : UserControl,IPatrolModuleControl
    {

        public PatrolMapControl()
        {
            InitializeComponent();
        }

        #region IPatrolModuleControl 成员

        public PatrolModuleType CurrentModuleType
        {
            get { return PatrolModuleType.PatrolMap; }
        }

        public void Init()
        {
           
        }

        public void Dispose()
        {
        }

        #endregion


    }
}
