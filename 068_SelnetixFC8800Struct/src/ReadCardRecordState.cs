namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 读卡记录状态
    /// </summary>
    public enum ReadCardRecordState
    {

        /// <summary>
        /// 有效开门(读卡<X>有效开门)
        /// </summary>
        ValidOpenDoor = 0x01,

        /// <summary>
        /// 离线密码开门(<X>离线密码开门)
        /// </summary>
        PwdOpenDoor,

        /// <summary>
        /// 卡片+密码开门(<X>卡片(M1)+密码开门)
        /// </summary>
        CardAndPwd,

        /// <summary>
        /// 手动卡片+密码开门(<X>手动卡片(非M1)+密码开门)
        /// </summary>
        HandCardAndPwd,
        /// <summary>
        /// 首卡开门(<X>首卡开门)
        /// </summary>
        FistCardOpenDoor,
        /// <summary>
        /// 门常开(<X>门常开)
        /// </summary>
        DoorNormallyOpen,
        /// <summary>
        /// 多卡开门(MutiCardOpenDoor | 规则于29- 寄存器中设置<X>多卡开门)
        /// </summary>
        MutiCardOpenDoor,
        /// <summary>
        /// 重复卡读卡(重复读卡 <参考时间内相同卡号> <X>重复卡读卡)
        /// </summary>
        RepeatReadCard,
        /// <summary>
        /// 权限过期(卡片过期(卡上 52-YYMMDDHHSS 结束时间))
        /// </summary>
        ValidityExpire,
        /// <summary>
        /// 当前时段无效(卡片权限号不合法：<X>当前时段无效)
        /// </summary>
        DoorTimeIntervalExpire,
        /// <summary>
        /// 周节假日无效(<X>周节假日无效)
        /// </summary>
        HolidayInvalid,
        /// <summary>
        /// 无效卡(<X>无效卡)
        /// </summary>
        InvalidCard,
        /// <summary>
        /// 防盗布防撤防卡(<X>防盗布/撤防卡)
        /// </summary>
        KeepWatchCard,
        /// <summary>
        /// 系统挂锁(<X>系统挂锁)
        /// </summary>
        SurveyLocked,
        /// <summary>
        /// 次数无效(权限次数小于等于0)
        /// </summary>
        NoValidCount,
        /// <summary>
        /// 防潜返潜模式(<X>防潜返潜卡)
        /// </summary>
        FQH,
        /// <summary>
        /// 密码无效
        /// </summary>
        PwdError,
        /// <summary>
        /// 卡片+密码无效
        /// </summary>
        PwdAndCardPwdError,
        /// <summary>
        /// 卡或密码挂锁开门
        /// </summary>
        LockedCardOrPwdOpenDoor,
        /// <summary>
        /// 密码挂锁开门
        /// </summary>
        LockedPwdOpenDoor,
        /// <summary>
        /// 非首卡未开门直接刷正常卡
        /// </summary>
        FirstCardNoOpenDoor,
        /// <summary>
        /// 挂失卡
        /// </summary>
        LossCard,
        /// <summary>
        /// 黑名单卡
        /// </summary>
        BlackListCard,
        /// <summary>
        /// 防反潜控制
        /// </summary>
        DoorLimitNoEntrance,
        /// <summary>
        /// 卡片布防中
        /// </summary>
        OpenBFState,
        /// <summary>
        /// 卡片进入撤防中
        /// </summary>
        CacelBFState,
        /// <summary>
        /// 密码进行布防中
        /// </summary>
        OpenBFState_Pwd,
        /// <summary>
        /// 密码进行撤防中
        /// </summary>
        CacelBFState_Pwd,
        /// <summary>
        /// 卡或密码连锁
        /// </summary>
        InterlockingCardOrPwdOpenDoor,
        /// <summary>
        /// 密码连锁
        /// </summary>
        InterlockingPwdOpenDoor,
        /// <summary>
        /// 所有卡开门
        /// </summary>
        AllCardOpenDoor,
        /// <summary>
        /// 多卡-组内等待
        /// </summary>
        MutiCardOpenDoor_Wait,
        /// <summary>
        /// 多卡组类别错误
        /// </summary>
        MutiCardOpenDoor_GroupError,
        /// <summary>
        /// 未刷入首卡刷卡无效
        /// </summary>
        NoFirstCardBrushCardInvalid,
        /// <summary>
        /// 设置首卡后密码无效
        /// </summary>
        NOFirstCardPwdInvalid,
        /// <summary>
        /// 禁止刷卡开门
        /// </summary>
        ProhibitBrushCardOpenDoor,
        /// <summary>
        /// 禁止密码开门
        /// </summary>
        ProhibitPwdOpenDoor,

        /// <summary>
        /// 递减递增门内等待
        /// </summary>
        DoorInnerBrushCardWait,
        /// <summary>
        /// 递减递增门外等待
        /// </summary>
        DoorOutsideBrushCardWait,
        /// <summary>
        /// 清空权限次数后请刷门内管理卡开门或则刷门内开门卡开门 - 清空权限次数后请刷门内管理卡
        /// </summary>
        PleaseBrushManagerCard,
        /// <summary>
        /// 清空权限次数后请刷门内管理卡开门或则刷门内开门卡开门
        /// </summary>
        PleaseNormalCard,
        /// <summary>
        /// 非首卡无密码开门
        /// </summary>
        NoFirstCardNoPwdOpenDoor,
        /// <summary>
        /// 控制器无效刷卡开门
        /// </summary>
        ControllerInvalid_BrushCard,

        /// <summary>
        /// 控制器无效密码开门
        /// </summary>
        ControllerInvalid_Pwd,

        /// <summary>
        /// 开门权限有效期即将到期
        /// </summary>
        OpenDoorValidityPeriodIsAboutToExpire,
        /// <summary>
        /// 从控制器开门，主控制器未连接
        /// </summary>
        MainCtrNoConnected = 47,
        /// <summary>
        /// 区域防潜返潜控制
        /// </summary>
        AreaFQH,

        /// <summary>
        /// 区域判断无当前区域
        /// </summary>
        AreaInterlocking,

        /// <summary>
        /// 没有人脸识别
        /// </summary>
        NoFaceRecognition=0xFE,
        /// <summary>
        /// 人脸识别
        /// </summary>
        FaceRecognition =0xFF
    }
}
