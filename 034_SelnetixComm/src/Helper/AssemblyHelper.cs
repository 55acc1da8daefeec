/*
 * Creates one instance of every class in T's own assembly that derives from or implements T, using
 * each type's public parameterless constructor. Types without such a constructor are skipped, as
 * is T itself, and types in other assemblies are not searched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// 动态加载程序集
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        /// 获取指定类型的实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> Reflex<T>() where T : class
        {
            List<T> cacheTypeLsit = new List<T>();
            var type = typeof(T);
            var assemblyArray = type.Assembly.GetTypes().ToList();
            assemblyArray.ForEach(c =>
            {
                if (c != type && type.IsAssignableFrom(c))
                {
                    // An empty type array matches only a public instance constructor that takes no
                    // arguments.
                    System.Reflection.ConstructorInfo constructor = c.GetConstructor(new Type[] { });
                    if (constructor != null)
                    {

                        T target = constructor.Invoke(null) as T;
                        cacheTypeLsit.Add(target);
                    }

                }
            });


            return cacheTypeLsit;
        }

    }
}
