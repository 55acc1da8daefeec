/*
 * Builds a two-level registry of message parsers, keyed first by message type and then by message
 * ID, from the assemblies listed in MessageParserConfig. On first access of Single, each listed
 * file found under the application path is loaded. Every class implementing IMsgAnalyze that has a
 * public parameterless constructor is instantiated once and registered. Callers then use
 * TryGetMsgParser to fetch the parser for an incoming message. The protocol-type grouping is not
 * carried into the registry, so parsers from all protocols share one table.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Selnetix.BaseProtocol
{
    public class MsgBagParserManager
    {

        #region 变量
        /// <summary> 单实例变量 </summary>
        static MsgBagParserManager m_Single;
        #endregion

        #region 属性
        /// <summary> 所支持的命令类型 </summary>
        public Dictionary<MsgType, Dictionary<int, IMsgAnalyze>> CommandDic { get; private set; }
        /// <summary> 实例 </summary>
        public static MsgBagParserManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MsgBagParserManager();
                    m_Single.LoadMsgBagParserConfig();
                }
                return m_Single;
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// The public constructor leaves CommandDic null, because only Single loads it; on such an
        /// instance TryGetMsgParser returns false for every query.
        /// </summary>
        public MsgBagParserManager()
        {

        }
        #endregion

        #region 方法 
        /// <summary> 加载消息包解析器的配置信息 </summary>
        private void LoadMsgBagParserConfig()
        {
            Type baseType = typeof(IMsgAnalyze);
            CommandDic = new Dictionary<MsgType, Dictionary<int, IMsgAnalyze>>();
            if (MessageParserConfig.Single.MessageParserDic != null && MessageParserConfig.Single.MessageParserDic.Count > 0)
            {
                foreach (var item in MessageParserConfig.Single.MessageParserDic)
                {
                    List<string> vals = item.Value;
                    vals.ForEach((string fileName) =>
                    {
                        // File names are resolved against the application path, and files that do
                        // not exist are skipped without logging.
                        var path = Path.Combine(PathHelper.AppPath, fileName);
                        if (File.Exists(path))
                        {
                            var ass = Assembly.LoadFrom(path);
                            var types = ass.GetTypes();
                            foreach (var type in types)
                            {
                                // Excludes the IMsgAnalyze interface itself while admitting any
                                // type that implements it.
                                if (type != baseType && baseType.IsAssignableFrom(type))
                                {
                                    //有无构造方法
                                    ConstructorInfo ctor = type.GetConstructor(new Type[] { });
                                    if (ctor != null)
                                    {
                                        IMsgAnalyze m_IMessageBagParser = ctor.Invoke(null) as IMsgAnalyze;
                                        if (m_IMessageBagParser != null)
                                        {
                                            // On a clash of MsgType and MsgID the first parser
                                            // registered is kept and later ones are dropped. The
                                            // order of files in the config and of types within an
                                            // assembly therefore decides which parser wins.
                                            if (CommandDic.ContainsKey(m_IMessageBagParser.MsgType))
                                            {
                                                if (!CommandDic[m_IMessageBagParser.MsgType].ContainsKey(m_IMessageBagParser.MsgID))
                                                {
                                                    CommandDic[m_IMessageBagParser.MsgType].Add(m_IMessageBagParser.MsgID, m_IMessageBagParser);
                                                }
                                            }
                                            else
                                            {
                                                CommandDic.Add(m_IMessageBagParser.MsgType, new Dictionary<int, IMsgAnalyze>() { { m_IMessageBagParser.MsgID, m_IMessageBagParser } });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
            }
        }
        #endregion

        /// <summary>
        /// 查询消息解析器
        /// </summary>
        /// <param name="msgType"></param>
        /// <param name="msgID"></param>
        /// <param name="m_IMessageBagParser"></param>
        /// <returns></returns>
        public bool TryGetMsgParser(MsgType msgType, int msgID, out IMsgAnalyze m_IMessageBagParser)
        {
            m_IMessageBagParser = null;
            Dictionary<int, IMsgAnalyze> list;
            // Returns false if the registry is not loaded, the message type is unknown, or the ID
            // is unknown under that type; in each of these cases the out value is null.
            return CommandDic != null && CommandDic.TryGetValue(msgType, out list) && list.TryGetValue(msgID, out m_IMessageBagParser);
        }
    }
}
