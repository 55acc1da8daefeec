using Selnetix.FC8800.Protocol;
using Selnetix.FC8864.Protocol;
using Selnetix.Mellatro.Protocol;
using Selnetix.S7.Protocol;
using Selnetix.U20C.Protocol;
using Selnetix.SmartSite.Struct;
using Selnetix.Mellatro.Logic;
using Selnetix.F370_390.SDK;
using Selnetix.F396.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.F398.Struct;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Maps each device family's own result enum onto the shared YKTResultCode set, one extension
    /// overload per source enum, so callers can write code.ToYKTResultCode() without knowing the
    /// device type.
    /// </summary>
    public static class ResultCodeConverter
    {
        /// <summary>
        /// Any FC8800 code not listed here, including values added to the enum later, comes back as
        /// Message_Return_Error, because that is the starting value and the default branch leaves
        /// it alone.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this ResultCodeFC8800 resultCode)
        {
            // Message_Return_Error is the fallback for every code the switch does not name. A new
            // device code therefore reads as a generic failure until a case is added for it.
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                // A missing reply counts as a broken connection, not a data error, so callers can
                // handle a silent device like any other link loss.
                case ResultCodeFC8800.无应答:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
                case ResultCodeFC8800.一切正确:
                    ykt = YKTResultCode.Ok;
                    break;
                // The target codes are reused across unrelated meanings, so a YKTResultCode alone
                // does not always identify the device condition. Here a terminator error reports
                // as TradeSerial_Error, and a checksum error below reports as Support_Error.
                case ResultCodeFC8800.结尾符错误:
                    ykt = YKTResultCode.TradeSerial_Error;
                    break;
                case ResultCodeFC8800.钱包类型错误:
                    ykt = YKTResultCode.Card_Error;
                    break;
                case ResultCodeFC8800.校验码错误:
                    ykt = YKTResultCode.Support_Error;
                    break;
                case ResultCodeFC8800.钱包口令错误:
                    ykt = YKTResultCode.CardPassword_Error;
                    break;
                case ResultCodeFC8800.钱包圈存功能禁止:
                    ykt = YKTResultCode.Card_NotAuth;
                    break;
                case ResultCodeFC8800.指令认证码错误:
                    ykt = YKTResultCode.Data_Error;
                    break;
                case ResultCodeFC8800.指令间隔超时:
                    ykt = YKTResultCode.Car_TimeOut;
                    break;
                case ResultCodeFC8800.撤消失败:
                    ykt = YKTResultCode.Cancel_Error;
                    break;
                default:
                    break;
            }
            return ykt;
        }

        /// <summary>
        /// This has the same table as the FC8800 overload, case for case. A change to one mapping
        /// will usually need the same change here so both controller families keep reporting alike.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this ResultCodeFC8864 resultCode)
        {
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case ResultCodeFC8864.无应答:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
                case ResultCodeFC8864.一切正确:
                    ykt = YKTResultCode.Ok;
                    break;
                case ResultCodeFC8864.结尾符错误:
                    ykt = YKTResultCode.TradeSerial_Error;
                    break;
                case ResultCodeFC8864.钱包类型错误:
                    ykt = YKTResultCode.Card_Error;
                    break;
                case ResultCodeFC8864.校验码错误:
                    ykt = YKTResultCode.Support_Error;
                    break;
                case ResultCodeFC8864.钱包口令错误:
                    ykt = YKTResultCode.CardPassword_Error;
                    break;
                case ResultCodeFC8864.钱包圈存功能禁止:
                    ykt = YKTResultCode.Card_NotAuth;
                    break;
                case ResultCodeFC8864.指令认证码错误:
                    ykt = YKTResultCode.Data_Error;
                    break;
                case ResultCodeFC8864.指令间隔超时:
                    ykt = YKTResultCode.Car_TimeOut;
                    break;
                case ResultCodeFC8864.撤消失败:
                    ykt = YKTResultCode.Cancel_Error;
                    break;
                default:
                    break;
            }
            return ykt;
        }

        /// <summary>
        ///    DK401结果码转换为一卡通结果码
        /// </summary>
        /// <param name="resultCode">DK401结果码</param>
        /// <returns></returns>
        public static YKTResultCode ToYKTResultCode(this ResultCodeDK401 resultCode)
        {
            // Several DK401 cases below only break, so those codes keep this starting value and
            // report as Message_Return_Error.
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case ResultCodeDK401.NotResult:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
                // ReceiveNotCheck is the only DK401 code that yields Ok. Every other value, listed
                // or not, reports a failure.
                case ResultCodeDK401.ReceiveNotCheck:
                    ykt = YKTResultCode.Ok;
                    break;
                // ReceiveMessageNotUpReach and ReceiveWatchdog share an empty branch on purpose.
                // Both fall back to Message_Return_Error, the same as an unlisted code.
                case ResultCodeDK401.ReceiveMessageNotUpReach:
                case ResultCodeDK401.ReceiveWatchdog:
                    break;
                case ResultCodeDK401.LengthError:
                    ykt = YKTResultCode.TradeSerial_Error;
                    break;
                // A checksum failure is listed but not mapped, so it also reports as
                // Message_Return_Error.
                case ResultCodeDK401.CheckError:
                    break;
                case ResultCodeDK401.CardReadError:
                    ykt = YKTResultCode.Card_Error;
                    break;
                case ResultCodeDK401.ColumnNumberError:
                    ykt = YKTResultCode.Support_Error;
                    break;
                // StatusError is reported as CardPassword_Error, so a caller that sees that code
                // from a DK401 cannot tell a status fault from a password fault.
                case ResultCodeDK401.StatusError:
                    ykt = YKTResultCode.CardPassword_Error;
                    break;
                case ResultCodeDK401.AuthorityError:
                    ykt = YKTResultCode.Card_NotAuth;
                    break;
                default:
                    break;
            }
            return ykt;
        }

        /// <summary>
        ///   S7结果码转换为一卡通结果码
        /// </summary>
        /// <param name="resultCode">结果码</param>
        /// <returns></returns>
        public static YKTResultCode ToYKTResultCode(this ResultCode_S7 resultCode)
        {
            // Checksum, data format, operation and command parameter errors all reach the default
            // value through empty cases, so they cannot be told apart once converted.
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case ResultCode_S7.无应答:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
                case ResultCode_S7.正常:
                    ykt = YKTResultCode.Ok;
                    break;
                case ResultCode_S7.校验错误:
                case ResultCode_S7.数据格式错误:
                    break;
                case ResultCode_S7.数据域错误:
                    ykt = YKTResultCode.TradeSerial_Error;
                    break;
                case ResultCode_S7.操作错误:
                    break;
                // An invalid command is reported as Card_Error, not as an instruction fault.
                case ResultCode_S7.命令无效:
                    ykt = YKTResultCode.Card_Error;
                    break;
                case ResultCode_S7.命令参数错误:
                    break;
                case ResultCode_S7.密码错误:
                    ykt = YKTResultCode.CardPassword_Error;
                    break;
                case ResultCode_S7.无权限:
                    ykt = YKTResultCode.Card_NotAuth;
                    break;
                case ResultCode_S7.设备忙:
                    ykt = YKTResultCode.DeviceBusy;
                    break;
                case ResultCode_S7.读IC卡错:
                    ykt = YKTResultCode.ReadICCardError;
                    break;
                case ResultCode_S7.读IC卡类型错:
                    ykt = YKTResultCode.ReadICCardTypeError;
                    break;
                case ResultCode_S7.读IC卡失败:
                    ykt = YKTResultCode.ReadICCardFailed;
                    break;
                // An illegal IC card becomes Support_Error, not a card error, in line with how
                // several other overloads use Support_Error.
                case ResultCode_S7.非法IC卡:
                    ykt = YKTResultCode.Support_Error;
                    break;
                case ResultCode_S7.IC卡读写错误:
                    ykt = YKTResultCode.ICCardReadWriteError;
                    break;
                case ResultCode_S7.IC卡读错误2:
                    ykt = YKTResultCode.ICCardReadError;
                    break;
                case ResultCode_S7.IC卡写错误:
                    ykt = YKTResultCode.ICCardWriteError;
                    break;
                case ResultCode_S7.命令执行超时:
                    ykt = YKTResultCode.CommandExecuteTimeout;
                    break;
                default:
                    break;
            }

            return ykt;
        }
        /// <summary>
        ///   F398结果码转换为一卡通结果码
        /// </summary>
        /// <param name="resultCode">结果码</param>
        /// <returns></returns>
        public static YKTResultCode ToYKTResultCode(this ResultCodeF398 resultCode)
        {
            // Unlike most overloads, the communication-error case below assigns this default value
            // explicitly. It gives the same result as an unlisted code.
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case Selnetix.F398.Struct.ResultCodeF398.正常:
                    ykt = YKTResultCode.Ok;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.通讯异常:
                    ykt = YKTResultCode.Message_Return_Error;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.不存在:
                    ykt = YKTResultCode.NotMatchedInfo;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.未持卡:
                    ykt = YKTResultCode.NoHoldTheCard;
                    break;
                // Not connected maps to Support_Error here, not Con_Interrupt as in the controller
                // overloads. Callers checking for link loss must test both codes.
                case Selnetix.F398.Struct.ResultCodeF398.未连接:
                    ykt = YKTResultCode.Support_Error;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.无数据:
                    ykt = YKTResultCode.NoData;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.参数错误:
                    ykt = YKTResultCode.ParameterError;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.失败:
                    ykt = YKTResultCode.OperationFailed;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.不支持:
                    ykt = YKTResultCode.NotSupport;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.无外置发卡器:
                    ykt = YKTResultCode.NoBuiltInCardIssuer;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.无外置设备:
                    ykt = YKTResultCode.NoExternalDevice;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.返回卡仓非空:
                    ykt = YKTResultCode.CardWarehouseIsNotEmpty;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.回收仓存满:
                    ykt = YKTResultCode.RecycleCardFull;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.取卡工位被占用:
                    ykt = YKTResultCode.CardPickerIsOccupied;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.发卡机初始化失败:
                    ykt = YKTResultCode.InitializationOfCardIssuerFailed;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.发卡机未初始化:
                    ykt = YKTResultCode.CardIssuerNotInitialized;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.链路工作失败:
                    ykt = YKTResultCode.LinkFailure;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.链路校验失败:
                    ykt = YKTResultCode.LinkValidationFailed;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.链路数据格式错误:
                    ykt = YKTResultCode.WrongDataFormat;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.链路断开:
                    ykt = YKTResultCode.LinkDisconnected;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.链路消息格式错误:
                    ykt = YKTResultCode.LinkMessageIsWrong;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.前端机数据初始化失败:
                    ykt = YKTResultCode.FrontEndDataInitializationFailed;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.卡参数验证失败:
                    ykt = YKTResultCode.CardVerificationParameterIsError;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.卡状态异常:
                    ykt = YKTResultCode.AbnormalCardStatus;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.未锁定账户或未读取到锁定账户:
                    ykt = YKTResultCode.NoLockedAccount;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.设备不支持:
                    ykt = YKTResultCode.DeviceNotSupport;
                    break;
                // The password error maps to ErrorInTheOrder, not CardPassword_Error, so password
                // failures from this device are not caught by checks for CardPassword_Error.
                case Selnetix.F398.Struct.ResultCodeF398.口令错误:
                    ykt = YKTResultCode.ErrorInTheOrder;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.指定钱包不存在:
                    ykt = YKTResultCode.TheSpecifiedWalletDoesNotExist;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.密钥授权验证码校验不通过:
                    ykt = YKTResultCode.AuthenticationFailed;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.指令格式错误:
                    ykt = YKTResultCode.InstructionFormatError;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.指令应答错误:
                    ykt = YKTResultCode.InstructionResponseError;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.指令数据格式错误:
                    ykt = YKTResultCode.DataFormatError;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.框机操作失败:
                    ykt = YKTResultCode.FrameDeviceOperationFailed;
                    break;
                case Selnetix.F398.Struct.ResultCodeF398.指令会话会话获取超时:
                    ykt = YKTResultCode.SessionObtainTimeout;
                    break;
                default:
                    break;
            }

            return ykt;
        }
        /// <summary>
        ///   U20C结果码转换为一卡通结果码
        /// </summary>
        /// <param name="resultCode">结果码</param>
        /// <returns></returns>
        public static YKTResultCode ToYKTResultCode(this ResultCode_U20C resultCode)
        {
            // DK_DRIVE_ERROR and DK_APP_PORT_READ_FILE_ERROR have empty cases and fall back to
            // Message_Return_Error.
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case ResultCode_U20C.DK_DRIVE_OK:
                    ykt = YKTResultCode.Ok;
                    break;
                // No card present reports as Con_Interrupt, the same code other overloads use for
                // a lost or silent device.
                case ResultCode_U20C.DK_NO_CARD_IN:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
                case ResultCode_U20C.DK_DRIVE_SENT_ERROR:
                    ykt = YKTResultCode.NameTimeCheck_Error;
                    break;
                case ResultCode_U20C.DK_DRIVE_PACKAGE_ERROR:
                    ykt = YKTResultCode.TradeSerial_Error;
                    break;
                case ResultCode_U20C.DK_CARD_ERROR:
                    ykt = YKTResultCode.Card_Error;
                    break;
                case ResultCode_U20C.DK_INS_ERROR:
                    ykt = YKTResultCode.InstructionError;
                    break;
                case ResultCode_U20C.DK_INS_LIST_LEN_ERROR:
                    ykt = YKTResultCode.InstructionListLengthError;
                    break;
                case ResultCode_U20C.DK_APP_PORT_READ_ERROR:
                    ykt = YKTResultCode.PortReadError;
                    break;
                case ResultCode_U20C.DK_IO_SECL_ERROR:
                    ykt = YKTResultCode.IOSelectError;
                    break;
                case ResultCode_U20C.DK_CPU_CARD_IS_NOT_EXIST:
                    ykt = YKTResultCode.CpuCardNotExist;
                    break;
                case ResultCode_U20C.DK_UNSUPPORTED_CARDS:
                    ykt = YKTResultCode.UnsupportedCard;
                    break;
                case ResultCode_U20C.DK_APP_PORT_READ_SN_ERROR:
                    ykt = YKTResultCode.ReadSerialNumberError;
                    break;
                case ResultCode_U20C.DK_APP_PORT_WRITE_ERROR:
                    ykt = YKTResultCode.DeviceIOOperationFailed;
                    break;
                case ResultCode_U20C.DK_INS_TIMER_OUT:
                    ykt = YKTResultCode.InstructionTimeout;
                    break;
                // A driver password error becomes Card_Error, not CardPassword_Error.
                case ResultCode_U20C.DK_DRIVE_PASSWD_ERROR:
                    ykt = YKTResultCode.Card_Error;
                    break;
                case ResultCode_U20C.DK_DRIVE_OPENDLL_ERROR:
                    ykt = YKTResultCode.Support_Error;
                    break;
                case ResultCode_U20C.DK_DRIVE_ERROR:
                    break;
                case ResultCode_U20C.DK_APP_PORT_READ_FILE_ERROR:
                    break;
                default:
                    break;
            }

            return ykt;
        }



        /// <summary>
        ///   SmartSite结果码转换为一卡通结果码
        /// </summary>
        /// <param name="resultCode">结果码</param>
        /// <returns></returns>
        public static YKTResultCode ToYKTResultCode(this ResultCodeSmartSite resultCode)
        {
            // The client-not-connected case assigns the same value as this default, so it reads
            // the same as an unknown code.
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case ResultCodeSmartSite.客户端未连接:
                    ykt = YKTResultCode.Message_Return_Error;
                    break;
                case ResultCodeSmartSite.成功:
                    ykt = YKTResultCode.Ok;
                    break;
                case ResultCodeSmartSite.数据校验异常:
                    ykt = YKTResultCode.DataCheckError;
                    break;
                case ResultCodeSmartSite.没有接收到响应数据:
                    ykt = YKTResultCode.Car_InvalidData;
                    break;
                case ResultCodeSmartSite.等待响应数据超时:
                    ykt = YKTResultCode.WaitResponseTimeout;
                    break;
                case ResultCodeSmartSite.通讯异常:
                    ykt = YKTResultCode.NetError;
                    break;
                // Session errors map to SessionOn.
                case ResultCodeSmartSite.会话异常:
                    ykt = YKTResultCode.SessionOn;
                    break;
                default:
                    break;
            }

            return ykt;
        }
        /// <summary>
        /// This is the only overload whose fallback is not Message_Return_Error. Not connected and
        /// every unlisted value fall through to Con_Interrupt, because the default shares that
        /// branch.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this Selnetix.F370_390.SDK.ErrorCode resultCode)
        {
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case Selnetix.F370_390.SDK.ErrorCode.操作成功:
                    ykt = YKTResultCode.Ok;
                    break;
                // A generic operation failure is reported as TradeSerial_Error.
                case Selnetix.F370_390.SDK.ErrorCode.操作失败:
                    ykt = YKTResultCode.TradeSerial_Error;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.通信异常_没有收到完整返回通信数据包响应超时:
                    ykt = YKTResultCode.CommunicationError;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.操作超时_没有收到客户端发送的应答数据:
                    ykt = YKTResultCode.OperationTimeout;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.与客户端失去连接:
                    ykt = YKTResultCode.ConnectionLost;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.输入的用户名密码错误:
                    ykt = YKTResultCode.UserNameOrPasswordError;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.RSA公钥解密密码错误:
                    ykt = YKTResultCode.RsaDecryptError;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.操作指令字符串为空:
                    ykt = YKTResultCode.EmptyCommand;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.操作指令不存在:
                    ykt = YKTResultCode.CommandNotExist;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.操作指令参数错误:
                    ykt = YKTResultCode.CommandParameterError;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.设备IO读失败:
                    ykt = YKTResultCode.DeviceIOReadFailed;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.设备IO写失败:
                    ykt = YKTResultCode.DeviceIOWriteFailed;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.设备IO操作不允许:
                    ykt = YKTResultCode.DeviceIONotAllowed;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.指定设备不存在:
                    ykt = YKTResultCode.DeviceNotExist;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.中间结果错误:
                    ykt = YKTResultCode.IntermediateResultError;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.未知错误:
                    ykt = YKTResultCode.UnknownError;
                    break;
                // This case label sits on the same branch as default. Removing it changes nothing,
                // but moving default elsewhere would change the result for unknown codes.
                case Selnetix.F370_390.SDK.ErrorCode.未连接:
                default:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
            }

            return ykt;
        }
        /// <summary>
        /// An unknown F396 exception is reported as Con_Interrupt, while codes the switch does not
        /// list still return Message_Return_Error.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this ResultCodeF396 resultCode)
        {
            YKTResultCode ykt = YKTResultCode.Message_Return_Error;

            switch (resultCode)
            {
                case ResultCodeF396.设备IO操作失败:
                    ykt = YKTResultCode.DeviceIOOperationFailed;
                    break;
                case ResultCodeF396.卡操作错误:
                    ykt = YKTResultCode.CardOperationError;
                    break;
                case ResultCodeF396.通信成功:
                    ykt = YKTResultCode.Ok;
                    break;
                // A parameter error is reported as Support_Error, not ParameterError, unlike the
                // F398 mapping.
                case ResultCodeF396.参数错误:
                    ykt = YKTResultCode.Support_Error;
                    break;
                case ResultCodeF396.通信超时:
                    ykt = YKTResultCode.OperationTimeout;
                    break;
                case ResultCodeF396.卡片类型不支持:
                    ykt = YKTResultCode.CarNotSupported;
                    break;
                case ResultCodeF396.设备IO操作不允许:
                    ykt = YKTResultCode.DeviceIOOperationNotAllowed;
                    break;
                case ResultCodeF396.未读取到卡:
                    ykt = YKTResultCode.NoCardRead;
                    break;
                case ResultCodeF396.未知异常:
                    ykt = YKTResultCode.Con_Interrupt;
                    break;
                default:
                    break;
            }
            return ykt;
        }
    }

}
