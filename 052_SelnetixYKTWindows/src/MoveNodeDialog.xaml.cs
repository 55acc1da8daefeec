/*
 * Moves a list of objects under a target node by sending one move command per object in turn, then
 * shows a single result message. The Loaded handler drives the sequence, while each command
 * callback only records a failure and advances to the next object. The final step goes back
 * through the dialog's dispatcher to clear the busy flag, set DialogResult, and close after the
 * message.
 */
using System.Collections.Generic;
using System.Windows;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 移动节点：把所选对象逐个移到目标节点下（0x0016），全部完成后提示并关闭
    /// </summary>
    public partial class MoveNodeDialog : BasePopupWindow
    {
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(MoveNodeDialog), new PropertyMetadata(true));

        public MoveNodeDialog(List<BaseObject> objectList, BaseViewNode targetNode, ObjectType moveType)
        {
            InitializeComponent();
            this.ObjectList = objectList;
            this.TargetNode = targetNode;
            this.MoveType = moveType;
            this.Loaded += MoveNodeDialog_Loaded;
        }

        public List<BaseObject> ObjectList { get; private set; }

        public BaseViewNode TargetNode { get; private set; }

        /// <summary>
        /// 移动的类型，随命令发给服务，服务在移动通知中带回
        /// </summary>
        public ObjectType MoveType { get; private set; }

        public bool IsInProcessOfLoading { get { return (bool)GetValue(IsInProcessOfLoadingProperty); } set { SetValue(IsInProcessOfLoadingProperty, value); } }

        void MoveNodeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked first so the moves run only once, even if Loaded fires again.
            this.Loaded -= MoveNodeDialog_Loaded;

            // Objects are moved one after another; a failure is reported with its reason once all
            // have been answered.
            YKTResultCode lastCode = YKTResultCode.OK;
            // lastCode keeps only the most recent failure, so with several failures the message
            // shows the reason of the last one to fail.
            ObjectList.AsynForeachList((obj, nextAction) =>
            {
                YKTCmdHelper.Cmd0x0016(resultCode =>
                {
                    if (!YKTResultCodeHelper.IsOK(resultCode))
                        lastCode = resultCode;
                    nextAction();
                }, obj, TargetNode.ObjectInfo, MoveType);
            }, () => this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                this.IsInProcessOfLoading = false;
                //1317	移动节点到目标组成功，请以手动刷新为准 / 1318	移动节点到目标组失败；原因：%1
                string msg = YKTResultCodeHelper.IsOK(lastCode) ? LanguageManager.GetString(CommKey.Comm_Key1317)
                    : string.Format(LanguageManager.GetString(CommKey.Comm_Key1318), LanguageManager.GetString(lastCode));
                // OK only when every move succeeded; any failure gives Cancel.
                this.DialogResult = YKTResultCodeHelper.IsOK(lastCode) ? DialogResultEx.OK : DialogResultEx.Cancel;
                // The dialog closes only after the message box is dismissed.
                MessageBoxEx.ShowDialog(msg, dialogResult => this.Close());
            })));
        }
    }
}
