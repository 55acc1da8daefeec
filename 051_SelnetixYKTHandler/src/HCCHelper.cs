/*
 * Builds one HCCHanlder from five configuration values and converts swipe records into HCCKQRecord
 * attendance entries. InitHCC logs a warning and leaves HCC unset when the user name, password,
 * service ID, service name or address is blank. Convert copies the credential number and time and
 * picks a direction from AccessSign. It then chooses ATTEND_TYPE by the device's type family and
 * returns null if any step throws.
 */
using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.FC8800.Struct;
using System;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// There is one shared instance, created on first access. Its public HCC setter lets callers
    /// replace the handler.
    /// </summary>
    public class HCCHelper
    {
        private static HCCHelper m_Single;

        public static HCCHelper Single
        {
            get
            {
                if (m_Single == null)
                    m_Single = new HCCHelper();
                return m_Single;
            }
        }

        public HCCHanlder HCC
        {
            get;
            set;
        }

        /// <summary>
        /// Checks the settings in order and stops at the first blank one, so each call logs at most
        /// one warning. A later call after the configuration is filled in creates a new handler.
        /// </summary>
        public void InitHCC()
        {
            if (string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.HCCUserName))
            {
                Log.WriteLog("住建委对接：用户名为空！", Selnetix.Comm.LogLevel.Warn);
                return;
            }
            if (string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.HCCPwd))
            {
                Log.WriteLog("住建委对接：密码为空！", Selnetix.Comm.LogLevel.Warn);
                return;
            }
            if (string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.HCCServiceID))
            {
                Log.WriteLog("住建委对接：服务ID为空！", Selnetix.Comm.LogLevel.Warn);
                return;
            }
            if (string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.HCCServiceName))
            {
                Log.WriteLog("住建委对接：服务名称为空！", Selnetix.Comm.LogLevel.Warn);
                return;
            }
            if (string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.HCCServiceAddr))
            {
                Log.WriteLog("住建委对接：服务地址为空！", Selnetix.Comm.LogLevel.Warn);
                return;
            }
            HCC = new HCCHanlder(SystemSettingHelper.Single.Config.HCCUserName, SystemSettingHelper.Single.Config.HCCPwd, SystemSettingHelper.Single.Config.HCCServiceID, SystemSettingHelper.Single.Config.HCCServiceName, SystemSettingHelper.Single.Config.HCCServiceAddr);
        }

        /// <summary>
        /// 将记录转换成住建委考勤记录
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public HCCKQRecord Convert(DataStructure.SwingCardInfo record)
        {
            try
            {
                HCCKQRecord m_HCCRecord = new HCCKQRecord();
                m_HCCRecord.ID_CARD = record.CredentialsNum;
                m_HCCRecord.CHECK_DATE = record.CreateDateTime;
                // A positive AccessSign is cast directly to the direction enum. Zero or a negative
                // value defaults to IN.
                if (record.AccessSign > 0)
                {
                    m_HCCRecord.DIRECTION = (AccessSignType)record.AccessSign;
                }
                else
                {
                    m_HCCRecord.DIRECTION = AccessSignType.IN;
                }
                if (DataStructure.BaseObject.IsSubclassOf(record.DeviceGuid.TypeID, DataStructure.ObjectType.BHCommDevice))
                {
                    m_HCCRecord.ATTEND_TYPE = ATTEND_TYPE.BOSHI;
                }
                else if (DataStructure.BaseObject.IsSubclassOf(record.DeviceGuid.TypeID, DataStructure.ObjectType.F390CommDevice))
                {
                    // Only F390 derives the type from its verify mode. Other FM devices leave
                    // ATTEND_TYPE at its default value.
                    if (record.DeviceGuid.TypeID == DataStructure.ObjectType.F390)
                    {
                        // State is read as the F390 verify mode. Fingerprint modes give
                        // FINGERPRINT, card verify gives BOSHI and any other mode gives
                        // GUARD_SYSTEM.
                        F370_390.SDK.VerifyMode recordState = (F370_390.SDK.VerifyMode)record.State;
                        switch (recordState)
                        {
                            case F370_390.SDK.VerifyMode.LOG_FPVERIFY:
                            case F370_390.SDK.VerifyMode.LOG_FPPASS_VERIFY:
                                m_HCCRecord.ATTEND_TYPE = ATTEND_TYPE.FINGERPRINT;
                                break;
                            case F370_390.SDK.VerifyMode.LOG_CARDVERIFY:
                                m_HCCRecord.ATTEND_TYPE = ATTEND_TYPE.BOSHI;
                                break;
                            default:
                                m_HCCRecord.ATTEND_TYPE = ATTEND_TYPE.GUARD_SYSTEM;
                                break;
                        }
                    }
                }
                else if (DataStructure.BaseObject.IsSubclassOf(record.DeviceGuid.TypeID, DataStructure.ObjectType.F398CommDevice))
                {
                    m_HCCRecord.ATTEND_TYPE = ATTEND_TYPE.FINGERPRINT;
                }
                else
                {
                    // A device outside the three families is reported as OTHER.
                    m_HCCRecord.ATTEND_TYPE = ATTEND_TYPE.OTHER;
                }

                return m_HCCRecord;
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null record, is logged and gives null, so
                // callers must check the result.
                Log.WriteLog("转换数据异常 原因：" + ex.Message, LogLevel.Error);
                return null;
            }
        }
    }
}
