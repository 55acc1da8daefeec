namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// FC8864消息编号(与MessageHeadFC8864.MsgIDDic的键相同). 应答编号为请求编号加0x1000,
    /// 分两包的应答第二包(参数0xFF)再加1.
    /// </summary>
    public enum MessageIdFC8864
    {
        /// <summary>
        /// 查询IP信息('A',6,0), 应答0x1003带IPInfo
        /// </summary>
        READ_IPINFO_INTERFACE = 0x03,
        /// <summary>
        /// 设置IP信息('A',6,1), 消息体为IPInfo
        /// </summary>
        WRITE_IPINFO_INTERFACE = 0x04,
        /// <summary>
        /// 读设备运行信息('A',9,0), 应答0x1006带RunInfo
        /// </summary>
        READ_RUN_INFO = 0x06,
        /// <summary>
        /// 设置语音播报开关('A',10,5), 消息体为SpeechSoundSwitchInfo
        /// </summary>
        WRITE_SPEECH_SOUND_SWITCH_INFO = 0x0E,
        /// <summary>
        /// 读取语音播报开关('A',10,0x85), 应答0x100F带SpeechSoundSwitchInfo
        /// </summary>
        READ_SPEECH_SOUND_SWITCH_INFO = 0x0F,
        /// <summary>
        /// 查询节假日数据总量('D',1,0), 应答0x104A带两个ushort
        /// </summary>
        READ_HOLIDAY_INFO_COUNT = 0x4A,
        /// <summary>
        /// 清空节假日('D',2,0)
        /// </summary>
        CLEAR_HOLIDAY_INFO = 0x4B,
        /// <summary>
        /// 查询节假日('D',3,0), 应答分两包: READ_HOLIDAY_RST, READ_HOLIDAY_OVER
        /// </summary>
        READ_HOLIDAY_INFO = 0x4C,
        /// <summary>
        /// 查询节假日应答数据包('T',3,0): 数量和节假日列表
        /// </summary>
        READ_HOLIDAY_RST = 0x104C,
        /// <summary>
        /// 查询节假日应答结束包('T',3,0xFF)
        /// </summary>
        READ_HOLIDAY_OVER = 0x104D,
        /// <summary>
        /// 添加节假日('D',4,0), 消息体为节假日列表
        /// </summary>
        WRITE_HOLIDAY_INFO = 0x4D,
        /// <summary>
        /// 删除节假日('D',4,1), 消息体为节假日列表
        /// </summary>
        DEL_HOLIDAY_INFO = 0x4E,
        /// <summary>
        /// 查询开门时段('F',2,0), 应答分两包: READ_OPEN_DOOR_INTERVAL_RST, READ_OPEN_DOOR_INTERVAL_OVER
        /// </summary>
        READ_OPEN_DOOR_TIME_INTERVAL = 0x56,
        /// <summary>
        /// 查询开门时段应答数据包('V',2,0): 时段组索引和时段列表
        /// </summary>
        READ_OPEN_DOOR_INTERVAL_RST = 0x1055,
        /// <summary>
        /// 查询开门时段应答结束包('V',2,0xFF)
        /// </summary>
        READ_OPEN_DOOR_INTERVAL_OVER = 0x1056,
        /// <summary>
        /// 上传一组开门时段('F',3,0), 消息体为时段组(byte)和时段列表
        /// </summary>
        WRITE_OPEN_DOOR_TIME_SECTION2 = 0x57
    }
}
