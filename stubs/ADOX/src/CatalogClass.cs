// Stand-in for Interop.ADOX, the COM interop assembly of Microsoft ADO Ext. (ADOX), which
// creates Access .mdb files through the Jet/ACE engine. That COM library does not exist off
// Windows, so this holds only what the callers use and creates nothing.
using System;

namespace ADOX
{
    /// <summary>
    /// ADOX 目录对象（替身）：此处没有 Access 引擎，创建数据库一律抛出 PlatformNotSupportedException。
    /// </summary>
    public class CatalogClass
    {
        /// <summary>
        /// 按连接字符串创建 Access 数据库文件
        /// </summary>
        public object Create(string ConnectString)
        {
            throw new PlatformNotSupportedException("ADOX (Microsoft ADO Ext.) is a Windows COM library; no Access engine is available here.");
        }
    }
}
