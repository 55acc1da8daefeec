/*
 * Finds the parsers that turn F396 message bodies into parameter lists and back, keyed first by
 * request or response direction and then by command text. On the first read of SingleInstance it
 * loads a command assembly from the application folder. It creates one instance of each type there
 * that implements IMsgAnalyzeV2 and has a public parameterless constructor, and files it under its
 * MsgType and Cmd. MessageBagF396 then asks TryGetMsgParser for the parser of a given direction
 * and command. When the assembly is absent or fails to load, the table stays empty and every
 * lookup returns false.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.Reflection;
using Selnetix.Comm.Helper;
using System.IO;
using Selnetix.Communication;

namespace Selnetix.F396.Protocol
{
    public class MsgParserManagerF396
    {
        /// <summary>
        /// 所有用户消息包解析器
        /// </summary>
        private Dictionary<MsgType, Dictionary<string, IMsgAnalyzeV2>> m_lbMessageBagParserDic;

        private static MsgParserManagerF396 s_lbBaseMessageBagParser;
        
        /// <summary>
        /// 用被单实例，保证只会加载一次命令集，减少对命令集的解析次数
        /// </summary>
        public static MsgParserManagerF396 SingleInstance
        {
            // Created on first read, so the assembly scan and its file access happen inside
            // whichever call first needs a parser.
            get
            {
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new MsgParserManagerF396();
                }
                return s_lbBaseMessageBagParser;
            }
        }

        private MsgParserManagerF396()
        {
            m_lbMessageBagParserDic = new Dictionary<MsgType, Dictionary<string, IMsgAnalyzeV2>>();
            // The dictionary exists before registration, so a missing or failing command assembly
            // still leaves an empty table that lookups can use.
            RegisterMAMessageBagParser();
        }

        private void RegisterMAMessageBagParser() 
        {
            //加载命令集
            Assembly suAssembly;
            // The file name is fixed and resolved against PathHelper.AppPath; if the file is
            // absent, nothing is registered and nothing is logged.
            string suCommandDllPath = Path.Combine(PathHelper.AppPath, "Selnetix.F396.Command.dll");
            try
            {
                //命令集文件的文件名必须固化
                if (File.Exists(suCommandDllPath))
                {
                    suAssembly = Assembly.LoadFile(suCommandDllPath);
                    if (suAssembly != null)
                    {
                        // Exceptions from loading, or from GetTypes in the overload, reach the
                        // catch below and are logged as a load failure.
                        RegisterMAMessageBagParser(suAssembly);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}",ex.Message), LogLevel.Error);
            }
        }        

        private void RegisterMAMessageBagParser(Assembly assembly)
        {
            // Replaces the table the constructor built, so each call to this overload starts from
            // an empty set.
            m_lbMessageBagParserDic = new Dictionary<MsgType, Dictionary<string, IMsgAnalyzeV2>>();
            //1.获取集合内实现IMsgAnalyzeV2的所有类型
            //2.用反射创建这些类型的实例
            //3.将这些实例添加到m_lbMessageBagParserDic集合中，加快搜索和判断
            if (assembly != null)
            {
                Type[] suAssemblyTypes;
                Type suITypeOfParser;
                ConstructorInfo suTypeConstructor;

                Type[] suConstructorParamTypes = new Type[] { };

                suAssemblyTypes = assembly.GetTypes();
                suITypeOfParser = typeof(IMsgAnalyzeV2);

                try
                {
                    foreach (Type suType in suAssemblyTypes)
                    {
                        // The interface type itself is skipped; a type qualifies if it is
                        // assignable to IMsgAnalyzeV2 and has a public parameterless constructor.
                        if (suITypeOfParser != suType && suITypeOfParser.IsAssignableFrom(suType))
                        {
                            suTypeConstructor = suType.GetConstructor(suConstructorParamTypes);
                            if (suTypeConstructor != null)
                            {
                                IMsgAnalyzeV2 iMAMessageBagParser = suTypeConstructor.Invoke(null) as IMsgAnalyzeV2;

                                if (iMAMessageBagParser != null)
                                {
                                    // A second parser with the same MsgType and Cmd, in GetTypes
                                    // order, is dropped without any log entry.
                                    if (!m_lbMessageBagParserDic.ContainsKey(iMAMessageBagParser.MsgType))
                                    {
                                        Dictionary<string, IMsgAnalyzeV2> msgDic = new Dictionary<string, IMsgAnalyzeV2>();

                                        msgDic.Add(iMAMessageBagParser.Cmd, iMAMessageBagParser);

                                        m_lbMessageBagParserDic.Add(iMAMessageBagParser.MsgType, msgDic);
                                    }
                                    else
                                    {
                                        Dictionary<string, IMsgAnalyzeV2> msgDic = m_lbMessageBagParserDic[iMAMessageBagParser.MsgType];
                                        if (!msgDic.ContainsKey(iMAMessageBagParser.Cmd))
                                        {
                                            msgDic.Add(iMAMessageBagParser.Cmd, iMAMessageBagParser);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from one type's constructor or properties ends the scan;
                    // parsers registered before it stay in the table.
                    Log.WriteLog(string.Format("注册消息解析器失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 是否存在可以解析对应请求消息包的解析器
        /// </summary>
        /// <param name="msgType"></param>
        /// <param name="cmd"></param>
        /// <param name="iMAMessageBagParser"></param>
        /// <returns></returns>        
        public bool TryGetMsgParser(MsgType msgType, string cmd, out IMsgAnalyzeV2 iMAMessageBagParser)
        {
            iMAMessageBagParser = null;
            bool suIsExisted = false;
            // An unknown direction or command gives false with a null parser; a null cmd makes
            // ContainsKey throw.
            if ((m_lbMessageBagParserDic != null) && m_lbMessageBagParserDic.ContainsKey(msgType) && (m_lbMessageBagParserDic[msgType].ContainsKey(cmd)))
            {
                iMAMessageBagParser = m_lbMessageBagParserDic[msgType][cmd];
                suIsExisted = iMAMessageBagParser == null ? false : true;
            }
            return suIsExisted;
        }
    }
}
