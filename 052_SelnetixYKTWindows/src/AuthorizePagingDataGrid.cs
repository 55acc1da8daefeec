/*
 * Shows card authorization rows from the CardAuthorize table in a paged, filterable grid, narrowed
 * by the node last picked in the device tree and the node last picked in the personnel tree.
 * SetCurrentTreeNode turns those two nodes and the search text into a condition string of SQL
 * fragments that begins with "or". The SQL builders append that string after "WHERE 1=2", so the
 * matching rows come only from the fragment. OnSearchClick rebuilds the condition from the stored
 * node of the current mode and then refreshes. CreateRecord turns each returned row into a typed
 * authorization record, decoding its Data blob and taking names, photo, location and model from
 * the in-memory device and personnel trees.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Windows;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.Language;

using Selnetix.S7.Struct;
using Selnetix.F398.Struct;
using Selnetix.F396.Struct;
using Selnetix.Mellatro.Struct;
using Selnetix.Mellatro.Protocol;
using Selnetix.S7.Protocol;
using Selnetix.F396.Protocol;
using Selnetix.F370_390.SDK;
using Selnetix.U20C.Protocol;
using Selnetix.U20C.Struct;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Windows
{
    public class AuthorizePagingDataGrid : BasePagingDataGrid
    {
        public AuthorizePagingDataGrid()
        {
            // Sets the base grid's UseFilter flag. SelectedFilterField and SearchText are then
            // read in SetCurrentTreeNode and in the SQL builders below.
            UseFilter = true;
        }
        /// <summary>
        /// Last node picked in the device tree. SetCurrentTreeNode stores it in Device mode. In
        /// Personnel mode it reads the node back to add a door condition, unless the node is a
        /// Group.
        /// </summary>
        public BaseViewNode CurrentDevNode
        {
            get;
            set;
        }
        /// <summary>
        /// Last node picked in the personnel tree. It is stored in Personnel mode. In Device mode
        /// it limits the doors to the people under it, unless the node is a Group.
        /// </summary>
        public BaseViewNode CurrentPerNode
        {
            get;
            set;
        }
        /// <summary>
        /// Which tree the condition was last built from. OnSearchClick rebuilds the condition from
        /// that tree's stored node.
        /// </summary>
        public AuthorizePagingMode CurrentMode
        {
            get;
            set;
        }
        /// <summary>
        /// A new list is made on every get, holding three fields. The first argument of each is the
        /// column name later read as SelectedFilterField.DBField. PCode is not matched with LIKE
        /// but looked up in the personnel tree by the SQL builders, and CardNo text is normalized
        /// before use.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                return new ObservableCollection<FilterItem>()
                {
                    new FilterItem("PersonnelName",LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text),//人员姓名
                    new FilterItem("CardNo",LanguageManager.GetString(CommKey.Comm_Key67), FilterType.Text), //卡号                  
                    new FilterItem("PCode",LanguageManager.GetString(CommKey.Comm_Key1791), FilterType.Text)//编码
              
                };
            }
        }
        /// <summary>
        /// Rebuilds the condition so a changed search field or text takes effect. If the current
        /// mode has no stored node, the previous ConditionString is kept and Refresh runs with it.
        /// </summary>
        public override void OnSearchClick()
        {
            switch (CurrentMode)
            {
                case AuthorizePagingMode.Device:
                    if (CurrentDevNode != null)
                    {
                        SetCurrentTreeNode(CurrentDevNode, CurrentMode);
                    }
                    break;
                case AuthorizePagingMode.Personnel:
                    if (CurrentPerNode != null)
                    {
                        SetCurrentTreeNode(CurrentPerNode, CurrentMode);
                    }
                    break;
            }

            Refresh(null);
        }
        /// <summary>
        /// Builds ConditionString from the chosen node and, when it is set and not a Group, the
        /// node stored for the other tree. The result starts with "or" and follows "WHERE 1=2";
        /// since AND binds tighter than OR, "1=2 or (doors) and PersonnelID in (...)" reduces to
        /// doors AND people. With no doors or people under the chosen node the condition stays
        /// empty and nothing matches. A null node changes nothing, not even the mode.
        /// </summary>
        public void SetCurrentTreeNode(BaseViewNode node, AuthorizePagingMode mode)
        {
            if (node != null)
            {
                CurrentMode = mode;
                string tmpCondition = string.Empty;

                List<BaseViewNode> tmpDevNode = null;
                List<BaseViewNode> tmpPerNode = null;
                object obj = node.ObjectInfo.ObjectType;
                // Card-number text that parses as ulong is rewritten in plain form, so "000123"
                // becomes "123". Text that does not parse is left unchanged.
                if (SelectedFilterField.DBField == "CardNo")
                {
                    ulong tmps = 0;
                    if (ulong.TryParse(SearchText, out tmps))
                    {
                        SearchText = tmps.ToString();
                    }
                }

                switch (mode)
                {
                    case AuthorizePagingMode.Device:
                        {
                            CurrentDevNode = node;

                            // Every Door node under the picked node becomes " or (DoorTypeID = t
                            // and DoorID = i)". With two doors the string is " or (pair1) or
                            // (pair2)".
                            tmpDevNode = node.FindChildrenAll(node, ObjectType.Door, true);
                            if (tmpDevNode.Count > 0)
                            {
                                tmpDevNode.ForEach(c => { tmpCondition += string.Format(" or (DoorTypeID = {0} and DoorID = {1})", c.ObjectInfo.TypeID, c.ObjectInfo.ID); });

                                if (CurrentPerNode != null && CurrentPerNode.TypeID != (int)ObjectType.Group)
                                {
                                    // Drops the leading " or" (three characters) so the door pairs
                                    // can sit inside one bracket group that is combined with the
                                    // people list.
                                    tmpCondition = tmpCondition.Substring(3);
                                    tmpPerNode = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(CurrentPerNode, ObjectType.Personnel, true);

                                    // If the personnel node has no Personnel beneath it,
                                    // "PersonnelID in (-1)" is used so that no row matches the
                                    // person part.
                                    if (tmpPerNode.Count > 0)
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        string tmpCondition2 = string.Empty;
                                        tmpPerNode.ForEach(c => sb.Append(string.Format("{0},", (c.ObjectInfo as Personnel).ID)));
                                        // IDs are joined with commas and the trailing comma is cut
                                        // off, so people 5 and 9 give "5,9".
                                        tmpCondition2 = sb.ToString().Substring(0, sb.ToString().Length - 1);
                                        tmpCondition = string.Format("or ({0}) and PersonnelID in ({1})", tmpCondition, tmpCondition2);
                                        if (!string.IsNullOrWhiteSpace(SearchText))
                                        {
                                            // For a PCode search no LIKE is added here; the person
                                            // match is added later as "PersonnelID = id" by
                                            // GetTotalCountSql and GetCurrentPageSql.
                                            if (SelectedFilterField.DBField != "PCode")
                                            { tmpCondition = string.Format("{0} and {1} like '%{2}%' and PersonnelID > 0", tmpCondition, SelectedFilterField.DBField, EscapeSqlLiteral(SearchText)); }
                                        }
                                        else
                                        { tmpCondition = string.Format("{0} and PersonnelID > 0 ", tmpCondition); }
                                    }
                                    else
                                    { tmpCondition = string.Format("or ({0}) and PersonnelID in (-1)", tmpCondition); }
                                }
                                else
                                {
                                    // Without a usable personnel node only the doors limit the
                                    // rows. "PersonnelID > 0" is added in every case except a
                                    // PCode search, whose person match comes later.
                                    tmpCondition = tmpCondition.Substring(3);
                                    if (!string.IsNullOrWhiteSpace(SearchText))
                                    {
                                        if (SelectedFilterField.DBField != "PCode")
                                        { tmpCondition = string.Format(" or ({2}) and {0} like '%{1}%' and PersonnelID > 0", SelectedFilterField.DBField, EscapeSqlLiteral(SearchText), tmpCondition); }
                                        else
                                        {
                                            tmpCondition = string.Format(" or ({0})", tmpCondition);
                                        }
                                    }
                                    else
                                    { tmpCondition = string.Format(" or ({0}) and PersonnelID > 0", tmpCondition); }
                                }
                            }
                        }
                        break;
                    case AuthorizePagingMode.Personnel:
                        {
                            CurrentPerNode = node;
                            tmpPerNode = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(node, ObjectType.Personnel, true);
                            // People under the picked node become "or PersonnelID in (5,9)". With
                            // none, the condition stays empty and no rows match.
                            if (tmpPerNode.Count > 0)
                            {
                                StringBuilder sb = new StringBuilder();
                                tmpPerNode.ForEach(c => sb.Append(string.Format("{0},", (c.ObjectInfo as Personnel).ID)));
                                tmpCondition = sb.ToString().Substring(0, sb.ToString().Length - 1);
                                tmpCondition = string.Format("or PersonnelID in ({0})", tmpCondition);
                                // A non-Group device node narrows further. The leading "or "
                                // (three characters) is cut so the people clause can follow the
                                // door group.
                                if (CurrentDevNode != null && CurrentDevNode.TypeID != (int)ObjectType.Group)
                                {
                                    tmpCondition = tmpCondition.Substring(3);
                                    tmpDevNode = CurrentDevNode.FindChildrenAll(CurrentDevNode, ObjectType.Door, true);
                                    // If the stored device node has no doors, "in (-1)" matches no
                                    // person and so no row.
                                    if (tmpDevNode.Count > 0)
                                    {
                                        string tmpCondition2 = string.Empty;
                                        tmpDevNode.ForEach(c => { tmpCondition2 += string.Format(" or (DoorTypeID = {0} and DoorID = {1})", c.ObjectInfo.TypeID, c.ObjectInfo.ID); });
                                        // Removes the leading " or" of the first door pair before
                                        // the pairs are bracketed.
                                        tmpCondition2 = tmpCondition2.Substring(3);
                                        tmpCondition = string.Format("or ({0}) and {1}", tmpCondition2, tmpCondition);

                                        if (!string.IsNullOrWhiteSpace(SearchText))
                                        {
                                            if (SelectedFilterField.DBField != "PCode")
                                            { tmpCondition = string.Format("{0} and {1} like '%{2}%' and PersonnelID > 0", tmpCondition, SelectedFilterField.DBField, EscapeSqlLiteral(SearchText)); }
                                        }
                                        else
                                        { tmpCondition = string.Format("{0}  and PersonnelID > 0", tmpCondition); }
                                    }
                                    else
                                    { tmpCondition = string.Format("or ({0}) and PersonnelID in (-1)", tmpCondition); }
                                }
                                else
                                {
                                    tmpCondition = tmpCondition.Substring(3);
                                    if (!string.IsNullOrWhiteSpace(SearchText))
                                    {
                                        if (SelectedFilterField.DBField != "PCode")
                                        { tmpCondition = string.Format(" or ({2}) and {0} like '%{1}%' and PersonnelID > 0", SelectedFilterField.DBField, EscapeSqlLiteral(SearchText), tmpCondition); }
                                        else
                                        { tmpCondition = string.Format(" or ({0})", tmpCondition); }
                                    }
                                    else
                                    { tmpCondition = string.Format(" or ({0}) and PersonnelID > 0", tmpCondition); }
                                }
                            }
                        }
                        break;
                }

                // Only this assignment publishes the result; the SQL builders below append
                // ConditionString after "WHERE 1=2".
                ConditionString = tmpCondition;
            }
        }
        /// <summary>
        /// Prepares search text for a single-quoted SQL literal by doubling each quote, so a'b
        /// becomes a''b. On MySQL, where a backslash also escapes inside string literals by
        /// default, backslashes are doubled first.
        /// </summary>
        internal static string EscapeSqlLiteral(string text)
        {
            if (YKTCmdHelper.DBType == DataBaseType.MySql)
            {
                text = text.Replace("\\", "\\\\");
            }
            return text.Replace("'", "''");
        }

        /// <summary>
        /// Counts matching rows using the same "WHERE 1=2" plus condition form as the page query.
        /// For a PCode search, the person with that code is looked up in the personnel tree and the
        /// stored ConditionString itself is extended with "PersonnelID = id". If no person has that
        /// code, the condition stays as built.
        /// </summary>
        protected override string GetTotalCountSql()
        {
            if (!string.IsNullOrWhiteSpace(SearchText) && SelectedFilterField.DBField == "PCode")
            {
                BaseViewNode tmpNode = PersonnelTreeHelper.Single.GetNodePCode(SearchText);
                if (tmpNode != null)
                {
                    ConditionString = string.Format("{0} and PersonnelID = {1}", ConditionString, tmpNode.Identity.ID);
                }
            }

            return string.Format("SELECT COUNT(*) FROM CardAuthorize WHERE 1=2 {0}", ConditionString);
        }

        /// <summary>
        /// Newest first. The order is used by both paging queries and GetAllPageSql, and it also
        /// orders the SQL Server row_number window.
        /// </summary>
        protected override string GetOrderField()
        {
            return "CreateDateTime DESC";
        }

        /// <summary>
        /// Returns the SQL for the current page. It gives an empty string when CurrentPage is zero
        /// or less, or when the database type has no case. The PCode narrowing works as in
        /// GetTotalCountSql.
        /// </summary>
        protected override string GetCurrentPageSql()
        {
            if (!string.IsNullOrWhiteSpace(SearchText) && SelectedFilterField.DBField == "PCode")
            {
                BaseViewNode tmpNode = PersonnelTreeHelper.Single.GetNodePCode(SearchText);
                if (tmpNode != null)
                {
                    ConditionString = string.Format("{0} and PersonnelID = {1}", ConditionString, tmpNode.Identity.ID);
                }
            }
            string tmpSQl = string.Empty;

            if (CurrentPage > 0)
            {
                // Number of rows before this page: with ShowCount 20 and CurrentPage 3 it is 40.
                int showPage = ShowCount * (CurrentPage - 1);
                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        {
                            // Numbers the first ShowCount + showPage matching rows by the order
                            // field and keeps those numbered above showPage, then joins back for
                            // the full rows. With the numbers above this is TOP 60 with n > 40, so
                            // rows 41 to 60.
                            tmpSQl = string.Format(
                 @"SELECT c1.* FROM CardAuthorize c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM CardAuthorize WHERE 1 = 2 {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + showPage, ConditionString, showPage, GetOrderField()); ;
                        }
                        break;
                    case DataBaseType.MySql:
                        {
                            // A user variable, reset to 0 by the joined (SELECT @rownum:=0)
                            // subquery, numbers the first ShowCount + showPage IDs taken with
                            // LIMIT in order. The outer filter then keeps the same window as on
                            // SQL Server.
                            tmpSQl = string.Format(
                 @"SELECT c1.* FROM CardAuthorize c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM CardAuthorize WHERE 1 = 2 {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + showPage, ConditionString, showPage, GetOrderField()); ;
                        }
                        break;
                        {
                            // On the last page, only the rows left are taken. For example,
                            // TotalCount 45, ShowCount 20 and page 3 give maxpage 5 and minpage
                            // 45. The other pages take ShowCount and ShowCount + showPage.
                            // Ordering here is by ID, not CreateDateTime.
                            int maxpage = CurrentPage != TotalPage ? ShowCount : TotalCount - (CurrentPage - 1) * ShowCount;
                            int minpage = CurrentPage != TotalPage ? ShowCount + showPage : (CurrentPage - 1) * ShowCount + maxpage;
                            tmpSQl = string.Format(@"SELECT * FROM CardAuthorize w1   
                            WHERE ID in   
                                (  
                                    SELECT top {2} ID FROM   
                                    (  
                                        SELECT top {0} ID FROM CardAuthorize WHERE 1 = 2 {1} ORDER BY ID DESC  
                                    ) w ORDER BY w.ID ASC  
                                )   
                            ORDER BY  w1.ID DESC ", minpage, ConditionString, maxpage);
                        }
                        break;
                }
            }

            return tmpSQl;
        }
        /// <summary>
        /// Returns every matching row in the grid's order, with no page window, for SQL Server and
        /// MySQL. Other database types, or a CurrentPage of zero or less, give an empty string. It
        /// does not itself look up a PCode.
        /// </summary>
        public string GetAllPageSql()
        {
            string tmpSQl = string.Empty;

            if (CurrentPage > 0)
            {
                int showPage = ShowCount * (CurrentPage - 1);
                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                    case DataBaseType.MySql:
                        {
                            tmpSQl = string.Format(
                                @"SELECT * FROM CardAuthorize WHERE 1 = 2 {0} ORDER BY {1}  ", ConditionString, GetOrderField()); ;
                        }
                        break;
                }
            }

            return tmpSQl;
        }
        /// <summary>
        /// Turns one CardAuthorize row into a record. The record and parameter types are chosen
        /// first by DeviceTypeID (CU5816A) and otherwise by DoorTypeID, with DKAuthorizeRecord as
        /// the default. Any exception, such as a password that does not decrypt to a uint, is
        /// logged with its message and null is returned for that row.
        /// </summary>
        protected override BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            try
            {
                int index = 0;
                CU5816AuthorizeParamsInfo cu5816Params = null;
                ObjectType doorType = (ObjectType)DBHelper.GetData<int>(dataRow["DoorTypeID"]);
                int type = DBHelper.GetData<int>(dataRow["DeviceTypeID"]);
                byte[] data = DBHelper.GetData<byte[]>(dataRow["Data"]);
                AuthorizeRecord authorizedRecord;
                if (type == (int)ObjectType.CU5816A)
                {
                    authorizedRecord = new CU5816AuthorizeRecord();
                    cu5816Params = new CU5816AuthorizeParamsInfo();
                    // Each parameter type reads the Data blob starting at offset 0 and advances
                    // index as it goes; only one structure is read per row.
                    cu5816Params.Read(data, ref index);
                    authorizedRecord.AuthorizeParams = cu5816Params;
                    authorizedRecord.ValidityTime = cu5816Params.ValidityTime;
                }
                else
                {
                    switch (doorType)
                    {
                        case ObjectType.BHCommDoor:
                            {
                                authorizedRecord = new BLAuthorizeRecord();
                                BLAuthorizeParamsInfo blParams = new BLAuthorizeParamsInfo();
                                blParams.Read(data, ref index);
                                authorizedRecord.AuthorizeParams = blParams;
                                authorizedRecord.ValidityTime = blParams.ValidityTime;
                            }
                            break;
                        case ObjectType.S7Door:
                            {
                                authorizedRecord = new S7AuthorizeRecord();
                                S7AuthorizeParamsInfo enParams = new S7AuthorizeParamsInfo();
                                enParams.Read(data, ref index);
                                authorizedRecord.AuthorizeParams = enParams;
                                (authorizedRecord as S7AuthorizeRecord).UseHolidayLimit = (S7.Struct.UseType)enParams.HolidayLimit;
                                (authorizedRecord as S7AuthorizeRecord).ValidityTime = enParams.ValidityTime;
                            }
                            break;
                        case ObjectType.F396Door:
                            {
                                authorizedRecord = new F396AuthorizeRecord();
                                F396AuthorizeParamsInfo f396Params = new F396AuthorizeParamsInfo();
                                f396Params.Read(data, ref index);
                                authorizedRecord.AuthorizeParams = f396Params;
                                // Start and end times are copied only when UseValidity is set;
                                // otherwise the record keeps its default times.
                                if (f396Params.UseValidity)
                                {
                                    (authorizedRecord as F396AuthorizeRecord).StartTime = f396Params.StartTime;
                                    (authorizedRecord as F396AuthorizeRecord).ValidityTime = f396Params.EndTime;
                                }
                            }
                            break;
                        case ObjectType.F398CommDoor:
                            {
                                authorizedRecord = new F398AuthorizeRecord();
                                F398AuthorizeParamsInfo f398Params = new F398AuthorizeParamsInfo();
                                f398Params.Read(data, ref index);
                                // A StartTs or EndTs of -1 becomes DateTime.MinValue. Any other
                                // value goes through its decimal string form into
                                // FormatConvertHelper.ConvertDateTime.
                                authorizedRecord.AuthorizeParams = f398Params;
                                (authorizedRecord as F398AuthorizeRecord).StartTime = f398Params.StartTs == -1 ? DateTime.MinValue : FormatConvertHelper.ConvertDateTime(f398Params.StartTs.ToString());
                                (authorizedRecord as F398AuthorizeRecord).ValidityTime = f398Params.EndTs == -1 ? DateTime.MinValue : FormatConvertHelper.ConvertDateTime(f398Params.EndTs.ToString());
                            }
                            break;
                        case ObjectType.F390CommDoor:
                            {
                                authorizedRecord = new F390AuthorizeRecord();
                                F390AuthorizeParamsInfo f390Params = new F390AuthorizeParamsInfo();
                                f390Params.Read(data, ref index);
                                authorizedRecord.AuthorizeParams = f390Params;
                                // Same rule as the F396 case: times are copied only when
                                // UseValidity is set.
                                if (f390Params.UseValidity)
                                {
                                    (authorizedRecord as F390AuthorizeRecord).StartTime = f390Params.StartTime;
                                    (authorizedRecord as F390AuthorizeRecord).ValidityTime = f390Params.EndTime;
                                }
                            }
                            break;
                        default:
                            {
                                // Every door type not listed above is read as DK parameters, and
                                // HolidayLimit is cast to the Mellatro UseType.
                                authorizedRecord = new DKAuthorizeRecord();
                                DKAuthorizeParamsInfo dkParams = new DKAuthorizeParamsInfo();
                                dkParams.Read(data, ref index);
                                authorizedRecord.AuthorizeParams = dkParams;
                                (authorizedRecord as DKAuthorizeRecord).UseHolidayLimit = (Mellatro.Struct.UseType)dkParams.HolidayLimit;
                            }
                            break;
                    }
                }

                authorizedRecord.ID = DBHelper.GetData<int>(dataRow["ID"]);
                authorizedRecord.SDID = DBHelper.GetData<int>(dataRow["SDID"]);
                authorizedRecord.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                authorizedRecord.PersonnelName = DBHelper.GetData<string>(dataRow["PersonnelName"]);
                authorizedRecord.CardID = DBHelper.GetData<int>(dataRow["CardID"]);
                authorizedRecord.CardNo = DBHelper.GetData<string>(dataRow["CardNo"]);
                authorizedRecord.CreateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                authorizedRecord.ModifyTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);

                // The DeviceID/DeviceTypeID pair and the DoorID/DoorTypeID pair become identity
                // keys for the tree lookups below.
                int ID = DBHelper.GetData<int>(dataRow["DeviceID"]);
                type = DBHelper.GetData<int>(dataRow["DeviceTypeID"]);
                authorizedRecord.DeviceGuid = new IdentityGUID((ObjectType)type, ID);
                ID = DBHelper.GetData<int>(dataRow["DoorID"]);
                type = DBHelper.GetData<int>(dataRow["DoorTypeID"]);
                authorizedRecord.DoorGuid = new IdentityGUID((ObjectType)type, ID);
                // The stored Password is encrypted text. After decrypting it must parse as a uint,
                // or the catch below returns null for the row.
                string password = DBHelper.GetData<string>(dataRow["Password"]);
                string convertPassword = EncryptDecryptHelper.Decrypt(password);
                authorizedRecord.Password = uint.Parse(convertPassword);

                Dictionary<int, BaseViewNode> persNodes;
                //查询头像
                if (authorizedRecord.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out persNodes)
                    && persNodes.ContainsKey(authorizedRecord.PersonnelID))
                {
                    Personnel personnel = persNodes[authorizedRecord.PersonnelID].ObjectInfo as Personnel;
                    authorizedRecord.HeadPortrait = ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff);
                }

                Dictionary<int, BaseViewNode> doorNodes;
                //查询门
                if (authorizedRecord.DoorGuid.ID > 0)
                {
                    if (DeviceTreeHelper.Single.AllNodeDic.TryGetValue(authorizedRecord.DoorGuid.TypeID, out doorNodes))
                    {
                        if (doorNodes.ContainsKey(authorizedRecord.DoorGuid.ID))
                        {
                            Door door = doorNodes[authorizedRecord.DoorGuid.ID].ObjectInfo as Door;
                            authorizedRecord.DoorName = door.Name;
                            authorizedRecord.Location = doorNodes[authorizedRecord.DoorGuid.ID].Location;
                            if (doorNodes[authorizedRecord.DoorGuid.ID].Parent != null
                                && doorNodes[authorizedRecord.DoorGuid.ID].Parent.ObjectInfo is MJNetDevice)
                            {
                                MJNetDevice dev = doorNodes[authorizedRecord.DoorGuid.ID].Parent.ObjectInfo as MJNetDevice;
                                authorizedRecord.Model = dev.Model;
                            }
                        }
                    }
                }
                // For CU5816A rows the device node supplies location and model, and DoorName is
                // replaced with the doors set in the Authorize list.
                if ((int)authorizedRecord.DeviceGuid.TypeID == (int)ObjectType.CU5816A)
                {
                    if (DeviceTreeHelper.Single.AllNodeDic.TryGetValue(authorizedRecord.DeviceGuid.TypeID, out doorNodes))
                    {
                        if (doorNodes.ContainsKey(authorizedRecord.DeviceGuid.ID))
                        {
                            MJNetDevice device = doorNodes[authorizedRecord.DeviceGuid.ID].ObjectInfo as MJNetDevice;
                            authorizedRecord.Location = doorNodes[authorizedRecord.DeviceGuid.ID].Location;
                            authorizedRecord.Model = device.Model;

                            string value = string.Empty;
                            int j = 1;
                            // Each Authorize entry is written in binary, most significant bit
                            // first with no leading zeros, and j numbers every digit across all
                            // entries; each '1' adds door j. Entries 5 and 2 give "101" then "10",
                            // so doors 1, 3 and 4 are listed.
                            for (int i = 1; i <= cu5816Params.Authorize.Count;i++ )
                            {                               
                                string str = Convert.ToString(cu5816Params.Authorize[i-1], 2);
                                for(int k=0;k<str.Length;k++)
                                {
                                    if(str[k]=='1')
                                        value += string.Format("{0}{1}，", j, LanguageManager.GetString(CommKey.Comm_Key2866));//门
                                    j++;
                                }
                            }

                            authorizedRecord.DoorName =value;
                        }
                    }
                }

                return authorizedRecord;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过行记录创建授权记录异常 原因：{0}", ex.Message));
            }
            return null;
        }

        /// <summary>
        /// These three notification overrides do nothing, so created, modified or deleted objects
        /// do not change the rows shown through them.
        /// </summary>
        protected override void OnCreateBaseObjectNotify(BaseObject baseObject)
        {
        }

        protected override void OnModifyBaseObjectNotify(BaseObject oldObject, BaseObject newObject)
        {
        }

        protected override void OnDeleteBaseObjectNofify(IdentityGUID removeGuid)
        {
        }
    }
}
