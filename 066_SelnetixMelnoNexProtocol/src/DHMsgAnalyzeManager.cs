/*
 * Keeps one shared table that maps a message ID to an IMelnoNexMsgAnalyze parser, built once when
 * SingleInstance is first read. The constructor loads Selnetix.MelnoNex.Cmd.dll from the
 * application folder and creates an instance of each type there that implements the interface and
 * has a public parameterless constructor. Each instance is keyed by its own MsgID. DHMessageBag
 * queries the table through TryGetMsgParser when sending and when receiving, so a message ID with
 * no registered parser is what turns a bag's ResultCode into Unkown.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.MelnoNex.Cmd;
using System;

namespace Selnetix.MelnoNex.Protocol
{
    /// <summary>
    /// 大华消息解析器管理
    /// </summary>
    public class DHMsgAnalyzeManager
    {
        /// <summary>
        /// The table stays empty if the assembly file is missing or fails to load, and lookups then
        /// return false for every ID.
        /// </summary>
        private Dictionary<int, IMelnoNexMsgAnalyze> m_lbMessageBagParserDic = null;

        private static DHMsgAnalyzeManager s_lbBaseMessageBagParser;

        /// <summary>
        /// 单实例化静态实体消息解析器工厂
        /// </summary>
        /// <returns></returns>
        public static DHMsgAnalyzeManager SingleInstance
        {
            get
            {
                // The instance is created on the first read, and the registration work in the
                // constructor runs at that moment.
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new DHMsgAnalyzeManager();
                }
                return s_lbBaseMessageBagParser;
            }
        }

        private DHMsgAnalyzeManager()
        {
            m_lbMessageBagParserDic = new Dictionary<int, IMelnoNexMsgAnalyze>();

            RegisterMAMessageBagParser();
        }

        #region RegisterMAMessageBagParser
        /// <summary>
        /// 注册消息解析器
        /// </summary>
        private void RegisterMAMessageBagParser()
        {
            Assembly _assembly;
            var dllPath = Path.Combine(PathHelper.AppPath, "Selnetix.MelnoNex.Cmd.dll");
            try
            {
                // A missing file is silent: nothing is logged and no parser is registered.
                if (File.Exists(dllPath))
                {
                    // Load failures, and type-loading errors thrown by GetTypes in the overload
                    // below, both end in the catch here, which only logs them.
                    _assembly = Assembly.LoadFile(dllPath);
                    if (_assembly != null)
                    {
                        RegisterMAMessageBagParser(_assembly);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}", ex.Message), LogLevel.Info);
            }
        }

        /// <summary>
        /// 注册消息解析器
        /// </summary>
        /// <param name="assembly"></param>
        private void RegisterMAMessageBagParser(Assembly assembly)
        {
            if (assembly != null)
            {
                Type[] _types = new Type[] { };

                Type[] _totalTypes = assembly.GetTypes();
                Type _baseMessageBagParserType = typeof(IMelnoNexMsgAnalyze);
                try
                {
                    foreach (Type _type in _totalTypes)
                    {
                        // This excludes the interface itself; any other type assignable to it is a
                        // candidate.
                        if (_baseMessageBagParserType != _type &&
                            _baseMessageBagParserType.IsAssignableFrom(_type))
                        {
                            // An empty Type array asks for a public parameterless instance
                            // constructor, and types without one are skipped.
                            System.Reflection.ConstructorInfo _constructorInfo = _type.GetConstructor(_types);

                            if (_constructorInfo != null)
                            {
                                IMelnoNexMsgAnalyze _iMessageBagParser =
                                    _constructorInfo.Invoke(null) as IMelnoNexMsgAnalyze;

                                if (_iMessageBagParser != null)
                                {
                                    // Dictionary.Add throws on a second parser with the same
                                    // MsgID. The catch below then ends the whole loop, so parsers
                                    // registered before it stay and types after it are not
                                    // registered.
                                    m_lbMessageBagParserDic.Add(_iMessageBagParser.MsgID, _iMessageBagParser);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("注册消息解析器失败, 原因: {0}", ex.Message), LogLevel.Info);
                }
            }
        }
        #endregion RegisterMAMessageBagParser

        #region  TryGetMsgPerfor
        /// <summary>
        /// 尝试获取解析器
        /// </summary>
        /// <param name="pwMessageID"></param>
        /// <param name="iMAMessageBagParser"></param>
        /// <returns></returns>
        public bool TryGetMsgParser(int pwMessageID, out IMelnoNexMsgAnalyze iMAMessageBagParser)
        {
            iMAMessageBagParser = null;
            bool _result = false;
            if (m_lbMessageBagParserDic != null)
            {
                // Any ID that is not registered gives false and a null parser.
                _result = m_lbMessageBagParserDic.TryGetValue(pwMessageID, out iMAMessageBagParser);
            }
            return _result;
        }
        #endregion  TryGetMsgPerfor

    }
}
