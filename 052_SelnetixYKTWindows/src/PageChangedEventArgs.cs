/*
 * Event data for a page change in a paged grid: the new page number, total record count, total
 * page count and page size. Values come either from the four-argument constructor or from setting
 * the properties after the empty one. Nothing checks that the values agree with each other.
 */
using System;
using System.Data.Common;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.DataBase;
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.Mellatro.Protocol;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    public class PageChangedEventArgs : EventArgs
    {
        public PageChangedEventArgs()
        {

        }

        /// <summary>
        /// Arguments are stored exactly as given, matched one-to-one to the properties below.
        /// </summary>
        public PageChangedEventArgs(int newPage, int totalCount, int totalPage, int showCount)
        {
            NewPage = newPage;
            TotalCount = totalCount;
            TotalPage = totalPage;
            ShowCount = showCount;
        }

        /// <summary>
        /// 换页时新的页码
        /// </summary>
        public int NewPage
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库记录总条数
        /// </summary>
        public int TotalCount
        {
            get;
            set;
        }

        /// <summary>
        /// 总页码数
        /// </summary>
        public int TotalPage
        {
            get;
            set;
        }

        /// <summary>
        /// 每页显示的个数
        /// </summary>
        public int ShowCount
        {
            get;
            set;
        }
    }
}
