/*
 * Result holder pairing a device list with a separate AllCount; the list starts empty, and nothing
 * here ties AllCount to the list's length.
 */
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class GetAllDevice
    {
        public GetAllDevice()
        {
            DeviceList = new List<Device_Http>();
        }
        public int AllCount
        {
            get;
            set;
        }
        public List<Device_Http> DeviceList
        {
            get;
            set;
        }
    }
}
