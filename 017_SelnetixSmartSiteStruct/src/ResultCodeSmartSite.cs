/*
 * Lists the status codes a call can return: zero means success and each negative value names one
 * kind of failure.
 */
using System;

namespace Selnetix.SmartSite.Struct
{
    public enum ResultCodeSmartSite
    {
        OK = 0,          //成功

        Exception = -1,   //服务器发生异常，请重试

        TokenError = -10001,     // 用户TOKEN错误

        NoncestrError = -10010,   //错误的随机数

        TimestampError = -10020,   // 时间戳错误

        SignError = -10030,   // 签名错误

        AppKeyError = -10040,   // AppKey错误
    }
}
