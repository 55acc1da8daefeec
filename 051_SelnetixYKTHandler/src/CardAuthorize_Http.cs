/*
 * Card authorization record that moves between a binary buffer and an SDK CardAuthorize. Read and
 * Write handle the same seven values in the same order, so a buffer made by Write can be consumed
 * by Read; changing one without the other shifts every later offset. ConvertToSDK copies the
 * identity fields and then picks device-specific authorization parameters by the door's object
 * type, and within it the validity time is passed on only through the S7Door and BHCommDoor
 * parameters.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Linq;
using System.IO;
namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class CardAuthorize_Http : IStructSerializable
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        public IdentityGUID DeviceGuid
        {
            get;
            set;
        }
        /// <summary>
        /// 门ID
        /// </summary>
        public IdentityGUID DoorGuid
        {
            get;
            set;
        }
        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID
        {
            get;
            set;
        }
        /// <summary>
        /// 人员名称
        /// </summary>
        public string PersonnelName
        {
            get;
            set;
        }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get;
            set;
        }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime ValidityTime
        {
            get;
            set;
        }
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Reads from offSet onward, each helper moving offSet past what it consumed, so the
            // caller's offset ends just past this record and a following record can be read from
            // the same buffer.
            ID = buffer.ReadInt32(ref offSet);
            DeviceGuid = buffer.ReadClass<IdentityGUID>(ref offSet);
            DoorGuid = buffer.ReadClass<IdentityGUID>(ref offSet);
            PersonnelID = buffer.ReadInt32(ref offSet);
            PersonnelName = buffer.ReadString(ref offSet);
            CardNo = buffer.ReadString(ref offSet);
            ValidityTime = buffer.ReadDateTime(ref offSet);
        }

        /// <summary>
        /// 写入
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // Writes the fields in exactly the order Read expects; the stream matters only for its
            // bytes, which ToArray copies out.
            MemoryStream ms = new MemoryStream();
            ms.WriteObject(ID);
            ms.WriteClass(DeviceGuid);
            ms.WriteClass(DoorGuid);
            ms.WriteObject(PersonnelID);
            ms.WriteObject(PersonnelName);
            ms.WriteObject(CardNo);
            ms.WriteObject(ValidityTime);
            return ms.ToArray();
        }
        /// <summary>
        /// 转换为SDK数据结构
        /// </summary>
        /// <param name="CardAuthorize_Http"></param>
        /// <returns></returns>
        public static CardAuthorize ConvertToSDK(CardAuthorize_Http CardAuthorize_Http)
        {
            CardAuthorize cardAuthorize = new CardAuthorize();
            // A null argument yields a default CardAuthorize with nothing copied and no
            // AuthorizeParams, rather than an exception.
            if (CardAuthorize_Http != null)
            {
                cardAuthorize.ID = CardAuthorize_Http.ID;
                cardAuthorize.DeviceGuid = CardAuthorize_Http.DeviceGuid;
                cardAuthorize.DoorGuid = CardAuthorize_Http.DoorGuid;
                cardAuthorize.PersonnelID = CardAuthorize_Http.PersonnelID;
                cardAuthorize.PersonnelName = CardAuthorize_Http.PersonnelName;
                cardAuthorize.CardNo = CardAuthorize_Http.CardNo;
                // The parameter type depends on the door's object type; any door type other than
                // the three listed leaves AuthorizeParams unset.
                switch (CardAuthorize_Http.DoorGuid.TypeID)
                {
                    case ObjectType.DK402Door:
                        // The parameters built in this branch are attached to cardAuthorize
                        // as its AuthorizeParams.
                        DKAuthorizeParamsInfo dk = new DKAuthorizeParamsInfo();
                        // DK402 doors get fixed type and holiday values with no permission limit,
                        // and unlike the other two branches no validity time.
                        dk.AuthorizeType = 50;
                        dk.HolidayLimit = 48;
                        dk.PermissionLimit = 0;
                        cardAuthorize.AuthorizeParams = dk;
                        break;
                    case ObjectType.S7Door:
                        S7AuthorizeParamsInfo s7 = new S7AuthorizeParamsInfo();
                        // S7 doors use their own fixed type and holiday values and also take the
                        // request's validity time.
                        s7.AuthorizeType = 49;
                        s7.HolidayLimit = 49;
                        s7.PermissionLimit = 0;
                        s7.ValidityTime = CardAuthorize_Http.ValidityTime;
                        cardAuthorize.AuthorizeParams = s7;
                        break;
                    case ObjectType.BHCommDoor:
                        BLAuthorizeParamsInfo bl = new BLAuthorizeParamsInfo();
                        // BHCommDoor parameters have a different shape: an open interval of 1, an
                        // open count at the ushort maximum of 65535, normal privilege and status,
                        // no holiday limit and a zero password.
                        bl.OpenDoorTimeInterval = 1;
                        bl.ValidityTime = CardAuthorize_Http.ValidityTime;
                        bl.OpenDoorCount = ushort.MaxValue;
                        bl.Privilege = (int)AuthorizePrivilege.Normal;
                        bl.HolidayLimit = false;
                        bl.Status = (int)AuthorizeStatus.Normal;
                        bl.Password = 0;
                        cardAuthorize.AuthorizeParams = bl;
                        break;
                    default:
                        break;
                }
            }
            return cardAuthorize;
        }
    }
}
