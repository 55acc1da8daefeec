/*
 * Holds a lazily created single instance that maps message IDs to IMsgAnalyze parsers. Its
 * constructor loads the command library from the application folder. By reflection it then
 * registers each implementing type that has a public parameterless constructor, keyed by that
 * parser's own MsgID. CloudMessageBag looks parsers up through TryGetMsgParser when serializing
 * and parsing bodies; an unknown ID gives false with a null parser.
 */
namespace Selnetix.Cloud.Protocol
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Cloud.Comm;
    using Selnetix.Comm;
    using Selnetix.Comm.Helper;

    /// <summary>
    /// PW通信解析工厂: 用于动态注册各种消息包解析器并解析消息
    /// </summary>
    public class CloudMsgAnalyzeManager
    {
        /// <summary>
        /// 命令集管理类, 用于处理不同的命令
        /// </summary>
        private Dictionary<int, IMsgAnalyze> m_lbMessageBagParserDic;

        /// <summary>
        /// 单例对象
        /// </summary>
        private static CloudMsgAnalyzeManager s_lbBaseMessageBagParser = null;

        /// <summary>
        /// PW消息解析静态类实例
        /// </summary>
        public static CloudMsgAnalyzeManager SingleInstance
        {
            get
            {
                // Created on first access; the constructor loads and registers the parsers, so
                // that first call bears the loading cost.
                if (s_lbBaseMessageBagParser == null)
                {
                    s_lbBaseMessageBagParser = new CloudMsgAnalyzeManager();
                }

                return s_lbBaseMessageBagParser;
            }
        }
        
        /// <summary>
        /// 构造方法
        /// </summary>
        private CloudMsgAnalyzeManager ( )
        {
            // The dictionary exists before registration starts, so a failed load leaves it empty
            // rather than null.
            this.m_lbMessageBagParserDic = new Dictionary<int, IMsgAnalyze>();

            RegisterMAMessageBagParser();
        }

        /// <summary>
        /// 注册解析器
        /// </summary>
        private void RegisterMAMessageBagParser ( )
        {
            // 注册命令程序集
            string dllFile = Path.Combine( PathHelper.AppPath, "Selnetix.Cloud.Cmd.dll" );

            try
            {
                // With the library absent, the dictionary stays empty and every lookup fails,
                // leading to MsgUnsupported.
                if (File.Exists( dllFile ))
                {
                    var assembly = System.Reflection.Assembly.LoadFile( dllFile );

                    if (assembly != null)
                    {
                        // This overload does the reflection scan; an exception it lets escape,
                        // such as one from GetTypes, is caught and logged below.
                        RegisterMAMessageBagParser( assembly );
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog( string.Format( "加载命令集失败 原因：{0}", ex.Message ), LogLevel.Error );
            }
        }

        /// <summary>
        /// 添加消息解析器
        /// </summary>
        /// <param name="assembly">命令程序集</param>
        private void RegisterMAMessageBagParser ( System.Reflection.Assembly assembly )
        {
            if (assembly != null)
            {
                var emptyTypes = new System.Type[0];
                // GetTypes runs outside this method's try block, so a failure listing the types is
                // handled by the caller's catch instead.
                var assemblyTypes = assembly.GetTypes();
                var iMAMessageBagParserType = typeof( IMsgAnalyze );

                try
                {
                    foreach (var aAssemblyType in assemblyTypes)
                    {
                        // Skips IMsgAnalyze itself; interfaces derived from it pass this test but
                        // have no constructor, so the next check drops them.
                        if (iMAMessageBagParserType != aAssemblyType && iMAMessageBagParserType.IsAssignableFrom( aAssemblyType ))
                        {
                            // 查找获取构造函数
                            var ciConstructor = aAssemblyType.GetConstructor( emptyTypes );

                            // GetConstructor with an empty type array finds only a public
                            // parameterless instance constructor, and types without one are
                            // skipped.
                            if (ciConstructor != null)
                            {
                                // 实例化对象
                                var objITaskProcess = ciConstructor.Invoke( null ) as IMsgAnalyze;

                                // Each parser is keyed by its own MsgID. Dictionary.Add throws on
                                // a repeated ID, and since the catch sits outside the loop, the
                                // remaining types go unregistered while those already added stay.
                                if (objITaskProcess != null)
                                {
                                    // 添加当前命令
                                    this.m_lbMessageBagParserDic.Add( objITaskProcess.MsgID, objITaskProcess );
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log.WriteLog( string.Format( "注册消息解析器失败, 原因: {0}", ex.Message ), LogLevel.Error );
                }
            }
        }

        /// <summary>
        /// 尝试从解析器字典中获取解析器
        /// </summary>
        /// <param name="pwMessageID">消息ID</param>
        /// <param name="iMAMessageBagParser">消息解析器</param>
        /// <returns>存在则返回true, 否则false</returns>
        public bool TryGetMsgParser ( int pwMessageID, out IMsgAnalyze iMAMessageBagParser )
        {
            var tryResult = false;

            // The out value stays null whenever false is returned.
            iMAMessageBagParser = null;

            if (this.m_lbMessageBagParserDic != null)
            {
                tryResult = this.m_lbMessageBagParserDic.TryGetValue( pwMessageID, out iMAMessageBagParser );
            }

            return tryResult;
        }
        
    }
}
