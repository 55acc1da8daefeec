/*
 * Carries a person's data in a flat form for SDK use. It can be filled from a database row, copied
 * from a Personnel, or rebuilt from a byte buffer, and it writes its fields to a buffer in the
 * same order Read takes them; Update pushes the editable fields back onto a Personnel. Only ID
 * decides equality.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 人员SDK时使用的对象类.
    /// </summary>
    [Serializable]
    public class Personnel_SDK : IStructSerializable
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        public Personnel_SDK()
        {
            // The card list starts empty so Write can take its count before any cards are added.
            CardNoList = new List<string>();
        }

        /// <summary>
        /// ID.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 姓名.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父节点GUID.
        /// </summary>
        public IdentityGUID Parent { get; set; }

        /// <summary>
        /// 所在部门.
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 性别.
        /// </summary>
        public SexType Sex { get; set; }

        /// <summary>
        /// 联系电话.
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string PCode { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 卡号列表.
        /// </summary>
        public List<string> CardNoList { get; set; }
        /// <summary>
        /// 扩展数据1
        /// </summary>
        public string ExtData1 { get; set; }
        /// <summary>
        /// 扩展数据2
        /// </summary>
        public string ExtData2 { get; set; }
        /// <summary>
        /// 扩展数据3
        /// </summary>
        public string ExtData3 { get; set; }

        /// <summary>
        /// 填充员工信息
        /// </summary>
        /// <param name="dataRow"></param>
        public void FillObject(DataRow dataRow)
        {
            // A null row leaves every property unchanged.
            if (dataRow == null) return;

            try
            {
                // Department, the card list and the extension fields are not read from the row and
                // keep their current values.
                ID = DBHelper.GetData<int>(dataRow["ID"]);
                Name = DBHelper.GetData<string>(dataRow["Name"]);
                Sex = DBHelper.GetData<SexType>(dataRow["Sex"]);
                PhoneNumber = DBHelper.GetData<string>(dataRow["PhoneNumber"]);
                Remark = DBHelper.GetData<string>(dataRow["Remark"]);
                PCode = DBHelper.GetData<string>(dataRow["PCode"]);

                ObjectType parentType = DBHelper.GetData<ObjectType>(dataRow["ParentType"]);
                int parentID = DBHelper.GetData<int>(dataRow["ParentID"]);
                // The parent is rebuilt from the type and ID columns, with the third IdentityGUID
                // argument set to 0.
                Parent = new IdentityGUID(parentType, parentID, 0);
            }
            catch (Exception ex)
            {
                // A failed column read is logged and swallowed, so fields assigned before it keep
                // their new values and later ones keep their old ones.
                Log.WriteLog(string.Format("填充人员SDK对象异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 重写Equals.
        /// </summary>
        /// <param name="obj">对象.</param>
        /// <returns>是否相等.</returns>
        public override bool Equals(object obj)
        {
            // Null or any object that is not a Personnel_SDK is unequal.
            if (obj == null ||
                !(obj is Personnel_SDK))
            {
                return false;
            }

            var pst = obj as Personnel_SDK;
            // Two objects with the same ID are equal even if every other field differs.
            return ID == pst.ID;
        }

        #region IStructSerializable 接口

        /// <summary>
        /// 从流中读取信息.
        /// </summary>
        /// <param name="buffer">流对象.</param>
        /// <param name="offSet">偏移量.</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Fields are read in exactly the order Write emits them; changing one side without the
            // other shifts every later offset.
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            Parent = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            Department = BaseParseUtility.ReadString(buffer, ref offSet);
            Sex = (SexType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            PhoneNumber = BaseParseUtility.ReadString(buffer, ref offSet);
            PCode = BaseParseUtility.ReadString(buffer, ref offSet);
            Remark = BaseParseUtility.ReadString(buffer, ref offSet);

            // The card list is a 32-bit count followed by that many strings; e.g. a count of 2
            // reads the next two strings as card numbers.
            int cardNoCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // The list is replaced, not appended to, so cards held before the read are discarded.
            CardNoList = new List<string>();
            for (int i = 0; i < cardNoCount; i++)
            {
                string cardNo = BaseParseUtility.ReadString(buffer, ref offSet);
                CardNoList.Add(cardNo);
            }
            // The three extension strings follow the cards and are read unconditionally, so the
            // buffer must contain them.
            ExtData1 = BaseParseUtility.ReadString(buffer, ref offSet);
            ExtData2 = BaseParseUtility.ReadString(buffer, ref offSet);
            ExtData3 = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// 将相关信息写入流中.
        /// </summary>
        /// <returns>流.</returns>
        public byte[] Write()
        {
            // Each call serializes into a fresh MemoryStream and returns its bytes.
            var stream = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(stream, ID);
            BaseParseUtility.WriteObject(stream, Name);
            BaseParseUtility.WriteClass(stream, Parent, true);
            BaseParseUtility.WriteObject(stream, Department);
            BaseParseUtility.WriteObject(stream, (int)Sex);
            BaseParseUtility.WriteObject(stream, PhoneNumber);
            BaseParseUtility.WriteObject(stream, PCode);
            BaseParseUtility.WriteObject(stream, Remark);

            // This count is what Read uses to know how many card strings follow.
            BaseParseUtility.WriteObject(stream, CardNoList.Count);
            for (int i = 0; i < CardNoList.Count; i++)
            {
                BaseParseUtility.WriteObject(stream, CardNoList[i]);
            }
            BaseParseUtility.WriteObject(stream, ExtData1);
            BaseParseUtility.WriteObject(stream, ExtData2);
            BaseParseUtility.WriteObject(stream, ExtData3);
            return stream.ToArray();
        }

        #endregion

        #region public function
        /// <summary>
        /// 生成人员列表，SDK用
        /// </summary>
        /// <param name="personnel">人员</param>
        /// <returns>人员SDK用对象</returns>
        public static Personnel_SDK Create(Personnel personnel)
        {
            // A null personnel yields an object with default values and an empty card list.
            var sp = new Personnel_SDK();
            if (personnel != null)
            {
                sp.ID = personnel.ID;
                sp.Name = personnel.Name;
                // Department, cards and extension fields are not copied from the personnel.
                sp.Parent = personnel.Parent;
                sp.Sex = personnel.Sex;
                sp.PhoneNumber = personnel.PhoneNumber;
                sp.PCode = personnel.PCode;
                sp.Remark = personnel.Remark;
            }

            return sp;
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="personnel">人员实体类</param>
        public void Update(Personnel personnel)
        {
            if (personnel != null)
            {
                // Only name, sex, phone, job number and remark are copied back; the personnel's ID
                // and Parent are left as they are.
                personnel.Name = Name;
                personnel.Sex = Sex;
                personnel.PhoneNumber = PhoneNumber;
                personnel.PCode = PCode;
                personnel.Remark = Remark;
            }
        }
        #endregion
    }
}
