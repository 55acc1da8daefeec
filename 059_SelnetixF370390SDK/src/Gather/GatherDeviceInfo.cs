/*
 * Represents a data collection device as an ID string and a description string, each raising a
 * property-changed notification through the base class when set. Create builds an instance from
 * two raw byte buffers by decoding them as ASCII and then removing NUL characters.
 */
using Selnetix.Comm;
using System;
using System.Text;

namespace Selnetix.F370_390.SDK.Gather
{
    /// <summary>
    /// 采集设备
    /// </summary>
    public class GatherDeviceInfo : BaseNotifyPropertyChanged
    {
        private string m_DevID;
        private string m_Descript;
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DevID
        {
            get { return m_DevID; }
            set
            {
                m_DevID = value;
                OnPropertyChanged("DevID");
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Descript
        {
            get { return m_Descript; }
            set
            {
                m_Descript = value;
                OnPropertyChanged("Descript");
            }
        }

        public static GatherDeviceInfo Create(byte[] descriptBuff,byte[] devIDBuff)
        {
            GatherDeviceInfo result = new GatherDeviceInfo();
            // In .NET, ASCII decoding replaces any byte above 0x7F with '?', and a null buffer
            // throws before an object is returned.
            result.Descript = System.Text.Encoding.ASCII.GetString(descriptBuff);
            result.DevID = System.Text.Encoding.ASCII.GetString(devIDBuff);

            // Every NUL is removed, not only trailing padding, so the bytes "AB\0\0" become "AB"
            // and "A\0B" becomes "AB".
            result.Descript = result.Descript.Replace("\0", "");
            result.DevID = result.DevID.Replace("\0", "");
            return result;
        }
    }
}
