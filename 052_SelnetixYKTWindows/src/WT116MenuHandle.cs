/*
 * Links ObjectType.ComputerMonitor to a YKTMenuHandler; its OnModify has an empty body, so
 * invoking it changes nothing.
 */
using Selnetix.DataStructure;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    public class WT116MenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.ComputerMonitor;
            }
        }

        public void OnModify()
        {
        }
    }
}
