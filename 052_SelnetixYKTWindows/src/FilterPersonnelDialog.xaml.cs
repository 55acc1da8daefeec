/*
 * Shows a list of personnel nodes for the user to tick, with a name search and check-all or
 * uncheck-all. The constructor keeps the full list in CacheList and copies it into
 * PersonnelTreeNodeList, the collection the search rebuilds. OK closes the dialog only when at
 * least one node in the full list is checked.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// FilterPersonnelDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FilterPersonnelDialog : BasePopupWindowV2
    {
        #region 属性

        /// <summary>
        /// Full, unfiltered list from the constructor; the search, check-all and OK handlers all
        /// read it, never the filtered view.
        /// </summary>
        public System.Collections.Generic.List<BaseViewNode> CacheList { get; set; }

        //搜索
        public string SearchName
        {
            get { return (string)GetValue(SearchNameProperty); }
            set { SetValue(SearchNameProperty, value); }
        }

        public ObservableCollection<BaseViewNode> PersonnelTreeNodeList
        {
            get { return (ObservableCollection<BaseViewNode>)GetValue(PersonnelTreeNodeListProperty); }
            set { SetValue(PersonnelTreeNodeListProperty, value); }
        }


        public static readonly DependencyProperty SearchNameProperty =
                    DependencyProperty.Register("SearchName", typeof(string), typeof(FilterPersonnelDialog), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty PersonnelTreeNodeListProperty =
            DependencyProperty.Register("PersonnelTreeNodeList", typeof(ObservableCollection<BaseViewNode>), typeof(FilterPersonnelDialog), new PropertyMetadata(null));
        #endregion

        /// <summary>
        /// Stores the caller's list itself as the cache, not a copy.
        /// </summary>
        public FilterPersonnelDialog(List<BaseViewNode> personnelNodeList)
        {
            InitializeComponent();

            this.CacheList = personnelNodeList;
            this.PersonnelTreeNodeList = new ObservableCollection<BaseViewNode>(personnelNodeList);
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Counts over the whole cache, so ticks on nodes now hidden by a search still count.
            var num = CacheList.Count(c => c.IsChecked);
            if (num > 0)
            {
                this.DialogResult = DialogResultEx.OK;
                return;
            }
            // Shown when nothing is checked; DialogResult stays unset, so the dialog remains open.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1200));
        }

        protected override void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = DialogResultEx.Cancel;
        }

        private void chk_Checked(object sender, RoutedEventArgs e)
        {
            // Applies to every cached node, including those outside the current search result.
            CacheList.ToList().ForEach(c => { c.IsChecked = true; });
        }

        private void chk_UnChecked(object sender, RoutedEventArgs e)
        {
            CacheList.ToList().ForEach(c => { c.IsChecked = false; });
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clears first, so a search with no matches leaves the view empty.
            PersonnelTreeNodeList.Clear();
            if (!string.IsNullOrWhiteSpace(SearchName))
            {
                // string.Contains is ordinal and case-sensitive, so "li" does not match "Li".
                var list = CacheList.FindAll(c => c.NodeName.Contains(SearchName));
                if (null != list && list.Count > 0)
                {
                    this.PersonnelTreeNodeList = new ObservableCollection<BaseViewNode>(list);
                }
            }
            else
            {
                // A blank or whitespace-only search restores the full list.
                this.PersonnelTreeNodeList = new ObservableCollection<BaseViewNode>(CacheList);
            }
        }
    }
}
