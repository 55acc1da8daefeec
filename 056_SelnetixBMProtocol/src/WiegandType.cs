/*
 * Declares the Wiegand format choice, numbered from 1 so the default value 0 names no member, plus
 * a data-received delegate type.
 */
namespace Selnetix.BM.Protocol
{
   public enum WiegandType
    {
       Wiegand26Byte3 = 1,
       Wiegand34Byte4 = 2
    }
     /// <summary>
    /// 数据监听事件--委托
    /// </summary>
    public delegate void DataReceivedEventHandler(DataReceivedEventArgs e);
}
