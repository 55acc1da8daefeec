/*
 * Manages extended type records (job titles, personnel categories) in a grid. Each add or modify
 * goes through an edit dialog, and each delete through Cmd0x002C. After a change, Init fetches the
 * whole list again with Cmd0x0029 and rebuilds TypeExRecordList from YKTCmdHelper.ExDataList, so
 * the grid comes from the stored data and is never edited locally. Each server call is
 * asynchronous and reports back through a callback.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 拓展类型（职务、人员类别）管理窗口。每次增删改后重新获取类型记录，
    /// 获取命令同时刷新 YKTCmdHelper.ExDataList，关闭后调用方从中重读列表。
    /// </summary>
    public partial class TypeExManagerDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty TypeExRecordListProperty = DependencyProperty.Register(
            "TypeExRecordList", typeof(ObservableCollection<TypeExRecord>), typeof(TypeExManagerDialog),
            new PropertyMetadata(null));

        public TypeExManagerDialog()
        {
            InitializeComponent();
            this.Loaded += TypeExManagerDialog_Loaded;
        }

        /// <summary>
        /// 类型记录列表
        /// </summary>
        public ObservableCollection<TypeExRecord> TypeExRecordList
        {
            get { return (ObservableCollection<TypeExRecord>)GetValue(TypeExRecordListProperty); }
            set { SetValue(TypeExRecordListProperty, value); }
        }

        private void TypeExManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= TypeExManagerDialog_Loaded;
            Init();
        }

        /// <summary>
        /// 添加类型
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            EditTypeExDialog dialog = new EditTypeExDialog(BusinessType.Add);
            // The list reloads only when the dialog closes with OK. A cancelled dialog leaves the
            // list as it was.
            dialog.ShowDialog(dialogResultArgs => { if (dialogResultArgs.DialogResult == DialogResultEx.OK) { Init(); } });
        }

        /// <summary>
        /// 修改选中的类型
        /// </summary>
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            Modify(typeGrid.SelectedItem as TypeExRecord);
        }

        private void typeGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Modify(typeGrid.SelectedItem as TypeExRecord);
        }

        /// <summary>
        /// The Modify button and a double-click both arrive here. When SelectedItem is not a
        /// TypeExRecord (for example, nothing is selected), nothing happens. The dialog gets the
        /// record's CurrentObj, and the list reloads only on OK.
        /// </summary>
        private void Modify(TypeExRecord record)
        {
            if (record == null)
            {
                return;
            }
            EditTypeExDialog dialog = new EditTypeExDialog(BusinessType.Modify, record.CurrentObj);
            dialog.ShowDialog(dialogResultArgs => { if (dialogResultArgs.DialogResult == DialogResultEx.OK) { Init(); } });
        }

        /// <summary>
        /// 删除选中的类型（一次请求删除全部选中项）
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The ID of every selected row goes into one request. With no selection, the
            // confirmation box is not even shown.
            List<int> idList = typeGrid.SelectedItems.OfType<TypeExRecord>().Select(c => c.ID).ToList();
            if (idList.Count == 0)
            {
                return;
            }
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1298), MessageBoxButtons.YesNO, dialogResult =>
            {
                if (dialogResult == DialogResultEx.Yes)
                {
                    // The delete is sent only after the user answers Yes.
                    YKTCmdHelper.Cmd0x002C(idList, resultCode =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));//删除成功
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1848) + LanguageManager.GetString(resultCode));//删除失败，失败原因：
                        }
                        // The list reloads whether the delete succeeded or failed, so the grid
                        // shows what is stored.
                        Init();
                    });
                }
            });
        }

        /// <summary>
        /// 重新获取全部类型记录（同时刷新 YKTCmdHelper.ExDataList）
        /// </summary>
        private void Init()
        {
            // An empty collection is set at once, so the grid stays blank until the reply arrives,
            // and the callback then adds to TypeExRecordList. On failure the list stays empty and
            // the reason is shown.
            TypeExRecordList = new ObservableCollection<TypeExRecord>();
            YKTCmdHelper.Cmd0x0029(resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // A successful reply with a null ExDataList leaves the list empty.
                    if (YKTCmdHelper.ExDataList != null)
                    {
                        YKTCmdHelper.ExDataList.ForEach(c => TypeExRecordList.Add(TypeExRecord.Create(c)));
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1849) + LanguageManager.GetString(resultCode));
                }
            });
        }
    }
}
