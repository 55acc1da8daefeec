/*
 * Translates the result codes returned by several device protocol libraries and SDKs into the
 * single YKTResultCode enum, so callers can test one set of values whichever device answered. Each
 * public method is an extension on one device enum and is chosen by the compile-time type of the
 * value it is called on, as in fc8800Result.ToYKTResultCode(). Every method takes the same path:
 * it seeds a fallback value, lets a switch overwrite it with the matching YKTResultCode, and
 * returns it. The class keeps no state, so the methods share nothing and need no call order.
 */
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
    /// The class is static and has no fields, so each conversion depends only on its argument. An
    /// integer cast to one of these enums that matches no named member is still accepted and lands
    /// in that method's default branch.
    /// </summary>
    public static class ResultCodeConverter
    {
        /// <summary>
        /// Any FC8800 code not listed here, including values added to the enum later, comes back as
        /// MsgError, because that is the starting value and the default branch leaves it alone.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this ResultCodeFC8800 resultCode)
        {
            // MsgError is the fallback for every code the switch does not name. A new
            // device code therefore reads as a generic failure until a case is added for it.
            YKTResultCode ykt = YKTResultCode.MsgError;

            // The FC8800 member names differ from the YKTResultCode names, so each case states its
            // pairing explicitly instead of relying on matching names or numbers.
            switch (resultCode)
            {
                // 无应答 maps to DeviceOffline, so callers handle a silent FC8800 device through the
                // same result that other protocols report directly.
                case ResultCodeFC8800.无应答:
                    ykt = YKTResultCode.DeviceOffline;
                    break;
                case ResultCodeFC8800.一切正确:
                    ykt = YKTResultCode.OK;
                    break;
                // 结尾符错误 and 校验码错误 both collapse to MsgError, and so does any unlisted code. After
                // conversion a caller cannot tell which of these the device returned, so log the
                // raw FC8800 code before converting if that matters.
                case ResultCodeFC8800.结尾符错误:
                    ykt = YKTResultCode.MsgError;
                    break;
                // 钱包类型错误 maps to ICCardNoError, the same value the F398 overload produces for its
                // own ICCardNoError, so callers see both through one result.
                case ResultCodeFC8800.钱包类型错误:
                    ykt = YKTResultCode.ICCardNoError;
                    break;
                case ResultCodeFC8800.校验码错误:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCodeFC8800.钱包口令错误:
                    ykt = YKTResultCode.PasswordError;
                    break;
                // 钱包圈存功能禁止 becomes NOPrivilege, which several other overloads also produce.
                // Changing this target changes which FC8800 replies callers treat alongside those
                // permission results.
                case ResultCodeFC8800.钱包圈存功能禁止:
                    ykt = YKTResultCode.NOPrivilege;
                    break;
                case ResultCodeFC8800.指令认证码错误:
                    ykt = YKTResultCode.AccessCodeError;
                    break;
                case ResultCodeFC8800.指令间隔超时:
                    ykt = YKTResultCode.Timeout;
                    break;
                // 撤消失败 maps to OperatorFaild, the value U20C also returns for its OperatorFaild,
                // so both reach callers as one result.
                case ResultCodeFC8800.撤消失败:
                    ykt = YKTResultCode.OperatorFaild;
                    break;
                default:
                    break;
            }
            // Only the converted value is returned and the original FC8800 code is not carried
            // along, so code that needs the device's exact reply must keep its own copy.
            return ykt;
        }

        /// <summary>
        /// This overload mirrors the FC8800 overload case for case: the FC8864 enum has members
        /// with the same names, and each maps to the same YKTResultCode. The two device families
        /// keep reporting alike only if both tables are changed together.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this ResultCodeFC8864 resultCode)
        {
            // This has the same MsgError fallback as the FC8800 overload, so an FC8864 code
            // missing from the switch reads as a message error.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCodeFC8864.无应答:
                    ykt = YKTResultCode.DeviceOffline;
                    break;
                case ResultCodeFC8864.一切正确:
                    ykt = YKTResultCode.OK;
                    break;
                // As in the FC8800 table, 结尾符错误 and 校验码错误 both become MsgError and cannot be told
                // apart afterwards.
                case ResultCodeFC8864.结尾符错误:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCodeFC8864.钱包类型错误:
                    ykt = YKTResultCode.ICCardNoError;
                    break;
                case ResultCodeFC8864.校验码错误:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCodeFC8864.钱包口令错误:
                    ykt = YKTResultCode.PasswordError;
                    break;
                case ResultCodeFC8864.钱包圈存功能禁止:
                    ykt = YKTResultCode.NOPrivilege;
                    break;
                case ResultCodeFC8864.指令认证码错误:
                    ykt = YKTResultCode.AccessCodeError;
                    break;
                case ResultCodeFC8864.指令间隔超时:
                    ykt = YKTResultCode.Timeout;
                    break;
                case ResultCodeFC8864.撤消失败:
                    ykt = YKTResultCode.OperatorFaild;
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
            // DK401 codes mostly share names with YKTResultCode, but the mapping is still done
            // case by case. A DK401 value whose name also exists in YKTResultCode is not converted
            // to it unless a case is added here.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCodeDK401.OK:
                    ykt = YKTResultCode.OK;
                    break;
                case ResultCodeDK401.Timeout:
                    ykt = YKTResultCode.Timeout;
                    break;
                case ResultCodeDK401.NOPrivilege:
                    ykt = YKTResultCode.NOPrivilege;
                    break;
                // NOAvailableConnection maps to ConnectionNotOpen, while ConnectNotOpen maps to
                // ConnectNotOpen. These are two different YKTResultCode members, so a caller
                // checking for a closed connection has to test both.
                case ResultCodeDK401.NOAvailableConnection:
                    ykt = YKTResultCode.ConnectionNotOpen;
                    break;
                case ResultCodeDK401.MsgUnsupported:
                    ykt = YKTResultCode.MsgUnsupported;
                    break;
                // This explicit case returns the same value as the fallback, so a DK401 MsgError
                // and an unlisted DK401 code look identical after conversion.
                case ResultCodeDK401.MsgError:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCodeDK401.ParamsError:
                    ykt = YKTResultCode.ParamsError;
                    break;
                case ResultCodeDK401.ConnectNotOpen:
                    ykt = YKTResultCode.ConnectNotOpen;
                    break;
                case ResultCodeDK401.DeviceOffline:
                    ykt = YKTResultCode.DeviceOffline;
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
            // An S7 code missing from the switch reads as MsgError, as in the other overloads.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCode_S7.OK:
                    ykt = YKTResultCode.OK;
                    break;
                case ResultCode_S7.Timeout:
                    ykt = YKTResultCode.Timeout;
                    break;
                case ResultCode_S7.NOPrivilege:
                    ykt = YKTResultCode.NOPrivilege;
                    break;
                // S7 uses the same split as DK401: NOAvailableConnection becomes
                // ConnectionNotOpen, and ConnectNotOpen stays ConnectNotOpen.
                case ResultCode_S7.NOAvailableConnection:
                    ykt = YKTResultCode.ConnectionNotOpen;
                    break;
                case ResultCode_S7.MsgUnsupported:
                    ykt = YKTResultCode.MsgUnsupported;
                    break;
                case ResultCode_S7.MsgError:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCode_S7.ConnectNotOpen:
                    ykt = YKTResultCode.ConnectNotOpen;
                    break;
                case ResultCode_S7.DeviceOffline:
                    ykt = YKTResultCode.DeviceOffline;
                    break;
                // From NotFoundCard to EqualsSerialNumberError each code passes through under an
                // identical name; for example, ResultCode_S7.S7PwdError returns
                // YKTResultCode.S7PwdError. Within this class, only this overload produces
                // S7PwdError, TenPwdError, UseNowFull, VersionError, NeetSysPwd and
                // EqualsSerialNumberError.
                case ResultCode_S7.NotFoundCard:
                    ykt = YKTResultCode.NotFoundCard;
                    break;
                case ResultCode_S7.S7PwdError:
                    ykt = YKTResultCode.S7PwdError;
                    break;
                case ResultCode_S7.TenPwdError:
                    ykt = YKTResultCode.TenPwdError;
                    break;
                case ResultCode_S7.UseNowFull:
                    ykt = YKTResultCode.UseNowFull;
                    break;
                case ResultCode_S7.ParamsError:
                    ykt = YKTResultCode.ParamsError;
                    break;
                case ResultCode_S7.VersionError:
                    ykt = YKTResultCode.VersionError;
                    break;
                // InvalidCmd is also what the U20C overload returns for its CmdInvalid, so the two
                // protocols share one result despite different source names.
                case ResultCode_S7.InvalidCmd:
                    ykt = YKTResultCode.InvalidCmd;
                    break;
                case ResultCode_S7.NeetSysPwd:
                    ykt = YKTResultCode.NeetSysPwd;
                    break;
                case ResultCode_S7.EqualsSerialNumberError:
                    ykt = YKTResultCode.EqualsSerialNumberError;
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
            // F398 codes map one to one onto same-named YKTResultCode members, except Unknown,
            // which becomes Unkown. An unlisted F398 code falls back to MsgError, not to Unkown.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCodeF398.OK:
                    ykt = YKTResultCode.OK;
                    break;
                // The explicit Unknown case and the fallback give different results, Unkown versus
                // MsgError, so the device's own unknown status stays distinct from a code this
                // switch does not name.
                case ResultCodeF398.Unknown:
                    ykt = YKTResultCode.Unkown;
                    break;
                case ResultCodeF398.ClientError:
                    ykt = YKTResultCode.ClientError;
                    break;
                case ResultCodeF398.LackParamsError:
                    ykt = YKTResultCode.LackParamsError;
                    break;
                case ResultCodeF398.ParamsError:
                    ykt = YKTResultCode.ParamsError;
                    break;
                case ResultCodeF398.KeyVerificationFailed:
                    ykt = YKTResultCode.KeyVerificationFailed;
                    break;
                case ResultCodeF398.IMGSaveFailed:
                    ykt = YKTResultCode.IMGSaveFailed;
                    break;
                case ResultCodeF398.IMGSizeError:
                    ykt = YKTResultCode.IMGSizeError;
                    break;
                case ResultCodeF398.IMGNoFace:
                    ykt = YKTResultCode.IMGNoFace;
                    break;
                case ResultCodeF398.PassCountFormatError:
                    ykt = YKTResultCode.PassCountFormatError;
                    break;
                case ResultCodeF398.PassCountValueError:
                    ykt = YKTResultCode.PassCountValueError;
                    break;
                // StartTs, EndTs, IDFaceRate, FaceRate, PassField and PassType each come as a
                // FormatError and ValueError pair. The pairs stay separate after conversion, so
                // callers can still tell which of the two a field failed.
                case ResultCodeF398.StartTsFormatError:
                    ykt = YKTResultCode.StartTsFormatError;
                    break;
                case ResultCodeF398.StartTsValueError:
                    ykt = YKTResultCode.StartTsValueError;
                    break;
                case ResultCodeF398.EndTsFormatError:
                    ykt = YKTResultCode.EndTsFormatError;
                    break;
                case ResultCodeF398.EndTsValueError:
                    ykt = YKTResultCode.EndTsValueError;
                    break;
                case ResultCodeF398.IDFaceRateFormatError:
                    ykt = YKTResultCode.IDFaceRateFormatError;
                    break;
                case ResultCodeF398.IDFaceRateValueError:
                    ykt = YKTResultCode.IDFaceRateValueError;
                    break;
                case ResultCodeF398.FaceRateFormatError:
                    ykt = YKTResultCode.FaceRateFormatError;
                    break;
                case ResultCodeF398.FaceRateValueError:
                    ykt = YKTResultCode.FaceRateValueError;
                    break;
                case ResultCodeF398.PassFieldFormatError:
                    ykt = YKTResultCode.PassFieldFormatError;
                    break;
                case ResultCodeF398.PassFieldValueError:
                    ykt = YKTResultCode.PassFieldValueError;
                    break;
                case ResultCodeF398.PassTypeFormatError:
                    ykt = YKTResultCode.PassTypeFormatError;
                    break;
                case ResultCodeF398.PassTypeValueError:
                    ykt = YKTResultCode.PassTypeValueError;
                    break;
                // PeriodValueError and URLFormatError have no partner of the other kind in this
                // switch, so each converts on its own.
                case ResultCodeF398.PeriodValueError:
                    ykt = YKTResultCode.PeriodValueError;
                    break;
                case ResultCodeF398.URLFormatError:
                    ykt = YKTResultCode.URLFormatError;
                    break;
                case ResultCodeF398.TakingAPicture:
                    ykt = YKTResultCode.TakingAPicture;
                    break;
                case ResultCodeF398.IMGFormatError:
                    ykt = YKTResultCode.IMGFormatError;
                    break;
                case ResultCodeF398.IMGFeatureFailed:
                    ykt = YKTResultCode.IMGFeatureFailed;
                    break;
                case ResultCodeF398.PersonnelNoExist:
                    ykt = YKTResultCode.PersonnelNoExist;
                    break;
                case ResultCodeF398.IMGParsingFailed:
                    ykt = YKTResultCode.IMGParsingFailed;
                    break;
                case ResultCodeF398.MaxPersonnelError:
                    ykt = YKTResultCode.MaxPersonnelError;
                    break;
                // ICCardNoError here reaches the same YKTResultCode as the FC8800 and FC8864
                // 钱包类型错误 cases, so a caller cannot tell from the result alone which device family
                // produced it.
                case ResultCodeF398.ICCardNoError:
                    ykt = YKTResultCode.ICCardNoError;
                    break;
                case ResultCodeF398.ServiceError:
                    ykt = YKTResultCode.ServiceError;
                    break;
                case ResultCodeF398.ServiceUnknownError:
                    ykt = YKTResultCode.ServiceUnknownError;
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
            // U20C maps mostly by name, but three cases rename: NOAvailableConnection becomes
            // ConnectionNotOpen, CmdInvalid becomes InvalidCmd, and CmdEParamsrror becomes
            // ParamsError. Anything unlisted falls back to MsgError.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCode_U20C.OK:
                    ykt = YKTResultCode.OK;
                    break;
                case ResultCode_U20C.NOPrivilege:
                    ykt = YKTResultCode.NOPrivilege;
                    break;
                case ResultCode_U20C.NOAvailableConnection:
                    ykt = YKTResultCode.ConnectionNotOpen;
                    break;
                case ResultCode_U20C.MsgUnsupported:
                    ykt = YKTResultCode.MsgUnsupported;
                    break;
                case ResultCode_U20C.MsgError:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCode_U20C.ConnectNotOpen:
                    ykt = YKTResultCode.ConnectNotOpen;
                    break;
                case ResultCode_U20C.DeviceOffline:
                    ykt = YKTResultCode.DeviceOffline;
                    break;
                // NotFoundCard and NoFindCard are separate members on both sides, and each keeps
                // its own result. Merging them here would change which one callers receive.
                case ResultCode_U20C.NotFoundCard:
                    ykt = YKTResultCode.NotFoundCard;
                    break;
                case ResultCode_U20C.PleasePutInACard:
                    ykt = YKTResultCode.PleasePutInACard;
                    break;
                case ResultCode_U20C.NullCardReset:
                    ykt = YKTResultCode.NullCardReset;
                    break;
                case ResultCode_U20C.NullCard:
                    ykt = YKTResultCode.NullCard;
                    break;
                case ResultCode_U20C.CheckPwdError:
                    ykt = YKTResultCode.CheckPwdError;
                    break;
                case ResultCode_U20C.InitAginReadWrite:
                    ykt = YKTResultCode.InitAginReadWrite;
                    break;
                case ResultCode_U20C.PwdErrorOrSysCard:
                    ykt = YKTResultCode.PwdErrorOrSysCard;
                    break;
                case ResultCode_U20C.Timeout:
                    ykt = YKTResultCode.Timeout;
                    break;
                case ResultCode_U20C.OperatorFaild:
                    ykt = YKTResultCode.OperatorFaild;
                    break;
                // SpaceFull is also the target of the F396 CapacityFull case, so both device
                // replies arrive as SpaceFull.
                case ResultCode_U20C.SpaceFull:
                    ykt = YKTResultCode.SpaceFull;
                    break;
                case ResultCode_U20C.NoFindCard:
                    ykt = YKTResultCode.NoFindCard;
                    break;
                // As a trace, ResultCode_U20C.CmdInvalid matches none of the earlier cases, sets
                // ykt to InvalidCmd here and returns it. That is the same value
                // ResultCode_S7.InvalidCmd yields.
                case ResultCode_U20C.CmdInvalid:
                    ykt = YKTResultCode.InvalidCmd;
                    break;
                // CmdEParamsrror, spelled as it stands, is folded into the shared ParamsError that
                // the DK401, S7, F398 and F396 overloads also produce.
                case ResultCode_U20C.CmdEParamsrror:
                    ykt = YKTResultCode.ParamsError;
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
            // SmartSite codes pass through under the same names, and unlisted codes fall back to
            // MsgError.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCodeSmartSite.OK:
                    ykt = YKTResultCode.OK;
                    break;
                // Within this class, Exception, TokenError, NoncestrError, TimestampError,
                // SignError and AppKeyError are produced only by this overload. A caller that sees
                // one of them knows it came from a ResultCodeSmartSite value.
                case ResultCodeSmartSite.Exception:
                    ykt = YKTResultCode.Exception;
                    break;
                case ResultCodeSmartSite.TokenError:
                    ykt = YKTResultCode.TokenError;
                    break;
                case ResultCodeSmartSite.NoncestrError:
                    ykt = YKTResultCode.NoncestrError;
                    break;
                case ResultCodeSmartSite.TimestampError:
                    ykt = YKTResultCode.TimestampError;
                    break;
                case ResultCodeSmartSite.SignError:
                    ykt = YKTResultCode.SignError;
                    break;
                case ResultCodeSmartSite.AppKeyError:
                    ykt = YKTResultCode.AppKeyError;
                    break;
                default:
                    break;
            }

            return ykt;
        }
        /// <summary>
        /// This is the only overload whose fallback is not MsgError: every unlisted value falls
        /// through to DeviceOffline in the default branch.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this Selnetix.F370_390.SDK.ErrorCode resultCode)
        {
            YKTResultCode ykt = YKTResultCode.MsgError;

            // Most cases keep the SDK's upper-case names. NOSUPPORT instead becomes
            // MsgUnsupported, the same value that DK401, S7 and U20C produce for their
            // MsgUnsupported.
            switch (resultCode)
            {
                case Selnetix.F370_390.SDK.ErrorCode.OK:
                    ykt = YKTResultCode.OK;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.NOSUPPORT:
                    ykt = YKTResultCode.MsgUnsupported;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.UNKNOWNERROR:
                    ykt = YKTResultCode.UNKNOWNERROR;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.NO_OPEN_COMM:
                    ykt = YKTResultCode.NO_OPEN_COMM;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.WRITE_FAIL:
                    ykt = YKTResultCode.WRITE_FAIL;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.READ_FAIL:
                    ykt = YKTResultCode.READ_FAIL;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.INVALID_PARAM:
                    ykt = YKTResultCode.INVALID_PARAM;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.NON_CARRYOUT:
                    ykt = YKTResultCode.NON_CARRYOUT;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.DATAARRAY_END:
                    ykt = YKTResultCode.DATAARRAY_END;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.DATAARRAY_NONE:
                    ykt = YKTResultCode.DATAARRAY_NONE;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.MEMORY:
                    ykt = YKTResultCode.MEMORY;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.MIS_PASSWORD:
                    ykt = YKTResultCode.MIS_PASSWORD;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.MEMORYOVER:
                    ykt = YKTResultCode.MEMORYOVER;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.DATADOUBLE:
                    ykt = YKTResultCode.DATADOUBLE;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.MANAGEROVER:
                    ykt = YKTResultCode.MANAGEROVER;
                    break;
                case Selnetix.F370_390.SDK.ErrorCode.FPDATAVERSION:
                    ykt = YKTResultCode.FPDATAVERSION;
                    break;
                // A caller cannot tell an unnamed F370_390 code from an actual offline report,
                // because both arrive as DeviceOffline.
                default:
                    ykt = YKTResultCode.DeviceOffline;
                    break;
            }

            return ykt;
        }
        /// <summary>
        /// F396结果码转换为一卡通结果码; codes the switch does not list return MsgError.
        /// </summary>
        public static YKTResultCode ToYKTResultCode(this ResultCodeF396 resultCode)
        {
            // Only OK, ParamsError and Timeout keep their names here. The other cases rename, for
            // example Error becomes DevError and Busy becomes DevBusy.
            YKTResultCode ykt = YKTResultCode.MsgError;

            switch (resultCode)
            {
                case ResultCodeF396.OK:
                    ykt = YKTResultCode.OK;
                    break;
                case ResultCodeF396.Error:
                    ykt = YKTResultCode.DevError;
                    break;
                case ResultCodeF396.ParamsError:
                    ykt = YKTResultCode.ParamsError;
                    break;
                case ResultCodeF396.Timeout:
                    ykt = YKTResultCode.Timeout;
                    break;
                // CommunicationError is folded into MsgError, the same value as the fallback, so
                // after conversion it cannot be told apart from an unlisted F396 code.
                case ResultCodeF396.CommunicationError:
                    ykt = YKTResultCode.MsgError;
                    break;
                case ResultCodeF396.CapacityFull:
                    ykt = YKTResultCode.SpaceFull;
                    break;
                // Busy, Working and WorkFinished become DevBusy, DevWorking and DevWorkFinished.
                // These are three separate results, so callers can still tell the three device
                // states apart.
                case ResultCodeF396.Busy:
                    ykt = YKTResultCode.DevBusy;
                    break;
                case ResultCodeF396.Working:
                    ykt = YKTResultCode.DevWorking;
                    break;
                case ResultCodeF396.WorkFinished:
                    ykt = YKTResultCode.DevWorkFinished;
                    break;
                default:
                    break;
            }
            return ykt;
        }
    }

}
