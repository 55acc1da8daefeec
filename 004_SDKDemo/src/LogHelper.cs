/*
 * Hands out one shared LogHelper, created on the first read of Single, and builds log records. The
 * message-bag overload returns null for any input. The LogDefine overload returns a new LogRecord
 * only for Normal.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using System;
using System.Windows;

namespace SDKDemo
{
    public class LogHelper
    {
        private static LogHelper m_Single;

        public static LogHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LogHelper();
                }

                return m_Single;
            }
        }

        public LogRecord WriteLog(YKTMessageBag m_YKTMessageBag, BaseNotifyPropertyChanged m_BaseResult)
        {
            return null;
        }

        public LogRecord WriteLog(LogDefine m_LogDefine)
        {
            // Only Normal has a case, so each other LogDefine value falls through to the null
            // return.
            switch (m_LogDefine)
            {
                case LogDefine.Normal:
                    return new LogRecord();
            }

            return null;
        }
    }
}
