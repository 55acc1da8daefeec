/*
 * Maps message IDs to IMsgAnalyze instances for MessageBagFC8864; the table is built once, when
 * the lazily created singleton is constructed. Loading runs in the private constructor and catches
 * its exceptions, so a missing or failing command assembly leaves the table empty or partly filled
 * rather than throwing, and the outcome shows only in the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// FC8864消息解析器管理: 首次使用时从程序目录下的命令集Selnetix.FC8864.Command.dll中
    /// 反射出全部IMsgAnalyze, 按MsgID登记.
    /// </summary>
    public class MsgParserManagerFC8864
    {
        private Dictionary<int, IMsgAnalyze> m_MessageBagParserDic;

        private static MsgParserManagerFC8864 s_SingleInstance;
        /// <summary>
        /// 单例
        /// </summary>
        public static MsgParserManagerFC8864 SingleInstance
        {
            get
            {
                // Creation is lazy and takes no lock; the first access pays for loading the
                // assembly and creating every analyzer.
                if (s_SingleInstance == null)
                {
                    s_SingleInstance = new MsgParserManagerFC8864();
                }
                return s_SingleInstance;
            }
        }

        private MsgParserManagerFC8864()
        {
            m_MessageBagParserDic = new Dictionary<int, IMsgAnalyze>();

            RegisterMessageBagParser();
        }

        private void RegisterMessageBagParser()
        {
            // 命令集不在程序目录时不登记任何解析器, TryGetMsgParser对所有编号返回false
            string dll_fin = Path.Combine(PathHelper.AppPath, "Selnetix.FC8864.Command.dll");

            try
            {
                if (File.Exists(dll_fin))
                {
                    // The assembly is loaded from that exact file; a load failure, such as a bad
                    // image, is caught and logged below.
                    Assembly loadAssembly = Assembly.LoadFile(dll_fin);
                    if (loadAssembly != null)
                    {
                        RegisterMessageBagParser(loadAssembly);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载命令集失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        private void RegisterMessageBagParser(Assembly assembly)
        {
            Type baseType = typeof(IMsgAnalyze);
            Type[] paramTypes = new Type[0];
            try
            {
                // If GetTypes throws because some types cannot be loaded, nothing from this
                // assembly is registered; an exception later in the loop, including one from a
                // constructor Invoke, ends registration and keeps the analyzers added so far.
                foreach (Type type in assembly.GetTypes())
                {
                    // 只实例化有公共无参构造函数的实现类
                    if (baseType != type && baseType.IsAssignableFrom(type))
                    {
                        ConstructorInfo constructorInfo = type.GetConstructor(paramTypes);
                        if (constructorInfo != null)
                        {
                            // Each analyzer is created once and shared by every message bag with
                            // its MsgID.
                            IMsgAnalyze res = constructorInfo.Invoke(null) as IMsgAnalyze;
                            if (res != null)
                            {
                                // MsgID重复时Add抛出, 其后的解析器不再登记
                                m_MessageBagParserDic.Add(res.MsgID, res);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog(String.Format("注册消息解析器失败, 原因: {0}", e.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 按消息编号取解析器, 未登记时返回false且解析器为null
        /// </summary>
        public bool TryGetMsgParser(int messageID, out IMsgAnalyze msgAnalyze)
        {
            // This is a lookup only; after the constructor, nothing in this class changes the
            // table.
            return m_MessageBagParserDic.TryGetValue(messageID, out msgAnalyze);
        }
    }
}
