/*
 * Holds a role's privileges as a map from privilege type to tag plus sets of departments and
 * devices, and serializes them after the base object's data. The map is always written and read;
 * the two sets follow it and are read only when enough bytes remain in the buffer.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Language;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 角色权限实体
    /// </summary>
    [Serializable]
    public class PrivilegeObject : BaseObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public PrivilegeObject()
        {
            // All three collections start empty so WriteRestData can count and write them on a new
            // object.
            PrivilegeDic = new Dictionary<PrivilegeType, PrivilegeTag>();

            DepartmentDic = new HashSet<IdentityGUID>();

            DevDic = new HashSet<IdentityGUID>();
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.PrivilegeObject; }
        }

        /// <summary>
        /// 权限信息
        /// </summary>
        public Dictionary<PrivilegeType, PrivilegeTag> PrivilegeDic { get; set; }

        /// <summary>
        /// 角色所属部门
        /// </summary>
        public HashSet<IdentityGUID> DepartmentDic { get; set; }

        /// <summary>
        /// 角色所属设备
        /// </summary>
        public HashSet<IdentityGUID> DevDic { get; set; }

        /// <summary>
        /// 将各个成员变量的属性值写入流中
        /// </summary>
        /// <param name="stream"></param>
        protected override void WriteRestData(Stream stream)
        {
            BaseParseUtility.WriteObject(stream, PrivilegeDic.Count);
            foreach (KeyValuePair<PrivilegeType, PrivilegeTag> pair in PrivilegeDic)
            {
                // Read expects each key and each value as a 32-bit integer, key first.
                BaseParseUtility.WriteObject(stream, pair.Key);
                BaseParseUtility.WriteObject(stream, pair.Value);
            }
            // Departments are written before devices, and ReadRestData takes them in the same
            // order.
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, DepartmentDic);
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, DevDic);
        }

        /// <summary>
        /// 从流中读取属性值到各个成员变量
        /// </summary>
        /// <param name="fullData">存储数据的对象</param>
        /// <param name="offSet">位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // The map is rebuilt from scratch, so existing entries are discarded.
            PrivilegeDic = new Dictionary<PrivilegeType, PrivilegeTag>();
            var count = BaseParseUtility.ReadInt32(fullData, ref offSet);
            for (int i = 0; i < count; i++)
            {
                var key = (PrivilegeType)BaseParseUtility.ReadInt32(fullData, ref offSet);
                var value = (PrivilegeTag)BaseParseUtility.ReadInt32(fullData, ref offSet);
                // Add throws if the buffer holds the same key twice.
                PrivilegeDic.Add(key, value);
            }
            //平台SDK时扩展
            if(fullData.Length > offSet + 4)
            {
            // Reached only when more than 4 bytes remain after the map; otherwise both sets keep
            // their previous contents, which are empty for a new object.
            DepartmentDic = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);
            DevDic = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);
            }
        }
    }
}
