/*
 * PersonnelManager is a BaseObjectManager for personnel records only. It supplies the SQL that
 * loads every personnel row or one row by ID, builds paged ID queries through the shared
 * DBServiceHelper.DBService, and turns a result row into an IdentityGUID. Both SELECT statements
 * list the same columns, and GetIdentityGUID needs the ID and ServiceID columns from whatever row
 * it is given. GetAllRecordSql delivers its statements through a callback after a count query; it
 * passes null when that count fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 人员管理器
    /// </summary>
    public class PersonnelManager: BaseObjectManager
    {
        /// <summary>
        /// 管理的类型
        /// </summary>
        /// <returns></returns>
        public override ObjectType[] TypeIDList()
        {
            return new ObjectType[] { ObjectType.Personnel };
        }

        protected override string GetInitSql()
        {
            // string.Format is called here with no arguments, so any brace added to this text
            // would be treated as a format item.
            string sql = string.Format(@"SELECT ID,
                ParentType,
                ParentID,
                Name,
                Sex,
                PhoneNumber,
                CredentialsType,
                CredentialsNum,
                Location,
                Email,
                Birthday,
                Nationality,
                NativePlace,
                Nation,
                PoliticalStatus,
                Household,
                RegisteredResidence,
                IssuingAuthority,
                Education,
                AcademicDegree,
                GraduateTime,
                GraduateSchool,
                UseCardPwd,
                UseAttendance,
                Password,
                ClassesID,
                CreateDateTime,
                ModifyDateTime,
                Remark,
                ServiceID,
                UseFaceRecognition,
                FaceID,
                MachineID,
                FeatureType,
                MachinePrivilege,
                PasswordData,
                CardNoData,
                FingerData,
                FaceData,
                PCode,
                ExData
            FROM personnel");
            return sql;
        }

        protected override string GetSingleSql(IdentityGUID identityGuid)
        {
            // Only the ID of identityGuid goes into the WHERE clause. Its TypeID and ServiceID
            // play no part in the filter.
            string sql = string.Format(@"SELECT ID,
                ParentType,
                ParentID,
                Name,
                Sex,
                PhoneNumber,
                CredentialsType,
                CredentialsNum,
                Location,
                Email,
                Birthday,
                Nationality,
                NativePlace,
                Nation,
                PoliticalStatus,
                Household,
                RegisteredResidence,
                IssuingAuthority,
                Education,
                AcademicDegree,
                GraduateTime,
                GraduateSchool,
                UseCardPwd,
                UseAttendance,
                Password,
                ClassesID,
                CreateDateTime,
                ModifyDateTime,
                Remark,
                ServiceID,
                UseFaceRecognition,
                FaceID,
                MachineID,
                FeatureType,
                MachinePrivilege,
                PasswordData,
                CardNoData,
                FingerData,
                FaceData,
                PCode,
                ExData
            FROM personnel where ID = {0}", identityGuid.ID);
            return sql;
        }

        protected override void GetAllRecordSql(ObjectType objType, Action<List<string>> resultAction)
        {
            // With no callback there is nothing to deliver the result to, so no query is run.
            if (resultAction == null)
            {
                return;
            }

            string sql = "select count(*) from Personnel";
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    List<string> sqlList = new List<string>();

                    int count = dataTable.Rows[0][0].GetData<int>();

                    // Above 200 rows the IDs are split into pages of 200. At 200 or fewer a single
                    // query returns them all, so exactly 200 rows gives one plain SELECT.
                    if (count > 200)
                    {
                        int tempCount = count;
                        // tempCount drops by 200 per page until it reaches zero or below, giving
                        // ceiling(count / 200) pages. For 450 rows, index runs 0, 1, 2 (tempCount
                        // 450, 250, 50), and the pages skip 0, 200 and 400 IDs.
                        for (int index = 0; tempCount > 0; tempCount -= 200, index++)
                        {
                            // Every type except MySql falls through to the TOP form with
                            // bracketed names. MySql gets the LIMIT form.
                            switch (DBServiceHelper.CurrentDBType)
                            {
                                case DataBase.DataBaseType.SqlServer:
                                default:
                                    // Each page takes 200 IDs starting from the smallest ID not
                                    // among the first index * 200 IDs in ID order. For index 0 the
                                    // inner TOP 0 returns nothing, so the first page starts at the
                                    // smallest ID.
                                    sql = string.Format(@"select top {0} u1.[ID] from Personnel u1 where u1.[ID] >= 
                                        ( select min(u2.[ID]) from Personnel u2 where u2.[ID] not in (
                                          select top {1} u3.[ID] from Personnel u3 order by u3.[ID])) order by u1.[ID]",
                                        200, index * 200);
                                    break;
                                case DataBase.DataBaseType.MySql:
                                    // Same paging as above in MySQL syntax. The skipped IDs are
                                    // wrapped in a derived table u3 so that LIMIT can be used
                                    // inside NOT IN.
                                    sql = string.Format(@"select u1.ID from Personnel u1 where u1.ID >= 
                                        ( select min(u2.ID) from Personnel u2 where u2.ID not in (
                                          select * from (select ID from Personnel order by ID limit {1}) as u3)) order by u1.ID limit {0}",
                                        200, index * 200);
                                    break;
                            }

                            sqlList.Add(sql);
                        }
                    }
                    else
                    {
                        sqlList.Add("select ID from Personnel");
                    }

                    // On success the callback receives one statement per page, or the single full
                    // select.
                    resultAction(sqlList);
                }
                else
                {
                    Log.WriteLog(string.Format("生成获取所有人员的Sql语句异常, 原因: {0}", exception.Message), LogLevel.Error);

                    // When the count fails, the error is logged and the callback gets null instead
                    // of a list, so callers must handle null.
                    resultAction(null);
                }
            }, false);
        }

        protected override IdentityGUID GetIdentityGUID(DataRow dataRow)
        {
            // A null row yields the default struct, which equals IdentityGUID.Empty (Unknown, 0,
            // 0).
            IdentityGUID identityGuid = new IdentityGUID();

            if (dataRow != null)
            {
                // TypeID is always Personnel here. ID and ServiceID come from the row's columns of
                // those names.
                identityGuid = new IdentityGUID(ObjectType.Personnel, 
                    dataRow["ID"].GetData<int>(),
                    dataRow["ServiceID"].GetData<int>());
            }
            return identityGuid;
        }
    }
}
