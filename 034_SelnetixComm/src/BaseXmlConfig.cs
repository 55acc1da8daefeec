/*
 * Loads an XML configuration document from a file or a byte buffer, hands its root element to
 * subclasses through ReadConfig, and writes it back through WriteConfig and SaveConfig. A subclass
 * either calls a public constructor, which loads at once, or uses the protected one and calls Init
 * itself after setting state such as UseEncrypt. Once a document exists, loading ensures it has a
 * root element named RootName, while load errors are only logged and leave Root null. Saving
 * writes a temporary file, replaces the target, then raises ConfigChanged.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Selnetix.Comm.Helper;

namespace Selnetix.Comm
{
    /// <summary>
    /// 读取xml配置的封装
    /// </summary>
    public class BaseXmlConfig
    {
        /// <summary>
        /// Holds the whole loaded document; Root points into it and SaveConfig serializes it, so a
        /// load must have succeeded before saving.
        /// </summary>
        private XDocument m_xDoc;

        protected BaseXmlConfig()
        {
        }

        /// <summary>
        /// Loading runs inside the constructor, so an overriding ReadConfig(XElement) is called
        /// before the subclass constructor body runs, and a UseEncrypt set by an object initializer
        /// arrives too late for this load.
        /// </summary>
        public BaseXmlConfig(string fileName, string rootName = "Config")
        {
            Init(fileName, rootName);
        }

        /// <summary>
        /// 通过读取字节流来序列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public BaseXmlConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config")
        {
            Init(buffer, encoding, rootName);
        }

        #region 属性

        /// <summary>
        /// 是否使用加密
        /// 启用该属性后将对配置文件进行加密存储
        /// </summary>
        public bool UseEncrypt { get; set; }

        /// <summary>
        /// 配置文件名
        /// </summary>
        public string FileName { get; protected set; }

        public string RootName { get; set; }

        /// <summary>
        /// DOM树的根节点
        /// </summary>
        public XElement Root { get; private set; }

        #endregion

        #region 基本函数

        /// <summary>
        /// 解析子类需要读取的属性节点
        /// </summary>
        /// <param name="xRoot"></param>
        protected virtual void ReadConfig(XElement xRoot)
        {
            //virtual
        }

        /// <summary>
        /// 写入子类需要存储的数据节点
        /// </summary>
        /// <param name="xRoot"></param>
        protected virtual void WriteConfig(XElement xRoot)
        {
            //virtual
        }

        #endregion

        #region 构造函数

        protected void Init(string fileName, string rootName = "Config")
        {
            FileName = fileName;
            RootName = rootName;
            ReadConfig();
        }

        /// <summary>
        /// This path leaves FileName unset, so the parameterless SaveConfig has no file name from
        /// construction.
        /// </summary>
        protected void Init(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config")
        {
            RootName = rootName;
            ReadConfigV2(buffer, encoding);
        }

        #endregion

        #region 读取

        /// <summary>
        /// A missing file is not an error: a new document with a UTF-8 declaration is built
        /// instead, so the first SaveConfig creates the file.
        /// </summary>
        private void ReadConfig()
        {
            try
            {
                XDocument xDoc = null;

                if (File.Exists(FileName))
                {
                    using (var fs = new FileStream(FileName, FileMode.Open, 
                                                FileAccess.Read, FileShare.Read))
                    {
                        // Encrypted files hold the whole document as text, read fully and
                        // decrypted before parsing; UseEncrypt must match how the file was last
                        // saved.
                        if (UseEncrypt)
                        {
                            var sr = new StreamReader(fs);
                            string content = sr.ReadToEnd();
                            //解密数据
                            var data = Helper.EncryptDecryptHelper.Decrypt(content);
                            //把解密的数据转化为XML
                            xDoc = XDocument.Parse(data);
                        }
                        else
                        {
                            xDoc = XDocument.Load(fs);
                        }
                    }
                }
                else
                {
                    xDoc = new XDocument();
                    xDoc.Declaration = new XDeclaration("1.0", "utf-8", "yes");
                }

                // Covers the new-document case, which has no element yet, so Root and the subclass
                // get an element named RootName.
                if (xDoc.Root == null)
                {
                    var root = new XElement(RootName);
                    xDoc.Add(root);
                }

                m_xDoc = xDoc;
                Root = m_xDoc.Root;
                // Subclasses read their settings here; an exception from the override lands in the
                // catch below and is only logged, although m_xDoc and Root are already assigned.
                ReadConfig(Root);
            }
            catch(Exception e)
            {
                Log.WriteLog(string.Format("读取xml配置失败 文件:{0}, 原因: {1}",
                                            FileName, e.Message), LogLevel.Debug);
            }
        }

        private void ReadConfigV2(byte[] buff, System.Text.Encoding encoding)
        {
            try
            {
                // A null buffer, or text that is empty or whitespace, returns silently and leaves
                // m_xDoc and Root null.
                if (buff == null) {
                    return;
                }
                
                string content = encoding.GetString(buff);
                if (string.IsNullOrWhiteSpace(content)) {
                    return;
                }

                XDocument xDoc = XDocument.Parse(content);
                if (xDoc != null && xDoc.Root == null)
                {
                    var root = new XElement(RootName);
                    xDoc.Add(root);
                }

                m_xDoc = xDoc;
                Root = m_xDoc.Root;
                ReadConfig(Root);
            }
            catch(Exception e)
            {
                Log.WriteLog(string.Format("读取xml配置失败 文件:{0}, 原因: {1}",
                                            FileName, e.Message), LogLevel.Debug);
            }
        }

        #endregion

        #region 保存

        public bool SaveConfig()
        {
            return SaveConfig(FileName);
        }

        public bool SaveConfig(string fileName)
        {
            try
            {
                CreateFileDirs(fileName);

                var xRoot = m_xDoc;
                // Lets the subclass copy its current values into the tree before it is serialized.
                WriteConfig(xRoot.Root);
                // The new file is written completely before it replaces the old one, so if the
                // write fails, the old file stays on disk.
                var tempFileName = fileName + ".tmp";

                if (UseEncrypt)
                {
                    using (var fs = new FileStream(tempFileName, FileMode.Create,
                                                   FileAccess.Write, FileShare.Write))
                    {
                        using (var sw = new StreamWriter(fs))
                        {
                            // The encrypted form stores only the root element's text, without the
                            // XML declaration that the plain Save below writes.
                            var data = xRoot.Root.ToString();
                            var encrData = EncryptDecryptHelper.Encrypt(data);
                            sw.Write(encrData);
                        }
                    }
                }
                else
                {
                    using (var fs = new FileStream(tempFileName, FileMode.Create,
                                                   FileAccess.Write, FileShare.Write))
                    {
                        xRoot.Save(fs);
                    }
                }

                FileHelper.ReplaceFile(tempFileName, fileName);

                //引发配置改变事件 供上层订阅
                try
                {
                    // Raised only after the replace succeeds; a handler exception makes the method
                    // return false even though the file is already written.
                    OnConfigChanged(new EventArgs());
                    return true;
                }
                //订阅者的配置改变执行异常
                catch(Exception e)
                {
                    Log.WriteLog(string.Format("引发配置改变事件发生异常, 原因: {0}", e.Message), LogLevel.Debug);
                    return false;
                }
            }
            catch(Exception ex)
            {
                Log.WriteLog(string.Format("保存xml配置失败, 原因: {0}", ex.Message), LogLevel.Debug);
                return false;
            }
        }

        #endregion

        #region 配置改变事件

        /// <summary>
        /// 当前配置改变事件 <br />
        /// 在执行SaveConfig函数后有效，即保存配置成功会引发该事件<br />
        /// 使用示例：baseXmlConfig.ConfigChanged += new EventHandler(changeHanler)；<br />
        /// 其中======>void changeHanler(object sender, EventArgs e)<br />
        /// 这样在执行SaveConfig后就可以触发到change函数的执行
        /// </summary>
        public event EventHandler<EventArgs> ConfigChanged;

        /// <summary>
        /// 引发配置改变的事件
        /// </summary>
        /// <param name="e"></param>
        private void OnConfigChanged(EventArgs e)
        {
            if (ConfigChanged != null)
            {
                ConfigChanged(this, e);
            }
        }

        #endregion

        #region 文件或目录创建

        /// <summary>
        /// 判断fileName目录是否存在，不存在就创建；供SaveConfig(string fileName)调用
        /// </summary>
        private void CreateFileDirs(string fileName)
        {
            // Directories are checked only when the target file does not exist yet; a bare file
            // name has an empty directory part and is written relative to the current directory.
            if (!String.IsNullOrEmpty(fileName))
            {
                if (!File.Exists(fileName))
                {
                    var filePath = Path.GetDirectoryName(fileName);
                    if (!String.IsNullOrEmpty(filePath) && !Directory.Exists(filePath))
                    {
                        var dirInfo = new DirectoryInfo(filePath);
                        CreateDir(dirInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="dirInfo"></param>
        private void CreateDir(DirectoryInfo dirInfo)
        {
            // Recurses to the outermost missing ancestor first and creates each level on the way
            // back. Example: for a\b\c.xml with no a, CreateDir(b) calls CreateDir(a), which
            // reaches the existing current directory and stops there, creates a, and then b is
            // created.
            if (dirInfo != null && !dirInfo.Exists)
            {
                var parentDirInfo = dirInfo.Parent;
                CreateDir(parentDirInfo);
                if (Directory.Exists(parentDirInfo.FullName))
                {
                    dirInfo.Create();
                }
            }
        }

        #endregion

    }
}
