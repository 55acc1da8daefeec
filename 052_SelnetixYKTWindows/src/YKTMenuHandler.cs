/*
 * Base class for the YKT device menu handlers, supplying the delete command they inherit. OnDelete
 * checks the Delete privilege, asks for confirmation, then chooses a path by node type. Services
 * and device servers are first sent Cmd0x001F and, on success, have their whole subtree removed by
 * DeleteAll. Personnel nodes go to PersonnelTreeHelper.UnAuthorizeToPersonnel. Other nodes are
 * deleted only when they have no child items. DeleteAll walks the tree depth-first, deleting every
 * child before its parent, and each single deletion is sent as Cmd0x0004 through DeleteCMD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// YKT菜单处理
    /// </summary>
    public abstract class YKTMenuHandler : BaseMenuHandle
    {
        #region IDevice - 删除
        /// <summary>
        /// Virtual, so a derived handler can replace the deletion flow. Returns without any prompt
        /// when the operator lacks the Delete privilege for ModuleType.
        /// </summary>
        public virtual void OnDelete()
        {
            //权限检查
            if (!PrivilegeHelper.Single.CheckPrivilege(ModuleType, DataStructure.PrivilegeTag.Delete))
                return;

            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1334), MessageBoxButtons.YesNO, delegate(DialogResultEx dialogResult)
            {
                if (dialogResult != DialogResultEx.Yes)
                    return;

                // Local wrapper that sends Cmd0x0004 for one identity and passes its result code
                // to resultAction; it behaves the same as DeleteCMD below.
                Action<DataStructure.IdentityGUID, Action<YKTResultCode>> DeleteCmd = delegate(DataStructure.IdentityGUID identityGuid, Action<YKTResultCode> resultAction)
                {
                    YKTCmdHelper.Cmd0x0004(delegate(YKTResultCode deleteResult)
                    {
                        resultAction(deleteResult);
                    }, identityGuid);
                };

                // A null FocusNode enters this branch so its null check reports the missing node
                // before TypeID is read.
                if (base.FocusNode == null
                    || DataStructure.BaseObject.IsSubclassOf((DataStructure.ObjectType)base.FocusNode.TypeID, DataStructure.ObjectType.Service)
                    || DataStructure.BaseObject.IsSubclassOf((DataStructure.ObjectType)base.FocusNode.TypeID, DataStructure.ObjectType.DeviceServer))
                {
                    if (base.FocusNode != null)
                    {
                        Action<YKTResultCode> deleteAction = null;
                        if (deleteAction == null)
                        { deleteAction = delegate(YKTResultCode resultCode2) 
                        {
                            // The subtree is deleted only after Cmd0x001F reports no error. If
                            // that command fails, its error is shown and nothing below the node is
                            // removed.
                            if (YKTResultCodeHelper.IsError(resultCode2))
                            {
                                MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1383), LanguageManager.GetString(resultCode2)), MessageBoxButtons.OK, MessageBoxType.Error, null);
                            }
                            else
                            {
                                // Errors for individual nodes are already shown inside DeleteAll.
                                // This callback sees only the result for the focused node itself,
                                // which is deleted last.
                                DeleteAll(FocusNode, delegate(YKTResultCode resultCode) 
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1335), LanguageManager.GetString(resultCode)), MessageBoxButtons.OK, MessageBoxType.Error, null);
                                    }
                                });
                            }
                        };
                        }
                        YKTCmdHelper.Cmd0x001F(deleteAction, FocusNode.Identity);
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1940)), MessageBoxType.Error);
                    }
                }
                else if(DataStructure.BaseObject.IsSubclassOf((DataStructure.ObjectType)this.FocusNode.TypeID, DataStructure.ObjectType.Personnel))
                {
                    // Personnel nodes are not deleted through Cmd0x0004. Instead, the person's ID
                    // is passed in a one-item list to UnAuthorizeToPersonnel.
                    PersonnelTreeHelper.Single.UnAuthorizeToPersonnel(new List<int>() { base.FocusNode.ObjectInfo.ID });
                }
                else if (base.FocusNode != null && base.FocusNode.Items.Count == 0)
                {
                    // A leaf under an Organize service node is deleted only if no Personnel nodes
                    // are found for it. Otherwise the warning is shown and nothing is sent.
                    if (base.FocusNode is NormalViewNode && (base.FocusNode as NormalViewNode).ServiceNode != null
                        && (base.FocusNode as NormalViewNode).ServiceNode.TypeID == (int)DataStructure.ObjectType.Organize)
                    {
                        List<BaseViewNode> personNodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(base.FocusNode, DataStructure.ObjectType.Personnel);
                        if (personNodeList != null && personNodeList.Count > 0)
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1336), MessageBoxType.Warning);
                            return;
                        }
                        else
                        {
                            DeleteCmd(base.FocusNode.Identity, delegate(YKTResultCode deleteResult)
                             {
                                 if (YKTResultCodeHelper.IsError(deleteResult))
                                 {
                                     MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1335), LanguageManager.GetString(deleteResult)), MessageBoxButtons.OK, MessageBoxType.Error, null);
                                 }
                             });
                        }
                    }
                    else
                    {
                        DeleteCmd(base.FocusNode.Identity, delegate(YKTResultCode deleteResult)
                        {
                            if (YKTResultCodeHelper.IsError(deleteResult))
                            {
                                MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1335), LanguageManager.GetString(deleteResult)), MessageBoxButtons.OK, MessageBoxType.Error, null);
                            }
                        });
                    }
                }
                else
                {
                    // Nodes that still have child items are refused with the same warning, so
                    // their children must be removed first.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1336), MessageBoxType.Warning);
                    return;
                }
            });
        }

        /// <summary>
        /// Deletes the subtree of baseViewNode in post-order. Example: for A with children B and C,
        /// where C has child D, the order is B, D, C, A. The child nodes are copied to a list
        /// before iterating. Each child's callback moves on to the next child whatever its result,
        /// so a failed child stops neither its siblings nor the parent. callback receives only the
        /// result for baseViewNode itself.
        /// </summary>
        void DeleteAll(BaseViewNode baseViewNode, Action<YKTResultCode> callback)
        { 
            if (baseViewNode.Items != null && baseViewNode.Items.Count > 0)
            {
                List<BaseViewNode> nodeList = baseViewNode.Items.ToList<BaseViewNode>();
                Selnetix.Comm.CommFunction.AsynForeachList(nodeList, delegate(BaseViewNode item, Action nextAction)
                {
                    DeleteAll(item, delegate(YKTResultCode resultCode)
                    { 
                        // nextAction is called only after the child's own subtree deletion has
                        // reported back.
                        nextAction();  
                    });
                }, delegate
                {
                    // Runs after the children, so the parent is deleted last. An error is shown
                    // here before callback is told.
                    DeleteCMD(baseViewNode.Identity, delegate(YKTResultCode resultCode)
                    {
                        if (YKTResultCodeHelper.IsError(resultCode))
                        {
                            MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1335), LanguageManager.GetString(resultCode)), MessageBoxButtons.OK, MessageBoxType.Error, null);
                        }
                        callback(resultCode);
                    });
                });
            }
            else
            {
                DeleteCMD(baseViewNode.Identity, delegate(YKTResultCode resultCode)
                {
                    if (YKTResultCodeHelper.IsError(resultCode))
                    {
                        MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1335), LanguageManager.GetString(resultCode)), MessageBoxButtons.OK, MessageBoxType.Error, null);
                    }
                    callback(resultCode);
                });
            }
        }

        /// <summary>
        /// Public single-node delete: sends Cmd0x0004 for identityGUID and passes the command's
        /// result code to resultAction unchanged.
        /// </summary>
        public void DeleteCMD(DataStructure.IdentityGUID identityGUID, Action<YKTResultCode> resultAction)
        { 
            YKTCmdHelper.Cmd0x0004(delegate(YKTResultCode deleteResult)
            {
                resultAction(deleteResult);
            }, identityGUID);
        }
        #endregion
    }
}
