namespace Selnetix.SmartSite.Struct
{
    /// <summary>
    /// 人员卡数据推送请求
    /// 模式1: 签到报警数据(有照片) cardAlarmsResult-0 or cardAlarmsResult-1 or cardAlarmsResult-2上传的数据 id,name,job,department,photo,iccid,sign,time,dealResult,place
    /// 模式2：定位/进出数据(无照片) cardDataPush-0(进出模式1) or cardDataPush-2(进出模式2) or cardDataPush-3(进出模式3)  or cardDangerPush(危险墙区域)上传的数据 id,name,job,department,iccid,sign,time,place
    /// 模式3：门禁进出数据(无照片) gateDataPushResult上传的数据 id,name,job,department,iccid,sign,time
    /// 模式4：卡心跳数据(采集器下线感知)上传的数据 id,uname,ujob,udepartment,uicc,onlineStatus,idCard
    /// 模式5：修改人员信息上传的数据 id,name,job,department,IDCard
    /// 模式6：门禁（进出）数据(有照片) cardGateDataPush - 0(门禁进出分离) or cardGateDataPush - 1(门禁进出合一)
    /// 模式7：门禁心跳数据需要返回值	需要返回值 gateHeartbeatForSmart  gateHeart 上传的数据 deviceId,doorStatus,floorStatus,time,gateId
    /// </summary>
    public enum CardAlarmType
    {
        /// <summary>
        /// 模式1: 签到报警数据(有照片)
        /// </summary>
        Mode1 = 1,
        /// <summary>
        /// 模式2: 定位/进出数据(无照片)
        /// </summary>
        Mode2 = 2,
        /// <summary>
        /// 模式3: 门禁进出数据(无照片)
        /// </summary>
        Mode3 = 3,
        /// <summary>
        /// 模式4: 卡心跳数据(采集器下线感知)
        /// </summary>
        Mode4 = 4,
        /// <summary>
        /// 模式5: 修改人员信息
        /// </summary>
        Mode5 = 5,
        /// <summary>
        /// 模式6: 门禁（进出）数据(有照片)
        /// </summary>
        Mode6 = 6,
        /// <summary>
        /// 模式7: 门禁心跳数据需要返回值
        /// </summary>
        Mode7 = 7,
    }

    /// <summary>
    /// 吊索/高支模上传类型
    /// </summary>
    public enum HighType
    {
        /// <summary>
        /// 正常上传
        /// </summary>
        Normal = 1,
        /// <summary>
        /// 离线上传
        /// </summary>
        Offline = 2,
        /// <summary>
        /// 报警上传
        /// </summary>
        Alarm = 3,

        /// <summary>
        /// Numbered after Alarm; the values are sent as numbers, so they must not be renumbered.
        /// </summary>
        EarlyWarning = 4,
    }

    /// <summary>
    /// 车辆员工类型:1农民工 2项目人员 3老员工
    /// </summary>
    public enum PersonnelSmartSiteType
    {
        /// <summary>
        /// The values 1 to 3 follow the summary above; changing them changes the stored data.
        /// </summary>
        ContractWorkers = 1,
        Manager = 2,
        BuildManager = 3

    }
    /// <summary>
    /// 进出场标志 1-进场;-1-出场
    /// </summary>
    public enum InOutSignSmartSiteType
    {
        /// <summary>
        /// Exit is -1 and entry is 1, so there is no zero value; a default instance holds an
        /// undefined value.
        /// </summary>
        OUT = -1,
        IN = 1
    }
}
