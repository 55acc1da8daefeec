/*
 * Keeps one person's attendance arrangement and moves it between memory, a compact byte blob and
 * the AttendanceArrange table. The arrangement is a date-sorted map from dates to integers plus a
 * set of excluded dates. Write and Read define the blob layout, and the database methods store
 * that blob whole in the Data column, keyed by PersonnelID. GetAttendanceArrange loads a row and
 * rebuilds an instance through Read, Insert and Update embed the output of Write as a hex literal,
 * and Delete removes rows by PersonnelID. Each database method treats any type other than MySql as
 * SQL Server and reports its outcome through a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.IO;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// Write and Read must agree on field order: PersonnelID, entry count, each date and integer
    /// pair, then the excluded-date count and the dates; changing one side alone misaligns every
    /// later field.
    /// </summary>
    [Serializable]
    public class AttendanceArrange:BaseNotifyPropertyChanged, IStructSerializable
    {
        public int PersonnelID { get; set; }
        /// <summary>
        /// Being a SortedDictionary, its entries are written in ascending date order and each date
        /// appears once.
        /// </summary>
        public SortedDictionary<DateTime,int> ArrangeClassesDic { get; set; }
        /// <summary>
        /// A HashSet drops repeated dates and has no defined enumeration order, so equal contents
        /// may serialize these dates in different orders.
        /// </summary>
        public HashSet<DateTime> EncludeArrangeClassesList{get;set;}
        /// <summary>
        /// Both collections start empty, so a fresh instance writes just PersonnelID and two zero
        /// counts.
        /// </summary>
        public AttendanceArrange()
        {
            ArrangeClassesDic = new SortedDictionary<DateTime,int>();
            EncludeArrangeClassesList = new HashSet<DateTime>();  
        }
        public byte[] Write()
        {
            MemoryStream mStream = new MemoryStream();
            BaseParseUtility.WriteObject(mStream, PersonnelID);
            // The count prefix tells Read how many pairs to consume; with two dates the stream
            // holds 2, then date, int, date, int.
            BaseParseUtility.WriteObject(mStream, ArrangeClassesDic.Count);
            foreach (var item in ArrangeClassesDic)
            {
                BaseParseUtility.WriteObject(mStream, item.Key);
                BaseParseUtility.WriteObject(mStream, item.Value);
            }
            BaseParseUtility.WriteObject(mStream,EncludeArrangeClassesList.Count);
            foreach (var item in EncludeArrangeClassesList)
            {
                BaseParseUtility.WriteObject(mStream, item);
            }
            
            return mStream.ToArray();
        }
        /// <summary>
        /// Starts at offSet and advances it past every value consumed, so a caller can keep reading
        /// what follows; both collections are replaced first so old contents never mix in.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ArrangeClassesDic = new SortedDictionary<DateTime, int>();
            EncludeArrangeClassesList = new HashSet<DateTime>();
            PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            int dicCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                DateTime key = BaseParseUtility.ReadDateTime(buffer, ref offSet);
                int value = BaseParseUtility.ReadInt32(buffer, ref offSet);
                // If the blob holds a date twice, the first value is kept and the later one
                // skipped, though its bytes are still consumed.
                if (!ArrangeClassesDic.ContainsKey(key))
                {
                    ArrangeClassesDic.Add(key, value);
                }
            }
            int encludeCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < encludeCount; i++)
            {
                DateTime val = BaseParseUtility.ReadDateTime(buffer, ref offSet);
                EncludeArrangeClassesList.Add(val);
            }
        }

        /// <summary>
        /// Answers through resultAction with (true, instance) when a row exists, (true, null) when
        /// none does, and (false, null) when the query raises an exception; only the first row's
        /// first column is used.
        /// </summary>
        public static void GetAttendanceArrange(int personnelID,Action<bool, AttendanceArrange> resultAction)
        {
            System.String sql = String.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                sql = String.Format("SELECT TOP 1 Data FROM AttendanceArrange WHERE PersonnelID={0}", personnelID);
                break;
                case DataBaseType.MySql:
                sql = String.Format("SELECT Data FROM AttendanceArrange WHERE PersonnelID={0} limit 1",  personnelID);
                break;
            }
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        int offSet = 0;
                        // Parsing starts at offset 0 because the Data column holds only this
                        // object's blob.
                        byte[] arrangeSchedule = DBHelper.GetData<byte[]>(dataTable.Rows[0][0]);
                        AttendanceArrange arrange = new AttendanceArrange();
                        arrange.Read(arrangeSchedule,ref offSet);

                        if (resultAction != null)
                        {
                            resultAction(true, arrange);
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(true, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction(false, null);
                    }
                }
            });
        }

        /// <summary>
        /// Serializes the current state and inserts it as a new row without checking for an
        /// existing one; the callback gets (true, "") or false with the exception message.
        /// </summary>
        public virtual void Insert(Action<Boolean, string> resultAction)
        {
            System.String sql = String.Empty;
            Byte[] content = Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                default:
                // Bytes 0x0A and 0x1B give "0A-1B" from BitConverter, then "0A1B" without dashes,
                // so the SQL contains 0x0A1B.
                sql = String.Format(@"  
                    INSERT INTO [AttendanceArrange]
                        ([PersonnelID]
                        ,[Data])
                        VALUES
                        ({0}
                        ,0x{1})", 
                    this.PersonnelID
                    , BitConverter.ToString(content).Replace("-", ""));
                break;
                case Selnetix.DataBase.DataBaseType.MySql:
                // On MySql an empty array becomes a single zero byte, so the literal is 0x00
                // rather than 0x with no digits.
                if (content != null && content.Length == 0)
                    content = new byte[] { 0 };
                sql = String.Format(@"  
                    INSERT INTO `AttendanceArrange`
                        (`PersonnelID`
                        ,`Data`)
                        VALUES
                        ({0}
                        ,0x{1})",
                    this.PersonnelID
                    , BitConverter.ToString(content).Replace("-", ""));
                break;
            }
 
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (resultAction != null)
                {
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                }
            });
        }

        /// <summary>
        /// Overwrites Data for rows with this PersonnelID; success is judged only by the absence of
        /// an exception, so the callback gets true even when no row matches.
        /// </summary>
        public virtual void Update(Action<Boolean, string> resultAction)
        {
            System.String sql = String.Empty;
            Byte[] content = Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                sql = String.Format(@"
            UPDATE [AttendanceArrange]
            SET [Data] = 0x{1}
            WHERE [PersonnelID]={0}"
                    , PersonnelID
                    , BitConverter.ToString(content).Replace("-", ""));
                break;
                case DataBaseType.MySql:
                sql = String.Format(@"
            UPDATE `AttendanceArrange`
            SET `Data` = 0x{1}
            WHERE `PersonnelID`={0}"
                    , PersonnelID
                    , BitConverter.ToString(content).Replace("-", ""));
                break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (resultAction != null)
                {
                    if (exception == null)
                    {
                        resultAction(true, "");
                    }
                    else
                    {
                        resultAction(false, exception.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Removes every row for this PersonnelID, reporting through the callback as Update does.
        /// </summary>
        public virtual void Delete(Action<Boolean, string> resultAction)
        {
            String sql = String.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case Selnetix.DataBase.DataBaseType.SqlServer:
                default:
                sql = String.Format("DELETE FROM [AttendanceArrange] WHERE [PersonnelID] = {0}", PersonnelID);
                break;
                case Selnetix.DataBase.DataBaseType.MySql:
                sql = String.Format("DELETE FROM `AttendanceArrange` WHERE `PersonnelID` = {0}", PersonnelID);
                break;
            }            

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (resultAction != null)
                {
                    if (exception == null)
                    {
                        resultAction(true, "");
                    }
                    else
                    {
                        resultAction(false, exception.Message);
                    }
                }
            });
        }
    }
}
