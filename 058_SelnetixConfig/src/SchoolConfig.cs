/*
 * Holds connection settings for an external database table as five string attributes on the XML
 * root, read from a file in a "Custom" subfolder. The Single getter creates the instance once and
 * calls Init with the path and root name "Config"; ReadConfig copies whichever attributes are
 * present and WriteConfig writes all five back.
 */
using System;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

using System.Xml.Linq;
using System.IO;

namespace Selnetix.Config
{
    /// <summary>
    /// 名称：中间表对接配置
    /// 描述：系统中间表对接 配置
    /// </summary>
    /// <see cref="SchoolConfig"/>
    public class SchoolConfig : BaseXmlConfig
    {
        /// <summary>
        /// 获取配置文件路径
        /// </summary>
        private static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.File), "Custom", "SchoolConfig.xml");

        #region 单例

        private static SchoolConfig m_Single;

        public static SchoolConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SchoolConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
        #endregion

        /// <summary>
        /// 数据库地址
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 数据库帐号
        /// </summary>
        public string DBUser { get; set; }

        /// <summary>
        /// 数据库密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DBName { get; set; }

        /// <summary>
        /// 表格名称
        /// </summary>
        public string TableName { get; set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // Each property is set only when its attribute exists, so a missing attribute
                // leaves the property as it was, which is null on a fresh instance.
                if (xRoot.Attribute("IP") != null && xRoot.Attribute("IP").Value != null)
                {
                    IP = xRoot.Attribute("IP").Value;
                }
                if (xRoot.Attribute("DBUser") != null && xRoot.Attribute("DBUser").Value != null)
                {
                    DBUser = xRoot.Attribute("DBUser").Value;
                }
                if (xRoot.Attribute("Password") != null && xRoot.Attribute("Password").Value != null)
                {
                    Password = xRoot.Attribute("Password").Value;
                }
                if (xRoot.Attribute("DBName") != null && xRoot.Attribute("DBName").Value != null)
                {
                    DBName = xRoot.Attribute("DBName").Value;
                }
                if (xRoot.Attribute("TableName") != null && xRoot.Attribute("TableName").Value != null)
                {
                    TableName = xRoot.Attribute("TableName").Value;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("读取中间表对接配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll clears the existing attributes first; SetAttributeValue with a null
                // value adds nothing, so a null property is absent from the written root and is
                // left untouched by the next read.
                xRoot.RemoveAll();
                xRoot.SetAttributeValue("IP", IP);
                xRoot.SetAttributeValue("DBUser", DBUser);
                xRoot.SetAttributeValue("Password", Password);
                xRoot.SetAttributeValue("DBName", DBName);
                xRoot.SetAttributeValue("TableName", TableName);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入中间表对接配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }
    }
}
