using System;
using System.IO;
using System.Net;
using Selnetix.Comm;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// FTP 升级服务器的访问：查询远端文件是否存在、下载远端文件（如 Version.ini）
    /// </summary>
    public class FtpHelper
    {
        /// <summary>
        /// 远端目录的地址，如 ftp://主机:端口/目录/
        /// </summary>
        private readonly string m_BaseUri;
        private readonly NetworkCredential m_Credential;

        /// <summary>
        /// </summary>
        /// <param name="server">服务器，主机或 主机:端口</param>
        /// <param name="remotePath">服务器上的目录，空为根目录</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        public FtpHelper(string server, string remotePath, string userName, string password)
        {
            // Trimming slashes and then appending one leaves exactly one trailing slash:
            // remotePath "/upd/ver/" gives "upd/ver/", and a null or empty path keeps the base at
            // the server root.
            string path = string.IsNullOrEmpty(remotePath) ? string.Empty : remotePath.Trim('/') + "/";
            m_BaseUri = "ftp://" + server + "/" + path;
            m_Credential = new NetworkCredential(userName, password);
        }

        private FtpWebRequest CreateRequest(string fileName, string method)
        {
            // The URI is the base plus the file name; an empty name yields the directory URI
            // itself, which FileExist lists, and a malformed result makes new Uri throw.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(m_BaseUri + fileName));
            request.Method = method;
            request.Credentials = m_Credential;
            request.UseBinary = true;
            request.UsePassive = true;
            // Each request uses its own control connection, which is closed after the response
            // instead of being reused.
            request.KeepAlive = false;
            return request;
        }

        /// <summary>
        /// 远端目录中是否有该文件（按目录列表比对文件名）
        /// </summary>
        public bool FileExist(string fileName)
        {
            // This is a name-only directory listing of the base directory; a server error surfaces
            // here as a WebException, which this method does not catch.
            FtpWebRequest request = CreateRequest(string.Empty, WebRequestMethods.Ftp.ListDirectory);
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Path.GetFileName drops a directory part in a listed name, so
                    // "upd/Version.ini" still matches "Version.ini".
                    if (string.Equals(Path.GetFileName(line.Trim()), fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 下载远端文件到本地目录，同名文件被覆盖
        /// </summary>
        /// <param name="localPath">本地目录</param>
        /// <param name="fileName">远端文件名，也是本地文件名</param>
        /// <param name="progress">每收到一段数据时以已收到的字节数回调，可为 null</param>
        /// <returns>下载是否成功</returns>
        public bool Download(string localPath, string fileName, Action<long> progress)
        {
            // The local file keeps the remote name; Path.Combine is outside the try, so a null
            // path or name throws before any request is made.
            string localFile = Path.Combine(localPath, fileName);
            try
            {
                FtpWebRequest request = CreateRequest(fileName, WebRequestMethods.Ftp.DownloadFile);
                // The local file is created, truncating any existing one, only after the server
                // has answered, so a failed request leaves an existing file as it was.
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream file = new FileStream(localFile, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[8192];
                    long total = 0;
                    int count;
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, count);
                        total += count;
                        // The callback gets the cumulative count, not the chunk size: reads of
                        // 8192 and then 100 bytes report 8192 and then 8292.
                        progress?.Invoke(total);
                    }
                }
                return true;
            }
            catch (WebException ex)
            {
                // Only WebException becomes false; file-system exceptions, such as a local
                // directory that cannot be written, propagate to the caller.
                Log.WriteLog(string.Format("Ftp下载{0}失败 原因：{1}", fileName, ex.Message), LogLevel.Error);
                return false;
            }
        }
    }
}
