/*
 * Card swipe record flattened into plain fields. FillObject builds one from a SwingCardInfo by
 * copying members one to one, turning Sex into its integer value and CreateDateTime into a text
 * timestamp; there is no reverse conversion and no binary Read or Write.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 刷卡记录
    /// </summary>
    [Serializable]
    public class CardRecord_Http 
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID
        {
            get;
            set;
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 性别
        /// </summary>
        public int Sex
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
        /// 刷卡标志
        /// </summary>
        public int AccessSign
        {
            get;
            set;
        }

        /// <summary>
        /// 设备位置
        /// </summary>
        public string DevLocation
        {
            get;
            set;
        }

        /// <summary>
        /// 人员位置
        /// </summary>
        public string PerLocation
        {
            get;
            set;
        }
        /// <summary>
        /// 刷卡时间
        /// </summary>
        public string Time
        {
            // Held as text in the yyyy-MM-dd HH:mm:ss layout set by FillObject; HH gives a 24-hour
            // clock, so a time of 1:05:09 PM is written as 13:05:09 after the date part.
            get;
            set;
        }
        /// <summary>
        /// 设备标识
        /// </summary>
        public IdentityGUID Device
        {
            get;
            set;
        }
        /// <summary>
        /// 门标识
        /// </summary>
        public IdentityGUID Door
        {
            get;
            set;
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="swingCardInfo"></param>
        /// <returns></returns>
        public static CardRecord_Http FillObject(SwingCardInfo swingCardInfo)
        {
            // swingCardInfo must not be null, since its members are read with no check and a null
            // argument throws NullReferenceException.
            CardRecord_Http cardRecord = new CardRecord_Http()
            {
                PersonnelID = swingCardInfo.PersonnelID,
                Name = swingCardInfo.Name,
                Sex = (int)swingCardInfo.Sex,
                CardNo = swingCardInfo.CardNo,
                AccessSign = swingCardInfo.AccessSign,
                DevLocation = swingCardInfo.DevLocation,
                PerLocation = swingCardInfo.PerLocation,
                Time = swingCardInfo.CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                Device = swingCardInfo.DeviceGuid,
                Door = swingCardInfo.DoorGuid
            };
            return cardRecord;
        }
    }
}
