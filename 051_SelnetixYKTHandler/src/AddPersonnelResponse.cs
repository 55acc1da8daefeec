/*
 * Plain serializable holder of an integer ID and a name, with no behavior of its own; callers fill
 * both properties directly.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class AddPersonnelResponse
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }
        /// <summary>
        ///名字
        /// </summary>
        public string Name
        {
            get;
            set;
        }
    }
}
