/*
 * Reads the list of parser assembly file names from MessageConfig.xml in the config folder and
 * groups them by protocol type. The Single accessor builds one shared instance on first use and
 * creates the empty dictionary. It then passes the file path and the root name "Config" to the
 * base loader's Init. ReadConfig is the override that fills the dictionary from DLL elements, and
 * MsgBagParserManager walks the resulting map to find assemblies to load.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Selnetix.BaseProtocol
{
    public class MessageParserConfig : BaseXmlConfig
    {
        #region 变量

        /// <summary> 消息配置路径 </summary>
        string MsgConfigPath = Path.Combine(PathHelper.GetPath(PathType.Config), "MessageConfig.xml");
        /// <summary> 单实例变量 </summary>
        static MessageParserConfig m_Single;

        #endregion 变量

        #region 属性
        /// <summary>
        /// 程序集配置
        /// </summary>
        public Dictionary<ProtocolType, List<string>> MessageParserDic { get; private set; }
        /// <summary> 
        /// 实例 
        /// </summary>
        public static MessageParserConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MessageParserConfig();
                    // ReadConfig adds to MessageParserDic without ever creating it, so the
                    // dictionary must exist before Init is called.
                    m_Single.MessageParserDic = new Dictionary<ProtocolType, List<string>>();
                    m_Single.Init(m_Single.MsgConfigPath, "Config");
                }
                return m_Single;
            }
        }
        #endregion

        /// <summary>
        /// 解析配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                if (File.Exists(MsgConfigPath))
                {
                    int iprotocoltype = 0;
                    //读取程序集配置
                    IEnumerable<XElement> xkeys = xRoot.Elements("DLL").Where(dll => dll.Attribute("FileName") != null && dll.Attribute("FileName").Value != null && dll.Attribute("ProtocolType") != null && dll.Attribute("ProtocolType").Value != null);
                    if (xkeys != null && xkeys.ToList().Count > 0)
                    {
                        foreach (var key in xkeys)
                        {
                            string filename = key.Attribute("FileName").Value;
                            // ProtocolType is parsed as a plain decimal int, so "4097" maps to S7
                            // while "0x1001" fails to parse and the entry is dropped. The parsed
                            // value is cast without checking that it is a defined member.
                            if (int.TryParse(key.Attribute("ProtocolType").Value, out iprotocoltype))
                            {
                                List<string> names = null;
                                if (MessageParserDic.TryGetValue((ProtocolType)iprotocoltype, out names))
                                {
                                    MessageParserDic[(ProtocolType)iprotocoltype].Add(filename);
                                }
                                else
                                {
                                    MessageParserDic.Add((ProtocolType)iprotocoltype, new List<string>() { filename });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so any entries added before the failure stay
                // in the dictionary.
                Log.WriteLog(string.Format("解析消息配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
