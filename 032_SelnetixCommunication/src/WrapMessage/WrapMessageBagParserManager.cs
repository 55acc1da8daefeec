/*
 * Maps message IDs to parser instances, built once by a lazily created shared instance. On
 * construction it scans its own assembly for types that implement IWrapMessageBagParser and have a
 * public parameterless constructor. It creates one instance of each and registers it under every
 * ID in its ParsingMsgIDs. WrapMessageBag looks up parsers by head ID through TryGetMsgParser.
 */
namespace Selnetix.Communication.WrapMessage
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Selnetix.Comm;

    /// <summary>
    /// 终端机消息包解析管理者
    /// </summary>
    public class WrapMessageBagParserManager
    {
        private Dictionary<int, IWrapMessageBagParser> m_lbMessageBagParserDic;

        private static WrapMessageBagParserManager s_lbBaseMessageBagParser;
        public static WrapMessageBagParserManager SingleInstance
        {
            get
            {
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new WrapMessageBagParserManager();
                }
                return s_lbBaseMessageBagParser;
            }
        }

        private WrapMessageBagParserManager()
        {
            RegisterWrapMessageBagParser();
        }

        private void RegisterWrapMessageBagParser()
        {
            var paramTypes = new Type[] { };
            Assembly asm = this.GetType().Assembly;
            Type[] tys = asm.GetTypes();
            var transType = typeof(IWrapMessageBagParser);
            m_lbMessageBagParserDic = new Dictionary<int, IWrapMessageBagParser>();
            try
            {
                foreach (Type ty in tys)
                {
                    // The interface itself is skipped. Types without a public parameterless
                    // constructor, such as derived interfaces, get a null from GetConstructor and
                    // are passed over.
                    if ((transType != ty) && transType.IsAssignableFrom(ty))
                    {
                        ConstructorInfo cInfo = ty.GetConstructor(paramTypes);
                        if (cInfo != null)
                        {
                            var transInstance = cInfo.Invoke(null) as IWrapMessageBagParser;
                            if (transInstance != null)
                            {
                                foreach (int msgID in transInstance.ParsingMsgIDs)
                                {
                                    // When two parsers claim one ID, the first met in GetTypes
                                    // order keeps it and later ones are ignored for that ID. A
                                    // single instance serves all the IDs it claims.
                                    if (!m_lbMessageBagParserDic.ContainsKey(msgID))
                                    {
                                        m_lbMessageBagParserDic.Add(msgID, transInstance);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the scan, keeping only the parsers registered before it.
                Log.WriteLog(string.Format("注册消息解析器失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// Returns false with a null parser for an unregistered ID.
        /// </summary>
        public bool TryGetMsgParser(int pwMessageID, out IWrapMessageBagParser iWrapMessageBagParser)
        {
            iWrapMessageBagParser = null;
            bool result = false;
            if (m_lbMessageBagParserDic != null)
            {
                result = m_lbMessageBagParserDic.TryGetValue(pwMessageID, out iWrapMessageBagParser);
            }
            return result;
        }
    }
}
