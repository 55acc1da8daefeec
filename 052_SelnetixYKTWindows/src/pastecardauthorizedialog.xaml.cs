/*
 * Confirms and runs a copy of one card's authorizations onto another card, showing results as they
 * come in. The constructor stores both cards, and the Loaded handler creates the result list once.
 * The paste button asks for confirmation, then clears the list and counters and calls
 * PersonnelTreeHelper.Single.CopyAuthorizeToCard. Its first callback appends each batch of results
 * and adds to the success and error counts. Its second callback clears the loading flag and shows
 * any error text. The dependency properties carry this state to the XAML bindings.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// PasteCardAuthorizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PasteCardAuthorizeDialog : BasePopupWindow
    {
        /// <summary>
        /// 是否可以粘贴的属性
        /// </summary>
        public static readonly DependencyProperty ImportEnabledProperty =
            DependencyProperty.Register("ImportEnabled", typeof(bool), typeof(PasteCardAuthorizeDialog), new PropertyMetadata(true));

        public static readonly DependencyProperty AuthorizeResultListProperty =
            DependencyProperty.Register("AuthorizeResultList", typeof(ObservableCollection<AuthorizeResultRecord>), typeof(PasteCardAuthorizeDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty SuccessCountProperty =
            DependencyProperty.Register("SuccessCount", typeof(int), typeof(PasteCardAuthorizeDialog), new PropertyMetadata(0));

        public static readonly DependencyProperty ErrorCountProperty =
            DependencyProperty.Register("ErrorCount", typeof(int), typeof(PasteCardAuthorizeDialog), new PropertyMetadata(0));

        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(PasteCardAuthorizeDialog), new PropertyMetadata(false));

        public PasteCardAuthorizeDialog(Card copyCard, Card pasteCard)
        {
            InitializeComponent();
            // AuthorizeResultList is only created in the Loaded handler, so it stays null until
            // the window has loaded.
            Loaded += PasteCardAuthorizeDialog_Loaded;
            CopyCard = copyCard;
            PasteCard = pasteCard;
        }

        /// <summary>
        /// 复制刷卡器
        /// </summary>
        public Card CopyCard { get; private set; }

        /// <summary>
        /// 粘贴刷卡器
        /// </summary>
        public Card PasteCard { get; private set; }

        /// <summary>
        /// 是否可以粘贴
        /// </summary>
        public bool PasteEnabled
        {
            // Reads and writes the property registered as "ImportEnabled", so XAML bindings use
            // that name rather than PasteEnabled; its default is true.
            get { return (bool)GetValue(ImportEnabledProperty); }
            set { SetValue(ImportEnabledProperty, value); }
        }

        /// <summary>
        /// 授权结果列表
        /// </summary>
        public ObservableCollection<AuthorizeResultRecord> AuthorizeResultList
        {
            get { return (ObservableCollection<AuthorizeResultRecord>)GetValue(AuthorizeResultListProperty); }
            set { SetValue(AuthorizeResultListProperty, value); }
        }

        /// <summary>
        /// 授权成功的数量
        /// </summary>
        public int SuccessCount
        {
            get { return (int)GetValue(SuccessCountProperty); }
            set { SetValue(SuccessCountProperty, value); }
        }

        /// <summary>
        /// 授权错误的数量
        /// </summary>
        public int ErrorCount
        {
            get { return (int)GetValue(ErrorCountProperty); }
            set { SetValue(ErrorCountProperty, value); }
        }

        /// <summary>
        /// 加载数据中的标志
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        private void PasteCardAuthorizeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the list creation run once even if Loaded is raised again, so
            // results already shown are not replaced by a fresh empty collection.
            Loaded -= PasteCardAuthorizeDialog_Loaded;
            AuthorizeResultList = new ObservableCollection<AuthorizeResultRecord>();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The localized template receives the source card name as its first argument and
                // the target card name as its second.
                string str = string.Format(LanguageManager.GetString(CommKey.Comm_Key1884), CopyCard.Name, PasteCard.Name);
                MessageBoxEx.ShowDialog(str, MessageBoxButtons.OKCancel, (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        // Resetting the loading flag, the list and both counters before the call
                        // means a second paste shows only its own results instead of adding to the
                        // previous run.
                        IsInProcessOfLoading = true;
                        AuthorizeResultList.Clear();
                        SuccessCount = 0;
                        ErrorCount = 0;
                        // Results are accumulated on each call of the first callback, so the list
                        // and counts grow batch by batch; the loading flag is cleared only in the
                        // second callback.
                        PersonnelTreeHelper.Single.CopyAuthorizeToCard(CopyCard, PasteCard, (resultList, isFinished) =>
                            {
                                resultList.ForEach(c => AuthorizeResultList.Add(c));
                                // Each record counts toward exactly one total. For example, a
                                // batch of 5 with 3 OK codes adds 3 to SuccessCount and 2 to
                                // ErrorCount. After a run, the two counts therefore sum to the
                                // number of listed records.
                                SuccessCount += resultList.Count(c => c.ResultCode == YKTResultCode.OK);
                                ErrorCount += resultList.Count(c => c.ResultCode != YKTResultCode.OK);
                            }, (errorStr) =>
                             {
                                 IsInProcessOfLoading = false;
                                 // A null or blank error string shows nothing; any other text is
                                 // shown to the user.
                                 if (!string.IsNullOrWhiteSpace(errorStr))
                                 {
                                     MessageBoxEx.ShowDialog(errorStr);
                                 }
                             });
                    }
                });
            }
            catch (Exception ex)
            {
                // Clearing the flag here keeps the window from staying in its loading state if the
                // failure comes after the OK branch has already set it.
                IsInProcessOfLoading = false;
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1792),ex.Message));
            }
        }
    }
}
