/*
 * Lazily created shared instance whose WriteLog returns a new LogRecord for LogDefine.Normal and
 * null for every other LogDefine value.
 */
using System;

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

        public LogRecord WriteLog(LogDefine m_LogDefine)
        {
            switch (m_LogDefine)
            {
                case LogDefine.Normal:
                    return new LogRecord();
                default:
                    break;
            }
            return null;
        }
    }
}
