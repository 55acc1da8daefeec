/*
 * Models a patrol route, an ordered list of patrol points, with change notification for bound
 * views and two ways to persist it. Read and Write serialize ID, Name, the point list and Remark,
 * in that order, as one byte array. The database path keeps Name and Remark in their own columns
 * and stores only the point list in the Data blob, which GetData produces and FillObject parses
 * back. Insert, Update and Delete choose MySQL backtick or bracket quoting from the current
 * database type and pass the statement to Excute, which reports success or the exception message
 * through a callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 巡更路线: 按顺序排列的巡更点(门). 数据库表PatrolRouteLine的Data列只存巡更点列表.
    /// </summary>
    public class PatrolRouteLine : BaseNotifyPropertyChanged, IStructSerializable
    {
        private string m_Name;

        private string m_Remark;

        private ObservableCollection<PatrolPointInfo> m_DoorList;

        private string m_DoorNames;

        /// <summary>
        /// 巡更点列表初始为空列表而不是null.
        /// </summary>
        public PatrolRouteLine()
        {
            // DoorCount dereferences DoorList, so the list is created here, before anything can
            // read the count.
            DoorList = new ObservableCollection<PatrolPointInfo>();
        }

        /// <summary>
        /// 巡更路线ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 巡更点列表, 按巡视顺序
        /// </summary>
        public ObservableCollection<PatrolPointInfo> DoorList
        {
            get { return m_DoorList; }
            set
            {
                m_DoorList = value;
                OnPropertyChanged("DoorList");
                // DoorCount has no setter of its own, so the list setter raises its notice. Adding
                // to or removing from the existing collection does not pass through this setter.
                OnPropertyChanged("DoorCount");
            }
        }

        /// <summary>
        /// 巡更点个数
        /// </summary>
        public int DoorCount
        {
            get { return DoorList.Count; }
        }

        /// <summary>
        /// 巡更点名称显示用, 不序列化也不存数据库
        /// </summary>
        public string DoorNames
        {
            get { return m_DoorNames; }
            set
            {
                m_DoorNames = value;
                OnPropertyChanged("DoorNames");
            }
        }

        #region IStructSerializable 成员
        /// <summary>
        /// The fields are read in the same order Write uses them: ID, Name, point list, Remark.
        /// Each call moves offSet past the value it consumed.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            var result = BaseParseUtility.ReadClassList<List<PatrolPointInfo>, PatrolPointInfo>(buffer, ref offSet);
            // The parsed List is copied into a new ObservableCollection and set through the
            // property, which raises both the DoorList and the DoorCount notices.
            DoorList = new ObservableCollection<PatrolPointInfo>(result);
            Remark = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// DoorNames is not written, so a Write followed by Read does not carry it across.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, ID);
            BaseParseUtility.WriteObject(ms, Name);
            // ToList takes a snapshot, because WriteClassList expects a List rather than the
            // observable collection.
            BaseParseUtility.WriteClassList<List<PatrolPointInfo>, PatrolPointInfo>(ms, DoorList.ToList());
            BaseParseUtility.WriteObject(ms, Remark);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a route from a PatrolRouteLine row. ID, Name and Remark come from their own
        /// columns, and the point list comes from the Data blob.
        /// </summary>
        public static PatrolRouteLine FillObject(DataRow row)
        {
            var routeLine = new PatrolRouteLine();
            routeLine.ID = DBHelper.GetData<int>(row["ID"]);
            routeLine.Name = DBHelper.GetData<string>(row["Name"]);
            routeLine.Remark = DBHelper.GetData<string>(row["Remark"]);
            // The blob holds only the list that GetData writes, so parsing starts at 0 with no ID
            // or Name in front of it.
            int offset = 0;
            var data = DBHelper.GetData<byte[]>(row["Data"]);
            var result = BaseParseUtility.ReadClassList<List<PatrolPointInfo>, PatrolPointInfo>(data, ref offset);
            routeLine.DoorList = new ObservableCollection<PatrolPointInfo>(result);
            return routeLine;
        }

        /// <summary>
        /// 巡更点列表按Write的列表格式存入Data列.
        /// </summary>
        private byte[] GetData()
        {
            MemoryStream ms = new MemoryStream();
            // This uses the same list call as Write, so the blob has the same layout as the middle
            // section of a Write stream.
            BaseParseUtility.WriteClassList<List<PatrolPointInfo>, PatrolPointInfo>(ms, DoorList.ToList());
            return ms.ToArray();
        }

        /// <summary>
        /// ID由数据库生成, 插入后本对象的ID不变.
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            // Only the identifier quoting differs between MySQL backticks and the bracket form
            // used for other databases. The parameter names are the same in both.
            string sql = DBServiceHelper.CurrentDBType == DataBaseType.MySql
                ? "INSERT INTO `PatrolRouteLine` (`Name`, `Remark`, `Data`) VALUES (@Name, @Remark, @Data)"
                : "INSERT INTO [PatrolRouteLine] ([Name], [Remark], [Data]) VALUES (@Name, @Remark, @Data)";
            // A null Name or Remark is sent as DBNull.Value so the column is stored as NULL. No ID
            // parameter is passed, because the database assigns it.
            Excute(sql, new List<ParamsInfo>
            {
                new ParamsInfo("@Name", (object)Name ?? DBNull.Value),
                new ParamsInfo("@Remark", (object)Remark ?? DBNull.Value),
                new ParamsInfo("@Data", GetData()),
            }, resultAction);
        }

        /// <summary>
        /// Rewrites all three stored columns of the row whose ID matches. Insert does not fill ID,
        /// so call this on an object loaded through FillObject or one whose ID has been set.
        /// </summary>
        public virtual void Update(Action<bool, string> resultAction)
        {
            string sql = DBServiceHelper.CurrentDBType == DataBaseType.MySql
                ? "UPDATE `PatrolRouteLine` SET `Name` = @Name, `Remark` = @Remark, `Data` = @Data WHERE `ID` = @ID"
                : "UPDATE [PatrolRouteLine] SET [Name] = @Name, [Remark] = @Remark, [Data] = @Data WHERE [ID] = @ID";
            Excute(sql, new List<ParamsInfo>
            {
                new ParamsInfo("@Name", (object)Name ?? DBNull.Value),
                new ParamsInfo("@Remark", (object)Remark ?? DBNull.Value),
                new ParamsInfo("@Data", GetData()),
                new ParamsInfo("@ID", ID),
            }, resultAction);
        }

        /// <summary>
        /// 按ID删除.
        /// </summary>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql = DBServiceHelper.CurrentDBType == DataBaseType.MySql
                ? "DELETE FROM `PatrolRouteLine` WHERE `ID` = @ID"
                : "DELETE FROM [PatrolRouteLine] WHERE [ID] = @ID";
            // Only ID selects the row. Name, Remark and the point list are not compared.
            Excute(sql, new List<ParamsInfo> { new ParamsInfo("@ID", ID) }, resultAction);
        }

        /// <summary>
        /// 执行SQL, 失败时回调异常信息, 成功时回调空字符串; resultAction为null时忽略结果.
        /// </summary>
        private static void Excute(string sql, List<ParamsInfo> paramList, Action<bool, string> resultAction)
        {
            // The first argument of the completion callback is ignored. Success is judged only by
            // whether the exception is null.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, DBServiceHelper.DBService.GetDbDbParameterArrayFrom(paramList), (erc, exception) =>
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
        #endregion
    }
}
