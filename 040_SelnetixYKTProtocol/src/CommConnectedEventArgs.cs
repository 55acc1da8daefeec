/*
 * Carries the YKTCommunication object of a newly connected client to the handlers of a connection
 * event.
 */
using System;

namespace Selnetix.YKT.Protocol
{
    public class CommConnectedEventArgs : EventArgs
    {
        public CommConnectedEventArgs(YKTCommunication clientCommunicator)
        {
            ClientCommunicator = clientCommunicator;
        }

        public YKTCommunication ClientCommunicator { get; private set; }

    }
}
