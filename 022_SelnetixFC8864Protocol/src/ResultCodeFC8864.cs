namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// FC8864结果码(与FC8800同表)
    /// </summary>
    public enum ResultCodeFC8864
    {
        /// <summary>
        /// 一切正确; 消息头结果码的默认值
        /// </summary>
        一切正确 = 0,
        /// <summary>
        /// 无应答(等待应答超时)
        /// </summary>
        无应答,
        /// <summary>
        /// 结尾符错误
        /// </summary>
        结尾符错误,
        /// <summary>
        /// 钱包类型错误
        /// </summary>
        钱包类型错误,
        /// <summary>
        /// 校验码错误
        /// </summary>
        校验码错误,
        /// <summary>
        /// 钱包口令错误
        /// </summary>
        钱包口令错误,
        /// <summary>
        /// 钱包圈存功能禁止
        /// </summary>
        钱包圈存功能禁止,
        /// <summary>
        /// 指令认证码错误
        /// </summary>
        指令认证码错误,
        /// <summary>
        /// 指令间隔超时
        /// </summary>
        指令间隔超时,
        /// <summary>
        /// 撤消失败
        /// </summary>
        撤消失败
    }
}
