/*
 * Lazy singleton that looks up body parsers in the shared MsgBagParserManager.Single.CommandDic,
 * keyed first by MsgType and then by message ID. It keeps no parser table of its own.
 */
using System;
using Selnetix.Comm;
using Selnetix.BaseProtocol;


namespace Selnetix.Mellatro.Protocol
{
    public class MsgParserManager401
    {
        private static MsgParserManager401 s_lbBaseMessageBagParser;

        public static MsgParserManager401 SingleInstance
        {
            get
            {
                if (MsgParserManager401.s_lbBaseMessageBagParser == null)
                {
                    MsgParserManager401.s_lbBaseMessageBagParser = new MsgParserManager401();
                }
                return MsgParserManager401.s_lbBaseMessageBagParser;
            }
        }

        #region 构造函数
        private MsgParserManager401()
        {
        }
        #endregion

        /// <summary>
        /// 根据指定的参数，获得数据包的解释引擎,主要提供给消息体的处理
        /// </summary>
        /// <param name="msgType">消息的类型</param>
        /// <param name="pwMessageID">消息的编号</param>
        /// <param name="iMessageBagParser">返回消息体的解释引擎对象</param>
        public bool TryGetMsgParser(MsgType msgType, int pwMessageID, out IMsgAnalyze iMessageBagParser)
        {
            iMessageBagParser = null;
            // Returns false, with the parser left null, when the table is null or empty, has no
            // entry for msgType, or has no parser for the ID. MessageBag401 asks for Request
            // parsers when encoding and Response parsers when decoding.
            return MsgBagParserManager.Single.CommandDic != null && MsgBagParserManager.Single.CommandDic.Count > 0
                && MsgBagParserManager.Single.CommandDic.ContainsKey(msgType) && MsgBagParserManager.Single.CommandDic[msgType].TryGetValue(pwMessageID, out iMessageBagParser);
        }
    }
}
