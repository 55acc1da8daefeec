// Stand-in for LEDComm, the LED display maker's C# wrapper (class CLEDSender) over its native
// sender library. Neither the wrapper nor the native library is served by any registry, and no
// LED board is reachable here, so this holds only what the callers (054_SelnetixYKTDevices
// LEDHelper; the enums also for 020/052) use; the enums carry only the members callers name,
// the rest arrive as stored ints. Building a page (Do_MakeRoot, Do_Add*) works on
// the local buffer and gives 0; every call that talks to a board gives R_DEVICE_INVALID (-1), as
// the SDK does when no board answers.
namespace LEDComm
{
    /// <summary>
    /// 设备通讯参数
    /// </summary>
    public struct TDeviceParam
    {
        public ushort devType;
        public ushort comPort;
        public ushort comSpeed;
        public ushort locPort;
        public string rmtHost;
        public ushort rmtPort;
        public ushort dstAddr;
    }

    /// <summary>
    /// 发送参数
    /// </summary>
    public struct TSenderParam
    {
        public TDeviceParam devParam;
        public int notifyMode;
        public uint wmMessage;
    }

    /// <summary>
    /// 字体粗细
    /// </summary>
    public enum LEDFontWeight
    {
    }

    /// <summary>
    /// 垂直对齐
    /// </summary>
    public enum LEDVertical
    {
    }

    /// <summary>
    /// 水平对齐
    /// </summary>
    public enum LEDAlignment
    {
        Left = 0,
    }

    /// <summary>
    /// 进入方式
    /// </summary>
    public enum InMethod
    {
        Direct = 0,
    }

    /// <summary>
    /// 变化（退出）方式
    /// </summary>
    public enum OutMethod
    {
        Direct = 0,
    }

    /// <summary>
    /// 停留方式
    /// </summary>
    public enum StopMethod
    {
        NoStop = 0,
    }

    /// <summary>
    /// 速度
    /// </summary>
    public enum SpeedMode
    {
        Normal = 0,
    }

    /// <summary>
    /// LED 发送器（替身）：没有原生库，也没有屏，与屏通讯的调用都按"设备无效"作答。
    /// </summary>
    public class CLEDSender
    {
        private const int R_DEVICE_READY = 0;
        private const int R_DEVICE_INVALID = -1;

        public int NOTIFY_EVENT = 1;
        public int ROOT_PLAY = 0x21;
        public int COLOR_MODE_DOUBLE = 2;
        public int SURVIVE_ALWAYS = 0;
        public int WAIT_CHILD = 1;
        public int V_TRUE = 1;
        public int V_FALSE = 0;

        public int Do_LED_Startup() { return R_DEVICE_READY; }

        public int Do_MakeRoot(int rootType, int colorMode, int survive) { return 0; }

        public int Do_AddChapter(ushort num, uint time, int wait) { return 0; }

        public int Do_AddRegion(ushort num, int left, int top, int width, int height, int border) { return 0; }

        public int Do_AddLeaf(ushort num, uint time, int wait) { return 0; }

        public int Do_AddTextEx(ushort num, int left, int top, int width, int height, int transparent, int border,
            string text, string fontName, int fontSize, int fontColor, LEDFontWeight fontWeight, int fontStrikeOut,
            LEDVertical vertical, LEDAlignment alignment, int wordWrap, InMethod inMethod, SpeedMode inSpeed,
            OutMethod outMethod, SpeedMode outSpeed, StopMethod stopMethod, SpeedMode stopSpeed, int stopTime)
        { return 0; }

        public int Do_AddDateTimeEx(ushort num, int left, int top, int width, int height, int transparent, int border,
            LEDVertical vertical, string fontName, int fontSize, int fontColor, LEDFontWeight fontWeight,
            int fontStrikeOut, int fontUnderline, int year2, int week, string format)
        { return 0; }

        public int Do_AddTable(ushort num, int left, int top, int width, int height, int transparent,
            string profile, string content, InMethod inMethod, SpeedMode inSpeed, OutMethod outMethod,
            SpeedMode outSpeed, StopMethod stopMethod, SpeedMode stopSpeed, int stopTime)
        { return 0; }

        public int Do_LED_SendToScreen(ref TSenderParam param, int num) { return R_DEVICE_INVALID; }

        public int Do_LED_AdjustTime(ref TSenderParam param) { return R_DEVICE_INVALID; }

        public int Do_LED_GetPower(ref TSenderParam param) { return R_DEVICE_INVALID; }

        public int Do_LED_SetPower(ref TSenderParam param, int power) { return R_DEVICE_INVALID; }

        public int Do_LED_SetBright(ref TSenderParam param, int bright) { return R_DEVICE_INVALID; }
    }
}
