/*
 * Resolves storage directories under the folder holding the entry assembly, or the executing
 * assembly when there is none. The static constructor sets AppPath once; GetPath appends the name
 * of the PathType value, and GetStartUpPath adds the last dot-separated part of the assembly's
 * file name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;
namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// 路径
    /// </summary>
    public static class PathHelper
    {
        static PathHelper()
        {
            Assembly asm = Assembly.GetEntryAssembly();// 获得入口程序集
            Assembly asm2 = Assembly.GetExecutingAssembly();
            // GetEntryAssembly returns null when called from unmanaged code, so the executing
            // assembly is the fallback.
            Assembly assembly =asm ?? asm2;// 若入口程序集为异常程序集应使用调用此方法方法的程序集

            if (assembly != null)
                AppPath = Path.GetDirectoryName(assembly.Location);//程序路径   
        }

        /// <summary>
        /// 获取应用程序路径
        /// </summary>
        public static string AppPath
        {
            get;
            private set;
        }
        
        public static string GetPath(PathType m_PathDefine)
        {
            return Path.Combine(AppPath, m_PathDefine.ToString());
        }

        /// <summary>
        /// 获取应用程序各类文件存储路径：配置文件、数据文件和日志文件路径
        /// </summary>
        /// <param name="m_PathDefine"></param>
        /// <returns></returns>
        public static string GetStartUpPath(PathType m_PathDefine)
        {
            //供公共组件使用
            string compPath = Regex.Replace(Path.GetFileNameWithoutExtension((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location), @"^.*\.", "");
            // The greedy pattern strips everything through the last dot: for A.B.C.exe the
            // extension goes, A.B. is removed and C remains; a name without dots stays whole.
            if (!string.IsNullOrEmpty(compPath))
            {
                return Path.Combine(GetPath(m_PathDefine), compPath);
            }
            else
            {
                return GetPath(m_PathDefine);
            }
        }
    }
}
