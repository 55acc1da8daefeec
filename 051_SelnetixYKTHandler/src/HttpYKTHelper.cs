/*
 * Runs an embedded HTTP server that lets outside clients read devices, personnel, head photos and
 * card-swipe records, and change personnel, cards, door state and door authorizations. Callers
 * reach one shared instance through Single. Start binds a prefix on the local IP and posts one
 * asynchronous accept; ProcessRequest posts the next accept on every request, reads the UTF-8 body
 * and dispatches on the request path with its slashes removed. Each handler parses the body as
 * JSON and works on PersonnelTree, DeviceTree, CardHelper, the database service and the device
 * server handlers, then writes a JSON reply through Reponse or ReponseV2, often from inside
 * asynchronous callbacks. Authorize and UnAuthorize split devices into three controller families
 * and run the matching family routines in sequence; those routines update the CardAuthorize
 * records after the device answers.
 */
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.IO;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.YKT.Windows;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// Keeps the listener and its URL as instance state. The constructor is private, so callers go
    /// through Single, and every accept callback works on that one instance.
    /// </summary>
    public class HttpYKTHelper
    {
        /// <summary>
        /// 单例对像
        /// </summary>
        private static HttpYKTHelper m_Single;
        /// <summary>
        /// Creates the instance on first read and presets Url to the local address with a fixed
        /// port, so Url has a value even before Start runs. Start later replaces Url with the port
        /// it is given.
        /// </summary>
        public static HttpYKTHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new HttpYKTHelper();
                    // NetHelper.GetIP supplies the host part of the prefix. The listener answers
                    // only requests whose host and port match it.
                    string ip = NetHelper.GetIP();
                    m_Single.Url = string.Format("http://{0}:{1}/", ip, 8093);
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Stays null until Start runs. Stop checks it for null, and ProcessRequest calls
        /// BeginGetContext on it again after each accepted request.
        /// </summary>
        public HttpListener m_HttpListener { get; private set; }

        /// <summary>
        /// The base address of the listener prefix, including the trailing slash. Single sets it
        /// with the default port and Start overwrites it.
        /// </summary>
        public string Url { get; private set; }
        public HttpListenerContext CurrentContext { get; set; }

        /// <summary>
        /// Private, so instances come only from Single.
        /// </summary>
        private HttpYKTHelper()
        {

        }

        /// <summary>
        /// Builds the prefix from the local IP and the given port, starts listening and posts the
        /// first asynchronous accept; ProcessRequest posts every later accept itself. A failure
        /// while binding or starting is logged and swallowed, so the caller gets no signal that the
        /// server is not listening.
        /// </summary>
        public void Start(int port)
        {
            try
            {
                string ip = NetHelper.GetIP();
                Url = string.Format("http://{0}:{1}/", ip, port.ToString());

                m_HttpListener = new HttpListener();
                m_HttpListener.Prefixes.Add(Url);
                m_HttpListener.Start();

                // Only one accept is outstanding at a time. If ProcessRequest did not post the
                // next accept, the server would stop taking requests after the first one.
                m_HttpListener.BeginGetContext(ProcessRequest, null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("启动Http服务时异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// Stops the listener if Start created one and only logs errors. After a stop, the pending
        /// accept callback still runs; the exception it meets inside ProcessRequest is caught there
        /// and logged.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (m_HttpListener != null)
                {
                    m_HttpListener.Stop();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("启动Http服务时异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// Completion callback for each accept. It posts the next accept, ends the current one,
        /// reads the whole request body as UTF-8 text and dispatches on the path. Handlers receive
        /// the body string and the context and write the reply themselves. An exception raised
        /// before a handler runs is logged here, and no reply is written from this catch.
        /// </summary>
        private void ProcessRequest(IAsyncResult result)
        {
            HttpListenerContext context = null;
            // The next accept is posted before the current request is handled, so a slow handler
            // does not hold up new connections. Because handlers reply from callbacks, several
            // requests can be in progress at once.
            try
            {
                //重设成待连接状态
                m_HttpListener.BeginGetContext(ProcessRequest, null);

                // EndGetContext completes the earlier accept that this callback belongs to, not
                // the one just posted.
                context = m_HttpListener.EndGetContext(result);
                if (context == null)
                {
                    return;
                }

                HttpListenerRequest request = context.Request;
                string inputParams = "";
                // A blank RawUrl gets no reply at all. Every other path reaches either a handler
                // or the default ParamsError reply.
                if (!string.IsNullOrWhiteSpace(request.RawUrl))
                {
                    Stream stream = context.Request.InputStream;
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    // The body is read for every route, including routes whose handlers ignore it.
                    inputParams = reader.ReadToEnd();

                    string requestTag = string.Empty;
                    // Every slash is removed, not just the leading one. Example: "/GetAllDevice"
                    // becomes "GetAllDevice" and matches. "/api/GetAllDevice" becomes
                    // "apiGetAllDevice" and falls to the default. A query string stays attached,
                    // so "/GetAllDevice?x=1" does not match either.
                    requestTag = request.RawUrl.Replace("/", "");

                    // Route names are matched exactly and case-sensitively. Routes that take a
                    // body expect JSON that JsonHelper can map to the matching request type.
                    switch (requestTag)
                    {
                        case "GetAllDevice":
                            GetAllDevice(context);
                            break;
                        case "GetAllPersonnel":
                            GetAllPersonnel(context);
                            break;
                        case "GetPersonnelPhoto":
                            GetPersonnelPhoto(inputParams, context);
                            break;
                        case "QueryCardRecord":
                            QueryCardRecord(inputParams, context);
                            break;
                        case "GetDevTopLevelNodeTag":
                            GetDevTopLevelNodeTag(context);
                            break;
                        case "GetPerTopLevelNodeTag":
                            GetPerTopLevelNodeTag(context);
                            break;
                        case "GetNodeForChild":
                            GetNodeForChild(inputParams, context);
                            break;
                        case "AddPersonnel":
                            AddPersonnel(inputParams, context);
                            break;
                        case "ModifyPersonnel":
                            ModifyPersonnel(inputParams, context);
                            break;
                        case "DoorCmd":
                            DoorCmd(inputParams, context);
                            break;
                        case "Authorize":
                            Authorize(inputParams, context);
                            break;
                        case "UnAuthorize":
                            UnAuthorize(inputParams,context);
                            break;
                        default:
                            // An unknown route still gets a well-formed JSON reply, carrying
                            // ParamsError.
                            ReponseV2(context, YKTResultCode.ParamsError);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("HttpServer ProcessRequest 异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// Walks every type group in DeviceTree.AllNodeDic and keeps only groups whose key type
        /// derives from MJNetDevice. Each node's object becomes a Device_Http with the node's
        /// Location added. The reply wraps the list and its count; any exception is logged and
        /// answered with ParamsError.
        /// </summary>
        public void GetAllDevice(HttpListenerContext context)
        {
            try
            {
                List<Device_Http> devList = new List<Device_Http>();
                foreach (var deviceItem in DeviceTree.Single.AllNodeDic)
                {
                    // The filter is applied to the dictionary key. Every node in a matching group
                    // is therefore cast with as to MJNetDevice.
                    if(BaseObject.IsSubclassOf(deviceItem.Key,ObjectType.MJNetDevice))
                    {
                        foreach (var item in deviceItem.Value)
                        {
                            Device_Http devInfo = Device_Http.FillObject(item.Value.ObjectInfo as MJNetDevice);
                            // Location is taken from the tree node and overwrites whatever
                            // FillObject set on the Device_Http.
                            devInfo.Location = item.Value.Location;
                            devList.Add(devInfo);
                        }
                    }
                }
                // GetAllDevice here is the reply payload type that shares the method's name.
                // AllCount is the total number of devices across all matching groups.
                GetAllDevice deviceRequest = new GetAllDevice();
                deviceRequest.AllCount = devList.Count;
                deviceRequest.DeviceList = devList;

                ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, deviceRequest);
                Reponse(context, resultHttp);
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：GetAllDevice Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Lists every person in PersonnelTree in the same way GetAllDevice lists devices. Each
        /// person is converted together with the name of the parent node, and the reply carries the
        /// list and its count. An exception is logged and answered with ParamsError.
        /// </summary>
        public void GetAllPersonnel(HttpListenerContext context)
        {
            try
            {
                List<Personnel_Http> perList = new List<Personnel_Http>();
                foreach (var perType in PersonnelTree.Single.AllNodeDic)
                {
                    // Only groups whose key type derives from Personnel are included.
                    if (BaseObject.IsSubclassOf(perType.Key, ObjectType.Personnel))
                    {
                        foreach (var per in perType.Value)
                        {
                            // per.Value.Parent supplies the organisation node name passed to
                            // Personnel_Http.Create alongside the person object.
                            Personnel_Http perInfo = Personnel_Http.Create(per.Value.Parent.NodeName, per.Value.ObjectInfo as Selnetix.DataStructure.Personnel);
                            perList.Add(perInfo);
                        }
                    }
                }
                // GetAllPersonnel is the reply payload type here, filled with the list and its
                // length.
                GetAllPersonnel perRequest = new GetAllPersonnel();
                perRequest.AllCount = perList.Count;
                perRequest.PersonnelList = perList;

                ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, perRequest);
                Reponse(context, resultHttp);
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：GetAllPersonnel Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Parses a GetPersonnelPhotoRequest and looks up head images asynchronously, replying from
        /// the lookup callback. An empty ID list or an unparseable body gives ParamsError, and a
        /// thrown exception gives Exception.
        /// </summary>
        public void GetPersonnelPhoto(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(GetPersonnelPhotoRequest));
                if (requestParamsObj != null)
                {
                    GetPersonnelPhotoRequest request = requestParamsObj as GetPersonnelPhotoRequest;

                    // Only a non-empty ID list goes on to the lookup; an empty one is answered
                    // with ParamsError below.
                    if (request.IDList.Count > 0)
                    {
                        // FindAll drops zero and negative IDs before the lookup, but the loop
                        // below still answers for every requested ID. Example: IDList [5, 0, 7]
                        // queries only [5, 7]. The reply still has three entries in request order,
                        // and only those whose ID came back in resultDic carry a Photo.
                        Personnel.GetPersonnelHeadByID(request.IDList.FindAll((int c) => c > 0), (resultDic) =>
                        {
                            List<PersonnelPhoto_Http> PersonnelPhotoList = new List<PersonnelPhoto_Http>();
                            PersonnelPhoto_Http photoHttp;
                            foreach (int IDItem in request.IDList)
                            {
                                photoHttp = new PersonnelPhoto_Http();
                                photoHttp.ID = IDItem;
                                // IDs missing from resultDic, including the non-positive ones
                                // filtered out above, get an entry with Photo left unset.
                                if (resultDic.ContainsKey(IDItem))
                                {
                                    // Images are sent as Base64 text so they can travel inside the
                                    // JSON reply.
                                    photoHttp.Photo = Convert.ToBase64String(resultDic[IDItem]);
                                }
                                PersonnelPhotoList.Add(photoHttp);
                            }

                            ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, PersonnelPhotoList);
                            Reponse(context, resultHttp);
                        });
                    }
                    else
                    {
                        ReponseV2(context, YKTResultCode.ParamsError);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：GetPersonnelPhoto Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.Exception);
            }
        }

        /// <summary>
        /// Builds a SQL query over the swingCard table from the request's optional filters and runs
        /// it asynchronously. Each result row goes through SwingCardInfo into a CardRecord_Http.
        /// The reply is sent from the query callback: DBError when the query reports an exception,
        /// ParamsError for an unparseable body, Exception for anything thrown here.
        /// </summary>
        public void QueryCardRecord(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(QueryCardRecordRequest));
                // The base query already ends in its own where conditions, so every filter added
                // below continues it with and.
                if (requestParamsObj != null)
                {
                    //查询所有认证通过的日志
                    string sql = @"select ID
                          ,Name
                          ,PersonnelID
                          ,PhoneNumber
                          ,CredentialsNum
                          ,Sex
                          ,NativePlace
                          ,Nation
                          ,CardNo
                          ,CardType
                          ,State
                          ,MonitorType
                          ,AccessSign
                          ,DevLocation
                          ,PerLocation
                          ,DeviceID
                          ,DeviceTypeID
                          ,DoorID
                          ,DoorTypeID
                          ,SDID
                          ,CreateDateTime
                          ,ServiceID
                          ,Temperature from swingCard where MonitorType=1 and PersonnelID>0";

                    QueryCardRecordRequest request = requestParamsObj as QueryCardRecordRequest;
                    //拼接where条件
                    //and 指定 姓名
                    //and 指定 卡号 
                    //and 指定 设备
                    //and 指定 门
                    //and 起始时间
                    //and 截至时间
                    string whereConditions = "and ";
                    // The fragment starts as "and ". Each later filter checks whether the fragment
                    // is still exactly "and " to decide whether it needs its own leading and.
                    // Example: Name "x" alone gives "and  Name='x' ", and adding CardNo "9" then
                    // appends " and CardNo='9' ".
                    if (!string.IsNullOrWhiteSpace(request.Name))
                    {
                        // Text values go through EscapeSqlValue and are then placed inside single
                        // quotes. The numeric identity parts below are formatted directly.
                        whereConditions += string.Format(" Name='{0}' ", EscapeSqlValue(request.Name));
                    }
                    if (!string.IsNullOrWhiteSpace(request.CardNo))
                    {
                        if (whereConditions == "and ")
                        {
                            whereConditions += string.Format(" CardNo='{0}' ", EscapeSqlValue(request.CardNo));
                        }
                        else
                        {
                            whereConditions += string.Format(" and CardNo='{0}' ", EscapeSqlValue(request.CardNo));
                        }
                    }
                    // A set DevTag adds two conditions: the device ID and the numeric type ID must
                    // both match.
                    if (request.DevTag != IdentityGUID.Empty)
                    {
                        if (whereConditions == "and ")
                        {
                            whereConditions += string.Format(" DeviceID={0} and DeviceTypeID = {1} ", request.DevTag.ID, (int)request.DevTag.TypeID);
                        }
                        else
                        {
                            whereConditions += string.Format(" and DeviceID={0} and DeviceTypeID = {1} ", request.DevTag.ID, (int)request.DevTag.TypeID);
                        }
                    }
                    // A set DoorTag is matched the same way as the device, on the door ID and its
                    // type ID together.
                    if (request.DoorTag != IdentityGUID.Empty)
                    {
                        if (whereConditions == "and ")
                        {
                            whereConditions += string.Format(" DoorID={0} and DoorTypeID = {1} ", request.DoorTag.ID, (int)request.DoorTag.TypeID);
                        }
                        else
                        {
                            whereConditions += string.Format(" and DoorID={0} and DoorTypeID = {1} ", request.DoorTag.ID, (int)request.DoorTag.TypeID);
                        }
                    }
                    // StartTime and EndTime are inserted as text. They must already be in a form
                    // the database compares correctly with CreateDateTime, such as the yyyy-MM-dd
                    // HH:mm:ss form used for the defaults below.
                    if (!string.IsNullOrWhiteSpace(request.StartTime))
                    {
                        if (whereConditions == "and ")
                        {
                            whereConditions += string.Format(" CreateDateTime >='{0}' ", EscapeSqlValue(request.StartTime));
                        }
                        else
                        {
                            whereConditions += string.Format(" and CreateDateTime>='{0}' ", EscapeSqlValue(request.StartTime));
                        }
                    }
                    // Either bound may be given alone. An EndTime without a StartTime leaves the
                    // range open at the start.
                    if (!string.IsNullOrWhiteSpace(request.EndTime))
                    {
                        if (whereConditions == "and ")
                        {
                            whereConditions += string.Format(" CreateDateTime <='{0}' ", EscapeSqlValue(request.EndTime));
                        }
                        else
                        {
                            whereConditions += string.Format(" and CreateDateTime<='{0}' ", EscapeSqlValue(request.EndTime));
                        }
                    }

                    // When both bounds are blank, the query is limited to today whatever other
                    // filters are set. Since every request either supplies a bound or gets these
                    // defaults, the fragment never stays as a bare "and ". Example: with only Name
                    // "x" the fragment becomes "and  Name='x'  and CreateDateTime >='<today>
                    // 00:00:00'  and CreateDateTime <='<today> 23:59:59' ".
                    if (string.IsNullOrWhiteSpace(request.StartTime) && string.IsNullOrWhiteSpace(request.EndTime))
                    {
                        if (whereConditions == "and ")
                        {
                            whereConditions += string.Format(" CreateDateTime >='{0}' ", DateTime.Now.Date.ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                        else
                        {
                            whereConditions += string.Format(" and CreateDateTime >='{0}' ", DateTime.Now.Date.ToString("yyyy-MM-dd HH:mm:ss"));
                        }

                        // Date.AddDays(1).AddSeconds(-1) gives the last second of today. The
                        // default range is therefore midnight through 23:59:59, both ends
                        // included.
                        whereConditions += string.Format(" and CreateDateTime <='{0}' ", DateTime.Now.Date.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
                    }

                    // The fragment is joined to the base query with a space, and its leading and
                    // continues the base conditions.
                    sql = string.Format(sql + " {0}", whereConditions);

                    // The callback runs when the query finishes, and the HTTP reply is written
                    // from inside it rather than by this method.
                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                    {
                        if (exception == null)
                        {
                            List<CardRecord_Http> code = new List<CardRecord_Http>();
                            SwingCardInfo scInfo;
                            foreach (DataRow item in dataTable.Rows)
                            {//处理每条刷卡记录
                                scInfo = new SwingCardInfo();
                                // FillObject reads the row's columns into the SwingCardInfo. The
                                // select list above decides which columns are available to it.
                                scInfo.FillObject(item,null);
                                code.Add(CardRecord_Http.FillObject(scInfo));
                            }

                            // QueryCardRecord is the reply payload type here. AllCount equals the
                            // number of rows returned.
                            QueryCardRecord record = new QueryCardRecord();
                            record.AllCount = code.Count;
                            record.RecordList = code;

                            ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, record);
                            Reponse(context, resultHttp);
                        }
                        else
                        {
                            ReponseV2(context, YKTResultCode.DBError);
                        }
                    });
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：QueryCardRecord Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.Exception);
            }
        }

        /// <summary>
        /// Returns a fixed identity built from DeviceServer, 1 and 0. A client can pass it to
        /// GetNodeForChild to start walking the device tree.
        /// </summary>
        public void GetDevTopLevelNodeTag(HttpListenerContext context)
        {
            try
            {
                ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, new IdentityGUID(ObjectType.DeviceServer,1,0));
                Reponse(context, resultHttp);
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：GetDevTopLevelNodeTag Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Works like GetDevTopLevelNodeTag for the personnel tree. Organize, 1, 0 is also the
        /// parent CreatePersonnel falls back to when a new person has an empty Parent.
        /// </summary>
        public void GetPerTopLevelNodeTag(HttpListenerContext context)
        {
            try
            {
                ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, new IdentityGUID(ObjectType.Organize,1,0));
                Reponse(context, resultHttp);
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：GetDevTopLevelNodeTag Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Parses an IdentityGUID and asks YKTClientHandler for that node's children. Every
        /// returned type group is flattened into one list of NodeInfo_Http. An Empty tag or an
        /// unparseable body gives ParamsError, a non-OK lookup gives DBError, and the reply is sent
        /// from the lookup callback.
        /// </summary>
        public void GetNodeForChild(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(IdentityGUID));
                if (requestParamsObj != null)
                {
                    IdentityGUID nodeTag = (IdentityGUID)requestParamsObj;
                    if(nodeTag!=IdentityGUID.Empty)
                    {
                        HashSet<ObjectType> containerTypeSet = new HashSet<ObjectType>();
                        //容器 门 设备 
                        YKTClientHandler.GetObjectToChilds(nodeTag, containerTypeSet, (resultCode, resultDic) =>
                        {
                            List<NodeInfo_Http> nodeList = new List<NodeInfo_Http>();
                            if ((YKTResultCodeHelper.IsOK(resultCode)))
                            {
                                // SelectMany joins the groups in the dictionary's enumeration
                                // order. Nodes of one type stay together, but the group order is
                                // not sorted.
                                List<BaseObject> tmpNodeObjectList = resultDic.SelectMany(c => c.Value).ToList();
                                tmpNodeObjectList.ForEach(c => {
                                    NodeInfo_Http nodeInfo = NodeInfo_Http.Create(c);
                                    nodeList.Add(nodeInfo);
                                });

                                // GetNodeForChild is the reply payload type here, carrying the
                                // flattened list and its count.
                                GetNodeForChild nodeForChild = new GetNodeForChild();
                                nodeForChild.AllCount = nodeList.Count;
                                nodeForChild.NodeList = nodeList;

                                ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, nodeForChild);
                                Reponse(context, resultHttp);
                            }
                            else
                            {
                                ReponseV2(context, YKTResultCode.DBError);
                            }
                        });
                    }
                    else
                    {
                        ReponseV2(context, YKTResultCode.ParamsError);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：GetNodeForChild Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Validates the whole batch first, then creates personnel one at a time through
        /// CreatePersonnel, each after the previous one finishes. The reply is OK and lists the ID
        /// and name of each person created. People whose creation failed are left out of the list
        /// without an error. Any invalid entry rejects the entire batch with ParamsError before
        /// anything is created.
        /// </summary>
        public void AddPersonnel(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(AddPersonnelRequest));
                if (requestParamsObj != null)
                {
                    AddPersonnelRequest request = requestParamsObj as AddPersonnelRequest;
                    //增加人员
                    bool checkResult = CheckPersonnel(request.PersonnelList);
                    // Example: three entries where the second has a blank Name fail this check,
                    // and none of the three is created.
                    if (checkResult)
                    {
                        List<AddPersonnelResponse> successList = new List<AddPersonnelResponse>();
                        // Each item's callback calls nextAction to move the walk on, and the final
                        // callback sends the reply once every item is done. Example: three valid
                        // entries where the second has a PCode already in the tree get a reply
                        // listing only the first and third.
                        CommFunction.AsynForeachList(request.PersonnelList, (item, nextAction) =>
                        {
                            CreatePersonnel(item, (resultCode, newPersonnel) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // Only OK results are listed. newPersonnel is the object
                                    // returned by the tree's create call, so its ID is the stored
                                    // one.
                                    successList.Add(new AddPersonnelResponse() { ID = newPersonnel.ID, Name = newPersonnel.Name });
                                }

                                nextAction.Invoke();
                            });
                        }, () =>
                        {
                            ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, successList);
                            Reponse(context, resultHttp);
                        });
                    }
                    else
                    {
                        ReponseV2(context, YKTResultCode.ParamsError);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：AddPersonnel Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Updates one existing person, then reconciles their cards in two phases, one after the
        /// other. First, cards bound to the person but not in the requested list are unbound and
        /// marked unused. Second, requested numbers that have no card record yet are created and
        /// bound to the person; numbers that already have a record are left as they are. The reply
        /// is OK with no data once both phases finish, whatever happened to individual cards.
        /// </summary>
        public void ModifyPersonnel(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(ModifyPersonnelRequest));
                if (requestParamsObj != null)
                {
                    ModifyPersonnelRequest request = requestParamsObj as ModifyPersonnelRequest;
                    // The node is looked up by type Personnel and the requested ID, so the request
                    // must carry the ID of a person already in the tree.
                    var nodeInfo = PersonnelTree.Single.GetNode(new IdentityGUID(ObjectType.Personnel, request.Personnel.ID, 0));
                    if (nodeInfo != null)
                    {
                        // Uses the single-person check: the name and card numbers are validated,
                        // but unlike the batch check the parent node is not.
                        bool checkResult = CheckPersonnel(request.Personnel);
                        if (checkResult)
                        {
                            // Personnel_Http.Create builds a new Personnel from the request.
                            // ModifyObject stores it and reports both the new and the old object.
                            Personnel newPersonnel = Personnel_Http.Create(request.Personnel);
                            PersonnelTree.Single.ModifyObject(newPersonnel, (resultCode, newObj, oldObj) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    //获取已经绑定的卡号 但是没有存在与新增列表的卡号列表进行解绑
                                    List<Card> bindingCardList = CardHelper.Single.GetBindingCardInfo(newObj.ID);
                                    // Requested numbers are normalised through ulong into the same
                                    // text form used for new cards below, so they can be compared
                                    // with stored card numbers. Example: "000123" becomes "123".
                                    // CheckPersonnel already required every number to parse as
                                    // uint, so ulong.Parse accepts each one.
                                    List<string> cardStrList = request.Personnel.CardNoList.Select(c => ulong.Parse(c).ToString()).ToList();
                                    // With no bound cards, the unbinding phase is skipped and the
                                    // else branch goes straight to creating cards.
                                    if (bindingCardList != null && bindingCardList.Count > 0)
                                    {
                                        CommFunction.AsynForeachList(bindingCardList, (cardItem, nextAction) =>
                                        {
                                            // Worked example: bound cards 100 and 200, with a
                                            // request for "200" and "300". Card 100 is unbound
                                            // here and 200 is kept. 300 is created in the next
                                            // phase if no card record with that number exists.
                                            if (!cardStrList.Contains(cardItem.CardNo))
                                            {
                                                // The card must still be found in CardHelper by its
                                                // record ID; if it is not, the card is skipped
                                                // unchanged.
                                                BaseViewNode removeCardInfo = CardHelper.Single.GetCardInfo(cardItem.ID);
                                                if (removeCardInfo != null)
                                                {
                                                    // The card object is changed in place before
                                                    // ModifyObject, so PersonnelID 0 and the NoUse state
                                                    // are the values saved.
                                                    cardItem.PersonnelID = 0;
                                                    cardItem.CardState = (int)CardState.NoUse;
                                                    PersonnelTree.Single.ModifyObject(cardItem, (resultCode2, newObject2, oldObject2) =>
                                                    {
                                                        // The binding relation is removed only when saving
                                                        // the card succeeded.
                                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                                        {
                                                            //1.更新数据库
                                                            CardHelper.Single.RemoveBindingReletion(cardItem);
                                                        }

                                                        // nextAction runs whatever the outcome, so one
                                                        // failed card does not stop the others.
                                                        nextAction.Invoke();
                                                    });
                                                }
                                                else
                                                {
                                                    nextAction.Invoke();
                                                }
                                            }
                                            else
                                            {
                                                nextAction.Invoke();
                                            }
                                        }, () =>
                                        {
                                            //2.获取修改后的卡号是否已经存在 不在更新
                                            CommFunction.AsynForeachList(cardStrList, (item, nextAction) =>
                                            {
                                                var bindingPerInfo = PersonnelTree.Single.GetBindingPersonnel(item);
                                                // Cards are looked up by number. An existing card
                                                // record with this number is left untouched, even if
                                                // it is bound to someone else.
                                                var cardInfo = CardHelper.Single.GetCardInfo(item);
                                                if(cardInfo==null)
                                                {
                                                    //创建
                                                    Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                                    ulong cardNo = 0;
                                                    // Every item here came from
                                                    // ulong.Parse(...).ToString(), so this parse
                                                    // succeeds and the else branch below is not reached
                                                    // for them.
                                                    if (ulong.TryParse(item, out cardNo))
                                                    {
                                                        // Name and CardNo both get the number's canonical
                                                        // text. The card is created as IC type, in use, and
                                                        // bound to the person being modified.
                                                        newCardInfo.Name = cardNo.ToString();
                                                        newCardInfo.CardNo = cardNo.ToString();
                                                        newCardInfo.CardType = (int)CardType.IC;
                                                        newCardInfo.CardState = (int)CardState.Used;
                                                        newCardInfo.Remark = string.Empty;
                                                        newCardInfo.PersonnelID = request.Personnel.ID;

                                                        // A failed create is logged with the localised
                                                        // reason and the walk continues. On success the
                                                        // stored record's ID is copied back into the local
                                                        // object.
                                                        CardHelper.Single.CreateCardObject(newCardInfo, (resultCode2, newCard) =>
                                                       { //创建不成功 提示
                                                           if (YKTResultCodeHelper.IsError(resultCode2))
                                                           {
                                                               Log.WriteLog(string.Format("创建卡号失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                                               nextAction.Invoke();
                                                               return;
                                                           }
                                                           newCardInfo.ID = newCard.ID;
                                                           nextAction.Invoke();
                                                       });
                                                    }
                                                    else
                                                    {
                                                        nextAction.Invoke();
                                                    }
                                                }
                                                else
                                                {
                                                    nextAction.Invoke();
                                                }
                                            }, () =>
                                            {
                                                // The reply has null data, so the client learns only
                                                // that the modify went through, not which cards
                                                // changed.
                                                ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, null);
                                                Reponse(context, resultHttp);
                                            });
                                        });
                                    }
                                    else
                                    {//直接新增
                                        // Runs the same creation phase as above for a person who
                                        // had no bound cards.
                                        CommFunction.AsynForeachList(cardStrList, (item, nextAction) =>
                                        {
                                            var bindingPerInfo = PersonnelTree.Single.GetBindingPersonnel(item);
                                            var cardInfo = CardHelper.Single.GetCardInfo(item);
                                            if (cardInfo == null)
                                            {
                                                //创建
                                                Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                                ulong cardNo = 0;
                                                if (ulong.TryParse(item, out cardNo))
                                                {
                                                    newCardInfo.Name = cardNo.ToString();
                                                    newCardInfo.CardNo = cardNo.ToString();
                                                    newCardInfo.CardType = (int)CardType.IC;
                                                    newCardInfo.CardState = (int)CardState.Used;
                                                    newCardInfo.Remark = string.Empty;
                                                    newCardInfo.PersonnelID = request.Personnel.ID;

                                                    CardHelper.Single.CreateCardObject(newCardInfo, (resultCode2, newCard) =>
                                                    { //创建不成功 提示
                                                        if (YKTResultCodeHelper.IsError(resultCode2))
                                                        {
                                                            Log.WriteLog(string.Format("创建卡号失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                                            nextAction.Invoke();
                                                            return;
                                                        }
                                                        newCardInfo.ID = newCard.ID;
                                                        nextAction.Invoke();
                                                    });
                                                }
                                                else
                                                {
                                                    nextAction.Invoke();
                                                }
                                            }
                                            else
                                            {
                                                nextAction.Invoke();
                                            }
                                        }, () =>
                                        {
                                            ResponseHttp resultHttp = ResponseHttp.Create(YKTResultCode.OK, null);
                                            Reponse(context, resultHttp);
                                        });
                                    }
                                }
                                else
                                {
                                    // The modify's own result code is passed back, so the client
                                    // sees the specific reason it failed.
                                    ReponseV2(context, resultCode);
                                }
                            });
                        }
                        else
                        {
                            ReponseV2(context, YKTResultCode.ParamsError);
                        }
                    }
                    else
                    {
                        // The ID does not belong to a person in the tree.
                        ReponseV2(context, YKTResultCode.ObjectNotFound);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：AddPersonnel Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Sends a door action to a BH804 controller. The device node is found from Dev, and its IP
        /// selects the BH804ServerHandler. Cmd is cast to DoorAction and sent with the DoorTag
        /// list. The controller's own result code is the reply. A missing device, a DoorTag list
        /// that is null or not exactly four long, or no handler for the IP all give ObjectNotFound.
        /// </summary>
        public void DoorCmd(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(DoorCmdRequest));
                if (requestParamsObj != null)
                {
                    DoorCmdRequest request = requestParamsObj as DoorCmdRequest;
                    var devNode = DeviceTree.Single.GetNode(request.Dev);
                    // Exactly four DoorTag entries are required; three or five give
                    // ObjectNotFound, not ParamsError.
                    if (devNode != null && request.DoorTag != null && request.DoorTag.Count == 4)
                    {
                        // Server handlers are looked up by IP string, taken from the MJNetDevice
                        // held on the tree node.
                        var getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>((devNode.ObjectInfo as MJNetDevice).IP);
                        if (getHandler != null)
                        {
                            // Cmd is cast straight to DoorAction, and the reply is sent from the
                            // controller callback.
                            getHandler.Msg0xBL804055Handler((DoorAction)request.Cmd, request.DoorTag, getHandler.Device as BHCommDevice, resultCode =>
                            {
                                ReponseV2(context, resultCode);
                            });
                        }
                        else
                        {
                            ReponseV2(context, YKTResultCode.ObjectNotFound);
                        }
                    }
                    else
                    {
                        ReponseV2(context, YKTResultCode.ObjectNotFound);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：DoorCmd Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.ParamsError);
            }
        }
        /// <summary>
        /// Grants door access to a set of people on a set of devices. After checking that both ID
        /// lists are non-empty, it resolves the IDs through the trees and drops unknown ones
        /// without reporting them. The resolved devices are split into BH, S7 and F398 families,
        /// and the routine for each non-empty family runs in turn. The reply carries OK, or the
        /// error code of the last family routine that reported one.
        /// </summary>
        public void Authorize(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(AuthorizeRequest));
                if (requestParamsObj != null)
                {
                    AuthorizeRequest request = requestParamsObj as AuthorizeRequest;
                    //验证人员、设备是否已经存在
                    if(request.PersonnelIDList!=null && request.PersonnelIDList.Count>0)
                    {
                        // Both lists are required; a missing or empty device list gives
                        // ParamsError before any lookup.
                        if(request.DevList != null && request.DevList.Count > 0)
                        {
                            List<MJNetDevice> devList = new List<MJNetDevice>();

                            DateTime dateTime = default(DateTime);
                            // A blank or unparseable ValidTime falls back to a fixed far-future
                            // expiry, so a malformed date does not reject the request here.
                            // UnAuthorize treats the same input as ParamsError.
                            if(string.IsNullOrWhiteSpace(request.ValidTime))
                            {
                                dateTime = new DateTime(2088, 12, 31, 23, 59, 59);
                            }
                            else if(!DateTime.TryParse(request.ValidTime,out dateTime))
                            {
                                dateTime = new DateTime(2088, 12, 31, 23, 59, 59);
                            }

                            var perList = new List<Personnel>();
                            // Unknown personnel identities are skipped. The request fails with
                            // ObjectNotFound only when no person, or no device, resolves.
                            foreach (var item in request.PersonnelIDList)
                            {
                                var perNode = PersonnelTree.Single.GetNode(item);
                                if(perNode!=null)
                                {
                                    perList.Add(perNode.ObjectInfo as Selnetix.DataStructure.Personnel);
                                }
                            }

                            foreach (var item in request.DevList)
                            {
                                var devNode = DeviceTree.Single.GetNode(item);
                                if (devNode != null)
                                {
                                    devList.Add(devNode.ObjectInfo as MJNetDevice);
                                }
                            }

                            // Example: two device IDs of which one is unknown, plus three person
                            // IDs that all resolve, continue with one device and three people.
                            if (devList.Count > 0 && perList.Count > 0)
                            {
                                //分门禁类型
                                List<MJNetDevice> bhDevList = devList.FindAll(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.BHCommDevice));
                                // Family membership uses IsSubclassOf on each device's TypeID, so
                                // derived device types are grouped with their base family.
                                List<MJNetDevice> s7DevList = devList.FindAll(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.S7));
                                List<MJNetDevice> f398DevList = devList.FindAll(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.F398CommDevice));

                                // Only non-empty families are queued, so item[0] always exists in
                                // the switch below.
                                List<List<MJNetDevice>> filterTotalDevList = new List<List<MJNetDevice>>();
                                if (bhDevList != null && bhDevList.Count > 0)
                                {
                                    filterTotalDevList.Add(bhDevList);
                                }
                                if (s7DevList != null && s7DevList.Count > 0)
                                {
                                    filterTotalDevList.Add(s7DevList);
                                }
                                if (f398DevList != null && f398DevList.Count > 0)
                                {
                                    filterTotalDevList.Add(f398DevList);
                                }

                                // tmpResultCode starts as OK and is overwritten by each error.
                                // When several families fail, the last one reported wins.
                                YKTResultCode tmpResultCode = YKTResultCode.OK;
                                CommFunction.AsynForeachList(filterTotalDevList, (item, nextAction) =>
                                {
                                    // The routine is chosen from the exact TypeID of the first
                                    // device in each family list. A first device whose exact type
                                    // matches none of the case labels sends the whole family to
                                    // default, which just moves on.
                                    switch ((ObjectType)item[0].TypeID)
                                    {
                                        case ObjectType.BHCommDevice:
                                            // The closure passes bhDevList itself rather than
                                            // item; both refer to the same list for this family.
                                            AuthorizeForBH(bhDevList, perList, dateTime, (resultCode) =>
                                          {
                                              if (YKTResultCodeHelper.IsError(resultCode))
                                              {
                                                  tmpResultCode = resultCode;
                                              }

                                              nextAction.Invoke();
                                          });
                                            break;

                                        //G7
                                        case ObjectType.S7:
                                            AuthorizeForG7(s7DevList, perList, dateTime, (resultCode) =>
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode))
                                                {
                                                    tmpResultCode = resultCode;
                                                }

                                                nextAction.Invoke();
                                            });
                                            break;

                                        // F370 and F390CommDevice both send the F398 family list
                                        // to AuthorizeForF395.
                                        case ObjectType.F370:
                                        case ObjectType.F390CommDevice:
                                            AuthorizeForF395(f398DevList, perList, dateTime, (resultCode) =>
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode))
                                                {
                                                    tmpResultCode = resultCode;
                                                }

                                                nextAction.Invoke();
                                            });

                                            break;

                                        default:
                                            nextAction.Invoke();
                                            break;
                                    }
                                }, () =>
                                {
                                    // Sent only after every queued family has called nextAction.
                                    ReponseV2(context, tmpResultCode);
                                });
                            }
                            else
                            {
                                ReponseV2(context, YKTResultCode.ObjectNotFound);
                            }
                        }
                        else
                        {
                            ReponseV2(context, YKTResultCode.ParamsError);
                        }
                    }
                    else
                    {
                        ReponseV2(context, YKTResultCode.ParamsError);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：Authorize Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.Exception);
            }
        }

        /// <summary>
        /// Removes door access using the same ID resolution and family split as Authorize, calling
        /// the UnAuthorizeFor routines instead. Unlike Authorize, ValidTime must parse as a date; a
        /// blank or invalid value is answered with ParamsError before any lookup.
        /// </summary>
        public void UnAuthorize(string str, HttpListenerContext context)
        {
            try
            {
                var requestParamsObj = JsonHelper.ToObject(str, typeof(AuthorizeRequest));
                if (requestParamsObj != null)
                {
                    AuthorizeRequest request = requestParamsObj as AuthorizeRequest;
                    //验证人员、设备是否已经存在
                    if (request.PersonnelIDList != null && request.PersonnelIDList.Count > 0)
                    {
                        if (request.DevList != null && request.DevList.Count > 0)
                        {
                            DateTime dateTime;
                            // The parsed date is passed to the family routines, which place it in
                            // the authorization parameters they build.
                            if (DateTime.TryParse(request.ValidTime, out dateTime))
                            {
                                List<MJNetDevice> devList = new List<MJNetDevice>();

                                var perList = new List<Personnel>();
                                foreach (var item in request.PersonnelIDList)
                                {
                                    var perNode = PersonnelTree.Single.GetNode(item);
                                    if (perNode != null)
                                    {
                                        perList.Add(perNode.ObjectInfo as Selnetix.DataStructure.Personnel);
                                    }
                                }

                                foreach (var item in request.DevList)
                                {
                                    var devNode = DeviceTree.Single.GetNode(item);
                                    if (devNode != null)
                                    {
                                        devList.Add(devNode.ObjectInfo as MJNetDevice);
                                    }
                                }

                                // As in Authorize, ObjectNotFound is returned only when no device
                                // or no person resolves.
                                if (devList.Count > 0 && perList.Count > 0)
                                {
                                    //分门禁类型
                                    List<MJNetDevice> bhDevList = devList.FindAll(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.BHCommDevice));
                                    List<MJNetDevice> s7DevList = devList.FindAll(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.S7));
                                    List<MJNetDevice> f398DevList = devList.FindAll(c => BaseObject.IsSubclassOf((ObjectType)c.TypeID, ObjectType.F398CommDevice));

                                    List<List<MJNetDevice>> filterTotalDevList = new List<List<MJNetDevice>>();
                                    if (bhDevList != null && bhDevList.Count > 0)
                                    {
                                        filterTotalDevList.Add(bhDevList);
                                    }
                                    if (s7DevList != null && s7DevList.Count > 0)
                                    {
                                        filterTotalDevList.Add(s7DevList);
                                    }
                                    if (f398DevList != null && f398DevList.Count > 0)
                                    {
                                        filterTotalDevList.Add(f398DevList);
                                    }

                                    // The removal routines return OK after visiting their devices,
                                    // or ParamsError when they built no entries. Offline devices
                                    // and device-side failures therefore do not show up in this
                                    // reply.
                                    YKTResultCode tmpResultCode = YKTResultCode.OK;
                                    CommFunction.AsynForeachList(filterTotalDevList, (item, nextAction) =>
                                    {
                                        // The family is chosen from the exact TypeID of its first
                                        // device, with the same case labels as in Authorize.
                                        switch ((ObjectType)item[0].TypeID)
                                        {
                                            case ObjectType.BHCommDevice:
                                                UnAuthorizeForBH(bhDevList, perList, dateTime, (resultCode) =>
                                                {
                                                    if (YKTResultCodeHelper.IsError(resultCode))
                                                    {
                                                        tmpResultCode = resultCode;
                                                    }
                                                    nextAction.Invoke();
                                                });
                                                break;

                                            //G7
                                            case ObjectType.S7:
                                                UnAuthorizeForG7(s7DevList, perList, dateTime, (resultCode) =>
                                                {
                                                    if (YKTResultCodeHelper.IsError(resultCode))
                                                    {
                                                        tmpResultCode = resultCode;
                                                    }
                                                    nextAction.Invoke();
                                                });
                                                break;

                                            case ObjectType.F370:
                                            case ObjectType.F390CommDevice:
                                                UnAuthorizeForF395(f398DevList, perList, dateTime, (resultCode) =>
                                                {
                                                    if (YKTResultCodeHelper.IsError(resultCode))
                                                    {
                                                        tmpResultCode = resultCode;
                                                    }
                                                    nextAction.Invoke();
                                                });

                                                break;

                                            default:
                                                nextAction.Invoke();
                                                break;
                                        }
                                    }, () =>
                                    {
                                        ReponseV2(context, tmpResultCode);
                                    });
                                }
                                else
                                {
                                    ReponseV2(context, YKTResultCode.ObjectNotFound);
                                }
                            }
                            else
                            {
                                ReponseV2(context, YKTResultCode.ParamsError);
                            }
                        }
                        else
                        {
                            ReponseV2(context, YKTResultCode.ParamsError);
                        }
                    }
                    else
                    {
                        ReponseV2(context, YKTResultCode.ParamsError);
                    }
                }
                else
                {
                    ReponseV2(context, YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Http：UnAuthorize Error：" + ex.Message, LogLevel.Error);
                ReponseV2(context, YKTResultCode.Exception);
            }
        }

        /// <summary>
        /// Validates a batch for AddPersonnel. The list must be non-empty, and each entry needs a
        /// non-blank Name, a Parent that PersonnelTree can find, and card numbers that each parse
        /// as uint. The first failing entry ends the check with false.
        /// </summary>
        public bool CheckPersonnel(List<Personnel_Http> personnelList)
        {
            if (personnelList == null || personnelList.Count == 0)
            {
                return false;
            }

            foreach (var item in personnelList)
            {
                if (string.IsNullOrWhiteSpace(item.Name))
                {
                    return false;
                }
                // Each entry's Parent must resolve to a node in PersonnelTree, so one entry naming
                // an unknown organisation rejects the batch.
                BaseViewNode nodeInfo = PersonnelTree.Single.GetNode(item.Parent);
                if (nodeInfo == null)
                {
                    return false;
                }

                uint tmpValue = 0;
                // Card numbers must fit uint, 0 to 4294967295; "4294967296" or "12a" fails the
                // whole batch. The later long and ulong parses of these numbers stay within that
                // range.
                foreach (var cardItem in item.CardNoList)
                {
                    //简单检验 能否转成数值型
                    if (!uint.TryParse(cardItem, out tmpValue))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Validates one person for ModifyPersonnel with the same name and card-number rules as the
        /// batch check, but without looking up the parent node. A null person fails.
        /// </summary>
        public bool CheckPersonnel(Personnel_Http personnelHttp)
        {
            if (personnelHttp == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(personnelHttp.Name))
            {
                return false;
            }

            uint tmpValue = 0;
            foreach (var cardItem in personnelHttp.CardNoList)
            {
                //简单检验 能否转成数值型
                if (!uint.TryParse(cardItem, out tmpValue))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 创建人员
        /// </summary>
        /// <param name="personnelHttp"></param>
        /// <param name="resultAction"></param>
        private void CreatePersonnel(Personnel_Http personnelHttp, Action<YKTResultCode, Selnetix.DataStructure.Personnel> resultAction)
        {
            // Creates one person under the requested or default organisation node, then handles
            // each card number in turn. A number with no card record gets a new IC card bound to
            // the person, an existing unbound card is bound to them, and a card already bound to
            // someone else is left alone. Card failures are only logged. resultAction gets the
            // create's own code and object after all cards are done, or the failing code with null
            // when the person was not created.
            Selnetix.DataStructure.Personnel newPersonnel = Personnel_Http.Create(personnelHttp);
            //组织节点为空 则新增到默认节点
            IdentityGUID tmpIdentity = (personnelHttp.Parent == IdentityGUID.Empty) ? new IdentityGUID(ObjectType.Organize, 1, 0) : personnelHttp.Parent;

            // AddPersonnelObject checks the PCode and fills MachineID before the tree create, and
            // its callback drives every step below.
            AddPersonnelObject(newPersonnel, tmpIdentity, (resultCode, newObject) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // With no card numbers, the result is reported straight away.
                    if (personnelHttp.CardNoList.Count > 0)
                    {
                        List<string> CardNoStrList = personnelHttp.CardNoList.ToList();

                        CommFunction.AsynForeachList(CardNoStrList, (item, nextAction) =>
                        {
                            //获取是否绑定其它人员 绑定则放弃
                            var bindingPerInfo = PersonnelTree.Single.GetBindingPersonnel(item);
                            // Looks up the card record by the raw number string. bindingPerInfo,
                            // fetched just above, decides whether an existing card may be taken
                            // over.
                            var cardInfo = CardHelper.Single.GetCardInfo(item);
                            if (cardInfo == null)
                            {
                                //创建
                                Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                // The TryParse result is not checked. CheckPersonnel already
                                // required each number to parse as uint, which also fits long.
                                // Example: "00042" is stored as "42".
                                long cardNo = 0;
                                long.TryParse(item, out cardNo);
                                newCardInfo.Name = cardNo.ToString();
                                newCardInfo.CardNo = cardNo.ToString();
                                newCardInfo.CardType = (int)CardType.IC;
                                newCardInfo.CardState = (int)CardState.Used;
                                newCardInfo.Remark = string.Empty;
                                // The card is bound to newPersonnel's ID when it is created, so
                                // new cards need no separate binding call.
                                newCardInfo.PersonnelID = newPersonnel.ID;

                                CardHelper.Single.CreateCardObject(newCardInfo, (resultCode2, newCard) =>
                                { //创建不成功 提示
                                    // A failed card create is logged and the walk continues. On
                                    // success the stored ID is copied onto the local card object.
                                    if (YKTResultCodeHelper.IsError(resultCode2))
                                    {
                                        Log.WriteLog(string.Format("创建卡号失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Error);
                                    }
                                    else
                                    {
                                        newCardInfo.ID = newCard.ID;
                                    }
                                    nextAction.Invoke();
                                });
                            }
                            else
                            {//已存在卡
                                // An existing card is bound only when GetBindingPersonnel found no
                                // owner. A card owned by another person stays with them, and the
                                // client is not told.
                                if (bindingPerInfo == null)
                                {//检验是否已经存在绑定关系
                                    PersonnelTree.Single.BindingCardInfo((cardInfo.ObjectInfo as Card), newPersonnel.ID, (resultCode3) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode3))
                                        {
                                            //绑定不成功 提示
                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        }
                                        nextAction.Invoke();
                                    });
                                }
                                else
                                {
                                    nextAction.Invoke();
                                }
                            }
                        }, () =>
                        {
                            // Reports the personnel create's code; the card steps never change it.
                            resultAction.Invoke(resultCode, newObject as Personnel);
                        });
                    }
                    else
                    {
                        resultAction.Invoke(resultCode, newObject as Personnel);
                    }
                }
                else
                {
                    resultAction.Invoke(resultCode, null);
                }
            });
        }

        /// <summary>
        /// 公共添加
        /// </summary>
        /// <param name="addObject"></param>
        private void AddPersonnelObject(BaseObject addObject, IdentityGUID parentIdentity, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Shared add path. For Personnel objects it fills in MachineID when it is zero, and
            // rejects the add with PersonnelCodeIsExist when a non-blank PCode already belongs to
            // someone in the tree. Otherwise, and for any other object type, it creates the object
            // under parentIdentity and passes the tree's result through. nextAction wraps the
            // final create so every accepted path reaches the same call.
            Action nextAction = () =>
            {
                PersonnelTree.Single.CreateObject(parentIdentity, addObject, (createResultCode, createEntity) =>
                {
                    resultAction.Invoke(createResultCode, createEntity);
                });
            };

            if (addObject.ObjectType == ObjectType.Personnel)
            {
                var addPerson = addObject as Personnel;
                // A MachineID of zero is treated as unset and replaced by one from
                // TryGetMachineID; a non-zero value from the request is kept.
                if (addPerson.MachineID == 0)
                {
                    addPerson.MachineID = PersonnelTree.Single.TryGetMachineID(addPerson);
                }

                //尝试性验证人员编码重复
                Dictionary<int, BaseViewNode> perDic;

                // If the tree has no Personnel group yet, the duplicate check is skipped and the
                // add goes ahead.
                if (PersonnelTree.Single.AllNodeDic != null && PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out perDic))
                {
                    string newPCode = (addObject as Personnel).PCode;
                    // Compares against the PCode of every personnel object in the tree. Example:
                    // PCode "A01" is rejected when a stored person already has "A01". A blank
                    // PCode is never treated as a duplicate.
                    List<string> perCodeList = perDic.Values.Select(c => c.ObjectInfo).Cast<Personnel>().Select(c => c.PCode).ToList();
                    if (!string.IsNullOrWhiteSpace(newPCode) && perCodeList.Contains(newPCode))
                    {
                        resultAction.Invoke(YKTResultCode.PersonnelCodeIsExist, null);
                    }
                    else
                    {
                        nextAction.Invoke();
                    }
                }
                else
                {
                    nextAction.Invoke();
                }
            }
            else
            {
                nextAction.Invoke();
            }
        }

        /// <summary>
        /// Writes card authorizations to BH804 controllers. It builds one CardAuthorize per device,
        /// existing door, person and bound card, grouped by device IP. Then, for each IP in turn,
        /// it merges the entries per card, asks the controller for its capacity and picks a write
        /// path. With ample room it writes incrementally to the unsorted area; otherwise it
        /// rewrites the sorted area in full, merged with the rows the database already holds for
        /// the device. Successful writes are copied into the CardAuthorize records by removing rows
        /// and adding them again.
        /// </summary>
        private void AuthorizeForBH(List<MJNetDevice> devList, List<Personnel> personnelList, DateTime validTime, Action<YKTResultCode> resultAction)
        {
            // Exception is returned when either list is null or empty.
            YKTResultCode resultCode = YKTResultCode.Exception;
            if (devList != null && devList.Count > 0 && personnelList != null && personnelList.Count > 0)
            {
                Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                // One parameter object is shared by every entry built below, so changing it after
                // the loop would change all of them.
                BLAuthorizeParamsInfo authorizeParams = new BLAuthorizeParamsInfo();
                authorizeParams.OpenDoorTimeInterval = 1;
                authorizeParams.ValidityTime = validTime;
                // 65535 is the largest ushort. That matters because ConvertToAuthorizeCardInfo
                // casts OpenDoorCount to ushort for Frequency.
                authorizeParams.OpenDoorCount = 65535;
                authorizeParams.Privilege = (ushort)AuthorizePrivilege.Normal;
                authorizeParams.HolidayLimit = false;
                authorizeParams.Status = (byte)AuthorizeStatus.Normal;
                foreach (var dev in devList)
                {
                    // dev.Childs holds the door identities; doors missing from DeviceTree are
                    // skipped.
                    foreach (var doorInfo in dev.Childs)
                    {
                        var doorNode = DeviceTree.Single.GetNode(doorInfo);
                        if (doorNode != null)
                        {
                            foreach (var personnel in personnelList)
                            {
                                //获取人员下所有卡号
                                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                // People with no bound cards contribute no entries. A request made
                                // up only of such people ends with ParamsError below.
                                if (cardList != null && cardList.Count > 0)
                                {
                                    foreach (var card in cardList)
                                    {
                                        CardAuthorize newCardAuthorize = new CardAuthorize();
                                        newCardAuthorize.AuthorizeParams = authorizeParams;
                                        newCardAuthorize.PersonnelName = personnel.Name;
                                        newCardAuthorize.DeviceGuid = dev.Identity;
                                        newCardAuthorize.DoorGuid = doorInfo;
                                        newCardAuthorize.PersonnelID = personnel.ID;
                                        newCardAuthorize.CardID = card.ID;
                                        newCardAuthorize.CardNo = card.CardNo;
                                        // SDID comes from the door's Tag and later picks the door
                                        // flag and the interval slot, so it is expected to be 1 to
                                        // 4, or 0xFF for every door.
                                        newCardAuthorize.SDID = (doorNode.ObjectInfo as Door).Tag;
                                        newCardAuthorize.Password = 0;  //默认为0

                                        // Entries are grouped by device IP because the server
                                        // handlers are looked up by IP.
                                        if (!authorizeDic.ContainsKey(dev.IP))
                                        {
                                            authorizeDic.Add(dev.IP, new List<CardAuthorize>() { newCardAuthorize });
                                        }
                                        else
                                        {
                                            authorizeDic[dev.IP].Add(newCardAuthorize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // An empty dictionary means no person had a card on any existing door, and the
                // caller then gets ParamsError.
                if (authorizeDic.Count > 0)
                {
                    List<string> ipList = authorizeDic.Select(c => c.Key).ToList();
                    YKTResultCode tmpResultCode = YKTResultCode.OK;
                    // Devices are handled one after another, and every path below ends by calling
                    // nextAction so the next IP can start.
                    CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        string cardStr = string.Empty;
                        // The handler may be null or disconnected. That is checked after the card
                        // list is prepared and reported as DeviceOffline.
                        BH804ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                        List<CardAuthorize> cardAuthorizeList = authorizeDic[ip];
                        // m_authorizeCardInfo will hold one controller record per card; resultList
                        // gathers entries for cards whose write failed.
                        List<AuthorizeCardInfo> m_authorizeCardInfo = new List<AuthorizeCardInfo>();
                        List<CardAuthorize> resultList = new List<CardAuthorize>();
                        Dictionary<string, List<CardAuthorize>> tmpDic = new Dictionary<string, List<CardAuthorize>>();
                        // Groups the entries by card number so each card becomes one controller
                        // record covering all its doors. Entries with a blank card number are
                        // dropped.
                        cardAuthorizeList.ForEach(c =>
                        {
                            if (!string.IsNullOrWhiteSpace(c.CardNo))
                            {//重复的卡 门不同
                                if (!tmpDic.ContainsKey(c.CardNo))
                                {
                                    tmpDic.Add(c.CardNo, new List<CardAuthorize>() { c });
                                }
                                else
                                {
                                    tmpDic[c.CardNo].Add(c);
                                }
                            }
                        });

                        foreach (var item in tmpDic)
                        {
                            //此时不会出现重复的门
                            var tmpAuthorizeInfo = ConvertToAuthorizeCardInfo(item.Value[0]);
                            // Merge example: card "123" on doors with SDID 1 and 3 gives one
                            // record whose Authorize is Door1|Door3, with interval slots 0 and 2
                            // set. Each further entry copies its slot SDID-1 across.
                            for (int i = 1; i < item.Value.Count; i++)
                            {
                                var tmpOtherAuthorizeInfo = ConvertToAuthorizeCardInfo(item.Value[i]);
                                tmpAuthorizeInfo.Authorize = tmpAuthorizeInfo.Authorize | tmpOtherAuthorizeInfo.Authorize;
                                tmpAuthorizeInfo.OpenDoorTimeInterval[item.Value[i].SDID - 1] =
                                    tmpOtherAuthorizeInfo.OpenDoorTimeInterval[item.Value[i].SDID - 1];
                            }

                            m_authorizeCardInfo.Add(tmpAuthorizeInfo);
                        }

                        m_authorizeCardInfo.ForEach(c =>
                        {
                            // Builds the IN list for the SQL below from escaped, quoted card
                            // numbers. Example: cards 123 and 456 give "'123','456',".
                            cardStr += string.Format("'{0}',", EscapeSqlValue(c.CardNo));
                        });

                        // Drops the final comma, so the example becomes "'123','456'".
                        cardStr = cardStr.Substring(0, cardStr.Length - 1);

                        if (getHandler != null && getHandler.IsConnect)
                        {
                            // Msg0xBL804056Handler returns the controller's capacity figures,
                            // which choose between the two write paths.
                            getHandler.Msg0xBL804056Handler((capacityResultCode, capacityInfo) =>
                             {
                                 if ((YKTResultCodeHelper.IsOK(capacityResultCode)))
                                 {
                                     // The unsorted-area path runs when free space minus the new
                                     // cards is at least 1000 and fewer than 1000 cards are being
                                     // written. Example: capacity 5000, 3500 in use and 300 new
                                     // cards leave 1200, so this path runs. With 600 new cards
                                     // only 900 would remain, so the sorted-area check below is
                                     // tried instead.
                                     if ((long)(capacityInfo.NoSortAreaCapacity - capacityInfo.NoSortAreaCurrentCount) -
                                     m_authorizeCardInfo.Count >= 1000 && m_authorizeCardInfo.Count < 1000)
                                     {
                                         // Reads the rows already stored for these card numbers on
                                         // this device, matched on device ID and type ID.
                                         string sql = string.Format(@"  select * from CardAuthorize where DeviceID = {1} and DeviceTypeID = {2} and CardNo IN ({0})",
                                             cardStr, getHandler.Device.Identity.ID, (int)getHandler.Device.Identity.TypeID);

                                         // mergedDic ends up keyed by card number, holding the
                                         // stored rows first, then each new entry for a door the
                                         // card does not already have.
                                         Dictionary<string, List<CardAuthorize>> mergedDic = new Dictionary<string, List<CardAuthorize>>();
                                         DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                                        {
                                            if (exception == null)
                                            {
                                                CardAuthorize tmpCardAuthorizeInfo;
                                                if (dataTable != null && dataTable.Rows.Count > 0)
                                                {
                                                    foreach (DataRow item in dataTable.Rows)
                                                    {//处理每条授权记录
                                                        int dbDeviceID = DBHelper.GetData<int>(item["DeviceID"]);
                                                        ObjectType deviceTypeID = DBHelper.GetData<ObjectType>(item["DeviceTypeID"]);
                                                        string dbCardNo = DBHelper.GetData<string>(item["CardNo"]);
                                                        int sdid = DBHelper.GetData<int>(item["SDID"]);

                                                        tmpCardAuthorizeInfo = new CardAuthorize();
                                                        tmpCardAuthorizeInfo.FillObject(item,null);

                                                        // Rows with a blank card number are left out of the
                                                        // merge.
                                                        if (!string.IsNullOrWhiteSpace(tmpCardAuthorizeInfo.CardNo))
                                                        {
                                                            if (!mergedDic.ContainsKey(tmpCardAuthorizeInfo.CardNo))
                                                            {
                                                                mergedDic.Add(tmpCardAuthorizeInfo.CardNo, new List<CardAuthorize>() { tmpCardAuthorizeInfo });
                                                            }
                                                            else
                                                            {
                                                                mergedDic[tmpCardAuthorizeInfo.CardNo].Add(tmpCardAuthorizeInfo);
                                                            }
                                                        }
                                                    }
                                                }

                                                // A new entry is added only when the card has no
                                                // stored row with the same SDID. For a door that was
                                                // already authorized, the stored row takes part in
                                                // the merge instead of the new entry.
                                                cardAuthorizeList.ForEach(c =>
                                                {
                                                    if (!string.IsNullOrWhiteSpace(c.CardNo))
                                                    {
                                                        if (!mergedDic.ContainsKey(c.CardNo))
                                                        {
                                                            mergedDic.Add(c.CardNo, new List<CardAuthorize>() { c });
                                                        }
                                                        else
                                                        {
                                                            var sameCardList = mergedDic[c.CardNo];
                                                            if (sameCardList.Find(d => d.SDID == c.SDID) == null)
                                                            {
                                                                mergedDic[c.CardNo].Add(c);
                                                            }
                                                        }
                                                    }
                                                });

                                                // The list built earlier from new entries alone is
                                                // replaced by the merge of stored and new rows, so
                                                // each card is written with its full set of doors.
                                                m_authorizeCardInfo.Clear();
                                                // tmpAuthorizeList is the flat set of rows to save
                                                // to the database after a successful write.
                                                var tmpAuthorizeList = mergedDic.SelectMany(c => c.Value).ToList();

                                                foreach (var item in mergedDic)
                                                {
                                                    //数据库中门不会存在重复 重新授权添加
                                                    var tmpAuthorizeInfo = ConvertToAuthorizeCardInfo(item.Value[0]);
                                                    for (int i = 1; i < item.Value.Count; i++)
                                                    {
                                                        var tmpOtherAuthorizeInfo = ConvertToAuthorizeCardInfo(item.Value[i]);
                                                        tmpAuthorizeInfo.Authorize = tmpAuthorizeInfo.Authorize | tmpOtherAuthorizeInfo.Authorize;
                                                        tmpAuthorizeInfo.OpenDoorTimeInterval[item.Value[i].SDID - 1] =
                                                            tmpOtherAuthorizeInfo.OpenDoorTimeInterval[item.Value[i].SDID - 1];
                                                    }

                                                    m_authorizeCardInfo.Add(tmpAuthorizeInfo);
                                                }

                                                // Sends the new entries and the merged per-card
                                                // records. The callback reports an overall code and
                                                // the records the controller rejected.
                                                getHandler.Msg0xBL804060HandlerV3(cardAuthorizeList,
                                                    m_authorizeCardInfo,
                                                    (resultCode2, allError) =>
                                                    {
                                                        if ((YKTResultCodeHelper.IsOK(resultCode2)))
                                                        {//添加成功后更新数据库
                                                            List<CardAuthorize> tmpInsertList = new List<CardAuthorize>();
                                                            foreach (var item in tmpAuthorizeList)
                                                            {
                                                                // Rows whose card is in the rejected list are not
                                                                // saved. Matching is by card number, so one rejected
                                                                // card drops every row for that card.
                                                                AuthorizeCardInfo tmpInfo = allError.Find(d => d.CardNo == item.CardNo);
                                                                if (tmpInfo == null)
                                                                {
                                                                    tmpInsertList.Add(item);
                                                                }
                                                            }

                                                            // Removes this device's existing rows for the rows
                                                            // about to be saved, then inserts them. The insert
                                                            // runs only after the removal succeeded, and
                                                            // nextAction waits for both.
                                                            CardAuthorize.RemoveCardAuthorize(getHandler.Device.Identity, tmpInsertList, (isOK, errorStr) => {
                                                                if (isOK)
                                                                {
                                                                    CardAuthorize.AddCardAuthorize(tmpInsertList, (isOK2, errorStr2) => {
                                                                        if (!isOK2)
                                                                        {
                                                                            Log.WriteLog(string.Format("设备：{0}，标识：{1}，批量插入授权失败 原因：{2}"
                                                                                , getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr2), LogLevel.Error);
                                                                        }

                                                                        nextAction.Invoke();
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    Log.WriteLog(string.Format("设备：{0}，标识：{1}，清理授权失败 原因：{2}"
                                                                                , getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr), LogLevel.Error);
                                                                    nextAction.Invoke();
                                                                }
                                                            });
                                                        }
                                                        else
                                                        {
                                                            // A failed write sets the overall result to the
                                                            // controller's code, and the database is not changed
                                                            // for this device.
                                                            tmpResultCode = resultCode2;
                                                            m_authorizeCardInfo.ForEach(c =>
                                                            {
                                                                var errorInfo = cardAuthorizeList.Find(d => d.CardNo == c.CardNo);
                                                                if (errorInfo != null)
                                                                {
                                                                    resultList.Add(errorInfo);
                                                                }
                                                            });

                                                            nextAction.Invoke();
                                                        }
                                                    });
                                            }
                                            else
                                            {
                                                // A failed read of stored rows is only logged. The
                                                // device is left unwritten and the overall result is
                                                // unchanged.
                                                Log.WriteLog("授权时数据库错误！", LogLevel.Error);
                                                nextAction.Invoke();
                                            }
                                        });
                                     }
                                     else if ((long)capacityInfo.SortAreaCapacity - m_authorizeCardInfo.Count >= 0)
                                     {
                                         // Sorted-area path, tried when the unsorted check fails
                                         // and the sorted area can hold at least the new cards. It
                                         // reads every stored row for this device, not only those
                                         // for the new cards, because the area is cleared and
                                         // written again in full.
                                         string tmpNoSortSql = string.Format(@"  select * from CardAuthorize where DeviceID = {0} and DeviceTypeID = {1}",
                                            getHandler.Device.Identity.ID, (int)getHandler.Device.Identity.TypeID);
                                         DBHandler.Single.DBService.ExcuteSqlQuery(tmpNoSortSql, (dataTable, exception) =>
                                         {
                                             if (exception == null)
                                             {
                                                 List<CardAuthorize> tmpInsertList = new List<CardAuthorize>();
                                                 List<AuthorizeCardInfo> allErrorList = new List<AuthorizeCardInfo>();
                                                 Dictionary<string, List<CardAuthorize>> mergedDic = new Dictionary<string, List<CardAuthorize>>();
                                                 CardAuthorize tmpCardAuthorizeInfo;
                                                 if (dataTable != null && dataTable.Rows.Count > 0)
                                                 {
                                                     foreach (DataRow item in dataTable.Rows)
                                                     {//处理每条授权记录
                                                         int dbDeviceID = DBHelper.GetData<int>(item["DeviceID"]);
                                                         ObjectType deviceTypeID = DBHelper.GetData<ObjectType>(item["DeviceTypeID"]);
                                                         string dbCardNo = DBHelper.GetData<string>(item["CardNo"]);
                                                         int sdid = DBHelper.GetData<int>(item["SDID"]);

                                                         tmpCardAuthorizeInfo = new CardAuthorize();
                                                         tmpCardAuthorizeInfo.FillObject(item,null);

                                                         if (!string.IsNullOrWhiteSpace(tmpCardAuthorizeInfo.CardNo))
                                                         {
                                                             if (!mergedDic.ContainsKey(tmpCardAuthorizeInfo.CardNo))
                                                             {
                                                                 mergedDic.Add(tmpCardAuthorizeInfo.CardNo, new List<CardAuthorize>() { tmpCardAuthorizeInfo });
                                                             }
                                                             else
                                                             {
                                                                 mergedDic[tmpCardAuthorizeInfo.CardNo].Add(tmpCardAuthorizeInfo);
                                                             }
                                                         }
                                                     }
                                                 }

                                                 cardAuthorizeList.ForEach(c =>
                                                 {
                                                     if (!string.IsNullOrWhiteSpace(c.CardNo))
                                                     {
                                                         if (!mergedDic.ContainsKey(c.CardNo))
                                                         {
                                                             mergedDic.Add(c.CardNo, new List<CardAuthorize>() { c });
                                                         }
                                                         else
                                                         {
                                                             var sameCardList = mergedDic[c.CardNo];
                                                             if (sameCardList.Find(d => d.SDID == c.SDID) == null)
                                                             {
                                                                 mergedDic[c.CardNo].Add(c);
                                                             }
                                                         }
                                                     }
                                                 });

                                                 // m_authorizeCardInfo now holds one record per card
                                                 // for the device's complete authorization set.
                                                 m_authorizeCardInfo.Clear();
                                                 foreach (var item in mergedDic)
                                                 {
                                                     var tmpAuthorizeInfo = ConvertToAuthorizeCardInfo(item.Value[0]);
                                                     for (int i = 1; i < item.Value.Count; i++)
                                                     {
                                                         var tmpOtherAuthorizeInfo = ConvertToAuthorizeCardInfo(item.Value[i]);
                                                         tmpAuthorizeInfo.Authorize = tmpAuthorizeInfo.Authorize | tmpOtherAuthorizeInfo.Authorize;
                                                         tmpAuthorizeInfo.OpenDoorTimeInterval[item.Value[i].SDID - 1] =
                                                             tmpOtherAuthorizeInfo.OpenDoorTimeInterval[item.Value[i].SDID - 1];
                                                     }

                                                     m_authorizeCardInfo.Add(tmpAuthorizeInfo);
                                                 }
                                                 // tmpAuthorizeList holds every merged row, stored
                                                 // and new, ready for the database rewrite.
                                                 var tmpAuthorizeList = mergedDic.SelectMany(c => c.Value).ToList();

                                                 // The merged set can be larger than the new cards
                                                 // alone, so capacity is checked again. Example:
                                                 // sorted capacity 2000, 600 new cards and 1500 other
                                                 // stored cards give 2100 records, so nothing is
                                                 // written and nextAction runs with the result
                                                 // unchanged.
                                                 if (m_authorizeCardInfo.Count <= capacityInfo.SortAreaCapacity)
                                                 {
                                                     //清空后写入排序区
                                                     getHandler.Msg0xBL804057Handler(AreaType.All, areaResultCode =>
                                                     {
                                                         // Clearing must succeed before the write starts. A
                                                         // failed clear sets the result to its code and skips
                                                         // the write.
                                                         if (YKTResultCodeHelper.IsOK(areaResultCode))
                                                         {
                                                             getHandler.Msg0xBL804062HandlerV3(m_authorizeCardInfo, resultCode2 =>
                                                             {
                                                                 if (YKTResultCodeHelper.IsOK(resultCode2))
                                                                 {//添加成功后更新数据库
                                                                     // allErrorList stays empty on this path, so every
                                                                     // merged row is kept for saving.
                                                                     foreach (var item in tmpAuthorizeList)
                                                                     {
                                                                         AuthorizeCardInfo tmpInfo = allErrorList.Find(d => d.CardNo == item.CardNo);
                                                                         if (tmpInfo == null)
                                                                         {
                                                                             tmpInsertList.Add(item);
                                                                         }
                                                                     }

                                                                     // All stored rows for the device are removed, not
                                                                     // just the affected ones, to match the full rewrite
                                                                     // of the controller. The merged rows are then
                                                                     // inserted.
                                                                     CardAuthorize.RemoveCardAuthorize(getHandler.Device.Identity, (isOK, errorStr) => {
                                                                         if (isOK)
                                                                         {
                                                                             CardAuthorize.AddCardAuthorize(tmpInsertList, (isOK2, errorStr2) => {
                                                                                 if (!isOK2)
                                                                                 {
                                                                                     Log.WriteLog(string.Format("设备：{0}，标识：{1}，批量插入授权失败 原因：{2}"
                                                                                         , getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr2), LogLevel.Error);
                                                                                 }

                                                                                 nextAction.Invoke();
                                                                             });
                                                                         }
                                                                         else
                                                                         {
                                                                             Log.WriteLog(string.Format("设备：{0}，标识：{1}，清理授权失败 原因：{2}"
                                                                                         , getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr), LogLevel.Error);
                                                                             nextAction.Invoke();
                                                                         }
                                                                     });
                                                                 }
                                                                 else
                                                                 {
                                                                     // A failed write sets the result to the controller's
                                                                     // code, and the database is left as it was.
                                                                     tmpResultCode = resultCode2;
                                                                     m_authorizeCardInfo.ForEach(c =>
                                                                     {
                                                                         var errorInfo = cardAuthorizeList.Find(d => d.CardNo == c.CardNo);
                                                                         if (errorInfo != null)
                                                                         {
                                                                             resultList.Add(errorInfo);
                                                                         }
                                                                     });

                                                                     nextAction.Invoke();
                                                                 }
                                                             });
                                                         }
                                                         else
                                                         {
                                                             tmpResultCode = areaResultCode;
                                                             nextAction.Invoke();
                                                         }
                                                     });
                                                 }
                                                 else
                                                 {
                                                     nextAction.Invoke();
                                                 }
                                             }
                                             else
                                             {
                                                 Log.WriteLog("授权时数据库错误！", LogLevel.Error);
                                                 nextAction.Invoke();
                                             }
                                         });
                                     }
                                     else
                                     {
                                         // Neither capacity condition held, so the device is
                                         // skipped and the overall result is unchanged.
                                         nextAction.Invoke();
                                     }
                                 }
                                 else
                                 {
                                     // The capacity query failed; its code becomes the result and
                                     // the device is not written.
                                     tmpResultCode = capacityResultCode;
                                     nextAction.Invoke();
                                 }
                             });
                        }
                        else
                        {
                            // A missing or disconnected handler is recorded as DeviceOffline, and
                            // the next IP is tried.
                            tmpResultCode = YKTResultCode.DeviceOffline;
                            nextAction.Invoke();
                        }
                    }, () =>
                    {
                        // Reports the last error recorded across all IPs, or OK.
                        resultAction.Invoke(tmpResultCode);
                    });
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(resultCode);
            }
        }

        /// <summary>
        /// Removes door authorizations from BH804 controllers. It builds the same entries as
        /// AuthorizeForBH, per IP, door, person and card. Then, for each connected controller, it
        /// reads each affected card's current record, clears the flags of the doors being removed,
        /// and deletes from the controller the cards left with no door. Database rows for this IP's
        /// entries are removed only after that delete succeeds. The result is OK once all IPs are
        /// visited, or ParamsError when no entries were built.
        /// </summary>
        private void UnAuthorizeForBH(List<MJNetDevice> devList, List<Personnel> personnelList, DateTime validTime, Action<YKTResultCode> resultAction)
        {
            YKTResultCode resultCode = YKTResultCode.Exception;
            if (devList != null && devList.Count > 0 && personnelList != null && personnelList.Count > 0)
            {
                Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                // On the removal path only the entries' CardNo and SDID are read. The parameters
                // travel with the entries into RemoveCardAuthorize.
                BLAuthorizeParamsInfo authorizeParams = new BLAuthorizeParamsInfo();
                authorizeParams.OpenDoorTimeInterval = 1;
                authorizeParams.ValidityTime = validTime;
                authorizeParams.OpenDoorCount = 65535;
                authorizeParams.Privilege = (ushort)AuthorizePrivilege.Normal;
                authorizeParams.HolidayLimit = false;
                authorizeParams.Status = (byte)AuthorizeStatus.Normal;
                foreach (var dev in devList)
                {
                    foreach (var doorInfo in dev.Childs)
                    {
                        var doorNode = DeviceTree.Single.GetNode(doorInfo);
                        if (doorNode != null)
                        {
                            foreach (var personnel in personnelList)
                            {
                                //获取人员下所有卡号
                                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                if (cardList != null && cardList.Count > 0)
                                {
                                    foreach (var card in cardList)
                                    {
                                        CardAuthorize newCardAuthorize = new CardAuthorize();
                                        newCardAuthorize.AuthorizeParams = authorizeParams;
                                        newCardAuthorize.PersonnelName = personnel.Name;
                                        newCardAuthorize.DeviceGuid = dev.Identity;
                                        newCardAuthorize.DoorGuid = doorInfo;
                                        newCardAuthorize.PersonnelID = personnel.ID;
                                        newCardAuthorize.CardID = card.ID;
                                        newCardAuthorize.CardNo = card.CardNo;
                                        newCardAuthorize.SDID = (doorNode.ObjectInfo as Door).Tag;
                                        newCardAuthorize.Password = 0;  //默认为0

                                        if (!authorizeDic.ContainsKey(dev.IP))
                                        {
                                            authorizeDic.Add(dev.IP, new List<CardAuthorize>() { newCardAuthorize });
                                        }
                                        else
                                        {
                                            authorizeDic[dev.IP].Add(newCardAuthorize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // An empty dictionary means none of the people had a card on an existing door.
                if (authorizeDic.Count > 0)
                {
                    List<string> ipList = authorizeDic.Select(c => c.Key).ToList();
                    CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        // A missing or disconnected controller is skipped without changing the
                        // result.
                        BH804ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                        //获取设备授权
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            // devAuthorizeDic holds the controller's current record per card;
                            // removeAuthorizeDic groups the entries being removed by card number.
                            Dictionary<string, AuthorizeCardInfo> devAuthorizeDic = new Dictionary<string, AuthorizeCardInfo>();
                            Dictionary<string, List<CardAuthorize>> removeAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                            // Distinct makes sure each card is read only once, so
                            // devAuthorizeDic.Add never meets a duplicate key.
                            List<string> cardList = authorizeDic[ip].Select(c => c.CardNo).Distinct().ToList();
                            foreach (var item in authorizeDic[ip])
                            {
                                if (!removeAuthorizeDic.ContainsKey(item.CardNo))
                                {
                                    removeAuthorizeDic.Add(item.CardNo, new List<CardAuthorize>() { item });
                                }
                                else
                                {
                                    removeAuthorizeDic[item.CardNo].Add(item);
                                }
                            }

                            CommFunction.AsynForeachList(cardList, (card, nextAction2) =>
                            {
                                // Reads the card's current record from the controller. Failed
                                // reads and null records are skipped, so those cards are not
                                // changed on the controller.
                                getHandler.Msg0xBL804059Handler(card, (resultCode2, authorize) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode2) && authorize != null)
                                    {
                                        if (string.IsNullOrWhiteSpace(authorize.CardNo))
                                        {
                                            // A record without a card number gets the number it
                                            // was read with, so deleting by number later still
                                            // works.
                                            authorize.CardNo = card;
                                        }
                                        devAuthorizeDic.Add(card, authorize);
                                    }
                                    nextAction2.Invoke();
                                });
                            }, () =>
                            {
                                //去掉需要移除的门
                                foreach (var keyPair in devAuthorizeDic)
                                {
                                    // Clears the flag of each removed door. Example: a card with
                                    // Door1|Door2|Door3 and removals for SDID 1 and 3 keeps Door2.
                                    // With removals for 1, 2 and 3 it becomes None and is deleted
                                    // below.
                                    if (removeAuthorizeDic.ContainsKey(keyPair.Key))
                                    {
                                        var sdidList = removeAuthorizeDic[keyPair.Key].Select(c => c.SDID).ToList();
                                        sdidList.ForEach(sdid =>
                                        {
                                            OpenDoorAuthorize m_OpenDoorAuthorize;
                                            // SDIDs 1 to 4 map to their door flag; any other SDID
                                            // maps to None.
                                            switch (sdid)
                                            {
                                                case 1:
                                                    m_OpenDoorAuthorize = OpenDoorAuthorize.Door1;
                                                    break;
                                                case 2:
                                                    m_OpenDoorAuthorize = OpenDoorAuthorize.Door2;
                                                    break;
                                                case 3:
                                                    m_OpenDoorAuthorize = OpenDoorAuthorize.Door3;
                                                    break;
                                                case 4:
                                                    m_OpenDoorAuthorize = OpenDoorAuthorize.Door4;
                                                    break;
                                                default:
                                                    m_OpenDoorAuthorize = OpenDoorAuthorize.None;
                                                    break;
                                            }
                                            keyPair.Value.Authorize &= ~m_OpenDoorAuthorize;
                                        });
                                    }
                                }

                                //已无任何门权限的卡 从设备删除
                                List<AuthorizeCardInfo> emptyAuthorizeList = devAuthorizeDic.Values.ToList().FindAll(c => c.Authorize == OpenDoorAuthorize.None);
                                // Only cards with no door left are sent to the controller, in one
                                // delete call that lists them by card number.
                                if (emptyAuthorizeList != null && emptyAuthorizeList.Count > 0)
                                {
                                    getHandler.Msg0xBL804061Handler(emptyAuthorizeList.Select(c => c.CardNo).ToList(), resultCode2 =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                        {
                                            // Removes the database row of every entry for this IP,
                                            // one at a time. Each failure is logged with the
                                            // person and card.
                                            CommFunction.AsynForeachList(authorizeDic[ip], (cardAuthorize, nextAction2) =>
                                            {
                                                CardAuthorize.RemoveCardAuthorize(cardAuthorize, (isOK) =>
                                                {
                                                    if (!isOK)
                                                    {
                                                        Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 名称：{0} 卡号：{1}"
                                                            , cardAuthorize.PersonnelName, cardAuthorize.CardNo), LogLevel.Error);
                                                    }

                                                    nextAction2.Invoke();
                                                });
                                            }, () =>
                                            {
                                                nextAction.Invoke();
                                            });
                                        }
                                        else
                                        {
                                            // A failed delete on the controller leaves every
                                            // database row for this IP in place.
                                            nextAction.Invoke();
                                        }
                                    });
                                }
                                else
                                {
                                    nextAction.Invoke();
                                }
                            });
                        }
                        else
                        {
                            nextAction.Invoke();
                        }
                    }, () =>
                    {
                        // Problems on individual devices are not reflected in this code.
                        resultAction.Invoke(YKTResultCode.OK);
                    });
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(resultCode);
            }
        }

        /// <summary>
        /// Turns one CardAuthorize with BL parameters into the controller's AuthorizeCardInfo. SDID
        /// selects a single door flag for 1 to 4, or all four flags for 0xFF. The BL parameters
        /// supply validity, count, privilege, status and holiday limit, and the open interval goes
        /// into the slot for the SDID. AuthorizeParams must be a BLAuthorizeParamsInfo; any other
        /// type leaves paramsInfo null.
        /// </summary>
        private AuthorizeCardInfo ConvertToAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            BLAuthorizeParamsInfo paramsInfo = cardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo;

            OpenDoorAuthorize openDoor = OpenDoorAuthorize.None;
            //单门
            if (cardAuthorize.SDID != 0xFF)
            {
                // Values other than 1 to 4 leave openDoor at None.
                switch (cardAuthorize.SDID)
                {
                    case 1:
                        openDoor = OpenDoorAuthorize.Door1;
                        break;
                    case 2:
                        openDoor = OpenDoorAuthorize.Door2;
                        break;
                    case 3:
                        openDoor = OpenDoorAuthorize.Door3;
                        break;
                    case 4:
                        openDoor = OpenDoorAuthorize.Door4;
                        break;
                }
            }
            else //全门
            {
                openDoor = OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
            }

            AuthorizeCardInfo m_authorizeCardInfo = new AuthorizeCardInfo();
            //卡号
            m_authorizeCardInfo.CardNo = cardAuthorize.CardNo;
            m_authorizeCardInfo.Password = cardAuthorize.Password;
            m_authorizeCardInfo.TermOfValidity = paramsInfo.ValidityTime;
            // OpenDoorCount is narrowed to ushort; the 65535 set by the authorize routines fits
            // exactly.
            m_authorizeCardInfo.Frequency = (ushort)paramsInfo.OpenDoorCount;
            m_authorizeCardInfo.Authorize = openDoor;
            m_authorizeCardInfo.Privilege = (AuthorizePrivilege)paramsInfo.Privilege;
            m_authorizeCardInfo.Status = (AuthorizeStatus)paramsInfo.Status;
            m_authorizeCardInfo.HolidayLimit = paramsInfo.HolidayLimit;
            // SDID is copied through, so the controller record keeps the door number it was built
            // for.
            m_authorizeCardInfo.SDID = cardAuthorize.SDID;

            if (cardAuthorize.SDID == 0xFF)
            {//1234门给集合赋值 都赋值为中间值
                m_authorizeCardInfo.OpenDoorTimeInterval.ForEach(c => c = 1);
            }
            else
            {
                // The interval list is indexed from zero while SDIDs start at 1, so door 3 writes
                // slot 2. The SDID therefore has to lie between 1 and the list's length for a
                // single-door entry.
                m_authorizeCardInfo.OpenDoorTimeInterval[cardAuthorize.SDID - 1] = (byte)paramsInfo.OpenDoorTimeInterval;
            }

            return m_authorizeCardInfo;
        }

        /// <summary>
        /// Writes card authorizations to S7 controllers through OS_S7ServerHandler. Entries are
        /// built as in AuthorizeForBH but with S7 parameters. For each connected controller, every
        /// entry is sent on its own, in order, and each accepted entry is then saved to the
        /// database. Rejected entries are skipped without changing the result; a missing or
        /// disconnected controller sets DeviceOffline.
        /// </summary>
        private void AuthorizeForG7(List<MJNetDevice> devList, List<Personnel> personnelList, DateTime validTime, Action<YKTResultCode> resultAction)
        {
            YKTResultCode resultCode = YKTResultCode.Exception;
            if (devList != null && devList.Count > 0 && personnelList != null && personnelList.Count > 0)
            {
                Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                S7AuthorizeParamsInfo authorizeParams = new S7AuthorizeParamsInfo();
                // The card type set here picks the send message below. As User, it selects
                // Msg0x00000021Handler for every entry.
                authorizeParams.AuthorizeType = (byte)UserCardTypeS7.User;  //160卡
                authorizeParams.HolidayLimit = 0x30;            //不限时
                authorizeParams.PermissionLimit = 0;   //普通
                authorizeParams.ValidityTime = validTime;
                authorizeParams.NumOfTime = 0;  //进出设置为0
                foreach (var dev in devList)
                {
                    foreach (var doorInfo in dev.Childs)
                    {
                        var doorNode = DeviceTree.Single.GetNode(doorInfo);
                        if (doorNode != null)
                        {
                            foreach (var personnel in personnelList)
                            {
                                //获取人员下所有卡号
                                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                if (cardList != null && cardList.Count > 0)
                                {
                                    foreach (var card in cardList)
                                    {
                                        CardAuthorize newCardAuthorize = new CardAuthorize();
                                        newCardAuthorize.AuthorizeParams = authorizeParams;
                                        newCardAuthorize.PersonnelName = personnel.Name;
                                        newCardAuthorize.DeviceGuid = dev.Identity;
                                        newCardAuthorize.DoorGuid = doorInfo;
                                        newCardAuthorize.PersonnelID = personnel.ID;
                                        newCardAuthorize.CardID = card.ID;
                                        newCardAuthorize.CardNo = card.CardNo;
                                        newCardAuthorize.SDID = (doorNode.ObjectInfo as Door).Tag;
                                        newCardAuthorize.Password = 0;  //默认为0

                                        if (!authorizeDic.ContainsKey(dev.IP))
                                        {
                                            authorizeDic.Add(dev.IP, new List<CardAuthorize>() { newCardAuthorize });
                                        }
                                        else
                                        {
                                            authorizeDic[dev.IP].Add(newCardAuthorize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // An empty dictionary, meaning no cards on existing doors, ends with ParamsError.
                if (authorizeDic.Count > 0)
                {
                    List<string> ipList = authorizeDic.Select(c => c.Key).ToList();
                    YKTResultCode tmpResultCode = YKTResultCode.OK;
                    CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        var cardAuthorizeList = authorizeDic[ip];
                        OS_S7ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(ip);
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            List<CardAuthorize> resultList = new List<CardAuthorize>();
                            CommFunction.AsynForeachList(cardAuthorizeList, (authorizeInfo, nextAction2) =>
                            {
                                // The card type is read from the first entry. All entries share
                                // one parameter object, so the type is the same for every entry.
                                UserCardTypeS7 cardType = (UserCardTypeS7)(cardAuthorizeList[0].AuthorizeParams as S7AuthorizeParamsInfo).AuthorizeType;
                                // Thread.Sleep blocks the thread running this step for 5 ms before
                                // each send and for 10 ms after the send is issued.
                                Thread.Sleep(5);
                                switch (cardType)
                                {
                                    case UserCardTypeS7.Main:
                                        getHandler.Msg0x00000020Handler(authorizeInfo, resultCode2 =>
                                        {
                                            if (YKTResultCodeHelper.IsError(resultCode2))
                                            {
                                                resultList.Add(authorizeInfo);
                                            }
                                            nextAction2.Invoke();
                                        });
                                        break;
                                    case UserCardTypeS7.User:
                                        getHandler.Msg0x00000021Handler(authorizeInfo, resultCode2 =>
                                        {
                                            if (YKTResultCodeHelper.IsError(resultCode2))
                                            {
                                                resultList.Add(authorizeInfo);
                                            }
                                            nextAction2.Invoke();
                                        });
                                        break;
                                    case UserCardTypeS7.NumOfTime:
                                        getHandler.Msg0x00000022Handler(authorizeInfo, resultCode2 =>
                                        {
                                            if (YKTResultCodeHelper.IsError(resultCode2))
                                            {
                                                resultList.Add(authorizeInfo);
                                            }
                                            nextAction2.Invoke();
                                        });
                                        break;
                                }
                                Thread.Sleep(10);
                            }, () =>
                            {
                                // Runs after every entry was sent. Each entry not in resultList is
                                // saved, so accepted entries are recorded even when others failed.
                                CommFunction.AsynForeachList(authorizeDic[ip], (authorize, nextAction3) =>
                                {
                                    if (resultList.Contains(authorize))
                                    {
                                        nextAction3.Invoke();
                                        return;
                                    }
                                    // A failed save is logged with the person and card number; the
                                    // walk continues either way.
                                    CardAuthorize.AddCardAuthorize(authorize, (isOK) =>
                                    {
                                        if (!isOK)
                                        {
                                            Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}"
                                                , authorize.PersonnelName, authorize.CardNo), LogLevel.Error);
                                        }

                                        nextAction3.Invoke();
                                    });
                                }, () =>
                                {
                                    nextAction.Invoke();
                                });
                            });
                        }
                        else
                        {
                            // A missing or disconnected controller makes the overall result
                            // DeviceOffline, and the remaining IPs are still processed.
                            tmpResultCode = YKTResultCode.DeviceOffline;
                            nextAction.Invoke();
                        }
                    }, () =>
                    {
                        resultAction.Invoke(tmpResultCode);
                    });
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(resultCode);
            }
        }

        /// <summary>
        /// Builds the same entries as AuthorizeForG7 and sends each connected controller its whole
        /// list in one removal message. The callback returns the entries that failed, and every
        /// entry whose card number is not among them is removed from the database. Disconnected
        /// controllers are skipped. The result is OK once all IPs are done, or ParamsError when no
        /// entries were built.
        /// </summary>
        private void UnAuthorizeForG7(List<MJNetDevice> devList, List<Personnel> personnelList, DateTime validTime, Action<YKTResultCode> resultAction)
        {
            YKTResultCode resultCode = YKTResultCode.Exception;
            if (devList != null && devList.Count > 0 && personnelList != null && personnelList.Count > 0)
            {
                Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                S7AuthorizeParamsInfo authorizeParams = new S7AuthorizeParamsInfo();
                authorizeParams.AuthorizeType = (byte)UserCardTypeS7.User;   //授权类型固定为160卡
                authorizeParams.HolidayLimit = 0x30;    //不限时
                authorizeParams.PermissionLimit = 0;    //普通
                authorizeParams.ValidityTime = validTime;
                authorizeParams.NumOfTime = 0;  //进出设置为0
                foreach (var dev in devList)
                {
                    foreach (var doorInfo in dev.Childs)
                    {
                        var doorNode = DeviceTree.Single.GetNode(doorInfo);
                        if (doorNode != null)
                        {
                            foreach (var personnel in personnelList)
                            {
                                //获取人员下所有卡号
                                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                                if (cardList != null && cardList.Count > 0)
                                {
                                    foreach (var card in cardList)
                                    {
                                        CardAuthorize newCardAuthorize = new CardAuthorize();
                                        newCardAuthorize.AuthorizeParams = authorizeParams;
                                        newCardAuthorize.PersonnelName = personnel.Name;
                                        newCardAuthorize.DeviceGuid = dev.Identity;
                                        newCardAuthorize.DoorGuid = doorInfo;
                                        newCardAuthorize.PersonnelID = personnel.ID;
                                        newCardAuthorize.CardID = card.ID;
                                        newCardAuthorize.CardNo = card.CardNo;
                                        newCardAuthorize.SDID = (doorNode.ObjectInfo as Door).Tag;
                                        newCardAuthorize.Password = 0;  //默认为0

                                        if (!cardAuthorizeDic.ContainsKey(dev.IP))
                                        {
                                            cardAuthorizeDic.Add(dev.IP, new List<CardAuthorize>() { newCardAuthorize });
                                        }
                                        else
                                        {
                                            cardAuthorizeDic[dev.IP].Add(newCardAuthorize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (cardAuthorizeDic.Count > 0)
                {
                    List<string> ipList = cardAuthorizeDic.Select(c => c.Key).ToList();
                    CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        OS_S7ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(ip);
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            getHandler.Msg0x00000028Handler(cardAuthorizeDic[ip], (errorList) =>
                            {
                                CommFunction.AsynForeachList(cardAuthorizeDic[ip], (cardAuthorize, nextAction2) =>
                                {
                                    // Failures are matched by card number, so a card that failed
                                    // on one door keeps its rows for all doors.
                                    var blockErrorInfo = errorList.Find(c => c.CardNo == cardAuthorize.CardNo);
                                    if (blockErrorInfo == null)
                                    {
                                        CardAuthorize.RemoveCardAuthorize(cardAuthorize, (isOK) =>
                                        {
                                            // The outcome of RemoveCardAuthorize is not checked;
                                            // the walk continues either way.
                                            nextAction2.Invoke();
                                        });
                                    }
                                    else
                                    {
                                        nextAction2.Invoke();
                                    }
                                }, () =>
                                {
                                    nextAction.Invoke();
                                });
                            });
                        }
                        else
                        {
                            nextAction.Invoke();
                        }
                    }, () =>
                    {
                        resultAction.Invoke(YKTResultCode.OK);
                    });
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(resultCode);
            }
        }

        /// <summary>
        /// Writes person-level authorizations to F398 controllers. For each device it takes only
        /// the first door and builds one entry per person, not per card, each with its own F398
        /// parameter set. For each connected controller, each person is sent in order with
        /// Msg0x00000006Handler, and each accepted send starts a database save. When the converted
        /// record's photo is shorter than 100 characters, the head image is loaded first. Send
        /// failures do not change the result; a missing or disconnected controller sets
        /// DeviceOffline.
        /// </summary>
        private void AuthorizeForF395(List<MJNetDevice> devList, List<Personnel> personnelList, DateTime validTime, Action<YKTResultCode> resultAction)
        {
            YKTResultCode resultCode = YKTResultCode.Exception;
            if (devList != null && devList.Count > 0 && personnelList != null && personnelList.Count > 0)
            {
                Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                foreach (var dev in devList)
                {
                    foreach (var doorInfo in dev.Childs)
                    {
                        var doorNode = DeviceTree.Single.GetNode(doorInfo);
                        // If the first door is missing from DeviceTree, the device is skipped
                        // entirely. The break after the person loop means later doors are never
                        // used.
                        if (doorNode == null)
                        {
                            break;
                        }
                        foreach (var personnel in personnelList)
                        {
                            // A new parameter object per person, since Name, FaceID, IC_NO and
                            // ID_NO differ from person to person.
                            F398AuthorizeParamsInfo authorizeParams = new F398AuthorizeParamsInfo();

                            authorizeParams.UseVisitor = false;
                            authorizeParams.PassCount = 10000;   //无限
                            // StartTs is today's midnight passed through ConvertDateTimeZone, so
                            // access starts from the beginning of the current day.
                            authorizeParams.StartTs =FormatConvertHelper.ConvertDateTimeZone(DateTime.Now.Date);     //起始
                            authorizeParams.EndTs = -1;     //终止

                            Weekly m_Weekly = new Weekly();
                            authorizeParams.Weekly = m_Weekly;

                            // cardInfo is the first bound card and supplies CardID and CardNo. A
                            // person with no cards still gets an entry, with CardID 0 and an empty
                            // CardNo.
                            Card cardInfo = null;
                            var cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                            if (cardList != null && cardList.Count > 0)
                            {
                                cardInfo = cardList[0];
                            }

                            var cardList2 = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                            authorizeParams.FaceID = personnel.FaceID;
                            authorizeParams.Name = personnel.Name;
                            if (cardList2 != null && cardList2.Count > 0)
                            {
                                // IC_NO prefers the first IC-type card and falls back to the first
                                // bound card of any type.
                                var icCard = cardList2.Find(c => c.CardType == (int)CardType.IC);
                                if (icCard != null)
                                {
                                    authorizeParams.IC_NO = icCard.CardNo;
                                }
                                else
                                {
                                    authorizeParams.IC_NO = cardList2[0].CardNo;
                                }
                            }
                            authorizeParams.ID_NO = personnel.CredentialsNum;

                            CardAuthorize newCardAuthorize = new CardAuthorize();
                            newCardAuthorize.AuthorizeParams = authorizeParams;
                            newCardAuthorize.PersonnelName = personnel.Name;
                            newCardAuthorize.DeviceGuid = dev.Identity;
                            newCardAuthorize.DoorGuid = doorInfo;
                            newCardAuthorize.PersonnelID = personnel.ID;
                            newCardAuthorize.CardID = cardInfo == null ? 0 : cardInfo.ID;
                            newCardAuthorize.CardNo = cardInfo == null ? "" : cardInfo.CardNo;
                            newCardAuthorize.SDID = (doorNode.ObjectInfo as Door).Tag;
                            newCardAuthorize.Password = 0;  //默认为0

                            if (!authorizeDic.ContainsKey(dev.IP))
                            {
                                authorizeDic.Add(dev.IP, new List<CardAuthorize>() { newCardAuthorize });
                            }
                            else
                            {
                                authorizeDic[dev.IP].Add(newCardAuthorize);
                            }
                        }
                        break;
                    }
                }
                if (authorizeDic.Count > 0)
                {
                    List<string> ipList = authorizeDic.Select(c => c.Key).ToList();
                    YKTResultCode tmpResultCode = YKTResultCode.OK;
                    CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        var cardAuthorizeList = authorizeDic[ip];
                        F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(ip);
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            CommFunction.AsynForeachList(cardAuthorizeList, (cardAuthorize, nextAction2) =>
                            {
                                // The entry's PersonnelID finds the person again.
                                // ConvertToPersonnelInfo copies the F398 parameters and chooses
                                // IC_NO the same way as above.
                                Personnel person = personnelList.Find(c => c.ID == cardAuthorize.PersonnelID);
                                var tmpPerson = ConvertToPersonnelInfo(person, cardAuthorize.AuthorizeParams as F398AuthorizeParamsInfo);
                                // A photo shorter than 100 characters is treated as absent, and
                                // the head image is fetched for the person node found through
                                // FaceID.
                                if (tmpPerson.photo.Length < 100)
                                {
                                    var perNode = PersonnelTree.Single.GetNodeFaceID(tmpPerson.id);
                                    if (perNode != null)
                                    {
                                        List<int> tmpIDList = new List<int>() { perNode.ObjectInfo.ID };
                                        // Loaded by personnel ID. When no image comes back, the
                                        // person is still sent, without one.
                                        Selnetix.DataStructure.Personnel.GetPersonnelHeadByID(tmpIDList, (resultDic) =>
                                        {
                                            if (resultDic != null && resultDic.ContainsKey(perNode.ObjectInfo.ID))
                                            {
                                                tmpPerson.photo = Convert.ToBase64String(resultDic[perNode.ObjectInfo.ID]);
                                                getHandler.Msg0x00000006Handler(tmpPerson, (resultCode2) =>
                                                 {//人员授权
                                                     if (YKTResultCodeHelper.IsOK(resultCode2))
                                                     {
                                                         // The database save starts after an accepted send,
                                                         // but nextAction does not wait for it; a failed save
                                                         // is only logged.
                                                         CardAuthorize.AddCardAuthorizeV2(cardAuthorize,isOK=> {
                                                             if (!isOK)
                                                             {
                                                                 Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), LogLevel.Error);
                                                             }     
                                                         });                              
                                                     }
                                                     nextAction2.Invoke();
                                                 });
                                            }
                                            else
                                            {
                                                getHandler.Msg0x00000006Handler(tmpPerson, resultCode2 =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                                    {
                                                        CardAuthorize.AddCardAuthorizeV2(cardAuthorize, isOK => {
                                                            if (!isOK)
                                                            {
                                                                Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), LogLevel.Error);
                                                            }
                                                        });
                                                    }
                                                    nextAction2.Invoke();
                                                });
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // No person node matches this FaceID, so the record is
                                        // sent as converted.
                                        getHandler.Msg0x00000006Handler(tmpPerson, resultCode2 =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode2))
                                            {
                                                CardAuthorize.AddCardAuthorizeV2(cardAuthorize, isOK => {
                                                    if (!isOK)
                                                    {
                                                        Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), LogLevel.Error);
                                                    }
                                                });      
                                            }
                                            nextAction2.Invoke();
                                        });
                                    }
                                }
                                else
                                {
                                    // The converted record already carries a photo of at least 100
                                    // characters and is sent unchanged.
                                    getHandler.Msg0x00000006Handler(tmpPerson, resultCode2 =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                        {
                                            CardAuthorize.AddCardAuthorizeV2(cardAuthorize, isOK => {
                                                if (!isOK)
                                                {
                                                    Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), LogLevel.Error);
                                                }
                                            });
                                        }
                                        nextAction2.Invoke();
                                    });
                                }
                            }, () =>
                            {
                                nextAction.Invoke();
                            });
                        }
                        else
                        {
                            tmpResultCode = YKTResultCode.DeviceOffline;
                            nextAction.Invoke();
                        }
                    }, () =>
                    {
                        resultAction.Invoke(tmpResultCode);
                    });
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(resultCode);
            }
        }

        /// <summary>
        /// Removes F398 authorizations by person rather than by door or card. It collects each
        /// person's ID and FaceID per device IP and sends the FaceID list to each connected
        /// controller. When the callback reports OK with isFinish false, the database rows for
        /// those personnel on that device are removed. Offline controllers are skipped, and the
        /// result is OK once all IPs are visited.
        /// </summary>
        private void UnAuthorizeForF395(List<MJNetDevice> devList, List<Personnel> personnelList, DateTime validTime, Action<YKTResultCode> resultAction)
        {
            YKTResultCode resultCode = YKTResultCode.Exception;
            if (devList != null && devList.Count > 0 && personnelList != null && personnelList.Count > 0)
            {
                Dictionary<string, Dictionary<int, string>> authorizeDic = new Dictionary<string, Dictionary<int, string>>();

                foreach (var dev in devList)
                {
                    foreach (var personnel in personnelList)
                    {
                        if (!authorizeDic.ContainsKey(dev.IP))
                        {
                            Dictionary<int, string> tmpDic = new Dictionary<int, string>();
                            tmpDic.Add(personnel.ID, personnel.FaceID);
                            authorizeDic.Add(dev.IP, tmpDic);
                        }
                        else
                        {
                            var tmpPerDic = authorizeDic[dev.IP];
                            // A person listed twice is sent only once per device.
                            if (!tmpPerDic.ContainsKey(personnel.ID))
                            {
                                tmpPerDic.Add(personnel.ID, personnel.FaceID);
                            }
                        }
                    }
                }
                if (authorizeDic.Count > 0)
                {
                    List<string> ipList = authorizeDic.Select(c => c.Key).ToList();
                    CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        F398ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(ip);
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            var tmpDic = authorizeDic[ip];
                            // The callback receives a code, an isFinish flag and a FaceID, and
                            // both of its branches call nextAction.
                            getHandler.Msg0x00000009V2Handler(tmpDic.Values.ToList(), (resultCode2, isFinish, faceid) =>
                             {
                                 if (YKTResultCodeHelper.IsOK(resultCode2))
                                 {
                                     if(!isFinish)
                                     {
                                         IdentityGUID tmpTag = getHandler.Device.Identity;
                                         List<int> perIDList = tmpDic.Keys.ToList();
                                         // Removal is keyed by device identity and personnel IDs.
                                         // Only a non-blank error text is logged, and the walk
                                         // does not wait for the removal to finish.
                                         CardAuthorize.RemoveCardAuthorize(tmpTag, perIDList, (isOK, errorStr) => {
                                             if(!string.IsNullOrWhiteSpace(errorStr))
                                             {
                                                 Log.WriteLog(string.Format("删除人员权限失败 设备标识：{0}，原因：{1}", getHandler.Device.Identity.ToString(), errorStr), LogLevel.Error);
                                             }
                                         });
                                     }
                                  
                                     nextAction.Invoke();
                                 }
                                 else
                                 {
                                     nextAction.Invoke();
                                 }
                             });
                        }
                        else
                        {
                            nextAction.Invoke();
                        }
                    }, () =>
                    {
                        resultAction.Invoke(YKTResultCode.OK);
                    });
                }
                else
                {
                    resultAction.Invoke(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction.Invoke(resultCode);
            }
        }

        /// <summary>
        /// Builds the F398 PersonnelInfo for one person from the person and the F398 parameters, or
        /// returns null when either is null. The id field is the person's FaceID. IC_NO prefers an
        /// IC-type bound card and otherwise takes the first bound card; with no cards it stays
        /// unset. No photo is set here, which is why AuthorizeForF395 may load one afterwards.
        /// </summary>
        public PersonnelInfo ConvertToPersonnelInfo(Personnel personnel, F398AuthorizeParamsInfo paramsInfo)
        {
            PersonnelInfo tmpPerson = null;

            if (personnel != null && paramsInfo != null)
            {
                var cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                tmpPerson = new PersonnelInfo();
                tmpPerson.id = personnel.FaceID;
                tmpPerson.name = personnel.Name;
                tmpPerson.ID_NO = personnel.CredentialsNum;
                tmpPerson.passCount = paramsInfo.PassCount;
                tmpPerson.startTs = paramsInfo.StartTs;
                tmpPerson.endTs = paramsInfo.EndTs;
                tmpPerson.visitor = paramsInfo.UseVisitor;
                tmpPerson.weekly = paramsInfo.Weekly;

                if (cardList != null && cardList.Count > 0)
                {
                    var icCard = cardList.Find(c => c.CardType == (int)CardType.IC);
                    if (icCard != null)
                    {
                        tmpPerson.IC_NO = icCard.CardNo;
                    }
                    else
                    {
                        tmpPerson.IC_NO = cardList[0].CardNo;
                    }
                }
            }
            return tmpPerson;
        }

        /// <summary>
        /// 转义SQL字符串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Null passes through unchanged. Otherwise each backslash is doubled and then each
            // single quote is doubled, so the value can sit inside single quotes in SQL text.
            // Example: it's becomes it''s, and a\b becomes a\\b.
            if (value == null)
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 响应Http请求
        /// </summary>
        /// <param name="context"></param>
        /// <param name="resultHttp"></param>
        public void Reponse(HttpListenerContext context, ResponseHttp resultHttp)
        {
            // Serializes resultHttp to JSON and writes it as a UTF-8 body with status 200, then
            // closes the response, which ends the request. The client finds the outcome in the
            // result code inside the body, not in the HTTP status. Nothing is written when context
            // or resultHttp is null, and write errors are only logged.
            try
            {
                if (context != null && resultHttp != null)
                {
                    //convert the data to a json string;
                    string jSonString = JsonHelper.ToJson(resultHttp);
                    //获取请求响应的上下文
                    HttpListenerResponse response = context.Response;
                    //http响应状态码
                    response.StatusCode = 200;
                    response.ContentType = "application/json;charset=UTF-8";
                    response.ContentEncoding = Encoding.UTF8;
                    response.AppendHeader("Content-Type", "application/json;charset=UTF-8");

                    //向客户端输出字符串。
                    using (StreamWriter writer = new StreamWriter(response.OutputStream, Encoding.UTF8))
                    {
                        writer.Write(jSonString);
                        writer.Close();
                        // Closing the response sends it and ends the exchange. A second reply on
                        // the same context would throw and be logged by the catch below.
                        response.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("响应一卡通Http协议异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// 响应Http请求
        /// </summary>
        /// <param name="context"></param>
        /// <param name="resultCode"></param>
        public void ReponseV2(HttpListenerContext context, YKTResultCode resultCode)
        {
            // Replies with only a result code, building a ResponseHttp with null data and writing
            // it just as Reponse does. It serves every error path and the successful replies of
            // DoorCmd, Authorize and UnAuthorize, which carry no data.
            try
            {
                if (context != null)
                {
                    ResponseHttp response = ResponseHttp.Create(resultCode, null);
                    //convert the data to a json string;
                    string jSonString = JsonHelper.ToJson(response);
                    //获取请求响应的上下文
                    HttpListenerResponse responseHttp = context.Response;
                    //http响应状态码
                    responseHttp.StatusCode = 200;
                    responseHttp.ContentType = "application/json;charset=UTF-8";
                    responseHttp.ContentEncoding = Encoding.UTF8;
                    responseHttp.AppendHeader("Content-Type", "application/json;charset=UTF-8");

                    //向客户端输出字符串。
                    using (StreamWriter writer = new StreamWriter(responseHttp.OutputStream, Encoding.UTF8))
                    {
                        writer.Write(jSonString);
                        writer.Close();
                        // As in Reponse, closing here completes the request, so the context must
                        // not be answered again.
                        responseHttp.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("响应一卡通Http协议异常 原因：" + ex.Message, LogLevel.Error);
            }
        }
    }
}
