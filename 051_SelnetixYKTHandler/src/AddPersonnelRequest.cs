/*
 * Request body that carries the personnel to add as a list of Personnel_Http; the constructor
 * starts that list empty, so a fresh request holds an empty list rather than null.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class AddPersonnelRequest
    {
        /// <summary>
        /// 人员列表
        /// </summary>
        public AddPersonnelRequest()
        {
            PersonnelList = new List<Personnel_Http>();
        }

        public List<Personnel_Http> PersonnelList
        {
            get;
            set;
        }

    }
}
