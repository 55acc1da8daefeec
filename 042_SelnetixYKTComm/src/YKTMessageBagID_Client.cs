namespace Selnetix.YKT.Comm
{
    /// <summary>
    /// 服务端主动推送给客户端的通知报文ID(IsNotifyMsg)。
    /// 值与客户端 Communication_MessageBagReceived 中 case 0xF0xx 的处理一致。
    /// </summary>
    public enum YKTMessageBagID_Client
    {
        /// <summary>
        /// 新增对象通知：新对象, 父对象
        /// </summary>
        AllNewly = 0xF001,
        /// <summary>
        /// 删除对象通知：IdentityGUID
        /// </summary>
        AllDeleted = 0xF002,
        /// <summary>
        /// 修改对象通知：旧对象, 新对象
        /// </summary>
        AllModified = 0xF003,
        /// <summary>
        /// 设备状态通知：设备, DeviceState
        /// </summary>
        DeviceState = 0xF004,
        /// <summary>
        /// 门状态通知：设备, DeviceStateInfo
        /// </summary>
        DoorState = 0xF005,
        /// <summary>
        /// 实时刷卡通知：设备, SwingCardInfo, 门IdentityGUID
        /// </summary>
        ActualTimeState = 0xF006,
        /// <summary>
        /// 摄像机状态通知：摄像机, VideoStateInfo
        /// </summary>
        IPCState = 0xF007,
        /// <summary>
        /// 抓拍通知：文件名, 目录名
        /// </summary>
        CaptureNotifyMsg = 0xF008,
        /// <summary>
        /// 移动对象通知：源对象, 目标对象, ObjectType
        /// </summary>
        AllMove = 0xF009,
        /// <summary>
        /// LED状态通知：LED, DeviceState
        /// </summary>
        LEDState = 0xF00B,
        /// <summary>
        /// 人脸检测通知：FaceDetectionInfo
        /// </summary>
        FaceDetectionMsg = 0xF00C,
        /// <summary>
        /// 人员扩展表改变通知：无数据
        /// </summary>
        PersonnelExDate = 0xF00D,
        /// <summary>
        /// 读卡通知：卡号(uint)
        /// </summary>
        ReadCard = 0xF00E,
        /// <summary>
        /// 监门控报文通知：SwingCardInfo
        /// </summary>
        DoorMonitorState = 0xF00F,
        /// <summary>
        /// 门状态通知(SDK)：门IdentityGUID, DeviceStateInfo
        /// </summary>
        DoorStateSDK = 0xF010,
    }
}
