/*
 * Each message class gives its ID and direction, builds wire bytes from parameters, and turns a
 * parsed config back into parameters.
 */
using Selnetix.Comm;
using System.Collections.Generic;

namespace Selnetix.MelnoNex.Cmd
{
    public interface IMelnoNexMsgAnalyze
    {
        int MsgID { get; }

        MsgType MsgType { get; }

        byte[] ToBytes(int orderID, List<object> paramsList);

        void ToBody(BaseDHCmdConfig config, List<object> paramsList);
    }
}
