/*
 * Keeps a registry of message parsers keyed first by MsgType and then by message ID, filled from a
 * command assembly in the application folder. The single instance is created on the first read of
 * SingleInstance. Its constructor loads that assembly and registers each parser type it can build.
 * After that the registry is only read, through TryGetMsgParser. MessageBag_S7 uses it to pick the
 * Request parser when encoding and the Response parser when decoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnetix.Comm;
using Selnetix.Comm.Helper;


namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// 消息包解析器管理类
    /// </summary>
    public class MsgParserManagerS7
    {
        #region Member Vars

        /// <summary>
        /// 包解析字典
        /// </summary>
        Dictionary<MsgType, Dictionary<int, IMsgAnalyze>> m_lbMessageBagParserDic;

        /// <summary>
        /// 消息包解析器管理类实例
        /// </summary>
        static MsgParserManagerS7 s_lbBaseMessageBagParser;

        #endregion

        #region Public methods

        // Singleton
        public static MsgParserManagerS7 SingleInstance
        {
            get
            {
                // Created on the first read; every later read returns the same instance.
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new MsgParserManagerS7();
                }

                return s_lbBaseMessageBagParser;
            }
        }

        #endregion

        #region Private methods

        // Private constructor to avoid instance create outside
        private MsgParserManagerS7()
        {
            m_lbMessageBagParserDic = new Dictionary<MsgType, Dictionary<int, IMsgAnalyze>>();
            // Registration runs inside the constructor, so the registry is filled by the time
            // SingleInstance returns.
            RegisterMAMessageBagParser();
        }

        /// <summary>
        /// 注册在Command.dll中定义的包解析器
        /// </summary>
        private void RegisterMAMessageBagParser()
        {
            Assembly assembly;
            var assemblyFileName = Path.Combine(PathHelper.AppPath, "Selnetix.S7.Command.dll");
            try
            {
                // A missing file is not an error: the registry stays empty and every lookup
                // returns false.
                if (File.Exists(assemblyFileName))
                {
                    assembly = Assembly.LoadFile(assemblyFileName);

                    if (assembly != null)
                    {
                        RegisterMAMessageBagParser(assembly);
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures in loading the file or enumerating its types are logged and swallowed.
                // Construction still finishes, leaving the registry empty in that case.
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        ///  注册在用户传入的Assembly中定义的包解析器
        /// </summary>
        private void RegisterMAMessageBagParser(Assembly assembly)
        {
            // Replaces the registry instead of merging, so anything registered before this call is
            // discarded.
            m_lbMessageBagParserDic = new Dictionary<MsgType, Dictionary<int, IMsgAnalyze>>();
            if (assembly != null)
            {
                var lbTypeOfMessageBagParsers = assembly.GetTypes();
                var mamessageBagParserType = typeof(IMsgAnalyze);
                var pType = new Type[0];

                try
                {
                    foreach (var type in lbTypeOfMessageBagParsers)
                    {
                        // Skips the IMsgAnalyze interface itself. Implementing types without a
                        // public parameterless constructor are dropped by the null check below.
                        if (mamessageBagParserType != type && mamessageBagParserType.IsAssignableFrom(type))
                        {
                            // An empty type array selects the public parameterless constructor.
                            var parserConstructer = type.GetConstructor(pType);

                            if (parserConstructer != null)
                            {
                                var imaMessageBagParser = parserConstructer.Invoke(null) as IMsgAnalyze;

                                if (imaMessageBagParser != null)
                                {
                                    // The first parser met for a MsgType creates that type's inner
                                    // dictionary.
                                    if (!m_lbMessageBagParserDic.ContainsKey(imaMessageBagParser.MsgType))
                                    {
                                        var subDic = new Dictionary<int, IMsgAnalyze>();
                                        subDic.Add(imaMessageBagParser.MsgID, imaMessageBagParser);
                                        m_lbMessageBagParserDic.Add(imaMessageBagParser.MsgType, subDic);
                                    }
                                    else
                                    {
                                        var subDic = m_lbMessageBagParserDic[imaMessageBagParser.MsgType];

                                        // A later parser with the same MsgType and MsgID is
                                        // ignored, so the first one in the assembly's type order
                                        // wins.
                                        if (!subDic.ContainsKey(imaMessageBagParser.MsgID))
                                        {
                                            subDic.Add(imaMessageBagParser.MsgID, imaMessageBagParser);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any parser's constructor ends the loop. Parsers registered
                    // before it stay, and the remaining types are not registered.
                    Log.WriteLog(string.Format("注册消息解析器失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
        }

        #endregion

        #region Public methods

        // Try to get parser by messageID.
        // Return value: true means found, false means not found            
        public bool TryGetMsgParser(MsgType msgType, int pwMessageID, out IMsgAnalyze iMAMessageBagParser)
        {
            iMAMessageBagParser = null;
            var ret = false;

            // Returns true only when both keys exist and the stored parser is non-null; otherwise
            // the out value stays null.
            if (m_lbMessageBagParserDic != null && m_lbMessageBagParserDic.ContainsKey(msgType) && m_lbMessageBagParserDic[msgType].ContainsKey(pwMessageID))
            {
                iMAMessageBagParser = m_lbMessageBagParserDic[msgType][pwMessageID];
                ret = (iMAMessageBagParser != null);
            }

            return ret;
        }

        #endregion
    }
}
