/*
 * Builds, on first use, a table from message id to an IMsgAnalyze parser. It does this by loading
 * Selnetix.BM.Command.dll from the application folder and instantiating each type there that
 * implements IMsgAnalyze and has a public parameterless constructor. The shared instance is
 * created on the first read of SingleInstance, whose private constructor runs the scan. Callers
 * then use TryGetMsgParser to find the parser registered for a message id. Load and registration
 * failures are logged and leave the table partly or wholly empty instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.BM.Protocol
{
    public class MsgParserManagerBM
    {
        /// <summary>
        /// Keyed by each parser's MsgID; filled only during construction and read by
        /// TryGetMsgParser.
        /// </summary>
        private Dictionary<int, IMsgAnalyze> m_lbMessageBagParserDic;

        private static MsgParserManagerBM s_lbBaseMessageBagParser;
        public static MsgParserManagerBM SingleInstance
        {
            get
            {
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new MsgParserManagerBM();
                }
                return s_lbBaseMessageBagParser;
            }
        }

        private MsgParserManagerBM()
        {
            m_lbMessageBagParserDic = new Dictionary<int, IMsgAnalyze>();

            RegisterMAMessageBagParser();
        }

        /// <summary>
        /// If the file is absent, nothing is registered and nothing is logged. Load errors are
        /// caught and logged here, as is any error from the scan that escapes the inner method,
        /// such as one thrown by GetTypes.
        /// </summary>
        private void RegisterMAMessageBagParser()
        {
            Assembly loadAssembly;

            string dll_fin = Path.Combine(PathHelper.AppPath, "Selnetix.BM.Command.dll");

            try
            {
                if (File.Exists(dll_fin))
                {
                    loadAssembly = Assembly.LoadFile(dll_fin);
                    if (loadAssembly != null)
                    {
                        RegisterMAMessageBagParser(loadAssembly);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}", ex.Message),
                             LogLevel.Error);
            }
        }

        private void RegisterMAMessageBagParser(Assembly assembly)
        {
            if (assembly != null)
            {
                Type[] types = assembly.GetTypes();

                Type baseType = typeof(IMsgAnalyze);
                Type[] paramTypes = new Type[0];
                try
                {
                    foreach (Type type in types)
                    {
                        // Skips the interface itself. GetConstructor with an empty type array
                        // finds only a public parameterless instance constructor, so types without
                        // one are passed over.
                        if (baseType != type && baseType.IsAssignableFrom(type))
                        {
                            ConstructorInfo constructorInfo = type.GetConstructor(paramTypes);
                            if (constructorInfo != null)
                            {
                                IMsgAnalyze res = constructorInfo.Invoke(null) as IMsgAnalyze;
                                if (res != null)
                                {
                                    // Dictionary.Add throws if two parsers report the same MsgID.
                                    // The catch sits outside the loop, so that stops registration
                                    // of every type after the duplicate.
                                    m_lbMessageBagParserDic.Add(res.MsgID, res);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog(String.Format("注册消息解析器失败, 原因: {0}",
                    e.Message), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Returns false with a null parser when no registered type reported that id.
        /// </summary>
        public bool TryGetMsgParser(int pwMessageID,
            out IMsgAnalyze iMAMessageBagParser)
        {
            iMAMessageBagParser = null;

            bool res = false;
            if (m_lbMessageBagParserDic != null)
            {
                res = m_lbMessageBagParserDic.TryGetValue(pwMessageID,
                    out iMAMessageBagParser);
            }

            return res;
        }
    }

}
