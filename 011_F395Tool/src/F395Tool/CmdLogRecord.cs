/*
 * A log record that also carries a command string, which its constructor stores through the CMD
 * property.
 */
namespace F395Tool {
    public class CmdLogRecord : LogRecord {
        public CmdLogRecord(LogDefine define, string logContent, string cmd) : base(define, logContent) {
            this.CMD = cmd;
        }

        private string m_Cmd;
        public string CMD {
            get { return m_Cmd; }
            set { m_Cmd = value; }
        }
    }
}
