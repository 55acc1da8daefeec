/*
 * Maps integer type IDs to IStructSerializableEX implementations and creates new instances of them
 * by ID. Registration fills a private dictionary in one of three ways: directly, by scanning an
 * assembly, or by reading an XML file that lists assemblies to load and scan. A scan constructs
 * each candidate once to read its TypeID. CreateInstance then calls the stored type's
 * parameterless constructor on every call, and failures are reported only through the log.
 */
namespace Selnetix.Comm {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using System.IO;

    public class InstanceCreator {
        /// <summary>
        /// Keyed by TypeID. The first type registered for an ID keeps it, and later registrations
        /// for that ID are ignored.
        /// </summary>
        private Dictionary<int, Type> m_tObjectTypeDic = new Dictionary<int, Type>();
        public TObject CreateInstance<TObject>(int objectTypeID) where TObject : class, IStructSerializableEX {
            // Stays null when the ID is unregistered, the type has no parameterless constructor,
            // the created object is not a TObject, or the constructor throws.
            TObject tObject = default(TObject); 
            try {
                Type tType;
                int tTypeID = objectTypeID;
                if (m_tObjectTypeDic.TryGetValue(tTypeID, out tType)) {
                    ConstructorInfo tConstructorInfo = tType.GetConstructor(new Type[] { });
                    if (tConstructorInfo != null) {
                        tObject = tConstructorInfo.Invoke(null) as TObject;
                    }
                    else {
                        Log.WriteLog(string.Format("尝试创建类型为({0})的对象失败, 原因: 未定义无参的构造函数", tTypeID), LogLevel.Debug);
                    }
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("尝试创建类型为({0})的对象失败, 原因: {1}", objectTypeID, ex.Message), LogLevel.Debug);
            }
            return tObject;
        }

        /// <summary>
        /// 注册类
        /// </summary>
        /// <typeparam name="TBaseObject">基类</typeparam>
        /// <param name="assembly">加载的程序集</param>
        public void RegisterObjectType<TBaseObject>(Assembly assembly) where TBaseObject : class, IStructSerializableEX {
            Type tBaseType = typeof(TBaseObject);
            try {
                Type[] tParamTypes = new Type[] { };
                Type[] tTypes = assembly.GetTypes();
                foreach (Type tType in tTypes) {
                    // Interfaces count as abstract and are skipped, while TBaseObject itself is
                    // included when it is concrete. Each candidate is instantiated here, so its
                    // constructor code runs once per scan.
                    if (tBaseType.IsAssignableFrom(tType) && !tType.IsAbstract) {
                        ConstructorInfo tConstructorInfo = tType.GetConstructor(tParamTypes);
                        if (tConstructorInfo != null) {
                            IStructSerializableEX tObject = tConstructorInfo.Invoke(null) as IStructSerializableEX;
                            if (tObject != null) {
                                // Registers the runtime type under the ID its instance reports. An
                                // exception from GetTypes or from any constructor ends the loop,
                                // so later types stay unregistered.
                                RegisterObjectType(tObject.TypeID, tObject.GetType());
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("注册类集合({0})失败, 原因: {1}", tBaseType, ex.Message), LogLevel.Debug);
            }
        }

        /// <summary>
        /// 注册类到工厂
        /// </summary>
        /// <typeparam name="TBaseObject">基类</typeparam>
        /// <param name="objectTypeConfigFileName">配置文件</param>
        public void RegisterObjectType<TBaseObject>(string objectTypeConfigFileName) where TBaseObject : class, IStructSerializableEX, new() {
            if (File.Exists(objectTypeConfigFileName)) {
                BaseXmlConfig tXmlConfig = new BaseXmlConfig(objectTypeConfigFileName, "Config");
                XElement tRootElement = tXmlConfig.Root;
                if (tRootElement != null) {
                    // Only dll elements with a non-empty FileName attribute are used, and other
                    // children of the root are ignored.
                    IEnumerable<XElement> tDllElements = tRootElement.Elements("dll").Where(xDll => xDll.Attribute("FileName") != null && !string.IsNullOrEmpty(xDll.Attribute("FileName").Value));
                    Assembly tAssembly = Assembly.GetEntryAssembly();
                    string tStartPath = Path.GetDirectoryName(tAssembly.Location);
                    foreach (XElement xDllElement in tDllElements) {
                        // The folder defaults to the entry assembly's directory and is replaced by
                        // a non-empty FilePath attribute. Path.Combine returns FileName alone when
                        // it is already rooted, so an absolute FileName overrides both folders.
                        string tPath = tStartPath;
                        string tFileName = xDllElement.Attribute("FileName").Value;
                        if (xDllElement.Attribute("FilePath") != null && !string.IsNullOrEmpty(xDllElement.Attribute("FilePath").Value)) {
                            tPath = xDllElement.Attribute("FilePath").Value;
                        }
                        tPath = Path.Combine(tPath, tFileName);
                        if (File.Exists(tPath)) {
                            try {
                                Assembly tDllAssembly = Assembly.LoadFile(tPath);
                                // Assemblies are scanned in config order, so an ID already
                                // registered from an earlier dll keeps that type.
                                RegisterObjectType<TBaseObject>(tDllAssembly);
                            }
                            catch (Exception ex) {
                                Log.WriteLog(string.Format("加载dll文件({0})失败, 原因: {1}", tPath, ex.Message), LogLevel.Debug);
                            }
                        }
                        else {
                            Log.WriteLog(string.Format("注册实例失败, 原因: dll文件({0})不存在", tPath), LogLevel.Debug);
                        }
                    }
                }
            }
            else {
                Log.WriteLog(string.Format("注册实例失败, 原因: 实例配置文件({0})不存在", objectTypeConfigFileName), LogLevel.Debug);
            }
        }

        public void RegisterObjectType(int objectTypeID, Type objectType) {
            if (!m_tObjectTypeDic.ContainsKey(objectTypeID)) {
                m_tObjectTypeDic.Add(objectTypeID, objectType);
            }
        }
        /// <summary>
        /// After clearing, CreateInstance returns null for every ID until types are registered
        /// again.
        /// </summary>
        public void ClearObjectType() {
            m_tObjectTypeDic.Clear();
        }
    }
}
