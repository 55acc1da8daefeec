/*
 * Loads the device-type table from an XML file, keyed by model name, and answers lookups by
 * numeric type ID. The Single getter creates the instance once, sets UseEncrypt to true and then
 * calls Init with the path and root name "Config". ReadConfig turns each complete "Device" element
 * under the root into a DeviceStruct, WriteConfig writes the dictionary back as one "Device"
 * element per entry, and GetDeviceStruct and GetServerPort scan the loaded dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

using System.Xml.Linq;
using System.IO;

namespace Selnetix.Config
{
    /// <summary>
    /// 名称：树图标配置
    /// 描述：系统数图标配置
    /// </summary>
    /// <see cref="DeviceConfig"/>
    public class DeviceConfig : BaseXmlConfig
    {
        /// <summary>
        /// 获取配置文件路径
        /// </summary>
        private static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.File), "DeviceConfig.xml");

        #region 单例

        private static DeviceConfig m_Single;

        public static DeviceConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceConfig();
                    // Set before Init so the flag is already in place when Init runs.
                    m_Single.UseEncrypt = true;
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
        #endregion

        /// <summary>
        /// 加密私钥
        /// </summary>
        public RSA EncryptKey { get; set; }

        /// <summary>
        /// 解密密钥
        /// </summary>
        public RSA DecryptKey { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public Dictionary<string, DeviceStruct> DeviceInfoDic { get; set; }

        /// <summary>
        /// 获取设备类型
        /// </summary>
        public DeviceStruct GetDeviceStruct(int objectType)
        {
            // Scans by TypeID rather than by the Model key; if several models share a TypeID, the
            // first in dictionary enumeration order is returned. Returns null when the dictionary
            // is null, empty or has no match.
            if (DeviceInfoDic != null && DeviceInfoDic.Count > 0)
            {
                foreach (var dev in DeviceInfoDic)
                {
                    if (dev.Value.TypeID == objectType)
                    {
                        return dev.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 服务端端口
        /// </summary>
        public int GetServerPort(int typeID)
        {
            // Same scan as GetDeviceStruct but yields ListenPort, with 0 for "not found": TypeID 7
            // with no matching device gives 0, the same value as a device whose port parsed as 0
            // or failed to parse.
            if(DeviceInfoDic != null && DeviceInfoDic.Count > 0)
            {
                foreach(var dev in DeviceInfoDic)
                {
                    if(dev.Value.TypeID == typeID)
                    {
                        return dev.Value.ListenPort;
                    }
                }
            }

            return 0;
        }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // Rebuilt on each read, so a read that throws partway keeps only the devices added
                // before the failure.
                DeviceInfoDic = new Dictionary<string, DeviceStruct>();

                // Only Device elements carrying all nine attributes pass; one missing attribute
                // drops that device entirely instead of filling a default.
                var device = xRoot.Elements("Device").
                    Where(devRecord => devRecord.Attribute("Model") != null && devRecord.Attribute("Model").Value != null && devRecord.Attribute("Remark") != null && devRecord.Attribute("Remark").Value != null 
                    && devRecord.Attribute("TypeID") != null && devRecord.Attribute("TypeID").Value != null && devRecord.Attribute("Icon") != null && devRecord.Attribute("Icon").Value != null
                    && devRecord.Attribute("ListenPort") != null && devRecord.Attribute("ListenPort").Value != null && devRecord.Attribute("Minmum") != null && devRecord.Attribute("Minmum").Value != null
                    && devRecord.Attribute("Maxmum") != null && devRecord.Attribute("Maxmum").Value != null && devRecord.Attribute("TimeGroup") != null && devRecord.Attribute("TimeGroup").Value != null
                    && devRecord.Attribute("Use") != null && devRecord.Attribute("Use").Value != null);

                if (device != null && device.ToList().Count > 0)
                {
                    foreach (var item in device)
                    {
                        DeviceStruct record = new DeviceStruct();
                        record.Model = item.Attribute("Model").Value;
                        record.Remark = item.Attribute("Remark").Value;
                        record.Icon = item.Attribute("Icon").Value;

                        // A numeric attribute that fails int.TryParse leaves its field as the new
                        // DeviceStruct set it, without aborting the read; res is reused for all
                        // five numbers.
                        int res;
                        if (int.TryParse(item.Attribute("TypeID").Value, out res))
                        {
                            record.TypeID = res;
                        }

                        if (int.TryParse(item.Attribute("ListenPort").Value, out res))
                        {
                            record.ListenPort = res;
                        }

                        if (int.TryParse(item.Attribute("Minmum").Value, out res))
                        {
                            record.Minmum = res;
                        }

                        if (int.TryParse(item.Attribute("Maxmum").Value, out res))
                        {
                            record.Maxmum = res;
                        }

                        if (int.TryParse(item.Attribute("TimeGroup").Value, out res))
                        {
                            record.TimeGroup = res;
                        }

                        bool boolean;
                        // bool.TryParse accepts "true" or "false" in any letter case and leaves
                        // IsUse as constructed otherwise. WriteConfig writes the bool through
                        // XAttribute as "true" or "false", so a save-then-read round trip keeps
                        // the value.
                        if (bool.TryParse(item.Attribute("Use").Value, out boolean))
                        {
                            record.IsUse = boolean;
                        }

                        // Model is the key, so a second Device element with the same Model is
                        // ignored and the first one stays.
                        if (!DeviceInfoDic.ContainsKey(record.Model))
                        {
                            DeviceInfoDic.Add(record.Model, record);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析树图标配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // Clearing the root's children and attributes makes removed devices disappear from
                // the output; a null or empty dictionary leaves the root with no Device elements.
                xRoot.RemoveAll();
                if (DeviceInfoDic != null && DeviceInfoDic.Count > 0)
                {
                    foreach (var item in DeviceInfoDic)
                    {
                        // All nine attributes are written so the element passes ReadConfig's
                        // filter next time. A null Model, Remark or Icon makes the XAttribute
                        // constructor throw; the catch logs it, and the devices added before it
                        // stay in the root.
                        XElement xItem = new XElement("Device",
                            new XAttribute("Model", item.Value.Model),
                            new XAttribute("Remark", item.Value.Remark),
                            new XAttribute("Icon", item.Value.Icon),
                            new XAttribute("TypeID", item.Value.TypeID),
                            new XAttribute("ListenPort", item.Value.ListenPort),
                            new XAttribute("Minmum", item.Value.Minmum),
                            new XAttribute("Maxmum", item.Value.Maxmum),
                            new XAttribute("TimeGroup", item.Value.TimeGroup),
                            new XAttribute("Use", item.Value.IsUse));
                        xRoot.Add(xItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入设备配置异常 原因:{0}", ex.Message), LogLevel.Warn);
            }
        }
    }
}
