/*
 * Loads all rows of the Location table into a lazily created shared instance, links each location
 * to its parent by ParentId, and exposes only locations that have at least one child, keyed by ID.
 * InitLocation must run before LocationDic is read; the dictionary is filled in the query
 * callback, and until then the property holds an empty one.
 */
using System;
using Selnetix.DataBase;
using Selnetix.Comm;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm.Helper;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    public class LocationManager
    {
        private static LocationManager m_Single;
        public static LocationManager Single
        {
            get
            {
                // The instance is created on first access.
                if (m_Single == null)
                {
                    m_Single = new LocationManager();
                }
                return m_Single;
            }
        }

        public Dictionary<int, LocationInfo> LocationDic { get; private set; }

        public void InitLocation()
        {
            try
            {
                string sql = "select * from Location";
                // Reset before the query, so on an error or an empty table the dictionary stays
                // empty instead of keeping earlier data.
                LocationDic = new Dictionary<int, LocationInfo>();
                DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                  {
                      if (exception == null && dataTable.Rows.Count > 0)
                      {
                          List<LocationInfo> infoList = new List<LocationInfo>();
                          foreach (DataRow row in dataTable.Rows)
                          {
                              infoList.Add(CreateRecord(row));
                          }

                          foreach (var item in infoList)
                          {
                              // A ParentId of zero or less marks a top-level location; a parent ID
                              // that matches no row is ignored.
                              if (item.ParentId > 0)
                              {
                                  // Find scans the whole list once for each child.
                                  var parent = infoList.Find(c => c.ID == item.ParentId);
                                  if (parent != null)
                                  {
                                      parent.Items.Add(item);
                                  }
                              }
                          }

                          // Locations without children are left out here, though they stay
                          // reachable through their parents' Items; a duplicate ID would make
                          // ToDictionary throw.
                          LocationDic = infoList.Where(c => c.Items.Count > 0).ToDictionary(c => c.ID, c => c);
                      }
                  }, false);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("初始化位置信息异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// Maps one row's columns to a LocationInfo; a null row yields null.
        /// </summary>
        private LocationInfo CreateRecord(DataRow row)
        {
            LocationInfo info = null;
            if (row != null)
            {
                info = new LocationInfo();
                info.ID = DBHelper.GetData<int>(row["ID"]);
                info.Name = DBHelper.GetData<string>(row["Name"]);
                info.EName = DBHelper.GetData<string>(row["EName"]);
                info.RelationCode = DBHelper.GetData<string>(row["Relation"]);
                info.Sort = DBHelper.GetData<int>(row["Sort"]);
                info.ParentId = DBHelper.GetData<int>(row["ParentId"]);
                info.NameCode = DBHelper.GetData<string>(row["NameCode"]);
            }
            return info;
        }
    }
}
