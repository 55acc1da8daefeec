/*
 * Result holder for personnel: AllCount is an independent integer, not computed from
 * PersonnelList, so a caller can report a total larger than the returned slice. The list starts
 * empty.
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
    public class GetAllPersonnel
    {
        public GetAllPersonnel()
        {
            PersonnelList = new List<Personnel_Http>();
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
        ///人员列表
        /// </summary>
        public List<Personnel_Http> PersonnelList
        {
            get;
            set;
        }
    }
}
