/*
 * Wraps the SOAP interface service proxy so the rest of the program can query, insert, update and
 * delete rows on the remote service with one set of credentials. The constructor encrypts the user
 * name and password once and points the proxy at the given address. Every later call sends those
 * encrypted values plus ServiceID, so an instance must be built before any call. Each method
 * catches every exception, writes it to the log and turns it into null or false, so callers learn
 * of a failure only through the return value.
 */
using Selnetix.HCC.HCCService;
using Selnetix.Comm;
using System;
using System.Data;
using System.Web.Services.Protocols;
using Selnetix.Config;

namespace Selnetix.HCC
{
    public class HCCHanlder
    {
        /// <summary>
        /// Table named by both paged query methods; the insert, update and delete calls pass no
        /// table name to the service.
        /// </summary>
        public const string TABLE_NAME = "KQ_DATA_2";
        public TimeSpan BeginTime = new TimeSpan(8, 0, 0);
        public TimeSpan EndTime = new TimeSpan(23, 59, 59);
        /// <summary>
        /// 初始化住建委对接类的参数
        /// </summary>
        /// <param name="userName">登录账户名，非加密的</param>
        /// <param name="pwd">登录密码，非加密的</param>
        /// <param name="serID">接口服务id（也即登记的外部系统接口服务id）</param>
        /// <param name="serName">接口服务账号</param>
        /// <param name="serAddr">接口服务地址</param>
        public HCCHanlder(string userName,string pwd,string serID,string serName,string serAddr)
        {
            // The crypto object is created first because the next two lines need it; the encrypted
            // forms, not the plain inputs, are what every service call sends.
            DescObj = new Synergy.Common.DESCrypto();
            IFS = new InterFaceService();
            UserName = DescObj.EncryptString(userName);
            Password = DescObj.EncryptString(pwd);
            ServiceID = serID;
            ServiceName = serName;
            ServiceAddr = serAddr;
            // Overrides the proxy's default endpoint, so the address passed in here decides which
            // server every call reaches.
            IFS.Url = serAddr;
        }
        /// <summary>
        /// 接口服务
        /// </summary>
        public InterFaceService IFS { get; set; }
        /// <summary>
        /// Des加密对象
        /// </summary>
        public Synergy.Common.DESCrypto DescObj { get; set; }
        /// <summary>
        /// 加密后的帐户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 加密后的密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 接口服务的ID
        /// </summary>
        public string ServiceID { get; set; }
        /// <summary>
        /// 接口服务的账号
        /// </summary>
        public string ServiceName { get; set; }
        /// <summary>
        /// 接口服务的地址
        /// </summary>
        public string ServiceAddr { get; set; }

        /// <summary>
        /// 获取接口表定义信息
        /// </summary>
        /// <returns>null为异常</returns>
        public DataSet GetIServiceStruct()
        {
            try
            {
                // A null result from the catch below means the call threw, and the reason is only
                // in the log.
                return IFS.GetIServiceStruct(UserName, Password, ServiceID);
            }catch (Exception ex)
            {
                Log.WriteLog("住建委对接：获取接口服务的数据结构异常 原因：" + ex.Message, LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// 以分页的方式按照查询条件来查找数据
        /// </summary>
        /// <param name="data">页码、每页条数、自定义查询条件和排序字段</param>
        /// <returns>返回查询到的dataset，如果返回null则表示出现异常了</returns>
        public DataSet PageQueryData(Struct.PageQueryDataStruct data)
        {
            try
            {
                // A null request returns null without logging, which the caller cannot tell apart
                // from a failed call.
                if (data != null)
                {
                    int totlePage = 0;
                    // Every paged query is limited to the project code from system settings.
                    // Single quotes are doubled so the code can sit inside a quoted SQL literal,
                    // and the caller's condition is appended after a space. For code A'1 and
                    // condition AND VALID = 1 the filter becomes SYS_PROJECTCODE = 'A''1' AND
                    // VALID = 1, so a caller condition has to begin with a connective such as AND.
                    // A null code formats as nothing between the quotes.
                    string projectCode = SystemSettingConfig.Single.HCCProjectCode;
                    string condi = string.Format("SYS_PROJECTCODE = '{0}' {1}",
                        projectCode == null ? null : projectCode.Replace("'", "''"),
                        data.condition);
                    // The total page count comes back through the out parameter and is dropped
                    // here.
                    return IFS.PageQueryData(UserName, Password, ServiceID, TABLE_NAME, data.pageIndex, data.pageSize, condi, data.sortText, out totlePage);
                }else
                {
                    return null;
                }
            }catch(Exception ex)
            {
                Log.WriteLog("住建委对接：以分页的方式按照查询条件来查找数据异常 原因：" + ex.Message, LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// 以分页的方式按照查询条件来查找数据，结果以html页面的形式展现
        /// </summary>
        /// <param name="data">页码、每页条数、自定义查询条件和排序字段</param>
        /// <returns>返回html内容，如果返回null则表示出现异常了</returns>
        public string QueryDataToHtml(Struct.QueryDataToHtmlStruct data)
        {
            try
            {
                if (data != null)
                {
                    int totlePage = 0;
                    // Unlike PageQueryData, the caller's condition goes to the service unchanged,
                    // with no project code filter added.
                    return IFS.QueryDataToHtml(UserName, Password, ServiceID, TABLE_NAME,
                        data.pageIndex, data.pageSize, data.condition, data.sortText, out totlePage);
                }else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("住建委对接：以分页的方式按照查询条件来查找数据，结果以html页面的形式展现异常 原因：" + ex.Message, LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="ds">插入的数据</param>
        /// <returns>是否成功插入</returns>
        public bool AddData(DataSet ds)
        {
            try
            {
                // The DataSet goes to the service without a null check. A false answer is logged
                // and returned, while a thrown exception is logged by the catch and becomes false.
                bool result = IFS.AddData(UserName, Password, ServiceID, ds);
                if (!result)//出现失败
                {
                    Log.WriteLog("住建委对接：插入数据失败", LogLevel.Error);
                }
                return result;
            }catch(Exception ex)
            {
                Log.WriteLog("住建委对接：插入数据异常 原因：" + ex.Message, LogLevel.Error);
                return false;
            }
        }


        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="data">修改的数据</param>
        /// <returns>是否成功修改</returns>
        public bool UpdateData(DataSet data)
        {
            try
            {
                // A null DataSet returns false without calling the service or writing a log entry.
                if (data != null)
                {
                    bool result = IFS.UpdateData(UserName, Password, ServiceID, data);
                    if (!result)//出现失败
                    {
                        Log.WriteLog("住建委对接：更新数据失败", LogLevel.Error);
                    }
                    return result;
                }else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("住建委对接：插入数据异常 原因：" + ex.Message, LogLevel.Error);
                return false;
            }
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data">删除的数据</param>
        /// <returns>是否成功删除</returns>
        public bool DeleData(DataSet data)
        {
            try
            {
                // As in UpdateData, a null DataSet gives false with no service call and no log
                // entry.
                if (data != null)
                {
                    bool result = IFS.DeleData(UserName, Password, ServiceID, data);
                    if (!result)//出现失败
                    {
                        Log.WriteLog("住建委对接：删除数据失败", LogLevel.Error);
                    }
                    return result;
                }else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("住建委对接：插入数据异常 原因：" + ex.Message, LogLevel.Error);
                return false;
            }
        }
    }
}
