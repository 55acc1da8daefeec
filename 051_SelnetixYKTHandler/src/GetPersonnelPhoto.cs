/*
 * Result holder pairing a photo count with a list of PersonnelPhoto_Http entries; the list starts
 * empty and AllCount is stored separately, not derived from the list.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class GetPersonnelPhoto
    {
        public GetPersonnelPhoto()
        {
            PhotoList = new List<PersonnelPhoto_Http>();
        }
        /// <summary>
        ///总数
        /// </summary>
        public int AllCount
        {
            get;
            set;
        }
        /// <summary>
        ///照片列表
        /// </summary>
        public List<PersonnelPhoto_Http> PhotoList
        {
            get;
            set;
        }
    }
}
