/*
 * Query grid for DK authorization records with three entry points of the same shape. Each returns
 * early on a null node, replaces CacheList and RecordList, and starts an asynchronous query. In
 * the query's callback every result goes into CacheList, and results go into RecordList only until
 * it holds ShowCount items. QueryAuthorizeAction goes through the DKAuthorize helper and adds its
 * records as they are. QueryVisitorAction and QueryInDoorUserAction send Cmd0x000D and Cmd0x000E
 * for a door node and turn each returned card into a DKAuthorizeRecord through a
 * CreateAuthorizeRecord overload. Those overloads copy the card fields, take door and device
 * identities from CurrentNode, and add a name and portrait when the card resolves to a known
 * personnel node.
 */
#region << 引 用 >>

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;

#endregion

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 多门授权记录的查询界面
    /// </summary>
    public class AuthorizeDKQueryPagingDataGrid : BasePagingDataGrid
    {
        #region << 构 造 函 数 声 明 区 >>

        /// <summary>
        /// 构造函数
        /// </summary>
        public AuthorizeDKQueryPagingDataGrid()
        {
            // QueryAuthorizeAction adds the records returned by this DKAuthorize helper to the
            // lists directly, without converting them.
            this.AuthorizeHelper = new DKAuthorize();
        }

        #endregion

        #region << 属 性 声 明 区 >>

        /// <summary>
        /// 当前授权管理器
        /// </summary>
        public BaseAuthorize AuthorizeHelper { get; set; }

        #endregion

        #region << 方 法 声 明 区 >>

        #region > 专 用 方 法 <

        /// <summary>
        /// 根据多门授权树节点查询授权数据的方法
        /// </summary>
        /// <param name="node">多门授权树节点</param>
        /// <param name="callback"></param>
        public void QueryAuthorizeAction( BaseViewNode node, Action callback )
        {
            if( node == null )
            {
                return;
            }

            // The lists are replaced on every call, so a new query discards the previous results
            // instead of appending to them.
            this.CacheList = new List<BaseNotifyPropertyChanged>();
            this.RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();

            this.AuthorizeHelper.Query( node, ( resultCode, resultAuthorizeList ) =>
            {
                if( YKTResultCodeHelper.IsOK( resultCode ) )
                {
                    if( resultAuthorizeList != null && resultAuthorizeList.Count > 0 )
                    {
                        resultAuthorizeList.ForEach( c =>
                        {
                            this.CacheList.Add( c );
                            // Only the first page goes on screen here. With ShowCount 20 and 50
                            // results, CacheList ends with 50 items and RecordList with 20, and
                            // the other 30 stay cached for the base grid's paging.
                            if( this.RecordList.Count < this.ShowCount )
                            {
                                this.RecordList.Add( c );
                            }
                        } );
                    }

                    // The same success message appears whether or not any records came back.
                    MessageBoxEx.ShowDialog( LanguageManager.GetString( CommKey.Comm_Key1002 ) );
                }
                else
                {
                    // For a failing code, the code's language text is formatted into the
                    // Comm_Key1001 message.
                    MessageBoxEx.ShowDialog( string.Format( LanguageManager.GetString( CommKey.Comm_Key1001 ), LanguageManager.GetString( resultCode ) ), MessageBoxType.Hint );
                }
            } );
        }

        /// <summary>
        /// 根据门节点查询访客授权数据的方法
        /// </summary>
        /// <param name="node">门节点</param>
        /// <param name="callback"></param>
        public void QueryVisitorAction( BaseViewNode node, Action callback )
        {
            if (node == null)
            {
                return;
            }

            this.CacheList = new List<BaseNotifyPropertyChanged>();
            this.RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();

            // The command is sent with the parent node's device type and object and the
            // door's Tag; the node must have a parent and its object must be a Door, or building
            // these arguments throws before anything is sent.
            YKTCmdHelper.Cmd0x000D((resultCode, cardInfoList, isFollowUp) =>
            {
                // Each invocation of this callback is handled on its own: the lists are appended
                // to and a dialog is shown every time it fires.
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (cardInfoList != null && cardInfoList.Count > 0)
                    {
                        cardInfoList.ForEach(c =>
                        {
                            // Each returned card is converted by whichever CreateAuthorizeRecord
                            // overload matches its type before it is cached.
                            AuthorizeRecord record = CreateAuthorizeRecord(c);
                            this.CacheList.Add(record);

                            if (this.RecordList.Count < this.ShowCount)
                            {
                                this.RecordList.Add(record);
                            }
                        });

                        // The callback runs only when at least one card was returned, and it runs
                        // before the success dialog is shown.
                        callback();
                    }

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1002));
                }
                else
                {
                    // Failures from the device command use the Comm_Key1003 text, not the
                    // Comm_Key1001 text that the helper-based query uses.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1003), LanguageManager.GetString(resultCode)), MessageBoxType.Hint);                    
                }
            }, (ObjectType)node.Parent.TypeID, node.Parent.ObjectInfo, (node.ObjectInfo as Selnetix.DataStructure.Door).Tag);
        }

        /// <summary>
        /// 根据门节点查询门内人员授权数据的方法
        /// </summary>
        /// <param name="node">门节点</param>
        /// <param name="callback"></param>
        public void QueryInDoorUserAction(BaseViewNode node, Action callback)
        {
            if (node == null)
            {
                return;
            }

            this.CacheList = new List<BaseNotifyPropertyChanged>();
            this.RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();

            // Same flow as the visitor query but through command 0x000E. Its arguments are built
            // the same way from the door node and its parent, so the node needs the same shape.
            YKTCmdHelper.Cmd0x000E((resultCode, cardInfoList, isFollowUp) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (cardInfoList != null && cardInfoList.Count > 0)
                    {
                        cardInfoList.ForEach(c =>
                        {
                            AuthorizeRecord record = CreateAuthorizeRecord(c);
                            this.CacheList.Add(record);

                            if (this.RecordList.Count < this.ShowCount)
                            {
                                this.RecordList.Add(record);
                            }
                        });

                        // As in the visitor query, the caller's callback runs only when at least
                        // one card was returned.
                        callback();
                    }

                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1002));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1003), LanguageManager.GetString(resultCode)), MessageBoxType.Hint);
                }
            }, (ObjectType)node.Parent.TypeID, node.Parent.ObjectInfo, (node.ObjectInfo as Selnetix.DataStructure.Door).Tag);
        }

        /// <summary>
        /// 根据多门权限创建记录
        /// </summary>
        /// <param name="cardInfo"></param>
        /// <returns></returns>
        public AuthorizeRecord CreateAuthorizeRecord( CardInfo cardInfo )
        {
            // Builds a record from a card read back from the device. SDID is narrowed to int, and
            // PassAuthority is stored as PermissionLimit.
            DKAuthorizeRecord record = new DKAuthorizeRecord();
            record.SDID = (int)cardInfo.SDID;
            record.AuthorizeType = cardInfo.CardType;
            record.CardNo = cardInfo.CardNo;
            record.Password = cardInfo.Password;
            record.PermissionLimit = cardInfo.PassAuthority;
            record.UseHolidayLimit = cardInfo.UseHolidayLimit;


            // Door and device GUIDs come from CurrentNode, the grid's selected node, not from the
            // card. Unless a node with an object and a parent is selected, both stay unset. The
            // device GUID is the door object's Parent value.
            if (CurrentNode != null && CurrentNode.ObjectInfo != null && CurrentNode.Parent != null)
            {
                record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }

            // The card number is looked up in the card cache; on no match the record keeps only
            // the device-side fields, with no name or portrait.
            BaseViewNode viewNode = CardHelper.Single.GetCardInfo(cardInfo.CardNo);
            if (viewNode != null)
            {
                Card card = viewNode.ObjectInfo as Card;
                Dictionary<int, BaseViewNode> personnelDic;
                // Name and portrait are filled only when PersonnelID is positive and appears in
                // the personnel tree's Personnel dictionary.
                if (card.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic) && personnelDic.ContainsKey(card.PersonnelID))
                {
                    Personnel personnel = personnelDic[card.PersonnelID].ObjectInfo as Personnel;
                    
                    // The stored portrait bytes are turned into a bitmap for display.
                    record.HeadPortrait = ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff);
                    record.PersonnelName = personnel.Name;
                }
            }

            return record;
        }

        /// <summary>
        /// 根据多门权限创建记录(对多门权限的处理与以前单门权限的处理有所不同)
        /// </summary>
        /// <param name="commInfo"></param>
        /// <returns></returns>
        public AuthorizeRecord CreateAuthorizeRecord(DK402CommInfo commInfo)
        {
            // Same mapping for a DK402CommInfo. Here the card number is CardNo1, and the numeric
            // CardType and HolidayTypeLimit are cast to CardUserType and UseType.
            DKAuthorizeRecord record = new DKAuthorizeRecord();
            record.SDID = commInfo.SDID;
            record.AuthorizeType = (CardUserType)commInfo.CardType;
            record.CardNo = commInfo.CardNo1;
            record.Password = commInfo.Password;
            record.PermissionLimit = commInfo.AuthorityLimit;
            record.UseHolidayLimit = (UseType)commInfo.HolidayTypeLimit;


            // The door and device GUIDs follow the same CurrentNode rule as the CardInfo overload.
            if (CurrentNode != null && CurrentNode.ObjectInfo != null && CurrentNode.Parent != null)
            {
                record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }

            BaseViewNode viewNode = CardHelper.Single.GetCardInfo(commInfo.CardNo1);
            if (viewNode != null)
            {
                Card card = viewNode.ObjectInfo as Card;
                Dictionary<int, BaseViewNode> personnelDic;
                if (card.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic) && personnelDic.ContainsKey(card.PersonnelID))
                {
                    Personnel personnel = personnelDic[card.PersonnelID].ObjectInfo as Personnel;

                    record.HeadPortrait = ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff);
                    record.PersonnelName = personnel.Name;
                }
            }

            return record;
        }

        /// <summary>
        /// 根据访客权限创建记录
        /// </summary>
        /// <param name="cardInfo"></param>
        /// <returns></returns>
        public AuthorizeRecord CreateAuthorizeRecord(VisitorCardInfo cardInfo)
        {
            // The visitor overload sets only SDID, card number and holiday limit. AuthorizeType,
            // Password, PermissionLimit and the door and device GUIDs keep their defaults.
            DKAuthorizeRecord record = new DKAuthorizeRecord();
            record.SDID = cardInfo.SDID;
            record.CardNo = cardInfo.CardNo;
            record.UseHolidayLimit = cardInfo.UseHolidayLimit;

            BaseViewNode viewNode = CardHelper.Single.GetCardInfo(cardInfo.CardNo);
            if (viewNode != null)
            {
                Card card = viewNode.ObjectInfo as Card;
                Dictionary<int, BaseViewNode> personnelDic;
                // Personnel resolution works exactly as in the other two overloads.
                if (card.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic) && personnelDic.ContainsKey(card.PersonnelID))
                {
                    Personnel personnel = personnelDic[card.PersonnelID].ObjectInfo as Personnel;

                    record.HeadPortrait = ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff);
                    record.PersonnelName = personnel.Name;
                }
            }


            return record;
        }
        #endregion

        #endregion
    }
}
