/*
 * Links ObjectType.DK808 to a YKTMenuHandler whose OnModify is empty, so that command does nothing
 * for these nodes.
 */
using System;

using Selnetix.DataStructure;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    public class DK808MenuHandle : YKTMenuHandler
    {
        public override ObjectType TID
        {
            get
            {
                return ObjectType.DK808;
            }
        }

        public void OnModify()
        {
        }
    }
}
