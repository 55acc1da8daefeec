/*
 * Card maps one card record between three forms: the stream form used by BaseObject serialization,
 * a DataRow from the CardInfo table, and SQL text that inserts, updates or deletes rows for SQL
 * Server or MySQL. The CardNo setter turns every assigned value into a plain unsigned decimal
 * string or an empty string. tCardNo reads that value back as a number, and Insert and Update use
 * it as their gate. The database methods build SQL for DBServiceHelper.CurrentDBType, pass it to
 * DBServiceHelper.DBService and report through a callback. GetCardInfo chains a query and two
 * cache lookups to return a card together with its person.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.Data;
using System.IO;
namespace Selnetix.DataStructure
{
    public class Card : BaseObject
    {
        public override ObjectType ObjectType
        {
            get { return DataStructure.ObjectType.Card; }
        }

        /// <summary>
        /// Holds either an empty string or a digit string produced by the CardNo setter, because
        /// nothing else assigns it.
        /// </summary>
        private string m_CardNo;
        public string CardNo
        {
            get { return m_CardNo; }
            // Parses the value as ulong and stores the canonical form. "007" becomes "7" and " 42
            // " becomes "42". "-1", "12a", an empty string, null and anything above ulong.MaxValue
            // all become empty.
            set
            {
                ulong r;
                if (ulong.TryParse(value, out r))
                {
                    m_CardNo = r.ToString();
                }
                else
                {
                    m_CardNo = string.Empty;
                }
            }
        }

        public int PersonnelID { get; set; }
        public int CardType { get; set; }
        public int CardState { get; set; }

        /// <summary>
        /// Numeric view of CardNo. It is 0 when CardNo is unset, empty or "0", which is how Insert
        /// and Update decide whether the card number is usable.
        /// </summary>
        public ulong tCardNo
        {
            get
            {
                ulong t = 0;
                if (ulong.TryParse(CardNo, out t))
                {
                    return t;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Writes the four card fields in a fixed order: CardNo, PersonnelID, CardType, CardState.
        /// ReadRestData must consume them in the same order, so a new field has to be added to both
        /// methods at the same position. Base class fields are not written here.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            BaseParseUtility.WriteObject(stream, this.CardNo);
            BaseParseUtility.WriteObject(stream, this.PersonnelID);
            BaseParseUtility.WriteObject(stream, this.CardType);
            BaseParseUtility.WriteObject(stream, this.CardState);
        }

        /// <summary>
        /// Reads the fields back in write order, and each read advances offSet past the value.
        /// CardNo passes through its setter again, and Name is set to the card number, as
        /// FillObject also does.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            this.CardNo = BaseParseUtility.ReadString(fullData, ref offSet);
            this.PersonnelID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.CardType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.CardState = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Name = this.CardNo;
        }

        public override void FillObject(System.Data.DataRow dataRow, Action<bool, string> resultAction)
        {
            // With a null row the method returns at once, and the callback is not invoked.
            if (dataRow == null)
            {
                return;
            }
            try
            {
                // Any failure while reading or converting a column is caught below and reported
                // through the callback with the exception message. Fields assigned before the
                // failure keep their new values.
                this.ID = dataRow["ID"].GetData<Int32>();
                this.ServiceID = dataRow["ServiceID"].GetData<Int32>();
                this.CardNo = dataRow["CardNo"].GetData<string>();
                this.PersonnelID = dataRow["PersonnelID"].GetData<Int32>();
                this.CardType = dataRow["CardType"].GetData<Int32>();
                this.CardState = dataRow["CardState"].GetData<Int32>();
                this.Name = this.CardNo;
                // Parent is not read from the row; it is built as an Organize identity with ID 1
                // and this card's ServiceID.
                this.Parent = new IdentityGUID(ObjectType.Organize, 1, this.ServiceID);
                this.CreateDateTime = dataRow["CreateDateTime"].GetData<DateTime>();
                this.ModifyDateTime = dataRow["ModifyDateTime"].GetData<DateTime>();
                if (resultAction != null)
                {
                    resultAction.Invoke(true, string.Empty);
                }
            }
            catch (Exception ex)
            {
                if (resultAction != null)
                {
                    resultAction.Invoke(false, ex.Message);
                }
            }
        }

        /// <summary>
        /// Inserts the card as a new CardInfo row. The row's ID comes from this.ID, so ID must be
        /// set before calling, and both timestamps get the same local time.
        /// </summary>
        public override void Insert(Action<bool, string> resultAction)
        {
            string sqlStr = string.Empty;
            DateTime time = DateTime.Now;
            // tCardNo is 0 for an empty or zero card number. In that case no SQL runs and the
            // callback receives failure with a fixed message.
            if (this.tCardNo > 0)
            {
                // An unlisted database type gets the SQL Server text, because default shares that
                // case. The two forms differ only in bracket versus backtick quoting.
                switch (DBServiceHelper.CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                    default:
                        // Arguments map in order. {2} is tCardNo, the parsed number, written as a
                        // quoted literal. {5} and {6} are the same timestamp in yyyy-MM-dd
                        // HH:mm:ss form.
                        sqlStr = string.Format(@"
                        INSERT INTO [CardInfo]
                                   ([ID]
                                   ,[PersonnelID]
                                   ,[CardNo]
                                   ,[CardType]
                                   ,[CardState]
                                   ,[CreateDateTime]
                                   ,[ModifyDateTime] 
                                   ,[ServiceID])
                             VALUES
                                   ({0}
                                   ,{1}
                                   ,'{2}'
                                   ,{3}
                                   ,{4}
                                   ,'{5}'
                                   ,'{6}'
                                   ,{7})", this.ID, this.PersonnelID, this.tCardNo, this.CardType, this.CardState,
                                    (time).ToString("yyyy-MM-dd HH:mm:ss"), time.ToString("yyyy-MM-dd HH:mm:ss"), this.ServiceID);
                        break;

                    case DataBaseType.MySql:
                        sqlStr = string.Format(@"
                        INSERT INTO `CardInfo`
                                   (`ID`
                                   ,`PersonnelID`
                                   ,`CardNo`
                                   ,`CardType`
                                   ,`CardState`
                                   ,`CreateDateTime`
                                   ,`ModifyDateTime` 
                                   ,`ServiceID`)
                             VALUES
                                   ({0}
                                   ,{1}
                                   ,'{2}'
                                   ,{3}
                                   ,{4}
                                   ,'{5}'
                                   ,'{6}'
                                   ,{7})", this.ID, this.PersonnelID, this.tCardNo, this.CardType, this.CardState,
                                    time.ToString("yyyy-MM-dd HH:mm:ss"), time.ToString("yyyy-MM-dd HH:mm:ss"), this.ServiceID);
                        break;
                }

                // Success is reported when the executor passes no exception. The first callback
                // argument is not used.
                DBServiceHelper.DBService.ExcuteSqlNonQuery(sqlStr, (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction.Invoke(true, string.Empty);
                        }
                        else
                        {
                            resultAction.Invoke(false, ex.Message);
                        }
                    }
                });
            }
            else
            {
                resultAction.Invoke(false, "卡号格式不正确");
            }
        }

        /// <summary>
        /// Rewrites PersonnelID, CardNo, CardType and CardState on the row that matches both ID and
        /// ServiceID. Only ModifyDateTime is refreshed, so CreateDateTime keeps its value. The same
        /// card-number check as Insert applies.
        /// </summary>
        public override void Update(Action<bool, string> resultAction)
        {
            string sqlStr = string.Empty;
            DateTime time = DateTime.Now;
            if (this.tCardNo > 0)
            {
                switch (DBServiceHelper.CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                    default:
                        // The placeholder numbers do not follow argument order. {4} and {5} are ID
                        // and ServiceID in the WHERE clause and {6} is the timestamp, so the
                        // argument list and the text must be edited together.
                        sqlStr = string.Format(@"
UPDATE [CardInfo]
   SET 
       [PersonnelID] = {0}
      ,[CardNo] =  '{1}'
      ,[CardType] =  {2}
      ,[CardState] =  {3}
      ,[ModifyDateTime] = '{6}'
 WHERE [ID] = {4} and [ServiceID] = {5}", this.PersonnelID, this.CardNo, this.CardType, this.CardState,
            this.ID, this.ServiceID, time.ToString("yyyy-MM-dd HH:mm:ss"));
                        break;

                    case DataBaseType.MySql:
                        sqlStr = string.Format(@"
UPDATE `CardInfo`
   SET 
       `PersonnelID` = {0}
      ,`CardNo` =  '{1}'
      ,`CardType` =  {2}
      ,`CardState` =  {3}
      ,`ModifyDateTime` = '{6}'
 WHERE `ID` = {4} and `ServiceID` = {5}", this.PersonnelID, this.CardNo, this.CardType, this.CardState,
            this.ID, this.ServiceID, time.ToString("yyyy-MM-dd HH:mm:ss"));
                        break;
                }

                // Only the exception is checked, not an affected-row count. Otherwise results are
                // reported the same way as Insert.
                DBServiceHelper.DBService.ExcuteSqlNonQuery(sqlStr, (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction.Invoke(true, string.Empty);
                        }
                        else
                        {
                            resultAction.Invoke(false, ex.Message);
                        }
                    }
                });
            }
            else
            {
                resultAction.Invoke(false, "卡号格式不正确");
            }
        }

        /// <summary>
        /// Deletes by ID and ServiceID together and does not check the card number, so it also
        /// works for a card whose number did not parse.
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string sqlStr = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sqlStr = string.Format(@"DELETE FROM [CardInfo] Where [ID] = {0} and [ServiceID] = {1}", this.ID, this.ServiceID);
                    break;

                case DataBaseType.MySql:
                    sqlStr = string.Format(@"DELETE FROM `CardInfo` Where `ID` = {0} and `ServiceID` = {1}", this.ID, this.ServiceID);
                    break;
            }


            DBServiceHelper.DBService.ExcuteSqlNonQuery(sqlStr, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction.Invoke(true, string.Empty);
                    }
                    else
                    {
                        resultAction.Invoke(false, ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Finds the first CardInfo row with the given number, then resolves the Card and its
        /// Personnel through the cache managers rather than from the row. The callback gets (card,
        /// personnel) when the row has a positive PersonnelID. It gets (null, null) when the query
        /// fails, no row matches, the row has no person, or the personnel manager cannot be found.
        /// </summary>
        public static void GetCardInfo(string cardNo, Action<Card, Personnel> resultAction)
        {
            string sqlStr = string.Empty;
            // Doubles single quotes so the number stays inside its quoted literal: O'1 becomes
            // O''1. A null argument is treated as empty. The number is matched as given, without
            // passing through the CardNo setter.
            string safeCardNo = (cardNo ?? string.Empty).Replace("'", "''");
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sqlStr = string.Format("SELECT TOP 1 [ID] ,[PersonnelID] ,[CardNo],[ServiceID] FROM [CardInfo] WHERE CardNo = '{0}'", safeCardNo);
                    break;

                case DataBaseType.MySql:
                    // MySQL also treats a backslash as an escape in string literals, so
                    // backslashes are doubled in addition to the quotes.
                    sqlStr = string.Format("SELECT ID ,PersonnelID ,CardNo,ServiceID FROM CardInfo WHERE CardNo = '{0}' limit 1", safeCardNo.Replace("\\", "\\\\"));
                    break;
            }


            DBServiceHelper.DBService.ExcuteSqlQuery(sqlStr, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        // Columns are read by position, so they follow the SELECT list: ID,
                        // PersonnelID, CardNo, ServiceID.
                        int id = dataTable.Rows[0][0].GetData<Int32>();
                        int personnelID = dataTable.Rows[0][1].GetData<Int32>();
                        string cNo = dataTable.Rows[0][2].GetData<string>();
                        int serviceId = dataTable.Rows[0][3].GetData<Int32>();
                        BaseObjectManager manager;
                        if (BaseObjectManager.TryGetInstanceManager(ObjectType.Card, out manager))
                        {
                            // The card comes from the cache by the row's ID. Its result flag is
                            // not checked. cardObj is later cast with as Card, which gives null if
                            // the cached object is not a Card.
                            manager.TryGetCacheItem(ObjectType.Card, id,
                            (result, cardObj) =>
                            {
                                if (resultAction != null)
                                {
                                    // A row without a positive PersonnelID is reported as (null,
                                    // null), even though the card itself was found.
                                    if (personnelID > 0)
                                    {
                                        BaseObjectManager personnelManager;
                                        if (BaseObjectManager.TryGetInstanceManager(ObjectType.Personnel, out personnelManager))
                                        {
                                            personnelManager.TryGetCacheItem(ObjectType.Personnel, personnelID,
                                                (result2, personnel2) =>
                                                {
                                                    if (resultAction != null)
                                                    {
                                                        resultAction.Invoke(cardObj as Card, personnel2 as Personnel);
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            if (resultAction != null)
                                            {
                                                resultAction.Invoke(null, null);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction.Invoke(null, null);
                                        }
                                    }
                                }
                            });
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction.Invoke(null, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(null, null);
                    }
                }
            });
        }
    }
}
