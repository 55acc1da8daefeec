/*
 * Turns one row of a school personnel table into a record and maps that record onto Personnel
 * objects. The static Create reads the card, job number, name and sex columns, cleans each text
 * value, and joins six further columns into one slash-separated Organize string. The instance
 * Create builds a new Personnel from Name, PCode and Sex, and Update copies those same three onto
 * an existing one. Equals compares a record with a view node on those same three values. Every
 * data property setter raises a property-change notification.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Selnetix.Interop.School
{
    public class SchoolPersonnelRecord:BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 和班级是否已经匹配上
        /// </summary>
        public bool IsAlreadyAdd { get; set; }
        /// <summary>
        /// 该班级的人员
        /// </summary>
        public Group Parent { get; set; }

        /// <summary>
        /// 当前人员
        /// </summary>
        public Personnel CurrentPersonnel { get; set; }
        #region Db字段
        private string m_CardNo;
        public string CardNo 
        {
            get
            {
                return m_CardNo;
            }
            set
            {
                m_CardNo = value;
                OnPropertyChanged("CardNo");
            }
        }

        private string m_PCode;
        public string PCode
        {
            get
            {
                return m_PCode;
            }
            set
            {
                m_PCode = value;
                OnPropertyChanged("PCode");
            }
        }

        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private string m_Organize;
        public string Organize
        {
            get
            {
                return m_Organize;
            }
            set
            {
                m_Organize = value;
                OnPropertyChanged("Organize");
            }
        }

        private SexType m_Sex;
        public SexType Sex
        {
            get
            {
                return m_Sex;
            }
            set
            {
                m_Sex = value;
                OnPropertyChanged("Sex");
            }
        }
        #endregion
        /// <summary>
        /// Matches only when NodeName equals Name and the node's ObjectInfo has the same PCode and
        /// Sex. ObjectInfo is expected to be a Personnel, because the as-cast gives null otherwise
        /// and the member access then throws.
        /// </summary>
        public bool Equals(BaseViewNode node)
        {
            if (node == null)
                return false;
            return this.Name == node.NodeName && this.PCode == (node.ObjectInfo as Personnel).PCode
                && this.Sex == (node.ObjectInfo as Personnel).Sex;
        }

        /// <summary>
        /// Builds the object through the BaseObject factory, turns attendance on and sets ClassesID
        /// to 1. CardNo and Organize are not copied.
        /// </summary>
        public Personnel Create()
        {
            var personnel = DataStructure.BaseObject.Create(DataStructure.ObjectType.Personnel) as Personnel;
            personnel.Name = this.Name;
            personnel.PCode = this.PCode;
            personnel.Sex = this.Sex;
            personnel.UseAttendance = true;
            personnel.ClassesID = 1;
            return personnel;
        }
        /// <summary>
        /// Only Name, PCode and Sex are overwritten, so every other field of the existing personnel
        /// stays as it was.
        /// </summary>
        public void Update(Personnel personnel)
        {
            personnel.Name = this.Name;
            personnel.PCode = this.PCode;
            personnel.Sex = this.Sex;
        }

        /// <summary>
        /// The row must contain every column named here, because indexing a DataRow by a missing
        /// column name throws.
        /// </summary>
        public static SchoolPersonnelRecord Create(DataRow row)
        {
            var record = new SchoolPersonnelRecord();
            
            record.CardNo = DBHelper.GetData<string>(row["cardid"]);
            record.PCode = DBHelper.GetData<string>(row["jobnumber"]);
            record.Name = DBHelper.GetData<string>(row["name"]);
            // Blank values are kept exactly as read. Non-blank ones are trimmed first and then
            // stripped of NUL characters.
            if (!String.IsNullOrWhiteSpace(record.PCode))
            {
                // Trim does not treat a NUL as whitespace, so spaces before a trailing NUL
                // survive. For example, "A01 \0" becomes "A01 ".
                record.PCode = record.PCode.Trim().Replace("\0","");
            }
            if (!String.IsNullOrWhiteSpace(record.CardNo))
            {
                record.CardNo = record.CardNo.Trim().Replace("\0", "");
            }
            if (!String.IsNullOrWhiteSpace(record.Name))
            {
                record.Name = record.Name.Trim().Replace("\0", "");
            }
            /// 年级
            string gradeString = DBHelper.GetData<string>(row["bj1"]);
            /// 班级
            string classString = DBHelper.GetData<string>(row["bj2"]);
            /// 餐厅
            string restaurantString = DBHelper.GetData<string>(row["bj3"]);
            /// 窗口
            string windowString = DBHelper.GetData<string>(row["bj4"]);
            /// 楼号
            string buildingString = DBHelper.GetData<string>(row["bj5"]);
            /// 门号
            string doorString = DBHelper.GetData<string>(row["bj6"]);
            // Appends the trimmed part and prefixes it with "/" only once the builder already
            // holds text. Blank parts are skipped, so no empty segments appear. For example, "G1",
            // null and " R2 " give "G1/R2".
            Action<StringBuilder, string> compute = (sourceStr, addStr) =>
            {
                if (!String.IsNullOrWhiteSpace(addStr))
                {
                    addStr = addStr.Trim();
                    if (!String.IsNullOrWhiteSpace(sourceStr.ToString()))
                    {
                        sourceStr.Append(String.Format("/{0}", addStr));
                    }
                    else
                    {
                        sourceStr.Append(String.Format("{0}", addStr));
                    }
                }

            };
            StringBuilder builder = new StringBuilder();
            // The order of these calls fixes the segment order, bj1 through bj6.
            compute(builder, gradeString);
            compute(builder, classString);
            compute(builder, restaurantString);
            compute(builder, windowString);
            compute(builder, buildingString);
            compute(builder, doorString);

            // This is an empty string when all six columns are blank.
            record.Organize = builder.ToString();
            // Only the exact value "女" maps to Woman. Anything else, including null or a padded
            // value, becomes Man.
            record.Sex = DBHelper.GetData<string>(row["xb"]) == "女" ? SexType.Woman : SexType.Man;

            return record;
        }
        
    }
}
