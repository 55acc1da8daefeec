namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// DK402 门参数功能项的编号：即设备功能配置（DeviceFunctionConfig）中门功能项的 Tag，
    /// DK402DoorControl 按它显示或隐藏对应的面板。
    /// </summary>
    public enum FunctionInfoTag
    {
        基本信息 = 1,
        时间模式 = 2,
        时间常开常闭 = 3,
        时间特权卡 = 4,
        节假日开门时间 = 5,
    }
}
