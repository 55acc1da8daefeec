using System;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 在线，运行状态
    /// </summary>
    public enum DeviceState
    {
        /// <summary>
        /// 未知，初始化时的状态
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 在线
        /// </summary>
        Online = 1,

        /// <summary>
        /// 未连接
        /// </summary>
        Offline = 2,

        /// <summary>
        /// 报警
        /// </summary>
        Alarm = 3,

        /// <summary>
        /// 紧急
        /// </summary>
        Urgent = 4
    }

    /// <summary>
    /// 门传感器状态
    /// </summary>
    public enum DoorSensorState
    {
        /// <summary>
        /// 开
        /// </summary>
        Open = 0,

        /// <summary>
        /// 关
        /// </summary>
        Close = 1
    }

    /// <summary>
    /// 门控制
    /// </summary>
    public enum DoorAction
    {
        /// <summary>
        /// 开门
        /// </summary>
        OpenDoor = 1,

        /// <summary>
        /// 关门
        /// </summary>
        CloseDoor = 2,

        /// <summary>
        /// 常开
        /// </summary>
        NormallyOpen = 3,

        /// <summary>
        /// 锁定
        /// </summary>
        Lock = 4,

        /// <summary>
        /// 解锁
        /// </summary>
        Unlock = 5
    }

    /// <summary>
    /// 对象类型
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// 未知对象
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 云服务器
        /// </summary>
        CloudService = 88,

        /// <summary>
        /// 警校端服务
        /// </summary>
        Police = 80,

        /// <summary>
        /// 警局端服务
        /// </summary>
        LocalPolice = 81,

        /// <summary>
        /// 数据服务器
        /// </summary>
        Service = -1,

        /// <summary>
        /// 设备服务器
        /// </summary>
        DeviceServer = 1,

        /// <summary>
        /// 组织结构
        /// </summary>
        Organize = 2,

        //--------------------
        //基础对象

        /// <summary>
        /// 容器对象
        /// </summary>
        Container = 3,


        /// <summary>
        /// 基础对象
        /// </summary>
        BaseObject = 4,

        //-----------------------
        //权限对象

        /// <summary>
        /// 权限对象
        /// </summary>
        PrivilegeObject = 5,

        //--------------------
        //容器对象

        /// <summary>
        /// 组对象
        /// </summary>
        Group = 6,

        /// <summary>
        /// 区对象
        /// </summary>
        Area = 7,

        /// <summary>
        /// 建筑对象
        /// </summary>
        Building = 8,

        /// <summary>
        /// 楼层对象
        /// </summary>
        Floor = 9,

        /// <summary>
        /// 室对象
        /// </summary>
        Room = 10,

        //--------------------
        //基础对象
        /// <summary>
        /// 虚拟设备
        /// </summary>
        Virtual = 11,

        /// <summary>
        /// 查询设备
        /// </summary>
        SearchDev = 12,

        //-----------------------
        //权限对象

        /// <summary>
        /// 权限根
        /// </summary>
        BaseAuthority = 13,

        /// <summary>
        /// 卡片管理器
        /// </summary>
        CardManager = 14,

        /// <summary>
        /// 未分配组
        /// </summary>
        NoDistributionGroup = 15,

        /// <summary>
        /// 地图
        /// </summary>
        Map=16,

        /// <summary>
        /// 考勤规则
        /// </summary>
        AttendanceRule = 17,

        /// <summary>
        /// 考勤班次
        /// </summary>
        AttendanceClasses = 18,

        /// <summary>
        /// 一卡通服务
        /// </summary>
        YKTService = 50,

        /// <summary>
        /// 应用服务器 
        /// </summary>
        AppService = 51,

        /// <summary>
        /// web服务器
        /// </summary>
        WebService = 52,

        //------------------
        //权限对象
        /// <summary>
        /// 操作员
        /// </summary>
        Operator = 20,

        /// <summary>
        /// 管理员
        /// </summary>
        Administrator = 21,

        /// <summary>
        /// 管理员组
        /// </summary>
        AdministratorGroup = 22,

        /// <summary>
        /// 超级管理员操作员
        /// </summary>
        SuperAdministrator = 23,

        /// <summary>
        /// 操作员组
        /// </summary>
        OperatorGroup = 24,

        //Device.Command---------------
        /// <summary>
        /// 设备基础对象
        /// </summary>
        Device = 100,

        /// <summary>
        /// 门对象
        /// </summary>
        Door = 101,

        /// <summary>
        /// 网络门禁设备
        /// </summary>
        MJNetDevice = 102,

        //V22------------------------
        /// <summary>
        /// 串口门禁设备
        /// </summary>
        MJSerialPortDevice = 103,

        //Device.DK402-------------------
        /// <summary>
        /// DK402设备对象
        /// </summary>
        DK402 = 201,

        /// <summary>
        /// S7设备对象
        /// </summary>
        S7 = 202,

        /// <summary>
        /// DK808设备对象
        /// </summary>
        DK808 = 203,

        /// <summary>
        /// 宝和设备
        /// </summary>
        BHCommDevice = 204,
        
        /// <summary>
        /// 宝和单门控制器设备
        /// </summary>
        BH801 = 205,

        /// <summary>
        /// 宝和双门控制器设备
        /// </summary>
        BH802 = 206,

        /// <summary>
        /// 宝和4门控制器设备
        /// </summary>
        BH804 = 207,

        /// <summary>
        /// 宝和单门脱机
        /// </summary>
        BL101 = 208,

        /// <summary>
        /// 宝和双门脱机
        /// </summary>
        BL201 = 209,

        /// <summary>
        /// 宝和4门脱机
        /// </summary>
        BL401 = 210,

        /// <summary>
        /// 宝和单门联机
        /// </summary>
        BR101 = 211,

        /// <summary>
        /// 宝和双门联机
        /// </summary>
        BR201 = 212,

        /// <summary>
        /// 宝和4门联机
        /// </summary>
        BR401 = 213,

        /// <summary>
        /// 威克希尔8810A 
        /// </summary>
        FC8810A  = 214,
        /// <summary>
        /// 威克希尔8820A
        /// </summary>
        FC8820A = 215,
        /// <summary>
        /// 威克希尔8840A 
        /// </summary>
        FC8840A = 216,
        /// <summary>
        /// 威克希尔5812T 
        /// </summary>
        MC5812T = 217,
        /// <summary>
        /// 威克希尔5824T 
        /// </summary>
        MC5824T = 218,
        /// <summary>
        /// 威克希尔5848T 
        /// </summary>
        MC5848T = 219,
        /// <summary>
        /// 威克希尔5812R
        /// </summary>
        MC5812R = 220,
        /// <summary>
        /// 威克希尔5824R 
        /// </summary>
        MC5824R = 221,
        /// <summary>
        /// 威克希尔5848R 
        /// </summary>
        MC5848R = 222,
        /// <summary>
        /// 威克希尔8910A
        /// </summary>
        FC8910A = 223,
        /// <summary>
        /// 威克希尔8920A
        /// </summary>
        FC8920A = 224,
        /// <summary>
        /// 威克希尔8940A
        /// </summary>
        FC8940A = 225,
        /// <summary>
        /// 威克希尔考勤机
        /// </summary>
        CU5816A = 226,
        /// <summary>
        /// 宝和门禁机
        /// </summary>
        BM601 = 227,
        /// <summary>
        /// 宝和门禁机联机
        /// </summary>
        BM602 = 228,
        /// <summary>
        /// 宝和门禁机四门联机
        /// </summary>
        BM604 = 229,

        //DK402门对象，设备对象
        /// <summary>
        /// DK402门对象
        /// </summary>
        DK402Door = 501,

        /// <summary>
        /// S7门对象
        /// </summary>
        S7Door = 502,

        /// <summary>
        /// DK808门对象
        /// </summary>
        DK808Door = 503,

        /// <summary>
        /// 宝和门对象
        /// </summary>
        BHCommDoor = 504,
        /// <summary>
        /// DK402 SP设备对象
        /// </summary>
        DK402_SP = 301,

        /// <summary>
        /// U20W
        /// </summary>
        U20W = 302,

        /// <summary>
        /// U20C
        /// </summary>
        U20C = 303,

        /// <summary>
        /// F390通用设备对象
        /// </summary>
        F390CommDevice = 400,

        /// <summary>
        /// F390通用门对象
        /// </summary>
        F390CommDoor = 401,

        /// <summary>
        /// F360
        /// </summary>
        F360 = 402,

        /// <summary>
        /// F370
        /// </summary>
        F370 = 403,

        /// <summary>
        /// F380
        /// </summary>
        F380 = 404,

        /// <summary>
        /// F390
        /// </summary>
        F390 = 405,

        /// <summary>
        /// F371
        /// </summary>
        F371 = 406,

        /// <summary>
        /// F392
        /// </summary>
        F392 = 407,

        /// <summary>
        /// F372
        /// </summary>
        F372 = 408,

        /// <summary>
        /// F398通用设备对象
        /// </summary>
        F398CommDevice = 410,

        /// <summary>
        /// F395
        /// </summary>
        F395 = 411,

        /// <summary>
        /// F398
        /// </summary>
        F398 = 412,

        /// <summary>
        /// F398通用门对象
        /// </summary>
        F398CommDoor = 413,

        /// <summary>
        /// F397
        /// </summary>
        F397 = 414,
        /// <summary>
        /// F396门设备
        /// </summary>
        F396Device = 416,
        /// <summary>
        /// F396门禁门设备
        /// </summary>
        F396Door = 417,
        /// <summary>
        /// F394
        /// </summary>
        F394Device = 418,
        //监控设备

        /// <summary>
        /// 视频设备
        /// </summary>
        Video = 600,

        /// <summary>
        /// LED设备
        /// </summary>
        LED = 601,

        //人员
        /// <summary>
        /// 人员
        /// </summary>
        Personnel = 1001,

        //权限
        /// <summary>
        /// 卡片
        /// </summary>
        Card = 1101,

        /// <summary>
        /// 卡片授权
        /// </summary>
        CardAuthorize = 1102,

        /// <summary>
        /// 摆动卡片
        /// </summary>
        SwingCard = 1103,

        //未知
        /// <summary>
        /// 其他对象
        /// </summary>
        Other = 8000
    }

    /// <summary>
    /// 本地列表类型
    /// </summary>
    public enum TableType
    {
        /// <summary>
        /// 卡片信息表
        /// </summary>
        CardInfo = 2,

        /// <summary>
        /// 门表
        /// </summary>
        Door = 3,

        /// <summary>
        /// 网络设备
        /// </summary>
        NetDevice = 4,

        /// <summary>
        /// 基础对象
        /// </summary>
        ObjectInfo = 5,

        /// <summary>
        /// 人员表
        /// </summary>
        Personnel = 6,

        /// <summary>
        /// 关系表
        /// </summary>
        Relation = 7,

        /// <summary>
        /// 摆卡表
        /// </summary>
        SwingCard = 8,

    }

    /// <summary>
    /// 上课响铃时间类型
    /// </summary>
    [Flags]
    public enum StartUpFuncType
    {
        /// <summary>
        /// 设备时间
        /// </summary>
        DeviceTime = 0x01,
        /// <summary>
        /// 采集记录
        /// </summary>
        GatherRecord = 0x02
    }

    /// <summary>
    /// 权限对象类型
    /// </summary>
    public enum PrivilegeType
    {
        /// <summary>
        /// 用户管理
        /// </summary>
        UserManager = 1,
        /// <summary>
        /// 权限管理
        /// </summary>
        PrivilegeManager = 2,
        /// <summary>
        /// 设备管理
        /// </summary>
        DeviceManager = 4,
        /// <summary>
        /// 人员管理
        /// </summary>
        PersonnelManager = 5,
        /// <summary>
        /// 授权管理
        /// </summary>
        AuthorizeManager = 6,
        /// <summary>
        /// 监控管理
        /// </summary>
        MonitorManager = 7,
        /// <summary>
        /// 考勤管理
        /// </summary>
        AttendanceManager = 8
    }

    /// <summary>
    /// 监控类别
    /// </summary>
    public enum MonitorType
    {
        /// <summary>
        /// 设备
        /// </summary>
        Device=1,
        /// <summary>
        /// 开门按钮
        /// </summary>
        OutDoorSwitch=2,
        /// <summary>
        /// 门传感器
        /// </summary>
        DoorSensor=3,
        /// <summary>
        /// 软件
        /// </summary>
        Software=4,
        /// <summary>
        /// 告警
        /// </summary>
        Alarm=5,
        /// <summary>
        /// 系统
        /// </summary>
        System=6
    }
    
    /// <summary>
    /// 语音类型
    /// </summary>
    public enum SpeechSoundType
    {
        /// <summary>
        /// 非法时段
        /// </summary>
        Illegality = 1,
        /// <summary>
        /// 火灾报警
        /// </summary>
        FireAlarm=2,
        /// <summary>
        /// 胁迫
        /// </summary>
        Coerce=3,
        /// <summary>
        /// 开门超时
        /// </summary>
        OpenDoorTimeout=4,
        /// <summary>
        /// 锁定
        /// </summary>
        Lock=5,
        /// <summary>
        /// 黑名单 
        /// </summary>
        Black=6,
        /// <summary>
        /// 烟雾
        /// </summary>
        Smog=7,
        /// <summary>
        /// 防盗
        /// </summary>
        GuardAgainstTheft = 8,
        /// <summary>
        /// 门传感器
        /// </summary>
        DoorSensor = 9
    }

    /// <summary>
    /// 视频设备类型
    /// </summary>
    public enum VideoBrand
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown=0,
        /// <summary>
        /// 大华
        /// </summary>
        MELNONEX=1,
        /// <summary>
        /// 海康
        /// </summary>
        HIK_VISON=2,
        /// <summary>
        /// 通用IPC
        /// </summary>
        IPC=3
    }

    /// <summary>
    /// 视频设备码流类型
    /// </summary>
    public enum VideoChannl
    {
        /// <summary>
        /// 标清
        /// </summary>
        SD=1,
        /// <summary>
        /// 高清
        /// </summary>
        HD=2
    }

    /// <summary>
    /// 视频门禁联动方式
    /// </summary>
    public enum VideoDoorMode
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 进
        /// </summary>
        EnterTheDoor,
        /// <summary>
        /// 出
        /// </summary>
        LeaveTheDoor
    }

    /// <summary>
    /// 逐日或逐周的类型
    /// </summary>
    public enum AutoGatherType
    {
        /// <summary>
        /// 时间
        /// </summary>
        Time,
        /// <summary>
        /// 天
        /// </summary>
        Day
    }

    /// <summary>
    /// 考勤忽视工作的类型
    /// </summary>
    public enum NeglectWorkType
    {
        /// <summary>
        /// 不忽略
        /// </summary>
        None,
        /// <summary>
        /// 部分时间
        /// </summary>
        CurrentNeglect,
        /// <summary>
        /// 一整天
        /// </summary>
        AllDay,
        /// <summary>
        /// 自定义
        /// </summary>
        Diy
    }

    /// <summary>
    /// 考勤日期类型
    /// </summary>
    public enum RecessDayMode
    {
        /// <summary>
        /// 周
        /// </summary>
        DayOfWeek,
        /// <summary>
        /// 日期
        /// </summary>
        Date
    }

    /// <summary>
    /// 考勤日志状态
    /// </summary>
    public enum PatrolResultType
    {
        /// <summary>
        /// 正常
        /// </summary>
        OK,
        /// <summary>
        /// 缺勤
        /// </summary>
        LeaveOut,

        /// <summary>
        /// 迟到
        /// </summary>
        BeLate,
        
        /// <summary>
        /// 早退
        /// </summary>
        Advance,
        /// <summary>
        /// 补签
        /// </summary>
        SignCard,
        /// <summary>
        /// 其他
        /// </summary>
        Other
    }

    /// <summary>
    /// 请假类型
    /// </summary>
    public enum AskForLeaveType
    {
        /// <summary>
        /// 事假
        /// </summary>
        CasualLeave = 1,
        /// <summary>
        /// 带薪假
        /// </summary>
        PaidLeave = 2,
        /// <summary>
        /// 病假
        /// </summary>
        SickLeave = 3,
        /// <summary>
        /// 婚假
        /// </summary>
        MarriageLeave = 4,
        /// <summary>
        /// 产假
        /// </summary>
        MaternityLeave = 5,
        /// <summary>
        /// 陪护假
        /// </summary>
        AccompanyMaternityLeave = 6,
        /// <summary>
        /// 休假
        /// </summary>
        YearLeave = 7,
        /// <summary>
        /// 调休
        /// </summary>
        TakeWorkingDaysOff = 8,
        /// <summary>
        /// 丧假
        /// </summary>
        BereavementLeave = 9,
        /// <summary>
        /// 工伤
        /// </summary>
        Injury = 10,
        /// <summary>
        /// 其他
        /// </summary>
        OtherLeave = 11
    }

    /// <summary>
    /// 考勤补签类型
    /// </summary>
    public enum AttendanceSignCardType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown=0,
        /// <summary>
        /// 请假
        /// </summary>
        AskForLeave = 1,
        /// <summary>
        /// 出差
        /// </summary>
        Trip = 2,
        /// <summary>
        /// 签卡
        /// </summary>
        SignCard = 3
    }

    /// <summary>
    /// 补签原因
    /// </summary>
    public enum SignCardCauseType
    {
        /// <summary>
        /// 忘记打卡
        /// </summary>
        ForgetBrushCard = 1,
        /// <summary>
        /// 个人原因
        /// </summary>
        PersonalReasons = 2,
        /// <summary>
        /// 通知外出
        /// </summary>
        GoOut = 3,
        /// <summary>
        /// 设备原因
        /// </summary>
        DeviceHitch = 4,
        /// <summary>
        /// 公司原因
        /// </summary>
        CompanyReason = 5
    }

    /// <summary>
    /// 补签类型
    /// </summary>
    public enum SignCardType
    {
        /// <summary>
        /// 单条
        /// </summary>
        Single = 1,
        /// <summary>
        /// 全天
        /// </summary>
        AllDay = 2
    }

    /// <summary>
    /// 上下班打卡模式
    /// </summary>
    public enum AttendanceBrushCardMode
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,
        /// <summary>
        /// 上班
        /// </summary>
        OnDuty = 1,
        /// <summary>
        /// 下班
        /// </summary>
        OffDuty = 2,
        /// <summary>
        /// 上下班
        /// </summary>
        Arbitrarily = 3,
        /// <summary>
        /// 不打卡
        /// </summary>
        NoBrushCard = 4,
        /// <summary>
        /// 弹性时间
        /// </summary>
        ElasticityWork = 5
    }

    /// <summary>
    /// 日志级别
    /// </summary>
    public enum OperatorLogType
    {
        /// <summary>
        /// 通信日志
        /// </summary>
        Comm = 0,

        /// <summary>
        /// SDK日志
        /// </summary>
        SDK = 1,

        /// <summary>
        /// DK402
        /// </summary>
        DK402 = 2,

        /// <summary>
        /// S7
        /// </summary>
        S7 = 3,
        
        /// <summary>
        /// 宝和
        /// </summary>
        BL_BH = 4,
        /// <summary>
        /// 指纹
        /// </summary>
        Finger = 5,
        /// <summary>
        /// LED
        /// </summary>
        LED = 6,
        /// <summary>
        /// 考勤机
        /// </summary>
        CU5816A = 7,
    }

    /// <summary>
    /// 通信类型
    /// </summary>
    public enum CommunicationType
    {
        /// <summary>
        /// TCP
        /// </summary>
        Tcp = 0,
        /// <summary>
        /// RS485
        /// </summary>
        RS485 = 1,
    }

    /// <summary>
    /// 处理状态
    /// </summary>
    public enum OperateStatus
    {
        /// <summary>
        /// 未处理
        /// </summary>
        Untreated = 0,
        /// <summary>
        /// 已处理
        /// </summary>
        Processed = 1
    }

    /// <summary>
    /// 操作
    /// </summary>
    public enum CmdType
    {
        /// <summary>
        /// 增加
        /// </summary>
        Add = 1,
        /// <summary>
        /// 修改
        /// </summary>
        Modify = 2,
        /// <summary>
        /// 删除
        /// </summary>
        Delete = 3
    }

    /// <summary>
    /// 授权操作
    /// </summary>
    public enum AuthorizeAction
    {
        /// <summary>
        /// 增加
        /// </summary>
        Add = 0,
        /// <summary>
        /// 删除
        /// </summary>
        Remove = 1,
        /// <summary>
        /// 全部增加
        /// </summary>
        AllAdd = 2,
        /// <summary>
        /// 全部删除
        /// </summary>
        AllRemove = 3
    }

    /// <summary>
    /// 操作选项
    /// </summary>
    [Flags]
    public enum PrivilegeTag
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,
        /// <summary>
        /// 浏览
        /// </summary>
        Browse = 0x01,
        /// <summary>
        /// 增加
        /// </summary>
        Add = 0x02,
        /// <summary>
        /// 删除
        /// </summary>
        Delete = 0x04,
        /// <summary>
        /// 修改
        /// </summary>
        Modify = 0x08
    }

    /// <summary>
    /// 设备连接状态
    /// </summary>
    public enum DeviceConnState
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 未添加
        /// </summary>
        NoAdd = 1,

        /// <summary>
        /// 已添加
        /// </summary>
        AlreadyAdd = 2,

        /// <summary>
        /// 已连接
        /// </summary>
        AlreadConnect = 3,

        /// <summary>
        /// 未连接
        /// </summary>
        NoConnect = 4
    }

    /// <summary>
    /// 关键1~3
    /// </summary>
    public enum NationType
    {
        /// <summary>
        /// Default value, meaning no category is set.
        /// </summary>
        None=0,
        /// <summary>
        /// 非关键人群
        /// </summary>
        Key1=1,
        /// <summary>
        /// 重点监控人群
        /// </summary>
        Key2=2,
        /// <summary>
        /// 涉稳人群1
        /// </summary>
        Key3=3,
        /// <summary>
        /// 涉稳人群2
        /// </summary>
        Key4=4,
        /// <summary>
        /// 涉稳人群3
        /// </summary>
        Key5=5,
        /// <summary>
        /// 涉稳人群4
        /// </summary>
        Key6=6,
        /// <summary>
        /// 涉稳人群5
        /// </summary>
        Key7=7,
        /// <summary>
        /// 涉稳人群6
        /// </summary>
        Key8=8,
        /// <summary>
        /// 涉稳人群7
        /// </summary>
        Key9=9,
        /// <summary>
        /// 涉稳人群8
        /// </summary>
        Key10=10,
        /// <summary>
        /// 涉稳人群9
        /// </summary>
        Key11=11,
        /// <summary>
        /// 涉稳人群10
        /// </summary>
        Key12=12,
        /// <summary>
        /// 涉稳人群11
        /// </summary>
        Key13=13,
        /// <summary>
        /// 涉稳人群12
        /// </summary>
        Key14=14,
        /// <summary>
        /// 涉稳人群13
        /// </summary>
        Key15=15,
        /// <summary>
        /// 涉稳人群14
        /// </summary>
        Key16=16,
        /// <summary>
        /// 涉稳人群15
        /// </summary>
        Key17=17,
        /// <summary>
        /// 涉稳人群16
        /// </summary>
        Key18=18,
        /// <summary>
        /// 涉稳人群17
        /// </summary>
        Key19=19,
        /// <summary>
        /// 涉稳人群18
        /// </summary>
        Key20=20,
        /// <summary>
        /// 涉稳人群19
        /// </summary>
        Key21=21,
        /// <summary>
        /// 涉稳人群20
        /// </summary>
        Key22=22,
        /// <summary>
        /// 涉稳人群21
        /// </summary>
        Key23=23,
        /// <summary>
        /// 涉稳人群22
        /// </summary>
        Key24=24,
        /// <summary>
        /// 涉稳人群23
        /// </summary>
        Key25=25,
        /// <summary>
        /// 涉稳人群24
        /// </summary>
        Key26=26,
        /// <summary>
        /// 涉稳人群25
        /// </summary>
        Key27=27,
        /// <summary>
        /// 涉稳人群26
        /// </summary>
        Key28=28,
        /// <summary>
        /// 涉稳人群27
        /// </summary>
        Key29=29,
        /// <summary>
        /// 涉稳人群28
        /// </summary>
        Key30=30,
        /// <summary>
        /// 涉稳人群29
        /// </summary>
        Key31=31,
        /// <summary>
        /// 涉稳人群30
        /// </summary>
        Key32=32,
        /// <summary>
        /// 涉稳人群31
        /// </summary>
        Key33=33,
        /// <summary>
        /// 涉稳人群32
        /// </summary>
        Key34=34,
        /// <summary>
        /// 涉稳人群33
        /// </summary>
        Key35=35,
        /// <summary>
        /// 涉稳人群34
        /// </summary>
        Key36=36,
        /// <summary>
        /// 涉稳人群35
        /// </summary>
        Key37=37,
        /// <summary>
        /// 涉稳人群36
        /// </summary>
        Key38=38,
        /// <summary>
        /// 涉稳人群37
        /// </summary>
        Key39=39,
        /// <summary>
        /// 涉稳人群38
        /// </summary>
        Key40=40,
        /// <summary>
        /// 涉稳人群39
        /// </summary>
        Key41=41,
        /// <summary>
        /// 涉稳人群40
        /// </summary>
        Key42=42,
        /// <summary>
        /// 涉稳人群41
        /// </summary>
        Key43=43,
        /// <summary>
        /// 涉稳人群42
        /// </summary>
        Key44=44,
        /// <summary>
        /// 涉稳人群43
        /// </summary>
        Key45=45,
        /// <summary>
        /// 涉稳人群44
        /// </summary>
        Key46=46,
        /// <summary>
        /// 涉稳人群45
        /// </summary>
        Key47=47,
        /// <summary>
        /// 涉稳人群46
        /// </summary>
        Key48=48,
        /// <summary>
        /// 涉稳人群47
        /// </summary>
        Key49=49,
        /// <summary>
        /// 涉稳人群48
        /// </summary>
        Key50=50,
        /// <summary>
        /// 涉稳人群49
        /// </summary>
        Key51=51,
        /// <summary>
        /// 涉稳人群50
        /// </summary>
        Key52=52,
        /// <summary>
        /// 涉稳人群51
        /// </summary>
        Key53=53,
        /// <summary>
        /// 涉稳人群52
        /// </summary>
        Key54=54,
        /// <summary>
        /// 涉稳人群53
        /// </summary>
        Key55=55,
        /// <summary>
        /// 涉稳人群54
        /// </summary>
        Key56=56,
        /// <summary>
        /// 涉稳人群55
        /// </summary>
        Key57=57
    }

    /// <summary>
    /// 性别
    /// </summary>
    public enum SexType
    {
        /// <summary>
        /// 男
        /// </summary>
        Man,
        /// <summary>
        /// 女
        /// </summary>
        Woman
    }

    /// <summary>
    /// 证件类型
    /// </summary>
    public enum CredentialsType
    {
        /// <summary>
        /// 身份证
        /// </summary>
        IDCard,
        /// <summary>
        /// 护照
        /// </summary>
        Passport,
        /// <summary>
        /// 军官证
        /// </summary>
        MilitaryCard,
        /// <summary>
        /// 港澳通行证
        /// </summary>
        HKMacaoIDCard,
        /// <summary>
        /// 其他
        /// </summary>
        Other
    }

    /// <summary>
    /// 户籍类型
    /// </summary>
    public enum HouseholdType
    {
        /// <summary>
        /// 农业
        /// </summary>
        Agriculture,
        /// <summary>
        /// 城镇
        /// </summary>
        City
    }

    /// <summary>
    /// 政治面貌类型
    /// </summary>
    public enum PoliticalStatusType
    {
        /// <summary>
        /// 群众
        /// </summary>
        TheMasses,
        /// <summary>
        /// 共青团员
        /// </summary>
        CYL,
        /// <summary>
        /// 中共党员
        /// </summary>
        PartyMember
    }

    /// <summary>
    /// 文化程度类型
    /// </summary>
    public enum EducationType
    {
        /// <summary>
        /// 高中
        /// </summary>
        MiddleSchool,
        /// <summary>
        /// 中专
        /// </summary>
        HighSchool,
        /// <summary>
        /// 专科
        /// </summary>
        JuniorCollege,
        /// <summary>
        /// 本科
        /// </summary>
        UndergraduateCourse,
        /// <summary>
        /// 研究生
        /// </summary>
        Postgraduate,
        /// <summary>
        /// 硕士
        /// </summary>
        Master,
        /// <summary>
        /// 博士
        /// </summary>
        Doctor,
        /// <summary>
        /// 其他
        /// </summary>
        Other
    }

    /// <summary>
    /// ExType
    /// </summary>
    public enum ExType
    {
        /// <summary>
        /// 职务
        /// </summary>
        Job=1,
        /// <summary>
        /// 人员类别
        /// </summary>
        PersonnelType=2
    }

    /// <summary>
    /// 删除时间类型
    /// </summary>
    public enum DeleteTimeType
    {
        /// <summary>
        /// 一个月前
        /// </summary>
        OneMonthAgo,
        /// <summary>
        /// 三个月前
        /// </summary>
        ThreeMonthAgo,
        /// <summary>
        /// 半年前
        /// </summary>
        HalfAYearAgo,
        /// <summary>
        /// 一年前
        /// </summary>
        OneYearAgo,
        /// <summary>
        /// 无
        /// </summary>
        NoDelete
    }

    /// <summary>
    /// 安全问题
    /// </summary>
    public enum PwdQuestion
    {
        /// <summary>
        /// 未知初始化
        /// </summary>
        Unknown=0,
        /// <summary>
        /// These follow Unknown, so their values run from 1 to 8.
        /// </summary>
        Question1,
        Question2,
        Question3,
        Question4,
        Question5,
        Question6,
        Question7,
        Question8
    }

    /// <summary>
    /// 学历类型
    /// </summary>
    public enum AcademicDegreeType
    {
        /// <summary>
        /// 学士
        /// </summary>
        Scholar,
        /// <summary>
        /// 硕士
        /// </summary>
        Master,
        /// <summary>
        /// 博士
        /// </summary>
        Doctor,
        /// <summary>
        /// 其他
        /// </summary>
        Other
    }
}
