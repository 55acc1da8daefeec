/*
 * A combo box whose drop-down holds CheckRecord items, and which reports which tags the user has
 * checked. Each time the template is applied or the drop-down opens or closes, SetValue rescans
 * the PART_Check list box. It joins the names of the checked items with commas into Value. When
 * the checked tags differ from CheckTags, it replaces CheckTags and UnCheckTags and raises
 * CheckBoxValueChanged with them. CheckList starts as an empty collection for each instance, and
 * GetChildObjects is a separate helper that collects descendants of a given type from the visual
 * tree.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Media;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_Check", Type = typeof(ListBox))]
    public class CheckComBox : ComboBox
    {
        /// <summary>
        /// Backing delegate for CheckBoxValueChanged; SetValue invokes it directly when the checked
        /// tags change.
        /// </summary>
        private CheckBoxValueChangedHandler cc;

        public CheckComBox()
        {
            // Assigning a fresh collection here gives every control its own list; the registered
            // default is null.
            CheckList = new ObservableCollection<CheckRecord>();
            // Both tag sets start empty, so the first SetValue that finds any checked item counts
            // as a change and raises the event.
            CheckTags = new HashSet<int>();
            UnCheckTags = new HashSet<int>();
        }

        /// <summary>
        /// 获取弹出控件部分
        /// </summary>
        protected Popup PopupCtr
        {
            get
            {
                return CommHelper.GetWidget<Popup>(this, "PART_Popup");
            }
        }

        /// <summary>
        /// 获取选择列表控件部分
        /// </summary>
        protected ListBox CheckCtr
        {
            get
            {
                return CommHelper.GetWidget<ListBox>(this, "PART_Check");
            }
        }

        /// <summary>
        /// 获取或设置选中的Tag的集合
        /// </summary>
        public HashSet<int> CheckTags { get; set; }
        /// <summary>
        /// 获取或设置未选中的Tag的集合
        /// </summary>
        public HashSet<int> UnCheckTags { get; set; }

        public event CheckBoxValueChangedHandler CheckBoxValueChanged
        {

            // Subscribes without a lock: it reads cc, builds the combined delegate, and swaps it
            // in only if cc still holds the value it read. If another thread swapped first, the
            // loop retries with the newer delegate, so no subscription is lost.
            add
            {
                CheckBoxValueChangedHandler p = null;
                CheckBoxValueChangedHandler prev = cc;
                do
                {
                    p = prev;
                    CheckBoxValueChangedHandler a = (CheckBoxValueChangedHandler)System.Delegate.Combine(p, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref cc, a, p);
                }
                while (ReferenceEquals(prev, p) == false);
            }
            // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler that
            // was never added leaves the delegate unchanged.
            remove
            {
                CheckBoxValueChangedHandler p = null;
                CheckBoxValueChangedHandler prev = cc;

                do
                {
                    p = prev;
                    CheckBoxValueChangedHandler a = (CheckBoxValueChangedHandler)System.Delegate.Remove(p, value);
                    prev = System.Threading.Interlocked.CompareExchange(ref cc, a, p);
                }
                while (ReferenceEquals(prev, p) == false);
            }
        }

        /// <summary>
        /// 检索或设置控件的选定值集合。
        /// </summary>
        public static readonly DependencyProperty CheckListProperty =
            DependencyProperty.Register("CheckList", typeof(ObservableCollection<CheckRecord>), typeof(CheckComBox), new PropertyMetadata(null));

        /// <summary>
        /// 获取或设置检查集合
        /// </summary>
        public ObservableCollection<CheckRecord> CheckList
        {
            get { return (ObservableCollection<CheckRecord>)base.GetValue(CheckListProperty); }

            set { base.SetValue(CheckListProperty, value); }
        }

        /// <summary>
        ///  获取选中的值
        /// </summary>  
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(CheckComBox),
                                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// 获取选中的值
        /// </summary>
        public string Value
        {
            get { return (string)this.GetValue(ValueProperty); }
            set { base.SetValue(ValueProperty, value); }
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Runs once the parts exist, so Value and the tag sets are computed from the items
            // before the user opens the list.
            SetValue();
        }

        /// <summary>
        /// 下拉框打开的时候触发的方法
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            SetValue();
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            // Recomputes after the user has toggled items in the open list, which is where check
            // changes get reported.
            SetValue();
        }

        /// <summary>
        /// 改变值，发送消息已经改变
        /// </summary>
        private void SetValue()
        {
            // CheckCtr is looked up by name on every read; null is treated as the template not
            // being applied yet, and the method then changes nothing.
            if (CheckCtr == null)
            {
                return;
            }
            string value = string.Empty;
            HashSet<int> tags = new HashSet<int>();
            HashSet<int> unTags = new HashSet<int>();
            // Only CheckRecord items count and any other item type is skipped; duplicate tags
            // collapse into one entry in the HashSets.
            for (int i = 0; i < CheckCtr.Items.Count; i++)
            {
                if (CheckCtr.Items[i] is CheckRecord)
                {
                    CheckRecord recordItem = CheckCtr.Items[i] as CheckRecord;
                    if (recordItem.IsChecked)
                    {
                        tags.Add(recordItem.Tag);
                        value += string.Format("{0},", recordItem.Name);
                    }
                    else
                    {
                        unTags.Add(recordItem.Tag);
                    }
                }
            }
            // Strips the trailing comma: checked names A and C build "A,C," and become "A,C". With
            // nothing checked, Value is the empty string.
            if (value.Length > 0)
            {
                value = value.Substring(0, value.Length - 1);
            }
            this.Value = value;
            // flag stays true only when the new checked tags and CheckTags have the same count and
            // match element by element after conversion to lists. Unchecked tags are not compared,
            // so a rescan that alters only UnCheckTags raises nothing.
            bool flag = true;
            List<int> tmpTags = tags.ToList();
            List<int> tmpChkTags = CheckTags.ToList();
            if (tmpTags.Count == tmpChkTags.Count)
            {
                for (int i = 0; i < tmpTags.Count; i++)
                {
                    if (tmpTags[i] != tmpChkTags[i])
                    {
                        flag = false;
                    }
                }
            }
            else
            {
                flag = false;
            }

            if (!flag)
            {
                // The properties receive the new set objects, so references taken earlier keep the
                // old contents; the event args carry these same instances.
                CheckTags = tags;
                UnCheckTags = unTags;
                // With no subscribers the sets are still replaced, just not reported.
                if (cc != null)
                {
                    cc(new CheckEventArgs(CheckTags, UnCheckTags));
                    return;
                }
            }
        }

        #region 处理选中项的方法

        /// <summary>
        /// 获取子控件对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">父对象</param>
        /// <returns>子控件集合</returns>
        public List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();
            // Depth-first walk: each matching child is added before its own matching descendants,
            // giving visual-tree preorder. obj itself is never included, and an element with no
            // children yields an empty list.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }
        #endregion
    }
}
