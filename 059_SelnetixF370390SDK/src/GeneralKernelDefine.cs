/*
 * Declares the integer codes used with the device: backup slots, device-info indices, door states,
 * operation results and an on/off flag. Any member without an initializer takes the previous
 * member's value plus one.
 */
namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// Fingerprint slots take 0 to 9, so BACKUP_PSW is 10, BACKUP_CARD is 11, BACKUP_Face is 12 and
    /// palm vein slots 0 to 3 are 13 to 16.
    /// </summary>
    public enum BackupNumber : int
    {
        BACKUP_FP_0 = 0,  //指纹备份0号指纹
        BACKUP_FP_1,
        BACKUP_FP_2,
        BACKUP_FP_3,
        BACKUP_FP_4,
        BACKUP_FP_5,
        BACKUP_FP_6,
        BACKUP_FP_7,
        BACKUP_FP_8,
        BACKUP_FP_9,    //指纹备份9号指纹

        BACKUP_PSW,     //密码备份
        BACKUP_CARD,    //卡号备份
        BACKUP_Face,    //人脸备份
        BACKUP_PALMVEIN_0,  //掌静脉备份0号掌静脉数据
        BACKUP_PALMVEIN_1,
        BACKUP_PALMVEIN_2,
        BACKUP_PALMVEIN_3,    //掌静脉备份3号掌静脉数据
    }

    public enum DeviceInfoIndex : int
    {
        /// <summary>
        /// Numbering starts at 1, so DI_MACHINENUM is 2 and DI_RSCOM_BPS is 9, and no member has
        /// the value 0.
        /// </summary>
        DI_MANAGERS = 1,          //管理员数
        DI_MACHINENUM,             //设备编号
        DI_LANGAUGE,                     //语言
        DI_POWEROFF_TIME,        //断电延时关锁时间
        DI_LOCK_CTRL,         //锁控方式
        DI_GLOG_WARNING,         //告警记录阀值
        DI_SLOG_WARNING,//记录数的10%(超级记录阀值)
        DI_VERIFY_INTERVALS,     //验证闲置等待时间(开门等待时间)
        DI_RSCOM_BPS,            //串口波特率
    }

    /// <summary>
    /// 门锁状态类型
    /// </summary>
    public enum DoorStatus : int
    {
        DOOR_CONTROLRESET               = 0,    //控制器复位
        DOOR_OPEND                      = 1,    //门被打开
        DOOR_CLOSED                     = 2,    //门被关闭
        DOOR_COMMNAD                    = 3,    //接收命令
    };
    /// <summary>
    /// Uses the same four numbers as DoorStatus, so casting DoorStatus.DOOR_CLOSED to DoorState
    /// gives CLOSED.
    /// </summary>
    public enum DoorState : int
    {
        CONTROLRESET = 0,
        OPEND = 1,
        CLOSED = 2,
        COMMNAD = 3,
    };

    public enum ErrorCode : int
    {
        /// <summary>
        /// Only OK is positive, NOSUPPORT is 0 and every other code is negative; no member has -13,
        /// so casting -13 gives an unnamed value.
        /// </summary>
        OK                              = 1,    //操作成功
        NOSUPPORT                       = 0,    //不支持此操作
        UNKNOWNERROR                    = -1,   //未知错误
        NO_OPEN_COMM                    = -2,   //没有打开通讯口
        WRITE_FAIL                      = -3,   //写设备数据失败
        READ_FAIL                       = -4,   //读设备数据失败
        INVALID_PARAM                   = -5,   //非法的参数
        NON_CARRYOUT                    = -6,   //未能执行
        DATAARRAY_END                   = -7,   //数组读取结束
        DATAARRAY_NONE                  = -8,   //数组为空
        MEMORY                          = -9,   //内存缺乏
        MIS_PASSWORD                    = -10,   //密码错误（访问权限错误）
        MEMORYOVER                      = -11,   //存储器溢出
        DATADOUBLE                      = -12,   //数据重复
        MANAGEROVER			        	= -14,	//用户数溢出
        FPDATAVERSION			        = -15	//指纹数据版本不匹配
    }

    public enum EnableFlag : int
    {
        Disable = 0,
        Enable = 1,
    }
}
