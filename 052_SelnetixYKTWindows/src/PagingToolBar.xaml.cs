/*
 * Pages through a result set as a WPF toolbar. TotalCount and SelectedPageCount derive TotalPage
 * and reset CurrentPage. Each change of CurrentPage redraws the buttons and raises PageChanged
 * with the page, total count, page count and page size. The first, previous, next and last
 * buttons, the ten numbered radio buttons and the jump box all act only by setting CurrentPage, so
 * its property callback does the refresh and the notification. None of the property callbacks do
 * anything in design mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// PagingToolBar.xaml 的交互逻辑
    /// </summary>
    public partial class PagingToolBar : UserControl
    {
        #region PageChanged Event
        /// <summary>
        /// Handlers get only the event arguments, with no sender.
        /// </summary>
        public event PageChangedHandler PageChanged;
        /// <summary>
        /// Raises PageChanged only if there are subscribers.
        /// </summary>
        public void OnPageChanged(PageChangedEventArgs e)
        {
            if (PageChanged != null)
                PageChanged(e);
        }
        #endregion

        public PagingToolBar()
        {
            InitializeComponent();
            this.Loaded += PagingToolBar_Loaded;
        }

        /// <summary>
        /// Unsubscribes first so the first layout refresh runs only once, even if the control is
        /// loaded again.
        /// </summary>
        private void PagingToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= PagingToolBar_Loaded;
            RefreshUI();
        }

        #region properties
        /// <summary>
        /// WPF calls this callback only when the value actually changes, so assigning the page
        /// already shown neither redraws nor raises PageChanged.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(int), typeof(PagingToolBar), new PropertyMetadata(0, (o, e) =>
               {
                   var dialog = o as PagingToolBar;
                   if (!DesignerProperties.GetIsInDesignMode(dialog))
                   {
                       dialog.RefreshUI();
                       var pageChangedE = new PageChangedEventArgs((int)e.NewValue, dialog.TotalCount, dialog.TotalPage, dialog.SelectedPageCount);
                       dialog.OnPageChanged(pageChangedE);
                   }
               }));

        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public static readonly DependencyProperty TotalPageProperty =
            DependencyProperty.Register("TotalPage", typeof(int), typeof(PagingToolBar), new PropertyMetadata(0));
        public int TotalPage { get { return (int)GetValue(TotalPageProperty); } set { SetValue(TotalPageProperty, value); } }

        /// <summary>
        /// Recomputes the page count from the current page size and jumps to page 1, or to page 0
        /// when there are no records.
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty =
            DependencyProperty.Register("TotalCount", typeof(int), typeof(PagingToolBar), new PropertyMetadata(0, (o, e) =>
              {
                  var dialog = o as PagingToolBar;
                  if (!DesignerProperties.GetIsInDesignMode(dialog))
                  {
                      var totalCount = (int)e.NewValue;
                      // For example, 45 records at the default 20 per page give 2.25, which rounds
                      // up to 3 pages; 40 records give exactly 2.
                      var totalPageD = (double)totalCount / (double)dialog.SelectedPageCount;
                      if (totalPageD % 1 > 0)
                      {
                          dialog.TotalPage = (int)Math.Ceiling(totalPageD);
                      }
                      else
                      {
                          dialog.TotalPage = (int)totalPageD;
                      }
                      // Setting CurrentPage here raises PageChanged through its own callback only
                      // if the page number differs from before.
                      dialog.CurrentPage = totalPageD > 0 ? 1 : 0;
                      // The explicit refresh covers the case where CurrentPage was already 1, when
                      // the CurrentPage callback does not run.
                      if (dialog.CurrentPage > 0)
                      {
                          dialog.RefreshUI();
                      }
                  }
              }));
        public int TotalCount { get { return (int)GetValue(TotalCountProperty); } set { SetValue(TotalCountProperty, value); } }

        public static readonly DependencyProperty SkipPageProperty =
            DependencyProperty.Register("SkipPage", typeof(int), typeof(PagingToolBar), new PropertyMetadata(0));
        public int SkipPage { get { return (int)GetValue(SkipPageProperty); } set { SetValue(SkipPageProperty, value); } }

        /// <summary>
        /// Sizes the page-size choice offers by default: 10, 20, 50, 100 and 500.
        /// </summary>
        public static readonly DependencyProperty ShowCountListProperty =
            DependencyProperty.Register("ShowCountList", typeof(HashSet<int>), typeof(PagingToolBar),
                new PropertyMetadata(new HashSet<int> { 10, 20, 50, 100, 500 }));
        public HashSet<int> ShowCountList { get { return (HashSet<int>)GetValue(ShowCountListProperty); } set { SetValue(ShowCountListProperty, value); } }

        /// <summary>
        /// Changing the page size recomputes TotalPage from TotalCount, returns to page 1 and
        /// always raises PageChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedPageCountProperty =
            DependencyProperty.Register("SelectedPageCount", typeof(int), typeof(PagingToolBar), new PropertyMetadata(20, (o, e) =>
              {
                  var dialog = o as PagingToolBar;
                  if (!DesignerProperties.GetIsInDesignMode(dialog))
                  {
                      var totalCount = dialog.TotalCount;
                      var totalPageD = (double)(totalCount / double.Parse(e.NewValue.ToString()));
                      // With 0 records the quotient is 0, so TotalPage becomes 1 but CurrentPage
                      // below becomes 0.
                      if (totalPageD < 1)
                      {
                          dialog.TotalPage = 1;
                      }
                      else if (totalPageD % 1 > 0)
                      {
                          dialog.TotalPage = (int)Math.Ceiling(totalPageD);
                      }
                      else
                      {
                          dialog.TotalPage = (int)totalPageD;
                      }
                      dialog.CurrentPage = totalPageD > 0 ? 1 : 0;
                      dialog.RefreshUI();
                      // If the CurrentPage assignment above changed the page, its callback has
                      // already raised PageChanged, so listeners receive it a second time here.
                      var pageChangedE = new PageChangedEventArgs(dialog.CurrentPage, dialog.TotalCount, dialog.TotalPage, dialog.SelectedPageCount);
                      dialog.OnPageChanged(pageChangedE);
                  }
              }));
        public int SelectedPageCount { get { return (int)GetValue(SelectedPageCountProperty); } set { SetValue(SelectedPageCountProperty, value); } }
        #endregion

        #region 翻页UI
        /// <summary>
        /// The ten numbered buttons form a window that moves only when the current page is not
        /// among the shown numbers. With 25 pages, moving to page 11 shows 11 to 20; moving to a
        /// page past 16 that is not shown, such as the last page, shows 16 to 25; otherwise the
        /// window stays as it is.
        /// </summary>
        private void RefreshUI()
        {
            // Collects the numbers the ten buttons show now, so the window is moved only when the
            // current page is not among them.
            var showPageList = new List<int>();
            for (int i = 1; i <= 10; i++)
            {
                int page;
                var currentPageButton = this.FindName(string.Format("btnPage{0}", i)) as CustomControl.PathRadioButton;
                if (int.TryParse(currentPageButton.Content.ToString(), out page))
                {
                    showPageList.Add(page);
                }
            }
            for (int i = 1; i <= 10; i++)
            {
                var currentPageButton = this.FindName(string.Format("btnPage{0}", i)) as CustomControl.PathRadioButton;
                int num = 0;
                if (!showPageList.Contains(CurrentPage))
                {
                    // If CurrentPage plus 9 fits within TotalPage, or the page is 1, the buttons
                    // start at CurrentPage. Otherwise, with at least 10 pages, they end at
                    // TotalPage; with fewer, the labels stay as they are.
                    if (CurrentPage + 10 - 1 <= TotalPage || CurrentPage == 1)
                        currentPageButton.Content = CurrentPage + i - 1;
                    else if (TotalPage >= 10)
                        currentPageButton.Content = TotalPage - 10 + i;
                }

                // Buttons past the last page stay visible but disabled; with 5 pages and page 1,
                // buttons 6 to 10 are disabled.
                num = int.Parse(currentPageButton.Content.ToString());
                currentPageButton.IsEnabled = num <= TotalPage;
                // Page 0 means there are no records, so every number button is disabled.
                if (CurrentPage == 0)
                {
                    currentPageButton.IsEnabled = false;
                }
                // Checking the matching button keeps the radio group in step with pages changed by
                // other means.
                if (currentPageButton.Content.ToString() == CurrentPage.ToString()) currentPageButton.IsChecked = true;
            }
            if (CurrentPage == 0)
            {
                btnFirst.IsEnabled = false;
                btnPreview.IsEnabled = false;
                btnNext.IsEnabled = false;
                btnLastPage.IsEnabled = false;
            }
            else
            {
                btnFirst.IsEnabled = CurrentPage > 1;
                btnPreview.IsEnabled = CurrentPage > 1;
                btnNext.IsEnabled = CurrentPage < TotalPage;
                btnLastPage.IsEnabled = CurrentPage < TotalPage;
            }
        }
        //第一页
        private void btnFirstPage_Click(object sender, RoutedEventArgs e)
        {
            if (TotalPage > 0) CurrentPage = 1;
        }
        //上一页
        private void btnPreviewPage_Click(object sender, RoutedEventArgs e)
        {
            // Moves back only while the result stays at or above 1.
            if (CurrentPage - 1 > 0) CurrentPage--;
        }
        //下一页
        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            // Moves forward only while the result stays within TotalPage.
            if (CurrentPage + 1 <= TotalPage) CurrentPage++;
        }
        //最后一页
        private void btnLastPage_Click(object sender, RoutedEventArgs e)
        {
            if (TotalPage > 0) CurrentPage = TotalPage;
        }
        //跳转到指定页码
        private void skipPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Navigation happens only on Enter and only when there is at least one page; text that
            // is not an integer is ignored.
            if (e.Key == Key.Enter)
            {
                var navigationText = sender as CustomControl.BaseTextBox;
                int position;
                if (int.TryParse(navigationText.Text, out position) && TotalPage > 0)
                {
                    var absPosition = Math.Abs(position);
                    // Negative input is made positive and then clamped to 1..TotalPage: with 10
                    // pages, "-3" gives 3, "50" gives 10 and "0" gives 1. The clamped value is
                    // written back to the box.
                    absPosition = absPosition > TotalPage ? TotalPage : (absPosition < 1 ? 1 : absPosition);
                    CurrentPage = absPosition;
                    navigationText.Text = absPosition.ToString();
                }
            }
        }
        //点击数字跳转到指定页码
        private void btnPage_Checked(object sender, RoutedEventArgs e)
        {
            int position;
            var clickedButton = sender as CustomControl.PathRadioButton;
            if (int.TryParse(clickedButton.Content.ToString(), out position))
            {
                // Labels beyond TotalPage do not change the page, but the button is still
                // coloured.
                if (position <= TotalPage) CurrentPage = position;
                clickedButton.Background = Brushes.Lime;
            }
        }
        #endregion
    }
}
