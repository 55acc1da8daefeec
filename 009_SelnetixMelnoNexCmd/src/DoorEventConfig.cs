/*
 * Represents the DOOREVENT pushed-event message, with door, channel, event, card and employee
 * fields. Read fills the properties from the child elements of a parsed root, and Write adds the
 * same ten fields back as child elements. CreateResponseXml builds a full response document from
 * the same fields, while building a request always throws. Request and response share the single
 * ID 0x0000F001, so only the TYPE attribute tells the two directions apart.
 */
using Selnetix.Comm;
using System;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    /// 门禁主动推送【0x0000F001】事件命令和响应配置
    /// </summary>
    public class DoorEventConfig : BaseDHCmdConfig
    {
        /// <summary>
        /// String fields start as null, and ChannelNo and EventID start at 0.
        /// </summary>
        public DoorEventConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public DoorEventConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {

        }

        public override string Cmd
        {
            get { return "DOOREVENT"; }
        }

        /// <summary>
        /// Both this ID and RspMsgID return 0x0000F001, so the ID alone cannot tell a request from
        /// a response.
        /// </summary>
        public override int ReqMsgID
        {
            get { return DHMessageID.DH_0x0000F001; }
        }

        public override int RspMsgID
        {
            get { return DHMessageID.DH_0x0000F001; }
        }

        /// <summary>
        /// 门编号
        /// </summary>
        public string DoorNo { get; set; }

        /// <summary>
        /// 门所在IP
        /// </summary>
        public string DoorIP { get; set; }

        /// <summary>
        /// 门通道编号
        /// </summary>
        public int ChannelNo { get; set; }

        /// <summary>
        /// 门事件编号
        /// </summary>
        public int EventID { get; set; }

        /// <summary>
        /// 门事件发生时间
        /// </summary>
        public string EventTime { get; set; }

        /// <summary>
        /// 门事件名称
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// 卡片号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public string EmpNo { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string EmpName { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string DeptName { get; set; }

        /// <summary>
        /// 照片路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Read(XElement xRoot)
        {
            try
            {
                // iNum is shared by both integer fields; it is copied to a property only when
                // TryParse succeeds.
                int iNum;
                var xNo = xRoot.Element("DoorNo");
                if (xNo != null)
                {
                    DoorNo = xNo.Value;
                }

                xNo = xRoot.Element("DoorIP");
                if (xNo != null)
                {
                    DoorIP = xNo.Value;
                }

                xNo = xRoot.Element("ChannelNo");
                // TryParse keeps a bad number from stopping the read. For example,
                // <ChannelNo>abc</ChannelNo> leaves ChannelNo at its previous value, and the
                // elements after it are still read.
                if (xNo != null && int.TryParse(xNo.Value, out iNum))
                {
                    ChannelNo = iNum;
                }

                xNo = xRoot.Element("EventID");
                if (xNo != null && int.TryParse(xNo.Value, out iNum))
                {
                    EventID = iNum;
                }

                // EventTime is kept as raw text; no date parsing is done.
                xNo = xRoot.Element("EventTime");
                if (xNo != null)
                {
                    EventTime = xNo.Value;
                }

                xNo = xRoot.Element("EventName");
                if (xNo != null)
                {
                    EventName = xNo.Value;
                }

                // The card and employee fields are plain strings copied as they are, and an
                // element that is present but empty sets its property to an empty string.
                xNo = xRoot.Element("CardNo");
                if (xNo != null)
                {
                    CardNo = xNo.Value;
                }

                xNo = xRoot.Element("EmpNo");
                if (xNo != null)
                {
                    EmpNo = xNo.Value;
                }

                xNo = xRoot.Element("EmpName");
                if (xNo != null)
                {
                    EmpName = xNo.Value;
                }

                xNo = xRoot.Element("DeptName");
                if (xNo != null)
                {
                    DeptName = xNo.Value;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析门列表配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 子类实现写入xml配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Write(XElement xRoot)
        {
            try
            {
                // Setting XElement.Value to null throws ArgumentNullException, so a null string
                // property is written as empty text.
                var xNo = new XElement("DoorNo");
                xNo.Value = DoorNo ?? string.Empty;
                var xIP = new XElement("DoorIP");
                xIP.Value = DoorIP ?? string.Empty;
                var xChannelNo = new XElement("ChannelNo");
                // ChannelNo and EventID are always written, as 0 when unset, so the element never
                // lacks them.
                xChannelNo.Value = ChannelNo.ToString();
                var xEventID = new XElement("EventID");
                xEventID.Value = EventID.ToString();
                var xEventTime = new XElement("EventTime");
                xEventTime.Value = EventTime ?? string.Empty;
                var xEventName = new XElement("EventName");
                xEventName.Value = EventName ?? string.Empty;
                var xCardNo = new XElement("CardNo");
                xCardNo.Value = CardNo ?? string.Empty;
                var xEmpNo = new XElement("EmpNo");
                xEmpNo.Value = EmpNo ?? string.Empty;
                var xEmpName = new XElement("EmpName");
                xEmpName.Value = EmpName ?? string.Empty;
                var xDeptName = new XElement("DeptName");
                xDeptName.Value = DeptName ?? string.Empty;

                // Read finds these elements by name, so it does not depend on the order in which
                // they are added here.
                xRoot.Add(xNo);
                xRoot.Add(xIP);
                xRoot.Add(xChannelNo);
                xRoot.Add(xEventID);
                xRoot.Add(xEventTime);
                xRoot.Add(xEventName);
                xRoot.Add(xCardNo);
                xRoot.Add(xEmpNo);
                xRoot.Add(xEmpName);
                xRoot.Add(xDeptName);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入大华门事件配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 创建请求xml 子类实现
        /// </summary>
        /// <returns></returns>
        public override string CreateRequestXml()
        {
            // Only the response side is built for this command; this always throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 创建响应xml 子类实现
        /// </summary>
        /// <returns></returns>
        public override string CreateResponseXml()
        {
            XDocument xDoc = new XDocument();
            xDoc.Declaration = new XDeclaration("1.0", "gb2312", null);

            var xConfig = new XElement(RootName);
            xConfig.SetAttributeValue("NAME", Cmd);
            xConfig.SetAttributeValue("TYPE", ResponseTag);
            // SEQNO repeats OrderNo, so a response built after parsing a pushed event carries the
            // same sequence number.
            xConfig.SetAttributeValue("SEQNO", OrderNo);

            // A null string property gives an empty element, because LINQ to XML ignores null
            // content. DoorIP is turned into an empty string first, so it is written as
            // <DoorIP></DoorIP> rather than <DoorIP />; both read back as an empty value.
            var xDoorNo = new XElement("DoorNo", DoorNo);
            var xDoorIP = new XElement("DoorIP", DoorIP ?? string.Empty);
            // Passing the int values lets XElement format them with XmlConvert, so they come out
            // as plain digits that do not depend on the culture.
            var xChannelNo = new XElement("ChannelNo", ChannelNo);
            var xEventID = new XElement("EventID", EventID);
            var xEventTime = new XElement("EventTime", EventTime);
            var xEventName = new XElement("EventName", EventName);
            var xCardNo = new XElement("CardNo", CardNo);
            var xEmpNo = new XElement("EmpNo", EmpNo);
            var xEmpName = new XElement("EmpName", EmpName);
            var xDeptName = new XElement("DeptName", DeptName);

            xConfig.Add(xDoorNo);
            xConfig.Add(xDoorIP);
            xConfig.Add(xChannelNo);
            xConfig.Add(xEventID);
            xConfig.Add(xEventTime);
            xConfig.Add(xEventName);
            xConfig.Add(xCardNo);
            xConfig.Add(xEmpNo);
            xConfig.Add(xEmpName);
            xConfig.Add(xDeptName);

            xDoc.Add(xConfig);
            // The declaration is added in front because XDocument.ToString() leaves it out; each
            // part is followed by CRLF.
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }
    }
}
