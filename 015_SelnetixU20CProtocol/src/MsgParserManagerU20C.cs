/*
 * Holds, for the whole process, the table of body parsers that MessageBagU20C looks up by message
 * direction and message ID. On first use it loads a command assembly from the application folder.
 * It creates an instance of each concrete IMsgAnalyze type that has a public parameterless
 * constructor and files it under that instance's MsgType and MsgID. If the assembly is missing or
 * fails to load, the table stays empty and every lookup returns false. Outgoing bodies are then
 * empty and incoming bodies are left undecoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.U20C.Protocol
{
    public class MsgParserManagerU20C
    {
        /// <summary>
        /// 解析器集合
        /// </summary>
        private Dictionary<Selnetix.Comm.MsgType, Dictionary<int, Selnetix.Comm.IMsgAnalyze>> m_lbMessageBagParserDic;
        /// <summary>
        /// Created lazily by the SingleInstance getter, which takes no lock.
        /// </summary>
        private static MsgParserManagerU20C s_lbBaseMessageBagParser;
        /// <summary>
        /// 有效的请求命令集
        /// </summary>
        public static MsgParserManagerU20C SingleInstance
        {
            get
            {
                // The first access builds the instance, which scans the assembly once; later
                // accesses reuse the same table.
                if (s_lbBaseMessageBagParser == null)
                    s_lbBaseMessageBagParser = new MsgParserManagerU20C();
                return s_lbBaseMessageBagParser;
            }
        }

        private MsgParserManagerU20C()
        {
            m_lbMessageBagParserDic = new Dictionary<Selnetix.Comm.MsgType, Dictionary<int, Selnetix.Comm.IMsgAnalyze>>();
            RegisterMAMessageBagParser();
        }

        /// <summary>
        /// Returns true only when the direction is registered, the ID is registered under it, and
        /// the stored parser is non-null. In every other case the out value is null.
        /// </summary>
        public bool TryGetMsgParser(Comm.MsgType msgType, int pwMessageID, out Selnetix.Comm.IMsgAnalyze iMAMessageBagParser)
        {
            iMAMessageBagParser = null;
            bool res = false;
            if ((m_lbMessageBagParserDic != null) &&
               (m_lbMessageBagParserDic.ContainsKey(msgType)) &&
               (m_lbMessageBagParserDic[msgType].ContainsKey(pwMessageID)))
            {
                iMAMessageBagParser = m_lbMessageBagParserDic[msgType][pwMessageID];
                res = (iMAMessageBagParser != null);
            }
            return res;
        }

        /// <summary>
        /// 注册消息体解析器
        /// </summary>
        private void RegisterMAMessageBagParser()
        {

            string strPlugPath = System.IO.Path.Combine(Selnetix.Comm.Helper.PathHelper.AppPath, "Selnetix.U20C.Command.dll");
            try
            {
                if (File.Exists(strPlugPath))
                {
                    // LoadFile loads from this exact path. Any exception here is caught below and
                    // only logged at Debug level, including a type-loading failure raised by
                    // GetTypes in the overload.
                    var resultAssembly = System.Reflection.Assembly.LoadFile(strPlugPath);

                    if (resultAssembly != null)
                    {
                        RegisterMAMessageBagParser(resultAssembly);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}", ex.Message), LogLevel.Debug);
            }


        }

        /// <summary>
        /// 注册消息体解析器
        /// </summary>
        /// <param name="assembly"></param>
        private void RegisterMAMessageBagParser(System.Reflection.Assembly assembly)
        {
            // Replaces the table the constructor created, so a scan always starts from an empty
            // table.
            m_lbMessageBagParserDic = new Dictionary<Selnetix.Comm.MsgType, Dictionary<int, Selnetix.Comm.IMsgAnalyze>>();
            if (assembly != null)
            {
                Type[] types = assembly.GetTypes();
                Type tgType = typeof(Selnetix.Comm.IMsgAnalyze);
                Type[] argumentsTypeArray = new Type[0];
                try
                {
                    foreach (Type t in types)
                    {
                        // The interface itself is skipped. An abstract type that passes this test
                        // still has its constructor found, but Invoke throws for it. That
                        // exception ends the loop, and only the parsers added before it are kept.
                        if (tgType != t && tgType.IsAssignableFrom(t))
                        {
                            var item = t.GetConstructor(argumentsTypeArray);
                            if (item != null)
                            {
                                object obj = item.Invoke(null);
                                var iObj = obj as Selnetix.Comm.IMsgAnalyze;
                                if (iObj != null)
                                {
                                    // When two parsers claim the same direction and ID, the first
                                    // one in GetTypes order is kept and later ones are ignored.
                                    if (!m_lbMessageBagParserDic.ContainsKey(iObj.MsgType))
                                    {
                                        Dictionary<Int32, Selnetix.Comm.IMsgAnalyze> lbDic = new Dictionary<int, Selnetix.Comm.IMsgAnalyze>();
                                        lbDic.Add(iObj.MsgID, iObj);
                                        m_lbMessageBagParserDic.Add(iObj.MsgType, lbDic);
                                    }
                                    else
                                    {
                                        var lbDic = m_lbMessageBagParserDic[iObj.MsgType];
                                        if (!lbDic.ContainsKey(iObj.MsgID))
                                        {
                                            lbDic.Add(iObj.MsgID, iObj);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("注册消息解析器失败, 原因: {0}", ex.Message), LogLevel.Debug);
                }
            }
        }
    }
}
