/*
 * Pages swipe-card rows from the SwingCard table and keeps a running count of who is inside.
 * SetFilterCondition builds ConditionString from the selected doors and an optional start time,
 * and that string is appended to the count, page, export and history queries. The page SQL is
 * chosen by YKTCmdHelper.DBType. InitHistoryCount replays the matching rows through CreateRecord
 * and CheckSwingCard, which add or remove cards in CardRecordDic and move the InCount, OutCount
 * and FieldCount dependency properties. Reset clears all of these together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.Config;
using Selnetix.Mellatro.Struct;
using Selnetix.S7.Struct;
using System.Windows;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// LCD实时刷卡用
    /// </summary>
    public class LCDSwingCardPagingDataGrid : BasePagingDataGrid
    {
        public LCDSwingCardPagingDataGrid()
        {
            // Both collections exist from construction, so CheckSwingCard and Reset can use
            // CardRecordDic before any filter is set.
            this.FilterDoor = new List<IdentityGUID>();
            this.CardRecordDic = new Dictionary<ulong, SwingCardRecord>();
            if (FilterFieldList != null)
            {
                // Selects the first filter field whenever a field list exists.
                cmbBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 筛选考勤点
        /// </summary>
        public List<IdentityGUID> FilterDoor { get; set; }

        /// <summary>
        /// 设置过滤条件 
        /// </summary>
        /// <param name="m_FilterDoor"></param>
        public void SetFilterCondition(List<IdentityGUID> m_FilterDoor)
        {
            // A null list throws at the Count check below. An empty list leaves ConditionString
            // empty, and the query builders treat an empty string as no filter.
            this.FilterDoor = m_FilterDoor;
            this.ConditionString = string.Empty;
            string tmpCondition = string.Empty;
            if (m_FilterDoor.Count > 0)
            {
                m_FilterDoor.ForEach((c) =>
                {
                    // Each door adds a clause that starts with " or ", and the first one is cut
                    // off below with Substring(3). Example: one door of type 5 and ID 2 gives " or
                    // (DoorTypeID = 5 and DoorID = 2)", and the result is "and ( (DoorTypeID = 5
                    // and DoorID = 2))  ".
                    tmpCondition += string.Format(" or (DoorTypeID = {0} and DoorID = {1})", (int)c.TypeID, c.ID);
                });
            }
            this.ConditionString = string.IsNullOrEmpty(tmpCondition) ? string.Empty : string.Format("and ({0})  ", tmpCondition.Substring(3));
        }
        /// <summary>
        /// 设置过滤条件(带时间限制)  
        /// </summary>
        /// <param name="m_SelectedDoor"></param>
        /// <param name="time"></param>
        public void SetFilterCondition(List<IdentityGUID> m_SelectedDoor, DateTime time)
        {
            this.SetFilterCondition(m_SelectedDoor);
            // The time is written as a literal in yyyy-MM-dd HH:mm:ss form. With a door filter the
            // clause is joined by "and", so only swipes on those doors at or after that time
            // match.
            this.ConditionString = string.Format("{0} {1} (CreateDateTime>='{2}')", ConditionString, string.IsNullOrWhiteSpace(ConditionString)?"or":"and",time.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public SwingCardRecord CreateSwingCardRecord(SwingCardInfoEventArgs e)
        {
            // Only the ActualTimeState part of the event is used; SwingCardRecord.CreateRecord
            // builds the record.
            return SwingCardRecord.CreateRecord(e.ActualTimeState);
        }
        protected override string GetTotalCountSql()
        {
            // With a filter, the count also requires PersonnelID>0, as the page query does, so
            // TotalCount and the pages agree.
            if (!string.IsNullOrWhiteSpace(this.ConditionString))
            {
                return string.Format("SELECT count(*) FROM SwingCard  WHERE MonitorType=1 and PersonnelID>0 {0}", this.ConditionString);
            }
            else
            {
                return string.Format("SELECT count(*) FROM SwingCard WHERE MonitorType=1");
            }
        }
        /// <summary>
        /// The SQL Server, MySQL and all-rows queries all use this, so changing it reorders paging
        /// and export together.
        /// </summary>
        protected override string GetOrderField()
        {
            return "CreateDateTime DESC";
        }
        protected override string GetCurrentPageSql()
        {
            string tmpReSql = string.Empty;
            // Pages start at 1; for CurrentPage 0 or less an empty string is returned.
            if (CurrentPage > 0)
            {
                // Number of rows to skip. Example: ShowCount 20 on page 3 gives 40.
                var tmpBaseFirstIndex = ShowCount * (CurrentPage - 1);
                // Without a filter only MonitorType=1 is required; with one, PersonnelID>0 is
                // added before the appended door and time clauses.
                string tmpCondition = string.IsNullOrWhiteSpace(this.ConditionString) ? "MonitorType=1" : string.Format("MonitorType=1 and PersonnelID>0 {0}", this.ConditionString);
                var tmpFirstIndex = 0;
                var tmpLastIndex = 0;
                switch (YKTCmdHelper.DBType)
                {
                    //SQLServer 
                    case DataBaseType.SqlServer:
                        // Numbers the first ShowCount + skipped rows by the order field, then
                        // joins back on ID and keeps the rows above the skip. With the example
                        // above, TOP 60 and n > 40 give rows 41 to 60.
                        tmpReSql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM SwingCard WHERE {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + tmpBaseFirstIndex, tmpCondition, tmpBaseFirstIndex, GetOrderField());
                        break;
                    //MySQL 
                    case DataBaseType.MySql:
                        // A @rownum user variable is reset to 0 in the joined derived table and
                        // incremented over the first 60 ordered IDs, and the rows with n > 40 are
                        // kept.
                        tmpReSql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM SwingCard WHERE {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + tmpBaseFirstIndex, tmpCondition, tmpBaseFirstIndex, GetOrderField());
                        break;
                    //Oracle
                        // With TotalCount 45, ShowCount 20 and the last page 3, this gives 45 - 40
                        // = 5. On any other page it is ShowCount + skipped.
                        tmpFirstIndex = CurrentPage == TotalPage ? TotalCount - (CurrentPage - 1) * ShowCount : ShowCount + tmpBaseFirstIndex;
                        // On the last page this is the skipped count plus tmpFirstIndex, 40 + 5 =
                        // 45 in the example, which is more than the 5 rows selected, so all of
                        // them are kept; on other pages it is ShowCount.
                        tmpLastIndex = CurrentPage == TotalPage ? (CurrentPage - 1) * ShowCount + tmpFirstIndex : ShowCount;
                        // The inner TOP takes the newest tmpFirstIndex IDs, the middle TOP keeps
                        // the oldest tmpLastIndex of those, and the outer query puts them back
                        // newest first. This query orders by ID, not CreateDateTime.
                        tmpReSql = string.Format(@"SELECT * FROM SwingCard w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM SwingCard WHERE {1} ORDER BY ID DESC  
                                        ) w ORDER BY w.ID ASC  
                                    )   
                                ORDER BY  w1.ID DESC ", tmpFirstIndex, tmpCondition, tmpLastIndex);
                        break;
                }
            }
            // The result is also empty when DBType matches none of the cases above.
            return tmpReSql;
        }

        protected override string GetAllPageSql()
        {
            string tmpReSql = string.Empty;
            if (CurrentPage > 0)
            {
                // Unlike the page query, the unfiltered case here matches every row, not only
                // MonitorType=1.
                string tmpCondition = string.IsNullOrWhiteSpace(this.ConditionString) ? "1 = 1" : string.Format("MonitorType=1 and PersonnelID>0 {0}", this.ConditionString);
                // No paging: every matching row is returned newest first, but only while
                // CurrentPage is above 0.
                tmpReSql = String.Format("SELECT c1.* FROM SwingCard c1 WHERE {0} Order By {1}", tmpCondition, GetOrderField());
            }
            return tmpReSql;
        }

        /// <summary>
        /// 获取导出的sql
        /// </summary>
        /// <returns></returns>
        public string GetExportSql()
        {
            // Export uses the same filter and order as the grid, without paging.
            return GetAllPageSql();
        }
        /// <summary>
        /// 根据记录的行对象创建相应的实体对象，在HCP中绑定该对象在界面时显示
        /// </summary>
        /// <param name="dataRow">返回的行对象，存储的是UI端的数据字段，数据形式是[key, value]键值对</param>
        /// <returns>返回记录的实体对象，该类要实现BaseNotifyPropertyChanged接口，用于HCP绑定</returns>
        protected override BaseNotifyPropertyChanged CreateRecord(System.Data.DataRow dataRow)
        {
            try { 
            SwingCardRecord recode = new SwingCardRecord();
            // Each column is read through DBHelper.GetData. A missing column throws here, and the
            // catch turns that into a null result.
            recode.Name = DBHelper.GetData<string>(dataRow["Name"]);
            recode.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
            recode.PhoneNumber = DBHelper.GetData<string>(dataRow["PhoneNumber"]);
            recode.CredentialsNum = DBHelper.GetData<string>(dataRow["CredentialsNum"]);
            recode.Sex = DBHelper.GetData<SexType>(dataRow["Sex"]);
            recode.NativePlace = DBHelper.GetData<string>(dataRow["NativePlace"]);
            recode.Nation = DBHelper.GetData<string>(dataRow["Nation"]);

            recode.CardNo = DBHelper.GetData<string>(dataRow["CardNo"]);
            recode.CardType = DBHelper.GetData<int>(dataRow["CardType"]);
            recode.State = DBHelper.GetData<int>(dataRow["State"]);
            recode.MonitorType = DBHelper.GetData<MonitorType>(dataRow["MonitorType"]);
            recode.AccessSign = DBHelper.GetData<AccessSignType>(dataRow["AccessSign"]);
            recode.DevLocation = DBHelper.GetData<string>(dataRow["DevLocation"]);
            recode.PerLocation = DBHelper.GetData<string>(dataRow["PerLocation"]);
            recode.SDID = DBHelper.GetData<int>(dataRow["SDID"]);
            recode.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
            recode.ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);
            int tmpID = DBHelper.GetData<int>(dataRow["DeviceID"]);
            int tmpIDType = DBHelper.GetData<int>(dataRow["DeviceTypeID"]);
            // Device and door identities are built from their type and ID columns plus ServiceID,
            // so ServiceID must be read first.
            recode.DeviceGuid = new IdentityGUID((ObjectType)tmpIDType, tmpID, recode.ServiceID);
            tmpID = DBHelper.GetData<int>(dataRow["DoorID"]);
            tmpIDType = DBHelper.GetData<int>(dataRow["DoorTypeID"]);
            recode.DoorGuid = new IdentityGUID((ObjectType)tmpIDType, tmpID, recode.ServiceID);

            #region 获取对象
            // The device object is looked up only when the identity is set and the node exists in
            // the device tree; otherwise MJDevice stays unset.
            if (recode.DeviceGuid != IdentityGUID.Empty) 
            {
                BaseViewNode node = DeviceTreeHelper.Single.GetNode(recode.DeviceGuid);
                if (node != null)
                {
                    recode.MJDevice = node.ObjectInfo as Device;
                }
            }
            if (!string.IsNullOrEmpty(recode.PerLocation))
            {
                // The department is the second-to-last non-empty path segment. Example: "A/B/C"
                // gives "B", and a single segment leaves Department unset.
                string[] strs = recode.PerLocation.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (strs.Length > 1)
                {
                    recode.Department = strs[strs.Length - 2];
                }
            }
            // Job and personnel type come from the personnel tree, not from the row.
            BaseViewNode tmpNode = PersonnelTreeHelper.Single.GetNode(recode.PersonnelID);
            if (tmpNode != null)
            {
                Personnel tmpPer = tmpNode.ObjectInfo as Personnel;
                recode.Job = tmpPer.Job;
                recode.PersonnelType = tmpPer.PersonnelType;
            }
            #endregion
            return recode;
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("通过行记录创建刷卡记录异常 原因：{0}", e.Message), LogLevel.Error);
                // Callers get null on any failure. CheckSwingCard ignores a null record, so a bad
                // row during the history replay is skipped.
                return null;
            }
        }
       public int FieldCount
        {
            get { return (int)GetValue(FieldCountProperty); }
            set { SetValue(FieldCountProperty, value); }
        }
       public int InCount
        {
            get { return (int)GetValue(InCountProperty); }
            set { SetValue(InCountProperty, value); }
        }
       public int OutCount
        {
            get { return (int)GetValue(OutCountProperty); }
            set { SetValue(OutCountProperty, value); }
        }

       /// <summary>
       /// These are dependency properties with a default of 0, so bound counters update when the
       /// setters run. They must be set on the thread that owns the control.
       /// </summary>
       public static readonly DependencyProperty FieldCountProperty = DependencyProperty.Register("FieldCount", typeof(int), typeof(LCDSwingCardPagingDataGrid), new PropertyMetadata(0));
       public static readonly DependencyProperty InCountProperty = DependencyProperty.Register("InCount", typeof(int), typeof(LCDSwingCardPagingDataGrid), new PropertyMetadata(0));
       public static readonly DependencyProperty OutCountProperty = DependencyProperty.Register("OutCount", typeof(int), typeof(LCDSwingCardPagingDataGrid), new PropertyMetadata(0));
       /// <summary>
       /// 缓存的卡记录
       /// </summary>
       public Dictionary<ulong, SwingCardRecord> CardRecordDic { get; private set; }

       public void InitHistoryCount(Action callback)
       {
           string tmpReSql = string.Empty;
           // Same filter as the page query; without a filter, every row in the table is replayed.
           string tmpCondition = string.IsNullOrWhiteSpace(this.ConditionString) ? "1 = 1" : string.Format("MonitorType=1 and PersonnelID>0 {0}", this.ConditionString);
           // Rows are replayed oldest first, so each card ends with the state of its latest swipe.
           // This query is not paged.
           tmpReSql = string.Format(@"SELECT * FROM SwingCard WHERE {0} ORDER BY CreateDateTime ASC  ", tmpCondition);
           YKTCmdHelper.Cmd0x0008((dataTable) => {
               if (dataTable != null
                  && dataTable.Rows != null
                  && dataTable.Rows.Count > 0)
               {
                   SwingCardRecord tmpRecord;
                   foreach (DataRow dr in dataTable.Rows)
                   {
                       tmpRecord = CreateRecord(dr) as SwingCardRecord;
                       this.CheckSwingCard(tmpRecord);
                   }
               }
               // The callback runs whether or not any rows came back.
               callback();
           }, tmpReSql);
       }
       /// <summary>
       /// 检查该记录是否在场 
       /// </summary>
       /// <param name="record"></param>
       public void CheckSwingCard(SwingCardRecord record)
       {
           ulong tmpCardNo;
           // A record is skipped unless it has a door, a card number that parses as ulong, and
           // MonitorType.Device. A card number with letters, or one beyond the ulong range, is
           // ignored.
           if (record != null && record.DoorGuid != IdentityGUID.Empty &&
               !string.IsNullOrWhiteSpace(record.CardNo) && ulong.TryParse(record.CardNo, out tmpCardNo) && record.MonitorType == MonitorType.Device)
           {
               // A record with the default AccessSign is neither an entry nor an exit and changes
               // nothing.
               if (record.AccessSign == default(AccessSignType))
               {
                   return;
               }
               #region 考勤点
               switch (record.DoorGuid.TypeID)
               {
               case ObjectType.BHCommDoor:
                   // State is cast to each door family's own enum, so the same number means
                   // different things in each case. Door types not listed here change nothing.
                   ReadCardRecordState digitalState = (ReadCardRecordState)record.State;
                   if ((digitalState == ReadCardRecordState.ValidOpenDoor)||
                       (digitalState == ReadCardRecordState.CardAndPwd)||
                       (digitalState == ReadCardRecordState.RepeatReadCard)||
                       ((int)digitalState == byte.MaxValue)
                       )
                   {
                       // For this family, any accepted state whose AccessSign is not IN counts as
                       // an exit.
                       if (record.AccessSign == AccessSignType.IN)
                       {
                           Add(tmpCardNo, record);
                       }
                       else { Remove(tmpCardNo); }
                   }
                   return;
               case ObjectType.DK402Door:
                   Selnetix.Mellatro.Struct.StateType tmpMellatroState = (Selnetix.Mellatro.Struct.StateType)record.State;
                   // For this family only card successes can add an entry. A byte.MaxValue state is
                   // accepted in both groups.
                   if ((tmpMellatroState == Selnetix.Mellatro.Struct.StateType.InUserWriteCardToDoor)
                       || (tmpMellatroState == Selnetix.Mellatro.Struct.StateType.OutUserWriteCardToDoor)
                       || ((int)tmpMellatroState == byte.MaxValue)
                       )
                   {
                       if (record.AccessSign == AccessSignType.IN)
                       {
                           Add(tmpCardNo, record);
                       }
                   }
                   else if (((int)tmpMellatroState == byte.MaxValue)
                       )
                   {
                       if (record.AccessSign == AccessSignType.Out)
                       {
                           Remove(tmpCardNo);
                       }
                   }
                   return;
               case ObjectType.S7Door:
                   // Same rules as the DK402 branch, using the S7 state enum.
                   Selnetix.S7.Struct.StateType tmpS7State = (Selnetix.S7.Struct.StateType)record.State;
                   if ((tmpS7State == Selnetix.S7.Struct.StateType.InUserWriteCardToDoor)
                       || (tmpS7State == Selnetix.S7.Struct.StateType.OutUserWriteCardToDoor)
                       || ((int)tmpS7State == byte.MaxValue)
                       )
                   {
                       if (record.AccessSign == AccessSignType.IN)
                       {
                           Add(tmpCardNo, record);
                       }
                   }
                   else if (((int)tmpS7State == byte.MaxValue)
                       )
                   {
                       if (record.AccessSign == AccessSignType.Out)
                       {
                           Remove(tmpCardNo);
                       }
                   }
                   return;
               case ObjectType.F390CommDoor:
                   VerifyMode digitalState2 = (VerifyMode)record.State;
                   // Only these verification modes count; any other mode changes nothing.
                   if ((digitalState2 == VerifyMode.LOG_CARDVERIFY)||
                       (digitalState2 == VerifyMode.LOG_FPVERIFY)||
                       (digitalState2 == VerifyMode.LOG_CARDFP_VERIFY)||
                       (digitalState2 == VerifyMode.LOG_FPCARD_VERIFY)||
                       (digitalState2 == VerifyMode.LOG_PASSFP_VERIFY)||
                       (digitalState2 == VerifyMode.LOG_FPPASS_VERIFY)||
                       (digitalState2 == VerifyMode.LOG_PASSVERIFY)
                       )
                   {
                       if (record.AccessSign == AccessSignType.IN)
                       {
                           Add(tmpCardNo, record);
                       }
                       else { Remove(tmpCardNo); }
                   }
                   return;
               }
               #endregion
           }
       }
       private void Add(ulong tmpCardNo, SwingCardRecord record)
       {
           // An IN for a card already present overwrites its record, but InCount still rises.
           // InCount therefore counts IN swipes, not distinct people.
           if(!CardRecordDic.ContainsKey(tmpCardNo))
           {
               CardRecordDic.Add(tmpCardNo, record);
           }
           else
           {
               CardRecordDic[tmpCardNo] = record;
           }
           InCount++;
       }
       private void Remove(ulong tmpCardNo)
       {
           // FieldCount falls only when the card was present, has a bound personnel node, and the
           // count would stay non-negative. OutCount rises on every call, even for cards that were
           // not present.
           if (CardRecordDic.ContainsKey(tmpCardNo))
           {
               CardRecordDic.Remove(tmpCardNo);
               BaseViewNode tmpNode = PersonnelTreeHelper.Single.GetBindingPersonnel(tmpCardNo.ToString());
               if (FieldCount - 1 >= 0 && tmpNode != null)
               {
                   FieldCount--;
               }
           }
           OutCount++;
       }
       public void Reset()
       {
           // Clears the rows, the card cache and all three counters together, so a new replay
           // starts from zero.
           this.RecordList.Clear();
           CardRecordDic.Clear();
           FieldCount = 0;
           InCount = 0;
           OutCount = 0;
       }
    }
}
