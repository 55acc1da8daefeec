/*
 * Handles the DOORCMD remote door command. The request names a door by DoorNo, DoorIP and
 * ChannelNo and adds an operation code CmdNo with a numeric CmdParam; the response repeats the
 * door fields with a Result code. Read accepts any of these elements, including Result, so one
 * instance can parse either direction. Write adds nothing, so a root written through WriteConfig
 * holds only the base attributes. The ID pair is 0x00000005 and 0x00010005.
 */
using Selnetix.Comm;
using System;
using System.Text;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    /// 远程开门【0x00000005】命令和响应配置
    /// </summary>
    public class RemoteOpenDoorCmdConfig : BaseDHCmdConfig
    {
        /// <summary>
        /// The numeric fields start at 0 and the strings as null.
        /// </summary>
        public RemoteOpenDoorCmdConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public RemoteOpenDoorCmdConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {

        }

        public override string Cmd
        {
            get { return "DOORCMD"; }
        }

        public override int ReqMsgID
        {
            get { return DHMessageID.DH_0x00000005; }
        }

        public override int RspMsgID
        {
            get { return DHMessageID.DH_0x00010005; }
        }

        /// <summary>
        /// 门编号
        /// </summary>
        public string DoorTag { get; set; }

        /// <summary>
        /// 门所在ip
        /// </summary>
        public string DoorIP { get; set; }

        /// <summary>
        /// 门通道编号
        /// </summary>
        public int ChannelNo { get; set; }

        /// <summary>
        /// 门操作编号
        /// </summary>
        public int CmdNo { get; set; }

        /// <summary>
        /// 门操作编号参数
        /// </summary>
        public double CmdParam { get; set; }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Read(XElement xRoot)
        {
            try
            {
                // DoorTag is filled from the DoorNo element.
                var xDoorNo = xRoot.Element("DoorNo");
                var xDoorIP = xRoot.Element("DoorIP");
                var xChannelNo = xRoot.Element("ChannelNo");
                var xCmdNo = xRoot.Element("CmdNo");
                var xCmdParam = xRoot.Element("CmdParam");
                var xResult = xRoot.Element("Result");
                // Each element is optional; a missing one keeps the property's current value.
                if (xDoorNo != null)
                {
                    DoorTag = xDoorNo.Value;
                }
                if (xDoorIP != null)
                {
                    DoorIP = xDoorIP.Value;
                }
                if (xChannelNo != null)
                {
                    // The int.Parse calls throw on non-numeric text. The catch then logs and
                    // stops, so every field after the bad one keeps its old value; for example, a
                    // bad ChannelNo leaves CmdNo, CmdParam and Result unread.
                    ChannelNo = int.Parse(xChannelNo.Value);
                }
                if (xCmdNo != null)
                {
                    CmdNo = int.Parse(xCmdNo.Value);
                }
                if (xCmdParam != null)
                {
                    // CmdParam is read with the invariant culture, matching how it is written,
                    // so the result does not depend on the locale.
                    CmdParam = double.Parse(xCmdParam.Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (xResult != null)
                {
                    Result = int.Parse(xResult.Value);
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
        }





        /// <summary>
        /// 创建请求xml 子类实现
        /// </summary>
        /// <returns></returns>
        public override string CreateRequestXml()
        {
            XDocument xDoc = new XDocument();
            xDoc.Declaration = new XDeclaration("1.0", "gb2312", null);

            var xConfig = new XElement(RootName);
            xConfig.SetAttributeValue("NAME", Cmd);
            xConfig.SetAttributeValue("TYPE", RequstTag);
            xConfig.SetAttributeValue("SEQNO", OrderNo);

            // A null DoorTag or DoorIP gives an empty element, because null content is ignored.
            // The numeric fields are always written.
            var xDoorNo = new XElement("DoorNo", DoorTag);
            var xDoorIP = new XElement("DoorIP", DoorIP);
            var xChannelNo = new XElement("ChannelNo", ChannelNo);
            var xCmdNo = new XElement("CmdNo", CmdNo);
            // The double is formatted by XmlConvert, so 2.5 is written as 2.5 whatever the
            // culture, which the invariant-culture parse in Read reads back.
            var xCmdParam = new XElement("CmdParam", CmdParam);

            xConfig.Add(xDoorNo);
            xConfig.Add(xDoorIP);
            xConfig.Add(xChannelNo);
            xConfig.Add(xCmdNo);
            xConfig.Add(xCmdParam);

            xDoc.Add(xConfig);
            // The declaration is added in front by hand, because XDocument.ToString() leaves it
            // out.
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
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
            xConfig.SetAttributeValue("SEQNO", OrderNo);

            // The response carries no CmdNo or CmdParam, only the door fields and Result.
            var xDoorNo = new XElement("DoorNo", DoorTag);
            var xDoorIP = new XElement("DoorIP", DoorIP);
            var xChannelNo = new XElement("ChannelNo", ChannelNo);
            var xResult = new XElement("Result", Result);

            xConfig.Add(xDoorNo);
            xConfig.Add(xDoorIP);
            xConfig.Add(xChannelNo);
            xConfig.Add(xResult);

            xDoc.Add(xConfig);
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }





    }
}
