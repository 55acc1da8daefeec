namespace Selnetix.MelnoNex.Cmd
{
    /// <summary>
    ///大华消息ID
    /// </summary>
    public class DHMessageID
    {
        public const int REQUEST_HEAD = 0x0;
        /// <summary>
        /// Response IDs equal the request ID plus this head, for example 0x00000003 + 0x00010000 =
        /// 0x00010003.
        /// </summary>
        public const int RESPONSE_HEAD = 0x00010000;

        /// <summary>
        /// 握手命令
        /// 请求消息【0x00000001】
        /// 响应消息【0x00010001】
        /// </summary>
        public const int DH_0x00000001 = 0x00000001;
        /// <summary>
        /// Response IDs in this table follow the rule REQUEST + RESPONSE_HEAD.
        /// </summary>
        public const int DH_0x00010001 = 0x00010001;

        /// <summary>
        /// 保活命令
        /// 请求消息【0x00000002】
        /// 响应消息【0x00010002】
        /// </summary>
        public const int DH_0x00000002 = 0x00000002;
        public const int DH_0x00010002 = 0x00010002;

        /// <summary>
        /// 获取门列表命令
        /// 请求消息【0x00000003】
        /// 响应消息【0x00010003】
        /// </summary>
        public const int DH_0x00000003 = 0x00000003;
        public const int DH_0x00010003 = 0x00010003;

        /// <summary>
        /// 远程确认开门命令[仅用于确认式开门验证]
        /// 请求消息【0x00000004】
        /// 响应消息【0x00010004】
        /// </summary>
        public const int DH_0x00000004 = 0x00000004;
        public const int DH_0x00010004 = 0x00010004;

        /// <summary>
        /// 远程开门命令
        /// 请求消息【0x00000005】
        /// 响应消息【0x00010005】
        /// </summary>
        public const int DH_0x00000005 = 0x00000005;
        public const int DH_0x00010005 = 0x00010005;

        /// <summary>
        /// 门禁主动推送【0x0000F001】
        /// 请求消息【0x0000F001】
        /// 响应消息【0x0000F001】
        /// </summary>
        public const int DH_0x0000F001 = 0x0000F001;

        /// <summary>
        /// Not used by any of the command classes in this library.
        /// </summary>
        public const int DH_0x0000F002 = 0x0000F002;

    }
}
