/*
 * Encodes response 0x00904037 as four fields in a fixed order: a flag, an IdentityGUID, a list of
 * CardAuthorize entries to update and a list to delete. ToBytes takes them from msgDataList slots
 * 0 to 3. ToBody reads them in the same order and appends them in that order, so both sides share
 * one slot layout.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;


namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 授权卡请求
    /// </summary>
    public class MsgAnalyze_0x00904037 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904037; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Slots 0 and 1 use direct casts, which throw if the entry is of another type. Slots 2
            // and 3 use as, which gives null instead.
            bool del = (bool)msgDataList[0];
            IdentityGUID guid = (IdentityGUID)msgDataList[1];
            List<CardAuthorize> updateList = msgDataList[2] as List<CardAuthorize>;
            List<CardAuthorize> delList = msgDataList[3] as List<CardAuthorize>;
            // The write order must match the read order in ToBody, because each field starts where
            // the previous one ended.
            BaseParseUtility.WriteObject(stream, del);
            BaseParseUtility.WriteObject(stream, guid);
            BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, updateList);
            BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, delList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Each read advances offSet, so the four reads must run in the order the fields were
            // written.
            bool del = BaseParseUtility.ReadBoolean(bytes , ref offSet);
            IdentityGUID guid = BaseParseUtility.ReadObject<IdentityGUID>(bytes, ref offSet);
            List<CardAuthorize> updateList = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
            List<CardAuthorize> delList = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);

            // The values are appended as flag, guid, update list and delete list, the same slots
            // that ToBytes reads.
            msgDataList.Add(del);
            msgDataList.Add(guid);
            msgDataList.Add(updateList);
            msgDataList.Add(delList);
        }



        #endregion
    }
}
