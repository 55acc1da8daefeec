/*
 * Keeps one lazily created registry that maps message IDs to IMsgAnalyze parsers. On first access,
 * the constructor loads the command assembly from the application directory and creates instances
 * of the types assignable to IMsgAnalyze that have a public parameterless constructor. It stores
 * each instance under its own MsgID. YKTMessageBag then looks up parsers by the head's MsgID
 * through TryGetMsgParser. If the assembly is missing or fails to load, the registry stays empty
 * and lookups return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Protocol
{
    public class YKTMsgAnalyzeManager
    {
        /// <summary>
        /// Keyed by each parser's own MsgID; filled only during construction and read by
        /// TryGetMsgParser.
        /// </summary>
        private Dictionary<int, IMsgAnalyze> m_lbMessageBagParserDic;

        private static YKTMsgAnalyzeManager s_lbBaseMessageBagParser = null;

        public static YKTMsgAnalyzeManager SingleInstance
        {
            get
            {
                // Created on first use, which also triggers the assembly scan.
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new YKTMsgAnalyzeManager();
                }
                return s_lbBaseMessageBagParser;
            }
        }

        private YKTMsgAnalyzeManager()
        {
            m_lbMessageBagParserDic = new Dictionary<int, IMsgAnalyze>();
            RegisterMAMessageBagParser();
        }

        private void RegisterMAMessageBagParser()
        {
            Assembly assembly = null;
            // If the file is absent, nothing is registered and nothing is logged.
            string assemblyFilePath = Path.Combine(PathHelper.AppPath, @"Selnetix.YKT.Cmd.dll");
            try
            {
                if (File.Exists(assemblyFilePath))
                {
                    assembly = Assembly.LoadFile(assemblyFilePath);
                    if (assembly != null)
                    {
                        RegisterMAMessageBagParser(assembly);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}", ex.Message), LogLevel.Error);
            }

        }

        private void RegisterMAMessageBagParser(Assembly assembly)
        {
            if (assembly != null)
            {
                Type[] eTypes = null;
                Type ieMessageBagParser = null;
                // An empty type list makes GetConstructor look for a parameterless constructor.
                Type[] constInfoTypes = new Type[] { };
                eTypes = assembly.GetTypes();
                //基本解析包类
                ieMessageBagParser = typeof(IMsgAnalyze);
                try
                {
                    foreach (Type t in eTypes)
                    {
                        // IMsgAnalyze itself is skipped, and types without a matching constructor
                        // are passed over.
                        if (ieMessageBagParser != t && ieMessageBagParser.IsAssignableFrom(t))
                        {
                            ConstructorInfo constInfo = t.GetConstructor(constInfoTypes);
                            if (constInfo != null)
                            {
                                var msgAnalyze = constInfo.Invoke(null) as IMsgAnalyze;
                                if (msgAnalyze != null)
                                {
                                    // Add throws on a duplicate MsgID; the catch below then ends
                                    // the whole loop, so types after the duplicate stay
                                    // unregistered.
                                    m_lbMessageBagParserDic.Add(msgAnalyze.MsgID, msgAnalyze);
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("注册消息解析器失败, 原因: {0}", ex.Message), LogLevel.Error);
                }


            }
        }

        /// <summary>
        /// 获取消息解析器
        /// </summary>
        public bool TryGetMsgParser(int pwMessageID, out IMsgAnalyze iMAMessageBagParser)
        {
            iMAMessageBagParser = null;
            bool bRs = false;
            if (m_lbMessageBagParserDic != null)
            {
                // For an unknown ID this returns false with a null parser.
                bRs = m_lbMessageBagParserDic.TryGetValue(pwMessageID, out iMAMessageBagParser);
            }
            return bRs;
        }
    }
}
