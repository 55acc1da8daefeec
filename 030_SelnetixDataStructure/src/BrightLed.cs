/*
 * Holds a brightness and indicator-light mode with a start and an end time, and converts it to and
 * from bytes. Write puts Mode as an int, then Start, then End into a memory stream and returns the
 * bytes. Read pulls them back in the same order from a shared buffer, leaving offSet just past End
 * for whatever the caller reads next.
 */
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.F396.Struct;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 亮度和指示灯工作模式
    /// </summary>
    public class BrightLed : IStructSerializable
    {
        /// <summary>
        /// 获取或设置模式
        /// </summary>
        public BrightLedType Mode { get; set; }

        /// <summary>
        /// 获得或设置开始时间hhmm
        /// </summary>
        public string Start { get; set; }

        /// <summary>
        /// 获得或设置结束时间hhmm
        /// </summary>
        public string End { get; set; }

        #region IStructSerializable 成员

        /// <summary>
        /// 从字节流中读数据
        /// </summary>
        /// <param name="buffer">数据流</param>
        /// <param name="offSet">位置</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // The int read here is cast straight to BrightLedType, so a number with no matching
            // enum member is still stored in Mode as that number.
            Mode = (BrightLedType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            Start = BaseParseUtility.ReadString(buffer, ref offSet);
            End = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// 把对象写入流
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream outStream = new MemoryStream();

            // Mode is written as a plain int so that the ReadInt32 plus cast in Read gets back the
            // same value.
            BaseParseUtility.WriteObject(outStream, (int)Mode);
            BaseParseUtility.WriteObject(outStream, Start);
            BaseParseUtility.WriteObject(outStream, End);

            return outStream.ToArray();
        }

        #endregion
    }
}
