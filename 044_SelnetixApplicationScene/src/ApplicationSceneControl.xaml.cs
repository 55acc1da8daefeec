/*
 * WPF user control that implements IModuleControl, reports ModuleType.ApplicationScene as its
 * module type, and leaves its Init and Dispose hooks empty.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Windows;

namespace Selnetix.ApplicationScene
{
	/// <summary>
	/// Interaction logic for ApplicationSceneControl.xaml
	/// </summary>
	public partial class ApplicationSceneControl : UserControl, IModuleControl
	{
		public ApplicationSceneControl()
		{
			this.InitializeComponent();
		}

        public ModuleType CurrentModuleType
        {
            // Returns a constant, so every instance reports the same module type.
            get { return ModuleType.ApplicationScene; }
        }

        public void Init()
        {
        }

        public void Dispose()
        {
        }
    }
}
