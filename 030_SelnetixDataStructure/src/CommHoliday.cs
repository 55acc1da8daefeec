/*
 * Represents a named holiday with a color, a list of month-day dates and a set of personnel IDs,
 * raising change notifications through OnPropertyChanged. The color is kept twice: RGB holds
 * seven-character text such as #FF8000, and Brush holds the brush that Read and FillObject build
 * from it; only RGB is serialized or stored. Write and Read share one binary layout, while Insert
 * and Update store the dates and personnel IDs as two separate blobs that FillObject decodes, each
 * from offset 0. The SQL methods choose quoting from DBServiceHelper.CurrentDBType and report
 * through an optional callback.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace Selnetix.DataStructure
{
    public class CommHoliday : BaseNotifyPropertyChanged, IStructSerializable, ICloneable
    {
        /// <summary>
        /// Starts both collections empty rather than null, so Write, Insert and Update can call
        /// ToList on a fresh instance.
        /// </summary>
        public CommHoliday()
        {
            this.DateList = new System.Collections.ObjectModel.ObservableCollection<HolidayTime>();
            this.PersonnelIDList = new HashSet<int>();
        }

        public int ID { get; set; }

        /// <summary>
        /// A plain auto-property with no notification, and setting it does not rebuild Brush; only
        /// Read and FillObject turn RGB into a brush.
        /// </summary>
        public string RGB { get; set; }

        private string m_Name;
        public string Name { get { return m_Name; } set { m_Name = value; this.OnPropertyChanged("Name"); } }

        /// <summary>
        /// Starts as Lime and keeps its current value whenever RGB is not seven characters long.
        /// Setting Brush does not write back into RGB, so a color set only through Brush is neither
        /// serialized nor stored.
        /// </summary>
        private SolidColorBrush m_Brush = Brushes.Lime;
        public SolidColorBrush Brush
        {
            get
            {
                return m_Brush;
            }
            set
            {
                m_Brush = value;
                this.OnPropertyChanged("Brush");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<HolidayTime> m_DateList;
        public System.Collections.ObjectModel.ObservableCollection<HolidayTime> DateList { get { return m_DateList; } set { m_DateList = value; this.OnPropertyChanged("DateList"); } }

        private HashSet<int> m_PersonnelIDList;
        public HashSet<int> PersonnelIDList { get { return m_PersonnelIDList; } set { m_PersonnelIDList = value; OnPropertyChanged("PersonnelIDList"); } }

        private string m_Remark;
        public string Remark { get { return m_Remark; } set { m_Remark = value; this.OnPropertyChanged("Remark"); } }

        private DateTime m_CreateTime;
        /// <summary>
        /// Also raises a change for CreateTimeDes, because that text is recomputed from CreateTime
        /// on every get.
        /// </summary>
        public DateTime CreateTime { get { return m_CreateTime; } set { m_CreateTime = value; this.OnPropertyChanged("CreateTime"); this.OnPropertyChanged("CreateTimeDes"); } }

        /// <summary>
        /// Uses a 24-hour clock with whole seconds, so 2:05:09.7 PM shows as 14:05:09 after the
        /// date.
        /// </summary>
        public string CreateTimeDes { get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); } }

        private DateTime m_ModifyTime;
        public DateTime ModifyTime { get { return m_ModifyTime; } set { m_ModifyTime = value; this.OnPropertyChanged("ModifyTime"); this.OnPropertyChanged("ModifyTimeDes"); } }

        public string ModifyTimeDes { get { return ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"); } }

        private bool m_IsChecked;
        public bool IsChecked { get { return m_IsChecked; } set { m_IsChecked = value; this.OnPropertyChanged("IsChecked"); } }

        /// <summary>
        /// Reads in Write's order, collecting dates and personnel IDs into locals first and then
        /// wrapping them in a new ObservableCollection and HashSet, so each replacement raises a
        /// single change notification. Duplicate IDs in the stored list collapse into one.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.RGB = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);

            var dateList = BaseParseUtility.ReadClassList<List<HolidayTime>, HolidayTime>(buffer, ref offSet);
            var pList = BaseParseUtility.ReadObject<List<int>, int>(buffer, ref offSet);
            this.Remark = BaseParseUtility.ReadString(buffer, ref offSet);
            this.CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.ModifyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);

            this.DateList = new System.Collections.ObjectModel.ObservableCollection<HolidayTime>(dateList);
            this.PersonnelIDList = new HashSet<int>(pList);

            // Only seven-character text is converted: characters 1-2, 3-4 and 5-6 are parsed as
            // hex red, green and blue, and the first character is skipped unchecked. For example
            // #FF8000 gives 255, 128, 0. Non-hex text makes byte.Parse throw after every other
            // field has been set.
            if (!String.IsNullOrWhiteSpace(RGB) && RGB.Length == 7)
            {
                var r = byte.Parse(RGB.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                var g = byte.Parse(RGB.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                var b = byte.Parse(RGB.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);

                Brush = new SolidColorBrush(Color.FromRgb(r, g, b));
            }
        }

        /// <summary>
        /// The personnel set is written as a list in the set's enumeration order; Read turns it
        /// back into a set, so that order carries no meaning.
        /// </summary>
        public byte[] Write()
        {
            var stream = new MemoryStream();

            stream.WriteObject(this.ID);
            stream.WriteObject(this.RGB);
            stream.WriteObject(this.Name);
            stream.WriteClassList<List<HolidayTime>, HolidayTime>(this.DateList.ToList());
            stream.WriteObject<List<int>, int>(this.PersonnelIDList.ToList());
            stream.WriteObject(this.Remark);
            stream.WriteObject(this.CreateTime);
            stream.WriteObject(this.ModifyTime);

            return stream.ToArray();
        }

        /// <summary>
        /// Doubles single quotes for both databases and, on MySQL, also backslashes, which MySQL
        /// treats as escapes in string literals; null stays null.
        /// </summary>
        private static string EscapeSqlText(string value, bool mySql)
        {
            if (value == null)
            {
                return null;
            }
            value = value.Replace("'", "''");
            return mySql ? value.Replace("\\", "\\\\") : value;
        }

        /// <summary>
        /// Stores the two collections as separate blobs, each beginning at its own offset 0, which
        /// is how FillObject reads them back. Both time columns get the current clock time rather
        /// than the object's CreateTime or ModifyTime, and neither those properties nor ID is
        /// updated on the object.
        /// </summary>
        public void Insert(Action<bool, string> resultAction)
        {
            var now = DateTime.Now;

            string sql;

            MemoryStream dateListStream = new MemoryStream();
            MemoryStream pListStream = new MemoryStream();

            dateListStream.WriteClassList<List<HolidayTime>, HolidayTime>(this.DateList.ToList());
            pListStream.WriteObject<List<int>, int>(this.PersonnelIDList.ToList());

            var buffer = this.Write();

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // Placeholders 2 and 3 take the dash-free hex of the date and personnel blobs,
                    // so bytes 01-0A become 0x010A.
                    sql = string.Format(@"INSERT INTO [CommHoliday]
           ([Name]
           ,[Brush]
           ,[Date]
           ,[PersonnelIDList]
           ,[Remark]
           ,[CreateTime]
           ,[ModifyTime])
     VALUES
           ('{0}'
           ,'{1}'
           ,0x{2}
           ,0x{3}
           ,'{4}'
           ,'{5}'
           ,'{6}')"
           , EscapeSqlText(this.Name, false), EscapeSqlText(this.RGB, false), BitConverter.ToString(dateListStream.ToArray()).Replace("-", ""), BitConverter.ToString(pListStream.ToArray()).Replace("-", ""), EscapeSqlText(this.Remark, false), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"INSERT INTO `CommHoliday`
                       (`Name`
                       ,`Brush`
                       ,`Date`
                       ,`PersonnelIDList`
                       ,`Remark`
                       ,`CreateTime`
                       ,`ModifyTime`)
                 VALUES
                       ('{0}'
                       ,'{1}'
                       ,0x{2}
                       ,0x{3}
                       ,'{4}'
                       ,'{5}'
                       ,'{6}')",
     EscapeSqlText(this.Name, true), EscapeSqlText(this.RGB, true), BitConverter.ToString(dateListStream.ToArray()).Replace("-", ""), BitConverter.ToString(pListStream.ToArray()).Replace("-", ""), EscapeSqlText(this.Remark, true), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql
                , delegate (int erc, Exception exception)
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
                }
                , false
                );
        }

        /// <summary>
        /// 修改节假日
        /// </summary>
        public void Update(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // ModifyTime is set on the object before the statement is built, raising ModifyTime
            // and ModifyTimeDes changes, so it changes even if the statement later fails. The same
            // value is written to the row, and CreateTime is left untouched.
            ModifyTime = DateTime.Now;
            MemoryStream dateListStream = new MemoryStream();
            MemoryStream pListStream = new MemoryStream();

            dateListStream.WriteClassList<List<HolidayTime>, HolidayTime>(this.DateList.ToList());
            pListStream.WriteObject<List<int>, int>(this.PersonnelIDList.ToList());

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // Placeholder 6 is ID, which selects the row; the other placeholders follow
                    // the column order in the SET list.
                    sql = string.Format(@"
    UPDATE [CommHoliday]
       SET [Name] = '{0}'
          ,[Brush] = '{1}'
          ,[Date] = 0x{2}
          ,[PersonnelIDList] = 0x{3}
          ,[Remark] = '{4}'
          ,[ModifyTime] = '{5}'
     WHERE [ID] = {6}", EscapeSqlText(Name, false), EscapeSqlText(this.RGB, false), BitConverter.ToString(dateListStream.ToArray()).Replace("-", ""), BitConverter.ToString(pListStream.ToArray()).Replace("-", ""), EscapeSqlText(Remark, false), ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"
    UPDATE `CommHoliday`
       SET `Name` = '{0}'
          ,`Brush` = '{1}'
          ,`Date` = 0x{2}
          ,`PersonnelIDList` = 0x{3}
          ,`Remark` = '{4}'
          ,`ModifyTime` = '{5}'
     WHERE `ID` = {6}", EscapeSqlText(Name, true), EscapeSqlText(this.RGB, true), BitConverter.ToString(dateListStream.ToArray()).Replace("-", ""), BitConverter.ToString(pListStream.ToArray()).Replace("-", ""), EscapeSqlText(Remark, true), ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"), ID);
                    break;
            }
            // resultAction receives (true, empty string) when no exception is passed back,
            // otherwise (false, the exception message); a null resultAction drops the outcome.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql
                , delegate (int erc, Exception ex)
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction(true, string.Empty);
                        }
                        else
                        {
                            resultAction(false, ex.Message);
                        }
                    }
                }
                , false
                );
        }

        /// <summary>
        /// 删除节假日
        /// </summary>
        public void Delete(Action<bool, string> resultAction)
        {
            // Deletes by ID alone; MySql gets backticks and every other database type falls to the
            // bracket form.
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sql = string.Format(@"DELETE FROM [CommHoliday] WHERE [ID] = {0}", this.ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"DELETE FROM `CommHoliday` WHERE `ID` = {0}", this.ID);
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
            sql
            , delegate (int erc, Exception exception)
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
            }
            , false
            );
        }

        /// <summary>
        /// Copies ID, RGB, Name, Brush, Remark and both times. DateList and PersonnelIDList are
        /// assigned by reference, so clone and original share the same collections and an edit
        /// through one shows in the other. IsChecked is not copied and starts false.
        /// </summary>
        public object Clone()
        {
            var dt = new CommHoliday();
            dt.ID = this.ID;
            dt.RGB = this.RGB;
            dt.Name = this.Name;
            dt.Brush = this.Brush;
            dt.DateList = this.DateList;
            dt.PersonnelIDList = this.PersonnelIDList;
            dt.Remark = this.Remark;
            dt.CreateTime = this.CreateTime;
            dt.ModifyTime = this.ModifyTime;

            return dt;
        }

        /// <summary>
        /// Builds a new instance from a row with the columns ID, Brush, Name, CreateTime,
        /// ModifyTime, Remark, Date and PersonnelIDList; the Brush column holds the RGB text, not a
        /// brush.
        /// </summary>
        public static CommHoliday FillObject(DataRow row)
        {
            var model = new CommHoliday();
            model.ID = DBHelper.GetData<int>(row["ID"]);
            model.RGB = DBHelper.GetData<string>(row["Brush"]);
            model.Name = DBHelper.GetData<string>(row["Name"]);
            model.CreateTime = DBHelper.GetData<DateTime>(row["CreateTime"]);
            model.ModifyTime = DBHelper.GetData<DateTime>(row["ModifyTime"]);
            model.Remark = DBHelper.GetData<string>(row["Remark"]);

            var dateBuffer = DBHelper.GetData<byte[]>(row["Date"]);
            var personnelIDBuffer = DBHelper.GetData<byte[]>(row["PersonnelIDList"]);

            var offset = 0;
            var dateList = BaseParseUtility.ReadClassList<List<HolidayTime>, HolidayTime>(dateBuffer, ref offset);
            // Reset because the personnel IDs are a separate blob starting at its own offset 0,
            // not a continuation of the date blob.
            offset = 0;
            var pList = BaseParseUtility.ReadObject<List<int>, int>(personnelIDBuffer, ref offset);

            model.DateList = new System.Collections.ObjectModel.ObservableCollection<HolidayTime>(dateList);
            model.PersonnelIDList = new HashSet<int>(pList);

            // Same seven-character conversion as in Read; a row whose Brush text has another
            // length keeps the default Lime brush.
            if (!String.IsNullOrWhiteSpace(model.RGB) && model.RGB.Length == 7)
            {
                var r = byte.Parse(model.RGB.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                var g = byte.Parse(model.RGB.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                var b = byte.Parse(model.RGB.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);

                model.Brush = new SolidColorBrush(Color.FromRgb(r, g, b));
            }

            return model;
        }
    }
}
