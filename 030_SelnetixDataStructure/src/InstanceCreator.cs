/*
 * Maps integer type IDs to concrete types and builds instances from them through parameterless
 * constructors. RegisterObjectType scans an assembly for each non-abstract type assignable to
 * TBaseObject. It constructs one instance of each to learn its TypeID, then records the ID and
 * type. CreateInstance later looks an ID up and invokes that constructor, so registration must
 * happen before creation. Failures are logged and give null instead of throwing.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 实例创建者
    /// </summary>
    public class InstanceCreator
    {
        /// <summary>
        /// Keyed by TypeID. The first type registered for an ID keeps it, and later ones with the
        /// same ID are ignored.
        /// </summary>
        private Dictionary<Int32, Type> m_tObjectTypeDic = new Dictionary<int, Type>();

        /// <summary>
        /// 创建对象
        /// </summary>
        public TObject CreateInstance<TObject>(Int32 objectTypeID) where TObject : class,IStructSerializableEX
        {
            // Stays null when the ID is unknown, the type has no parameterless constructor, the
            // type is not a TObject, or the constructor throws.
            TObject t = default(TObject);
            Type type = null;
            try
            {
                if (m_tObjectTypeDic.TryGetValue(objectTypeID, out type))
                {
                    ConstructorInfo conInfo = type.GetConstructor(new Type[] { });

                    if (conInfo != null)
                    {
                        // The cast with as yields null if the registered type cannot be cast to
                        // TObject, and this case is not logged.
                        t = conInfo.Invoke(null) as TObject;
                    }
                    else
                    {
                        Log.WriteLog(String.Format("尝试创建类型为({0})的对象失败, 原因: 未定义无参的构造函数",
                            objectTypeID), LogLevel.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("尝试创建类型为({0})的对象失败, 原因: {1}",
                    objectTypeID,
                    ex.Message), LogLevel.Error);
            }
            return t;
        }

        /// <summary>
        /// 注册类型
        /// </summary>
        public void RegisterObjectType<TBaseObject>(Assembly assembly)
            where TBaseObject : class, IStructSerializableEX
        {
            Type baseType = typeof(TBaseObject);
            try
            {
                Type[] paramtype = new Type[] { };

                Type[] types = assembly.GetTypes();
                foreach (Type type in types)
                {
                    // Each candidate is constructed once only to read its TypeID, so its
                    // parameterless constructor runs during registration.
                    if (baseType.IsAssignableFrom(type) && type.IsAbstract == false)
                    {
                        ConstructorInfo conInfo = type.GetConstructor(paramtype);
                        // Types without a parameterless constructor are skipped silently here.
                        // CreateInstance logs the same case.
                        if (conInfo != null)
                        {
                            var instance = conInfo.Invoke(null) as IStructSerializableEX;
                            if (instance != null)
                            {
                                RegisterObjectType(instance.TypeID, instance.GetType());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a candidate's constructor, ends the whole scan.
                // Types registered before it stay in the dictionary.
                Log.WriteLog(String.Format("注册类集合({0})失败, 原因: {1}",
                    baseType,
                    ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 注册某一类型
        /// </summary>
        public void RegisterObjectType(Int32 objectTypeID, Type objectType)
        {
            if (!m_tObjectTypeDic.ContainsKey(objectTypeID))
            {
                m_tObjectTypeDic.Add(objectTypeID, objectType);
            }
        }

        /// <summary>
        /// 清除类型
        /// </summary>
        public void ClearObjectType()
        {
            m_tObjectTypeDic.Clear();
        }
    }
}
