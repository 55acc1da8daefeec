/*
 * Request body wrapping one Personnel_Http; the constructor does nothing, so Personnel is null
 * until assigned.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class ModifyPersonnelRequest
    {
        /// <summary>
        /// 人员
        /// </summary>
        public ModifyPersonnelRequest()
        { }
        public Personnel_Http Personnel { get; set; }
    }
}
