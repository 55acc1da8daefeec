/*
 * A dialog for choosing personnel, built from a personnel tree, a search-result list and a
 * selected list. The tree's root is a clone of the shared service node. Picking a tree node, or
 * searching by name, fills AlreadySearchList with personnel nodes. The add and delete buttons move
 * nodes between AlreadySearchList and AlreadySelectedList, matching them by Identity so a move
 * never duplicates a person, and then refresh the two count properties. Two checkboxes, stored
 * when they load, check or uncheck every row of one list, and row events set them fully on or off
 * when all or none of the rows are checked. OK only sets the dialog result, leaving the choice in
 * AlreadySelectedList.
 */
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 选择人员的对话框
    /// </summary>
    public partial class SelectedPeronnelDialog : BasePopupWindowV2
    {
        /// <summary>
        /// All collection setup waits for the Loaded event, so until Loaded has run the list
        /// properties keep their null defaults and the button handlers must not run.
        /// </summary>
        public SelectedPeronnelDialog()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(SelectedTreeNodeDialog_Loaded);
        }

        void SelectedTreeNodeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching the handler makes the setup run once even if Loaded fires again; a new
            // delegate over the same method and instance compares equal, so the removal takes
            // effect.
            this.Loaded -= new RoutedEventHandler(SelectedTreeNodeDialog_Loaded);

            // The two lists are created before the tree handler is attached, because that handler
            // and every button call Clear or Add on them.
            AlreadySearchList = new ObservableCollection<BaseViewNode>();
            AlreadySelectedList = new ObservableCollection<BaseViewNode>();

            this.treeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(Tree_SelectedItemChanged);

            TreeNodeList = new ObservableCollection<NormalViewNode>();
            // The tree shows a clone of the shared node, not the node itself.
            var clone = PersonnelTreeHelper.Single.ServiceNode.Clone(new List<ObjectType>()) as NormalViewNode;
            // The tree is bound to a list holding this single root node.
            TreeNodeList.Add(clone);
        }

        /// <summary>
        /// 人员权限树结构
        /// </summary>
        public static readonly DependencyProperty TreeNodeListProperty =
            DependencyProperty.Register("TreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(SelectedPeronnelDialog), new PropertyMetadata(null));
        public ObservableCollection<NormalViewNode> TreeNodeList
        {
            get { return (ObservableCollection<NormalViewNode>)GetValue(TreeNodeListProperty); }
            set { SetValue(TreeNodeListProperty, value); }
        }

        /// <summary>
        /// 搜索结果数统计
        /// </summary>
        public static readonly DependencyProperty AlreadSearchCountProperty =
            DependencyProperty.Register("AlreadSearchCount", typeof(int), typeof(SelectedPeronnelDialog), new PropertyMetadata(0));
        public int AlreadSearchCount
        {
            get { return (int)GetValue(AlreadSearchCountProperty); }
            set { SetValue(AlreadSearchCountProperty, value); }
        }

        /// <summary>
        /// 搜索结果列表
        /// </summary>
        public static readonly DependencyProperty AlreadySearchListProperty =
            DependencyProperty.Register("AlreadySearchList", typeof(ObservableCollection<BaseViewNode>), typeof(SelectedPeronnelDialog), new PropertyMetadata(null));
        public ObservableCollection<BaseViewNode> AlreadySearchList
        {
            get { return (ObservableCollection<BaseViewNode>)GetValue(AlreadySearchListProperty); }
            set { SetValue(AlreadySearchListProperty, value); }
        }

        /// <summary>
        /// 已选人员数统计
        /// </summary>
        public static readonly DependencyProperty AlreadSelectedCountProperty =
            DependencyProperty.Register("AlreadSelectedCount", typeof(int), typeof(SelectedPeronnelDialog), new PropertyMetadata(0));
        public int AlreadSelectedCount
        {
            get { return (int)GetValue(AlreadSelectedCountProperty); }
            set { SetValue(AlreadSelectedCountProperty, value); }
        }

        /// <summary>
        /// 已选人员列表
        /// </summary>
        public static readonly DependencyProperty AlreadySelectedListProperty =
            DependencyProperty.Register("AlreadySelectedList", typeof(ObservableCollection<BaseViewNode>), typeof(SelectedPeronnelDialog), new PropertyMetadata(null));
        public ObservableCollection<BaseViewNode> AlreadySelectedList
        {
            get { return (ObservableCollection<BaseViewNode>)GetValue(AlreadySelectedListProperty); }
            set { SetValue(AlreadySelectedListProperty, value); }
        }

        /// <summary>
        /// 姓名关键字
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(SelectedPeronnelDialog), new PropertyMetadata(string.Empty));
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        /// <summary>
        /// 确定选择
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Nothing is copied out here; the chosen nodes stay in AlreadySelectedList.
            DialogResult = DialogResultEx.OK;
        }

        /// <summary>
        /// 树结构选中
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // A null NewValue leaves the search list as it was; an item that is not a BaseViewNode
            // only clears it.
            if (e.NewValue != null)
            {
                var _parentNode = e.NewValue as BaseViewNode;

                AlreadySearchList.Clear();

                if (_parentNode == null)
                    return;

                // Asks the helper for the Personnel-type nodes under the picked node. A null
                // result leaves the list empty.
                var _subNodesList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(_parentNode, ObjectType.Personnel, true);
                if (_subNodesList != null)
                {
                    // The bound property gets a new collection rather than having the old one
                    // refilled, so later Clear calls act on this instance.
                    AlreadySearchList = new ObservableCollection<BaseViewNode>(_subNodesList);
                    AlreadSearchCount = _subNodesList.Count;
                }
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            AlreadySearchList.Clear();

            Dictionary<int, BaseViewNode> _nodesDic = null;
            // A blank keyword, or no Personnel entry in AllNodeDic, leaves the search list empty
            // after the Clear above.
            if (!string.IsNullOrWhiteSpace(SearchText) && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out _nodesDic))
            {
                // string.Contains is an ordinal, case-sensitive substring test, so the keyword
                // "an" matches "Zhang" but not "ANNA". FindAll returns an empty list, not null,
                // when nothing matches, so the count becomes 0.
                var _nodesList = _nodesDic.Values.ToList().FindAll(c => c.NodeName.Contains(SearchText));
                if (_nodesList != null)
                {
                    AlreadySearchList = new ObservableCollection<BaseViewNode>(_nodesList);
                    AlreadSearchCount = _nodesList.Count;
                }
            }
        }

        /// <summary>
        /// 全部添加（搜索结果）
        /// </summary>
        private void btnAddAll_Click(object sender, RoutedEventArgs e)
        {
            // Each search result not yet selected is appended, and the search list is then emptied
            // whatever happened. For example, search {A,B} and selected {B} give selected {B,A},
            // search {}, and counts 0 and 2.
            if (AlreadySearchList.Count > 0)
            {
                // Iterating a ToList snapshot keeps the loop off the live collection.
                AlreadySearchList.ToList().ForEach(c =>
                {
                    BaseViewNode _existItem = AlreadySelectedList.ToList().Find(d => d.Identity == c.Identity);
                    if (_existItem == null)
                    {
                        AlreadySelectedList.Add(c);
                    }
                });

                AlreadySearchList.Clear();
                AlreadSearchCount = AlreadySearchList.Count;
                AlreadSelectedCount = AlreadySelectedList.Count;
            }
        }

        /// <summary>
        /// 根据选中项添加（搜索结果）
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Only checked rows whose Identity is not yet selected are moved. A checked row that
            // is already selected stays in the search list. Each removal shifts later rows left,
            // so i-- makes the loop look at the same index again.
            for (int i = 0; i < AlreadySearchList.Count; i++)
            {
                var selectedItem = AlreadySearchList[i];
                if (selectedItem.IsChecked)
                {
                    var _existItem = AlreadySelectedList.ToList().Find(c => c.Identity == selectedItem.Identity);
                    if (_existItem == null)
                    {
                        AlreadySelectedList.Add(selectedItem);

                        // The index is found again by Identity instead of using i, and the row is
                        // removed only if one is found. Example: search [A✓,B,C✓] ends as search
                        // [B] and selected [A,C], with i going 0,0,1,1,2.
                        var _index = AlreadySearchList.ToList().FindIndex(c => c.Identity == selectedItem.Identity);
                        if (_index != -1)
                        {
                            AlreadySearchList.RemoveAt(_index);
                        }

                        i--;
                    }
                }
            }

            // The counts are refreshed once, after every move has been made.
            AlreadSearchCount = AlreadySearchList.Count;
            AlreadSelectedCount = AlreadySelectedList.Count;
        }

        /// <summary>
        /// 全部删除（已选结果）
        /// </summary>
        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors btnAddAll_Click in the other direction. Every selected node not already
            // in the search list goes back to it, and the selected list is always emptied.
            if (AlreadySelectedList.Count > 0)
            {
                AlreadySelectedList.ToList().ForEach(c =>
                {
                    BaseViewNode _existItem = AlreadySearchList.ToList().Find(d => d.Identity == c.Identity);
                    if (_existItem == null)
                    {
                        AlreadySearchList.Add(c);
                    }
                });

                AlreadySelectedList.Clear();
                AlreadSearchCount = AlreadySearchList.Count;
                AlreadSelectedCount = AlreadySelectedList.Count;
            }
        }

        /// <summary>
        /// 根据选中项删除（已选结果）
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors btnAdd_Click. Checked selected rows go back to the search list unless a
            // node with the same Identity is there, and i-- makes up for the row that was removed.
            for (int i = 0; i < AlreadySelectedList.Count; i++)
            {
                var selectedItem = AlreadySelectedList[i];
                if (selectedItem.IsChecked)
                {
                    var _existItem = AlreadySearchList.ToList().Find(c => c.Identity == selectedItem.Identity);
                    if (_existItem == null)
                    {
                        AlreadySearchList.Add(selectedItem);

                        var _index = AlreadySelectedList.ToList().FindIndex(c => c.Identity == selectedItem.Identity);
                        if (_index != -1)
                        {
                            AlreadySelectedList.RemoveAt(_index);
                        }

                        i--;
                    }
                }
            }

            AlreadSearchCount = AlreadySearchList.Count;
            AlreadSelectedCount = AlreadySelectedList.Count;
        }

        #region 已选区CheckBox控件操作

        /// <summary>
        /// Set by CheckBox_Loaded1. chk_Per_Checked2 writes to it, so that checkbox must have
        /// loaded before that handler runs.
        /// </summary>
        private CheckBox PerChkBox;

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            PerChkBox = sender as CheckBox;
        }

        /// <summary>
        /// Marks every node in AlreadySelectedList as checked; chk_Per_UnChecked does the reverse.
        /// </summary>
        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            var tempLst = AlreadySelectedList;
            tempLst.ToList().ForEach(c => { c.IsChecked = true; });
        }

        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            var tempLst = AlreadySelectedList;
            tempLst.ToList().ForEach(c => { c.IsChecked = false; });
        }

        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            var tempLst = AlreadySelectedList;
            // All rows checked sets the stored box on, and no rows checked sets it off. A mix such
            // as 2 of 3 leaves it as it was. An empty list counts as all checked, because 0 equals
            // 0.
            if (tempLst.ToList().Count(c => c.IsChecked) == tempLst.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (tempLst.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }

        #endregion

        /// <summary>
        /// The search-list counterpart of PerChkBox, set by CheckBox_Loaded2 and written by
        /// chk_Per_Checked4.
        /// </summary>
        private CheckBox PerChkBox2;

        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            PerChkBox2 = sender as CheckBox;
        }

        /// <summary>
        /// Checks every node in AlreadySearchList; chk_Per_UnChecked3 clears them all.
        /// </summary>
        private void chk_Per_Checked3(object sender, RoutedEventArgs e)
        {
            var tempLst = AlreadySearchList;
            tempLst.ToList().ForEach(c => { c.IsChecked = true; });
        }

        private void chk_Per_UnChecked3(object sender, RoutedEventArgs e)
        {
            var tempLst = AlreadySearchList;
            tempLst.ToList().ForEach(c => { c.IsChecked = false; });
        }

        private void chk_Per_Checked4(object sender, RoutedEventArgs e)
        {
            var tempLst = AlreadySearchList;
            // Same rule as chk_Per_Checked2, applied to AlreadySearchList and PerChkBox2, so an
            // empty search list also sets the box on.
            if (tempLst.ToList().Count(c => c.IsChecked) == tempLst.Count)
            {
                PerChkBox2.IsChecked = true;
            }
            else if (tempLst.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox2.IsChecked = false;
            }
        }
    }
}
