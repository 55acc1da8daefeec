/*
 * Control subclass that adds no properties, commands or behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.CustomControl
{
    public class PatrolDetailControl : Control
    {
        public PatrolDetailControl(){
        }
    }
}
