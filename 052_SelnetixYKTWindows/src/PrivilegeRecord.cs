/*
 * Plain data holder for a privilege entry, with a type ID, an index, a name, an icon and a text
 * field named Decript; it has no logic.
 */
using System;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class PrivilegeRecord
    {
        public int TypeID { get; set; }

        public int Index { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string Decript { get; set; }

        public PrivilegeRecord()
        {

        }
    }
}
