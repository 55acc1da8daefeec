/*
 * The GetLogDataPage pair, which fetches logs one page at a time. The time range and paging values
 * travel in the caller's JSON, and each reply is parsed whole into a ResultJsonF396 whose
 * result_data the caller converts.
 */
using Selnetix.F396.Protocol;

namespace Selnetix.F396.Command
{
    #region 分页获取日志信息 GetLogDataPage
    /// <summary>分页获取日志信息 0x00000010 GetLogDataPage: data { BeginTime, EndTime, Page, PageCount }</summary>
    class Request_0x00000010 : RequestF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RST_F396_0x00000010; }
        }

        public override string Cmd
        {
            // The response class repeats this exact string.
            get { return "GetLogDataPage"; }
        }
    }

    /// <summary>分页获取日志信息 0x00000010 GetLogDataPage: result_data GetPageLogDataResponse</summary>
    class Response_0x00000010 : ResponseF396
    {
        public override int MsgID
        {
            get { return MessageIDF396.RND_F396_0x00000010; }
        }

        public override string Cmd
        {
            get { return "GetLogDataPage"; }
        }
    }
    #endregion
}
