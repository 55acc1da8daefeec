/*
 * Models a patrol personnel group, a set of personnel IDs, with change notification for bound
 * views and two ways to persist it. Write and Read serialize ID, Name, the ID set and Remark, in
 * that order. The database path stores Name and Remark in columns and only the ID set in the Data
 * blob, which GetData produces and FillObject decodes. Insert, Update and Delete build SQL for the
 * current dialect and report through Excute's callback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 巡更人员组: 一组巡更人员的ID. 数据库表PatrolUserGroup的Data列只存人员ID集合.
    /// </summary>
    public class PatrolUserGroup : BaseNotifyPropertyChanged, IStructSerializable
    {
        private string m_Name;

        private string m_Remark;

        /// <summary>
        /// As a HashSet it keeps each personnel ID once: adding an ID that is already present
        /// leaves the set unchanged, and enumeration order is not guaranteed.
        /// </summary>
        private HashSet<int> m_PersonnelList;

        private string m_PersonnelNames;

        /// <summary>
        /// 人员集合初始为空集合而不是null.
        /// </summary>
        public PatrolUserGroup()
        {
            // Created through the property so that GetData and Write have a set to serialize from
            // the start.
            PersonnelList = new HashSet<int>();
        }

        /// <summary>
        /// 巡更人员组ID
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
        /// 人员ID集合
        /// </summary>
        public HashSet<int> PersonnelList
        {
            get { return m_PersonnelList; }
            set
            {
                m_PersonnelList = value;
                // Only reassigning the whole set raises this notice. Add or Remove on the existing
                // HashSet raise nothing, since HashSet has no change events.
                OnPropertyChanged("PersonnelList");
            }
        }

        /// <summary>
        /// 人员名称显示用, 不序列化也不存数据库
        /// </summary>
        public string PersonnelNames
        {
            get { return m_PersonnelNames; }
            set
            {
                m_PersonnelNames = value;
                OnPropertyChanged("PersonnelNames");
            }
        }

        #region IStructSerializable 成员
        /// <summary>
        /// Reads in Write's order, and PersonnelList is replaced by the set decoded from the
        /// buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            PersonnelList = BaseParseUtility.ReadObject<HashSet<int>, int>(buffer, ref offSet);
            Remark = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// PersonnelNames is not part of the stream.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, ID);
            BaseParseUtility.WriteObject(ms, Name);
            // The generic pair gives the collection type and its element type. Read and FillObject
            // decode with the same pair.
            BaseParseUtility.WriteObject<HashSet<int>, int>(ms, PersonnelList);
            BaseParseUtility.WriteObject(ms, Remark);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a group from a PatrolUserGroup row. The Data blob is decoded from offset 0,
        /// because GetData writes only the set.
        /// </summary>
        public static PatrolUserGroup FillObject(DataRow row)
        {
            var userGroup = new PatrolUserGroup();
            userGroup.ID = DBHelper.GetData<int>(row["ID"]);
            userGroup.Name = DBHelper.GetData<string>(row["Name"]);
            userGroup.Remark = DBHelper.GetData<string>(row["Remark"]);
            int offset = 0;
            var data = DBHelper.GetData<byte[]>(row["Data"]);
            userGroup.PersonnelList = BaseParseUtility.ReadObject<HashSet<int>, int>(data, ref offset);
            return userGroup;
        }

        /// <summary>
        /// 人员ID集合按Write的集合格式存入Data列.
        /// </summary>
        private byte[] GetData()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject<HashSet<int>, int>(ms, PersonnelList);
            return ms.ToArray();
        }

        /// <summary>
        /// ID由数据库生成, 插入后本对象的ID不变.
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            // The table, columns and parameters are the same for both dialects. Only the
            // identifier quoting changes.
            string sql = DBServiceHelper.CurrentDBType == DataBaseType.MySql
                ? "INSERT INTO `PatrolUserGroup` (`Name`, `Remark`, `Data`) VALUES (@Name, @Remark, @Data)"
                : "INSERT INTO [PatrolUserGroup] ([Name], [Remark], [Data]) VALUES (@Name, @Remark, @Data)";
            // Null text values are sent as DBNull.Value, and the ID column is left for the
            // database to fill.
            Excute(sql, new List<ParamsInfo>
            {
                new ParamsInfo("@Name", (object)Name ?? DBNull.Value),
                new ParamsInfo("@Remark", (object)Remark ?? DBNull.Value),
                new ParamsInfo("@Data", GetData()),
            }, resultAction);
        }

        /// <summary>
        /// Targets the row with this object's ID. Insert does not fill ID in, so use an object
        /// loaded through FillObject or one whose ID has been set by hand.
        /// </summary>
        public virtual void Update(Action<bool, string> resultAction)
        {
            string sql = DBServiceHelper.CurrentDBType == DataBaseType.MySql
                ? "UPDATE `PatrolUserGroup` SET `Name` = @Name, `Remark` = @Remark, `Data` = @Data WHERE `ID` = @ID"
                : "UPDATE [PatrolUserGroup] SET [Name] = @Name, [Remark] = @Remark, [Data] = @Data WHERE [ID] = @ID";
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
                ? "DELETE FROM `PatrolUserGroup` WHERE `ID` = @ID"
                : "DELETE FROM [PatrolUserGroup] WHERE [ID] = @ID";
            // Only ID selects the row. Name, Remark and the set are not compared.
            Excute(sql, new List<ParamsInfo> { new ParamsInfo("@ID", ID) }, resultAction);
        }

        /// <summary>
        /// 执行SQL, 失败时回调异常信息, 成功时回调空字符串; resultAction为null时忽略结果.
        /// </summary>
        private static void Excute(string sql, List<ParamsInfo> paramList, Action<bool, string> resultAction)
        {
            // Reporting depends only on whether the exception is null. The first callback argument
            // is not examined.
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
