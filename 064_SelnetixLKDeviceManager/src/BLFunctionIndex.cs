namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// BH804 门参数功能项的编号：即设备功能配置（DeviceFunctionConfig）中门功能项的 Tag，
    /// BH804DoorControl 按它显示或隐藏对应的面板。
    /// </summary>
    public enum BLFunctionIndex
    {
        /// <summary>
        /// 设备参数
        /// </summary>
        DeviceParams = 1,
        /// <summary>
        /// 读卡有效授权
        /// </summary>
        ReadCardAccreditValida = 2,
        /// <summary>
        /// 门工作方式
        /// </summary>
        DoorWorkType = 3,
        /// <summary>
        /// 门联动
        /// </summary>
        DoorLinkage = 4,
        /// <summary>
        /// 输出门磁开关信号
        /// </summary>
        OutDoorSwitch = 5,
        /// <summary>
        /// 门磁传感器报警
        /// </summary>
        DoorSemsor = 6,
        /// <summary>
        /// 其他参数
        /// </summary>
        Other = 7,
    }
}
