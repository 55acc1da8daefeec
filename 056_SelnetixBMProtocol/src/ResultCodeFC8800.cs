namespace Selnetix.FC8800.Protocol
{
    /// <summary>
    /// FC8800系列(含BM)控制器的结果码
    /// </summary>
    public enum ResultCodeFC8800
    {
        /// <summary>
        /// 一切正确; 消息头结果码的默认值, 应答未置其他结果码时即为此值
        /// </summary>
        一切正确 = 0,
        /// <summary>
        /// 无应答(等待应答超时)
        /// </summary>
        无应答,
        结尾符错误,
        钱包类型错误,
        /// <summary>
        /// 校验码(和校验)错误
        /// </summary>
        校验码错误,
        钱包口令错误,
        钱包圈存功能禁止,
        指令认证码错误,
        指令间隔超时,
        撤消失败,
        /// <summary>
        /// 通讯密码错误
        /// </summary>
        PasswordError,
        /// <summary>
        /// IP设置错误
        /// </summary>
        IPSetError,
        /// <summary>
        /// 离线消息处理: 门禁等待注册
        /// </summary>
        OffLineMsgDeal_MenjWaitToRegiste
    }
}
