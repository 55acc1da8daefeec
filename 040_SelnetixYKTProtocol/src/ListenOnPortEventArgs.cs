/*
 * Event data that reports a port number and whether listening on it succeeded; both are set only
 * in the constructor.
 */
using System;

namespace Selnetix.YKT.Protocol
{
    public class ListenOnPortEventArgs : EventArgs
    {
        public ListenOnPortEventArgs(int port, bool isSucceed)
        {
            Port = port;
            IsSucceed = isSucceed;
        }
        public int Port { get; private set; }
        public bool IsSucceed { get; private set; }

    }
}
