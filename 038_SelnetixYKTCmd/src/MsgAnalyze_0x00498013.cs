/*
 * Carries one PhotoCheck object for the PhotoCheck command, typed as a response message. ToBytes
 * writes msgDataList[0] with WriteClass and the flag set to true. ToBody reads it with ReadClass
 * using the same flag and appends it as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Cmd
{
  ///<summary>
  ///         //小程序核对2次照片
  ///</summary>
    public class MsgAnalyze_0x00498013 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdYKT.PhotoCheck;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }
        //UI -> 后台数据传送
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // An entry of another type becomes null through the as cast before it is written.
            PhotoCheck oPhotoCheck = msgDataList[0] as PhotoCheck;
            BaseParseUtility.WriteClass<PhotoCheck>(stream, oPhotoCheck,true);
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            PhotoCheck oPhotoCheck = BaseParseUtility.ReadClass<PhotoCheck>(bytes, ref offSet, true);
            msgDataList.Add(oPhotoCheck);
        }
        #endregion
    }
}
