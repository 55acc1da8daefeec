/*
 * Defines result codes in which each error is 0x10000 OR-ed with a small error number, plus
 * extension methods that classify a code by that bit alone. The enum takes its prefix from the
 * helper class, so changing ERROR_FIX changes the value of every error member.
 */
using System;

namespace Selnetix.Cloud.Comm
{
    /// <summary>
    /// OK is the only member without ERROR_FIX. Some numbers, such as 0x000D, 0x0014 and 0x0015,
    /// have no member, so values cast from those ints print as plain numbers.
    /// </summary>
    public enum CloudResultCode
    {
        OK = 0x00000000,                //执行有效 调用方 被叫方

        // 请求响应中的错误码使用0x00010000|错误码的方式标记。
        // 使用此规则
        Timeout = CloudResultCodeHelper.ERROR_FIX | 0x0001,//请求超时 调用方
        NOPrivilege = CloudResultCodeHelper.ERROR_FIX | 0X0002,//是否具有权限 被叫方
        LoginTooMuch = CloudResultCodeHelper.ERROR_FIX | 0X0003,//登录用户过多 被叫方
        PasswordIsNone = CloudResultCodeHelper.ERROR_FIX | 0X0004,//密码为空 被叫方
        PasswordError = CloudResultCodeHelper.ERROR_FIX | 0X0005,//密码错误 被叫方
        DBError = CloudResultCodeHelper.ERROR_FIX | 0X0006,//数据库操作错误 被叫方
        ObjectNotFound = CloudResultCodeHelper.ERROR_FIX | 0X0007,//集合、关系、模式等不存在 被叫方
        HasNotLogin = CloudResultCodeHelper.ERROR_FIX | 0X0008,//未登录 被叫方
        MsgError = CloudResultCodeHelper.ERROR_FIX | 0X0009,//接口消息错误 被叫方
        MsgUnsupported = CloudResultCodeHelper.ERROR_FIX | 0X000A,//不支持的消息不支持  被叫方
        AccessCodeError = CloudResultCodeHelper.ERROR_FIX | 0X000B,//验证码错误 被叫方
        AccountNotFound = CloudResultCodeHelper.ERROR_FIX | 0X000C,//账户未找到 被叫方
        DeviceOffline = CloudResultCodeHelper.ERROR_FIX | 0X000E,// 设备离线
        Unkown = CloudResultCodeHelper.ERROR_FIX | 0X000F,// 未知错误
        NameIsNull = CloudResultCodeHelper.ERROR_FIX | 0X0010,// 名称为空
        ConnectionNotOpen = CloudResultCodeHelper.ERROR_FIX | 0X0011,// 连接未打开
        ObjectDataInvalid = CloudResultCodeHelper.ERROR_FIX | 0X0012,// 对象数据无效
        RelationExist = CloudResultCodeHelper.ERROR_FIX | 0X0013,// 关系已存在
        RemoveChildIdentity = CloudResultCodeHelper.ERROR_FIX | 0X0016,// 删除孩子的身份，孩子别名和出生年月 被叫方
        /// <summary>
        /// 0X17 and 0X18 are the same as 0x0017 and 0x0018, so these members are 0x10017 and
        /// 0x10018.
        /// </summary>
        OperatorNameExist = CloudResultCodeHelper.ERROR_FIX | 0X17,// 操作员名称已存在系统中
        CardAlreadyExist = CloudResultCodeHelper.ERROR_FIX | 0X18,// 孩子关系卡已存在系统中

        ParamsError = CloudResultCodeHelper.ERROR_FIX | 0X0019,// 注册中心:参数错误
        ConnectNotOpen = CloudResultCodeHelper.ERROR_FIX | 0X001A,// 注册中心:数据库没有打开
        AddRelationError = CloudResultCodeHelper.ERROR_FIX | 0X001E,// 注册中心:添加关系错误
        RemoveRelationError = CloudResultCodeHelper.ERROR_FIX | 0X001F,// 注册中心:删除关系错误
        AddChildIdentityError = CloudResultCodeHelper.ERROR_FIX | 0X0020,// 注册中心:添加孩子身份信息
        NoRegister = CloudResultCodeHelper.ERROR_FIX | 0X0021,

        ServiceExist = CloudResultCodeHelper.ERROR_FIX | 0X0022,// 注册中心:服务已存在
        InitAdministratorError = CloudResultCodeHelper.ERROR_FIX | 0X0023,// 注册中心:初始化最大管理员
        InitOrganize = CloudResultCodeHelper.ERROR_FIX | 0X0024,// 注册中心:期待进行机构初始化
        InitService = CloudResultCodeHelper.ERROR_FIX | 0X0025,// 注册中心:期待进行服务初始化

    }

    public static class CloudResultCodeHelper
    {
        public const Int32 ERROR_FIX = 0x10000;
        public const Int32 OK_FIX = 0x00000;

        /// <summary>
        /// IsOK is exactly the negation of IsError, so any value without bit 16 counts as OK,
        /// including an undefined one such as (CloudResultCode)5.
        /// </summary>
        public static Boolean IsOK(this CloudResultCode pwResultCode)
        {
            return !(IsError(pwResultCode));
        }

        public static Boolean IsError(this CloudResultCode pwResultCode)
        {
            // The mask keeps only bit 16. For Timeout, 0x10001 & 0x10000 gives 0x10000 and the
            // method returns true; for OK, 0 & 0x10000 gives 0 and it returns false. Both methods
            // are extensions, so callers write code.IsError().
            return (pwResultCode & (CloudResultCode)ERROR_FIX) == (CloudResultCode)ERROR_FIX;
        }
    }


}
