/*
 * Event data that reports a communication error as two integers, a source and a code, both fixed
 * in the constructor.
 */
using System;

namespace Selnetix.YKT.Protocol
{
    public class CommunicationErrorEventArgs : EventArgs
    {
        public int ErrorSrc { get; private set; }
        public int ErrorCode { get; private set; }
        public CommunicationErrorEventArgs(int errorSrc, int errorCode)
        {
            ErrorSrc = errorSrc;
            ErrorCode = errorCode;
        }

    }
}
