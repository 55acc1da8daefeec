/*
 * Page of child nodes: Index and AllCount are plain integers set by the caller, and NodeList
 * starts empty. Nothing here checks that the list size agrees with the count or that Index lies in
 * range.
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
    public class GetNodeForChild
    {
        public GetNodeForChild()
        {
            NodeList = new List<NodeInfo_Http>();
        }
        /// <summary>
        /// 当前页
        /// </summary>
        public int Index
        {
            get;
            set;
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
        ///节点列表
        /// </summary>
        public List<NodeInfo_Http> NodeList
        {
            get;
            set;
        }
    }
}
