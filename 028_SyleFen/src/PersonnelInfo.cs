using System;
namespace SyleFen
{
    /// <summary>
    /// Plain data holder for one person record. It has no validation, so every field keeps whatever
    /// the caller assigns.
    /// </summary>
    public class PersonnelInfo 
    {
        /// <summary>
        /// Kept separate from ID below, so the two may carry different values for the same person.
        /// </summary>
        public int YKTID { get; set; }

        /// <summary>
        /// 人员id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 人员一卡通号
        /// </summary>
        public string PCode { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 性别 0:男 1:女
        /// </summary>
        public int Sex { get; set; }

        /// <summary>
        /// 卡片卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 部门id
        /// </summary>
        public int DepartmentID { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        public string Nation { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// 籍贯
        /// </summary>
        public string NativePlace { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 身份证
        /// </summary>
        public string IdentityCard { get; set; }

        /// <summary>
        /// 身份证类型
        /// </summary>
        public string IdentityCardType { get; set; }

        /// <summary>
        /// 学历
        /// </summary>
        public string Study { get; set; }

        /// <summary>
        /// 学位
        /// </summary>
        public string Degree { get; set; }

        /// <summary>
        /// 毕业学校
        /// </summary>
        public string GraduateSchool { get; set; }

        /// <summary>
        /// 毕业时间
        /// </summary>
        public DateTime GraduateTime { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string MobilePhone { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Addr { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string EMail { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string PDesc { get; set; }
    }
}
