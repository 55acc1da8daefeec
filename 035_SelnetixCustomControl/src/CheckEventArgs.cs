/*
 * Carries the checked and unchecked tag sets that CheckComBox reports when its checked tags
 * change; the constructor stores the given set references as they are.
 */
using System;
using System.Collections.Generic;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// CheckComboBox自定义参数类
    /// </summary>
    public class CheckEventArgs : EventArgs
    {
        public CheckEventArgs(HashSet<int> chkTags, HashSet<int> unChkTags)
        {
            CheckTags = chkTags;
            UnCheckTags = unChkTags;
        }

        /// <summary>
        /// 获取选中的Tag的集合
        /// </summary>
        public HashSet<int> CheckTags { get; set; }

        /// <summary>
        /// 获取未选中的Tag的集合
        /// </summary>
        public HashSet<int> UnCheckTags { get; set; }
    }
}
