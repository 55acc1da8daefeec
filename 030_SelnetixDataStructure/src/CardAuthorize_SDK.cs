/*
 * Carries one card authorization in a flat binary form. Write serializes the ID, the device and
 * door GUIDs, the person, the card number and the validity time through BaseParseUtility. Read
 * consumes the same fields in the same order from a buffer at offSet. ConvertToSDK turns such an
 * object into a CardAuthorize and places the validity time in BL authorization parameters.
 */
using System;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 卡授权SDK时使用的对象类.
    /// </summary>
    [Serializable]
    public class CardAuthorize_SDK : IStructSerializable
    {
        /// <summary>
        /// 授权ID.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 设备GUID.
        /// </summary>
        public IdentityGUID DeviceGuid { get; set; }

        /// <summary>
        /// 门GUID.
        /// </summary>
        public IdentityGUID DoorGuid { get; set; }

        /// <summary>
        /// 人员ID.
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 人员姓名.
        /// </summary>
        public string PersonnelName { get; set; }

        /// <summary>
        /// 卡号.
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 有效期.
        /// </summary>
        public DateTime ValidityTime { get; set; }

        #region IStructSerializable 接口

        /// <summary>
        /// 从流中读取信息, 顺序与Write一致.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Each reader advances offSet past its field, so on return offSet points just after
            // ValidityTime; reordering a line here without changing Write misreads every later
            // field.
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            DeviceGuid = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            DoorGuid = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet, true);
            PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PersonnelName = BaseParseUtility.ReadString(buffer, ref offSet);
            CardNo = BaseParseUtility.ReadString(buffer, ref offSet);
            ValidityTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
        }

        /// <summary>
        /// 将相关信息写入流中.
        /// </summary>
        public byte[] Write()
        {
            // Fields go out in the order Read expects, and ToArray returns everything written to
            // the stream.
            var stream = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(stream, ID);
            BaseParseUtility.WriteClass(stream, DeviceGuid, true);
            BaseParseUtility.WriteClass(stream, DoorGuid, true);
            BaseParseUtility.WriteObject(stream, PersonnelID);
            BaseParseUtility.WriteObject(stream, PersonnelName);
            BaseParseUtility.WriteObject(stream, CardNo);
            BaseParseUtility.WriteObject(stream, ValidityTime);
            return stream.ToArray();
        }

        #endregion

        /// <summary>
        /// 将SDK的授权实例转换为Comm的授权实例, 有效期放入BL授权参数
        /// </summary>
        public static CardAuthorize ConvertToSDK(CardAuthorize_SDK cardAuthorize_SDK)
        {
            // A null argument returns null instead of throwing.
            if (cardAuthorize_SDK == null)
            {
                return null;
            }
            var cardAuthorize = new CardAuthorize();
            cardAuthorize.ID = cardAuthorize_SDK.ID;
            cardAuthorize.DeviceGuid = cardAuthorize_SDK.DeviceGuid;
            cardAuthorize.DoorGuid = cardAuthorize_SDK.DoorGuid;
            cardAuthorize.PersonnelID = cardAuthorize_SDK.PersonnelID;
            cardAuthorize.PersonnelName = cardAuthorize_SDK.PersonnelName;
            cardAuthorize.CardNo = cardAuthorize_SDK.CardNo;
            // ValidityTime is the only value placed in the new BLAuthorizeParamsInfo; its other
            // members keep that type's defaults.
            cardAuthorize.AuthorizeParams = new BLAuthorizeParamsInfo() { ValidityTime = cardAuthorize_SDK.ValidityTime };
            return cardAuthorize;
        }
    }
}
