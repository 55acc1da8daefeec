// The SOAP client proxy of the HCC (住建委) attendance web service (InterFaceService.asmx), which
// Visual Studio generates as the "HCCService" web reference of this project; the generated source
// is not in the repository and the service's WSDL cannot be had. Written again by hand as such a
// proxy: only the web methods HCCHanlder calls, against the URL in Settings
// (Selnetix_HCC_HCCService_InterFaceService) until HCCHanlder sets the configured address. The XML namespace (http://tempuri.org/, the ASMX
// default) and the parameter names are assumed.
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Selnetix.HCC.HCCService
{
    /// <summary>
    /// 住建委接口服务（SOAP 客户端代理）
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "InterFaceServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class InterFaceService : SoapHttpClientProtocol
    {
        public InterFaceService()
        {
            this.Url = global::Selnetix.HCC.Properties.Settings.Default.Selnetix_HCC_HCCService_InterFaceService;
        }

        /// <summary>
        /// 获取接口表定义信息
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GetIServiceStruct", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet GetIServiceStruct(string userName, string password, string serviceID)
        {
            object[] results = this.Invoke("GetIServiceStruct", new object[] { userName, password, serviceID });
            return (DataSet)results[0];
        }

        /// <summary>
        /// 分页查询数据
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/PageQueryData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet PageQueryData(string userName, string password, string serviceID, string tableName, int pageIndex, int pageSize, string condition, string sortText, out int totalPage)
        {
            object[] results = this.Invoke("PageQueryData", new object[] { userName, password, serviceID, tableName, pageIndex, pageSize, condition, sortText });
            totalPage = (int)results[1];
            return (DataSet)results[0];
        }

        /// <summary>
        /// 分页查询数据，结果为html内容
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/QueryDataToHtml", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string QueryDataToHtml(string userName, string password, string serviceID, string tableName, int pageIndex, int pageSize, string condition, string sortText, out int totalPage)
        {
            object[] results = this.Invoke("QueryDataToHtml", new object[] { userName, password, serviceID, tableName, pageIndex, pageSize, condition, sortText });
            totalPage = (int)results[1];
            return (string)results[0];
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AddData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AddData(string userName, string password, string serviceID, DataSet ds)
        {
            object[] results = this.Invoke("AddData", new object[] { userName, password, serviceID, ds });
            return (bool)results[0];
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UpdateData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpdateData(string userName, string password, string serviceID, DataSet ds)
        {
            object[] results = this.Invoke("UpdateData", new object[] { userName, password, serviceID, ds });
            return (bool)results[0];
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/DeleData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleData(string userName, string password, string serviceID, DataSet ds)
        {
            object[] results = this.Invoke("DeleData", new object[] { userName, password, serviceID, ds });
            return (bool)results[0];
        }
    }
}
