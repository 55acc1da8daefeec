/*
 * Request body naming a device, an integer command and a byte list of door tags; the constructor
 * sets nothing, so DoorTag starts null.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class DoorCmdRequest
    {
        public DoorCmdRequest()
        { }
        public IdentityGUID Dev { get; set; }
        public int Cmd { get; set; }
        public List<byte> DoorTag { get; set; }
    }
}
