/*
 * Handles the DOORLIST exchange: the request asks for the doors with a body of the text NULL, and
 * the response lists them as DoorInfo elements with Name and DoorNo attributes. Read turns those
 * elements into DoorDic, keyed by door number with the door name as value. Write and
 * CreateResponseXml turn DoorDic back into DoorInfo elements. DoorTag holds the text of an
 * optional DoorNo child element and is not written out.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    /// 获取门列表【0x00000003】命令和响应配置
    /// </summary>
    public class DoorListConfig : BaseDHCmdConfig
    {
        /// <summary>
        /// DoorDic stays null until Read runs or a caller assigns it; both writers treat null like
        /// an empty dictionary.
        /// </summary>
        public DoorListConfig()
        {
        }

        /// <summary>
        /// 构造函数(加载数据)
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="encoding"></param>
        /// <param name="rootName"></param>
        public DoorListConfig(byte[] buffer, System.Text.Encoding encoding, string rootName = "Config") : base(buffer, encoding, rootName)
        {

        }

        public override string Cmd
        {
            get { return "DOORLIST"; }
        }

        public override int ReqMsgID
        {
            get { return DHMessageID.DH_0x00000003; }
        }

        public override int RspMsgID
        {
            get { return DHMessageID.DH_0x00010003; }
        }

        public string DoorTag { get; set; }

        public Dictionary<string, string> DoorDic { get; set; }

        /// <summary>
        /// 子类实现从xml中读取
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void Read(XElement xRoot)
        {
            try
            {
                // A new dictionary is made on each read, so entries from an earlier read are
                // dropped. It is empty rather than null when the root has no valid DoorInfo
                // elements.
                DoorDic = new Dictionary<string, string>();
                var xDoorNo = xRoot.Element("DoorNo");
                #region 门个数
                // Elements missing either attribute are filtered out, so reading the attribute
                // values below cannot hit a missing attribute.
                var listDoorInfo = xRoot.Elements("DoorInfo").Where(itemRecord => itemRecord.Attribute("Name") != null &&
                                                  itemRecord.Attribute("Name").Value != null &&
                                                  itemRecord.Attribute("DoorNo") != null &&
                                                  itemRecord.Attribute("DoorNo").Value != null);
                #endregion
                if (xDoorNo != null)
                {
                    DoorTag = xDoorNo.Value;
                }
                if (listDoorInfo != null)
                {
                    // ToList runs the deferred Where filter once before the loop.
                    var tempList = listDoorInfo.ToList();
                    foreach (var item in tempList)
                    {
                        string doorPlaceName = item.Attribute("Name").Value;
                        string doorNo = item.Attribute("DoorNo").Value;
                        // For a repeated door number the first Name is kept. For example,
                        // DoorNo="2" Name="East" followed by DoorNo="2" Name="West" leaves
                        // DoorDic["2"] as East.
                        if (!DoorDic.ContainsKey(doorNo))
                        {
                            DoorDic.Add(doorNo, doorPlaceName);
                        }
                    }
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
                // Nothing is added for a null or empty DoorDic, so the root keeps no child
                // elements.
                if (DoorDic != null && DoorDic.Count > 0)
                {
                    foreach (var item in DoorDic)
                    {
                        // Each entry becomes <DoorInfo Name="..." DoorNo="..." />, in the
                        // dictionary's enumeration order.
                        var xItem = new XElement("DoorInfo", new XAttribute("Name", item.Value), new XAttribute("DoorNo", item.Key));
                        xRoot.Add(xItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入大华密码认证配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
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

            // Setting Value replaces any content with the text NULL, so the request body is
            // literally NULL.
            xConfig.Value = "NULL";

            xDoc.Add(xConfig);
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

            // Uses the same DoorInfo layout as Write, so Read can parse what this produces.
            if (DoorDic != null && DoorDic.Count > 0)
            {
                foreach (var item in DoorDic)
                {
                    var xItem = new XElement("DoorInfo", new XAttribute("Name", item.Value), new XAttribute("DoorNo", item.Key));
                    xConfig.Add(xItem);
                }
            }
            xDoc.Add(xConfig);
            // XDocument.ToString() leaves out the declaration, so it is added in front by hand.
            return xDoc.Declaration.ToString() + "\r\n" + xDoc.ToString() + "\r\n";
        }
    }
}
