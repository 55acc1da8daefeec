/*
 * Abstract base that gives police-type menu handlers a shared delete action. After the user
 * confirms, the focused object goes to CloudCmdHelper.Cmd0x5004, and only an error result produces
 * a message. PoliceMenuHandle and LocalPoliceMenuHandle inherit it.
 */
using System;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 没怎么关注此类情况下，并没有做删除后资源的刷新
    /// </summary>
    public abstract class LKMenuHandler : BaseMenuHandle
    {
        /// <summary>
        /// 删除指定民警
        /// </summary>
        public virtual void OnDelete()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1334), MessageBoxButtons.OKCancel, dialogResult =>
            {
                if (dialogResult != DialogResultEx.OK)
                {
                    return;
                }

                // Wraps Cmd0x5004 so the object and a result callback travel together; the reply
                // code is passed straight through.
                Action<BaseObject, Action<CloudResultCode>> delCloudObjFnc = (deleteObj, resultAction) =>
                {
                    CloudCmdHelper.Cmd0x5004(deleteResult =>
                    {
                        resultAction(deleteResult);
                    }, deleteObj);
                };

                // A missing selection, or a node that still has children, is refused with a hint
                // after the confirmation, so only leaf nodes reach the cloud call.
                if (FocusNode == null || FocusNode.Items.Count != 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1336), MessageBoxType.Hint);
                    return;
                }
                
                delCloudObjFnc(FocusNode.ObjectInfo, deleteResult =>
                {
                    // Success is silent; on error the localized text for the result code fills the
                    // format string of key 1335.
                    if (CloudResultCodeHelper.IsError(deleteResult))
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1335), LanguageManager.GetString(deleteResult)), MessageBoxType.Error);
                    }
                });
            });
        }
    }
}
