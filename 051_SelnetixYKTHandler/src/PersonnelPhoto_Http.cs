/*
 * Pairs a personnel ID with a photo kept as a string, with no conversion or validation of its own.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class PersonnelPhoto_Http
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 图片
        /// </summary>
        public string Photo
        {
            get;
            set;
        }

    }
}
