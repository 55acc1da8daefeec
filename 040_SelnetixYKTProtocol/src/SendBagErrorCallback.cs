/*
 * Declares a callback type that receives a communication, the response and sent message bags, an
 * error type and an exception.
 */
namespace Selnetix.YKT.Protocol
{
    public delegate void SendBagErrorCallback(
        YKTCommunication communication, YKTMessageBag responsebag, YKTMessageBag sendedBag,
        ErrorType errorType, System.Exception ex);
}
