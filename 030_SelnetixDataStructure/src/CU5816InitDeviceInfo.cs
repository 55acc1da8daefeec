/*
 * Carries the settings sent when initializing a device that can host expansion boards. These are
 * flags for initialization, default password and validity time, identity strings, working modes
 * stored as enums, keyboard options and a list of expanders. Write lays them out in one fixed
 * sequence and converts each enum to Int32. Read consumes that sequence from a shared offset and
 * hands each element of the trailing list to ExpandItemRecord.Read. The two methods must stay in
 * step field for field.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class CU5816InitDeviceInfo : IStructSerializable
    {
        #region 属性
        /// <summary>
        /// 是否进行初始化
        /// </summary>
        public bool UseInit { get; set; }
        /// <summary>
        /// 是否使用默认密码
        /// </summary>
        public bool UseDefaultPwd { get; set; }
        /// <summary>
        /// 使用有效时间
        /// </summary>
        public bool UseValidTime { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SN { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// 设备工作模式
        /// </summary>
        public BoardMode BoardMode { get; set; }
        /// <summary>
        /// 读卡类型
        /// </summary>
        public ReadCardType ReadCardType { get; set; } 
        /// <summary>
        /// 保存记录方式
        /// </summary>
        public SaveRecordMode SaveRecordMode { get; set; } 
        /// <summary>
        /// 继电器输出类型
        /// </summary>
        public RelayOutputType RelayOutputType { get; set; } 
        /// <summary>
        /// 消防告警类型
        /// </summary>
        public FireFightingAlarmType64 FireFightingAlarmType { get; set; }
        /// <summary>
        /// 支持键盘管理
        /// </summary>
        public bool UseKeyboardManager { get; set; }
        /// <summary>
        /// 是否使用键盘密码
        /// </summary>
        public bool UseKeyboardPwd { get; set; }
        /// <summary>
        /// 键盘密码
        /// </summary>
        public string KeyboardPwd { get; set; }
        /// <summary>
        /// 开启扩展
        /// </summary>
        public bool UseExpandBoard { get; set; }
        /// <summary>
        /// 扩展列表
        /// </summary>
        public List<ExpandItemRecord> ExpanderList { get; set; }
        #endregion

        #region 读写
        /// <summary>
        /// All five enum-typed settings are stored as four-byte integers between the identity
        /// strings and the keyboard flags. Casting them back accepts any number, whether or not it
        /// is a named member.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            UseInit = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseDefaultPwd = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseValidTime = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            SN = BaseParseUtility.ReadString(buffer, ref offSet);
            DeviceName = BaseParseUtility.ReadString(buffer, ref offSet);
            BoardMode = (BoardMode)BaseParseUtility.ReadInt32(buffer, ref offSet);
            ReadCardType = (ReadCardType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            SaveRecordMode = (SaveRecordMode)BaseParseUtility.ReadInt32(buffer, ref offSet);
            RelayOutputType = (RelayOutputType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            FireFightingAlarmType = (FireFightingAlarmType64)BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseKeyboardManager = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseKeyboardPwd = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // KeyboardPwd is read whatever UseKeyboardPwd says, because Write always emits it; the
            // flag does not change the layout.
            KeyboardPwd = BaseParseUtility.ReadString(buffer, ref offSet);
            UseExpandBoard = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // The expander list comes last, so it is parsed with the offset already past every
            // scalar field. Each element consumes its own order, name, time list and selected
            // time.
            ExpanderList = BaseParseUtility.ReadClassList<List<ExpandItemRecord>, ExpandItemRecord>(buffer, ref offSet);
        }

        /// <summary>
        /// Every field is emitted unconditionally, so the byte layout is the same whichever Use
        /// flags are set.
        /// </summary>
        public byte[] Write()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(ms, UseInit);
            BaseParseUtility.WriteObject(ms, UseDefaultPwd);
            BaseParseUtility.WriteObject(ms, UseValidTime);
            BaseParseUtility.WriteObject(ms, SN);
            BaseParseUtility.WriteObject(ms, DeviceName);
            BaseParseUtility.WriteObject(ms, (Int32)BoardMode);
            BaseParseUtility.WriteObject(ms, (Int32)ReadCardType);
            BaseParseUtility.WriteObject(ms, (Int32)SaveRecordMode);
            BaseParseUtility.WriteObject(ms, (Int32)RelayOutputType);
            BaseParseUtility.WriteObject(ms, (Int32)FireFightingAlarmType);
            BaseParseUtility.WriteObject(ms, UseKeyboardManager);
            BaseParseUtility.WriteObject(ms, UseKeyboardPwd);
            BaseParseUtility.WriteObject(ms, KeyboardPwd);
            BaseParseUtility.WriteObject(ms, UseExpandBoard);
            // ExpanderList has no initializer in this class, so it holds whatever the caller or
            // Read last assigned.
            BaseParseUtility.WriteClassList<List<ExpandItemRecord>, ExpandItemRecord>(ms, ExpanderList);
            return ms.ToArray();
        }
        #endregion

       
    }
}
