using System;
using System.Runtime.InteropServices;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// F370_390SDK SDK
    /// </summary>
    public static class F370_390_SDK
    {
        /// <summary>
        /// 授权号，20110622之前出厂的机器使用
        /// </summary>
        public const int License = 5912;
        /// <summary>
        /// 授权号，20110622之后出厂的机器使用
        /// </summary>
        public const int LicenseV2 = 1261;

        #region Connect or Disconnect device
        /// <summary>
        /// 生成通讯连接标识 : 通过本机串口与设备进行通讯 
        /// </summary>
        /// <param name="anMachineNo">设备机号，一般为1</param>
        /// <param name="anComPort">串口操作编号 ,通常为1</param>
        /// <param name="anBaudRate">波特率,固定为38400</param>
        /// <param name="astrTelNumber">设备电话号码,如需拨号则填入电话号码 不需拨号则填null</param>
        /// <param name="anWaitDialTime">设备等待拨号的时间，单位为毫秒，不需拨号则填0</param>
        /// <param name="anLicense">20110622之前出厂的机器填写5912，在此日期之后出厂的机器填1261</param>
        /// <param name="anComTimeOut">超时退出时间</param>
        /// <returns>返回连接的机号索引</returns>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_ConnectComm(int anMachineNo,int anComPort,int anBaudRate,string astrTelNumber,int anWaitDialTime,int anLicense,int anComTimeOut);
        
        /// <summary>
        /// 生成通讯连接标识 : 通过以太网与设备进行通讯 
        /// </summary>
        /// <param name="anMachineNo">设备机号，一般为1</param>
        /// <param name="astrIpAddress">设备IP地址</param>
        /// <param name="anNetPort">端口地址 一般是5005 部分是 7005 ，8000 ，9000，可以改界面设置看设备的具体端口</param>
        /// <param name="anTimeOut">等待时间毫秒单位</param>
        /// <param name="anProtocolType">网络协议 0代表TCP 1代表UDP </param>
        /// <param name="anNetPassword">密码</param>
        /// <param name="anLicense">授权</param>
        /// <returns>返回连接的机号索引</returns>

        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_ConnectNet(int anMachineNo,  string astrIpAddress, int anNetPort, int anTimeOut,int anProtocolType, int anNetPassword, int anLicense);
        
        /// <summary>
        /// 生成通讯连接标识 : 通过 USB 与设备进行通讯 
        /// </summary>
        /// <param name="anMachineNo">设备机号，一般为1</param>
        /// <param name="anLicense">授权</param>
        /// <returns>返回连接的机号索引</returns>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_ConnectUSB(int anMachineNo,int anLicense);
        
        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="anHandleIndex"> 由FK_ConnectComm / FK_ConnectNet / FK_ConnectUSB 函数返回的索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static void FK_DisConnect(int anHandleIndex);
        
        /// <summary>
        /// 获得函数调用时的错误号 ，函数原型： FK_GetLastError（int anHandleIndex）;
        /// </summary>
        /// <param name="anHandleIndex">传入索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetLastError(int anHandleIndex);
        #endregion

        #region  机具工作状态控制函数

        /// <summary>
        /// 使机器设备禁用或启用,您可以使用程序禁用设备,不允许用户登记和考勤. 函数原型
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnableFlag">控制标志： 0 代表设备处于禁用状态，用户不可登记与考勤。  1代表设备处于启用状态，用户可登记与考勤.</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_EnableDevice(int anHandleIndex , byte anEnableFlag);
        
        /// <summary>
        /// 机器冷重启，越权使用。
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static void FK_PowerOnAllDevice( int anHandleIndex);

        /// <summary>
        /// 关闭设备 函数原型： FK_PowerOffDevice(int anHandleIndex);
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_PowerOffDevice(int anHandleIndex);
        
        /// <summary>
        ///  可操作如下 多个状态 如 需得到管理员人数就是 FK_GetDeviceStatus(nHandleIndex, GET_MANAGERS , ref nValue)
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anStatusIndex">功能类型索引号</param>
        /// <param name="apnValue">得到当机器中特定数据值</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetDeviceStatus( int anHandleIndex, int anStatusIndex , ref int apnValue );
        
        /// <summary>
        /// 读取设备时间
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnDateTime">时间指针</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetDeviceTime(int anHandleIndex , ref DateTime apnDateTime);
        
        /// <summary>
        /// 设置设备时间
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anDateTime">时间</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetDeviceTime(int anHandleIndex , DateTime anDateTime);
        #endregion

        #region  机具设置参数函数(重要参数)

        /// <summary>
        /// 得到机具设备各种工作参数值
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anInfoIndex">参数索引号</param>
        /// <param name="apnValue">参数值</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetDeviceInfo(int anHandleIndex , int anInfoIndex, ref int apnValue );
        
        /// <summary>
        /// 设置机具设备各种工作参数值
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anInfoIndex">参数索引号</param>
        /// <param name="anValue">参数值</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetDeviceInfo(int anHandleIndex , int anInfoIndex, int anValue );
        #endregion

        #region  机具产品类信息操作函数

        /// <summary>
        /// 获得机具产品的基本信息
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anDataIndex">据默认类型索引号</param>
        /// <param name="apstrValue">当前类型的值返回</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetProductData(int anHandleIndex , int anDataIndex, 
            [MarshalAs(UnmanagedType.LPStr)]ref string apstrValue );
        #endregion

        #region  机具考勤记录(日志)数据操作函数

        /// <summary>
        /// 读取设备已存储的记录.
        /// 调用完此函数，必须循环调用 FK_…GetLogData读出设备记录，
        /// 再调用 FK_Enable(MachineIndex,TRUE)启用设备。
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anReadMark">默认类型索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_LoadSuperLogData(int anHandleIndex , int anReadMark);
        
        /// <summary>
        /// 通过USB读取文件记录.
        /// 调用完了此函数，必须循环调用 FK_…GetLogData读出设备记录。
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="astrFilePath">路径</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBLoadSuperLogDataFromFile(int anHandleIndex, string astrFilePath);
       
        /// <summary>
        /// 得到设备中的管理记录
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnSEnrollNumber">操作工号</param>
        /// <param name="apnGEnrollNumber">被操作工号</param>
        /// <param name="apnMachinePrivilege">权限级别</param>
        /// <param name="apnBackupNumber">操作方式</param>
        /// <param name="apnDateTime">操作日期</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetSuperLogData(int anHandleIndex,ref int apnSEnrollNumber , ref int apnGEnrollNumber , ref int apnMachinePrivilege , ref int apnBackupNumber , ref DateTime apnDateTime);
        
        /// <summary>
        /// 清空设备所有管理记录.
        /// 一般在读取考勤记录成功后执行，如不需要保留设备中的考勤记录，可清除
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_EmptySuperLogData(int anHandleIndex);
        
        /// <summary>
        /// 读取设备已存储的记录.
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anReadMark">类型索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_LoadGeneralLogData(int anHandleIndex , int anReadMark);
        
        /// <summary>
        /// 通过USB读取文件记录.
        /// 调用完了此函数，必须循环调用 FK_…GetLogData读出设备记录。
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="astrFilePath">文件路径</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBLoadGeneralLogDataFromFile(int anHandleIndex, string astrFilePath);
        
        /// <summary>
        /// 从记录指针中读取一条考勤的记录
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnEnrollNumber">登记工号</param>
        /// <param name="apnVerifyMode">验证方式</param>
        /// <param name="apnInOutMode">进出状态</param>
        /// <param name="apnDateTime">变量的考勤时间</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetGeneralLogData(int anHandleIndex , ref int apnEnrollNumber , ref int apnVerifyMode , ref int apnInOutMode , ref DateTime apnDateTime);
        
        /// <summary>
        /// 清空设备所有记录
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_EmptyGeneralLogData(int anHandleIndex);
        #endregion

        #region  用户(指纹登记)资料库操作函数

        /// <summary>
        /// 禁用\启用/设备中已登记的指纹
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        /// <param name="anEnableFlag">禁用\启用/工作标志，0为禁用，1为启用</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_EnableUser(int anHandleIndex , int anEnrollNumber , int anBackupNumber , int anEnableFlag);
        
        /// <summary>
        /// 更改指定用户的权限级别
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        /// <param name="anMachinePrivilege">权限级别</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_ModifyPrivilege(int anHandleIndex , int anEnrollNumber , int anBackupNumber , int anMachinePrivilege);
        
        /// <summary>
        /// 取消所有管理员的权限
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_BenumbAllManager(int anHandleIndex);

        /// <summary>
        /// 调用此函数从设备中读取所有的登记的工号.
        /// 调用完了此函数必须循环调用FK_GetAllUserID函数获得工号信息，并可以再调用FK_GetEnrollData读取用户指纹数据.
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_ReadAllUserID(int anHandleIndex);
        
        /// <summary>
        /// 每次从设备中读得一个工号
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnEnrollNumber">登记工号</param>
        /// <param name="apnBackupNumber">备份号</param>
        /// <param name="apnMachinePrivilege">权限级别</param>
        /// <param name="apnEnable">已启用为1，禁用为0</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetAllUserID(int anHandleIndex , ref int apnEnrollNumber , ref int apnBackupNumber , ref int apnMachinePrivilege , ref int apnEnable);
        
        /// <summary>
        /// 读取指定用户的指纹数据，可以被保存管理.
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        /// <param name="apnMachinePrivilege">权限级别</param>
        /// <param name="apnEnrollData">用户登记的指纹数据</param>
        /// <param name="apnPassword">密码，备份号为13时有效</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetEnrollData(int anHandleIndex , int anEnrollNumber , int anBackupNumber , ref int apnMachinePrivilege , byte[] apnEnrollData, ref  int apnPassword);
        
        /// <summary>
        /// 写指定指纹到指定的位置上面
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        /// <param name="anMachinePrivilege">权限级别</param>
        /// <param name="apnEnrollData">指纹模板数据</param>
        /// <param name="anPassword">此密码备份号必须为13</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_PutEnrollData(int anHandleIndex , int anEnrollNumber , int anBackupNumber , int anMachinePrivilege , byte[] apnEnrollData, int anPassword);
        
        /// <summary>
        /// 调用此函数保存指纹模板到机器内置存储器上面.
        ///注：使用完 FK_PutEnrollData 函数设置指纹后要调用 FK_SaveEnrollData 函数指纹数据才能生效；此功能为了批量上传指纹
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SaveEnrollData(int anHandleIndex);
        
        /// <summary>
        /// 删除指定用户的指纹数据
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_DeleteEnrollData(int anHandleIndex , int anEnrollNumber , int anBackupNumber);
        
        /// <summary>
        /// 清除设备中所有的指纹数据
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_EmptyEnrollData(int anHandleIndex);
        
        /// <summary>
        /// USB上传指纹模板数据时，部分机型需用到此函数做成清除上次更新数据的标志。
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_ClearKeeperData(int anHandleIndex);

        /// <summary>
        /// USB接口直接通过U盘把模板文件到设备
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="astrFilePath">U盘磁盘路径</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBReadAllEnrollDataFromFile(int anHandleIndex, string astrFilePath);
        
        /// <summary>
        /// 下载到设备时,设置文件下载哪种机型
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anModel">机型，具体参考Model结构</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetUSBModel(int anHandleIndex, int anModel);
        
        /// <summary>
        /// 物理文件路径含文件名，不可以为空
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="strFKModel">文件全路径</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetUDiskFileFKModel(int anHandleIndex, string strFKModel);
        
        /// <summary>
        /// 调用FK_USBReadAllEnrollDataFromFile打开后调用此函数可以获得文件的模板数
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnValue">默认需传入值0</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBReadAllEnrollDataCount(int anHandleIndex, ref int apnValue);
        
        /// <summary>
        /// 调用FK_USBReadAllEnrollDataFromFile打开后调用此函数获得文件的模板数据(黑白机专业函数)
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnEnrollNumber">登记工号</param>
        /// <param name="apnBackupNumber">备份号</param>
        /// <param name="apnMachinePrivilege">权限级别</param>
        /// <param name="apnEnrollData">用户登记的指纹数据</param>
        /// <param name="apnPassword">由器判断文件的用户需UpdatePassword函数后才允许使用 APB版本是 UpdatePassword函数传入密码为1</param>
        /// <param name="apnEnableFlag">用户是否可用</param>
        /// <param name="apstrEnrollName">登记姓名</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBGetOneEnrollData(int anHandleIndex, ref int apnEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege, byte[] apnEnrollData, ref uint apnPassword, ref int apnEnableFlag, [MarshalAs(UnmanagedType.LPStr)]ref string apstrEnrollName);
        
        /// <summary>
        /// 下载模板数据到文件
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        /// <param name="anMachinePrivilege">权限级别</param>
        /// <param name="apnEnrollData">用户登记的指纹数据</param>
        /// <param name="anPassword">说明：阿波罗固件设备需设置密码为：1,其它固件版本设备设置为空或0</param>
        /// <param name="anEnableFlag">用户是否可用</param>
        /// <param name="astrEnrollName">登记姓名</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBSetOneEnrollData(int anHandleIndex, int anEnrollNumber, int anBackupNumber, int anMachinePrivilege, byte[] apnEnrollData, int anPassword, int anEnableFlag, string astrEnrollName);
        
        /// <summary>
        /// 调用此函数把模板数据写到U盘中
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="astrFilePath">文件路径</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBWriteAllEnrollDataToFile(int anHandleIndex, string astrFilePath);
        
        /// <summary>
        /// USB接口通过U盘把模板文件到设备 
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="astrFilePath">文件路径</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBReadAllEnrollDataFromFile_Color(int anHandleIndex, string astrFilePath);
        
        /// <summary>
        /// 函数功能：从设备中读取指纹数据保存到.dat文件中
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="astrFilePath">文件路径</param>
        /// <param name="anNewsKind">新闻类型 0只获取用户指纹模板,1获取指纹模板与新闻信息</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBWriteAllEnrollDataToFile_Color(int anHandleIndex, string astrFilePath, Int64 anNewsKind);

        /// <summary>
        /// 每次读取.dat文件中的模板数据
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnEnrollNumber">登记工号</param>
        /// <param name="apnBackupNumber">备份号</param>
        /// <param name="apnMachinePrivilege">权限级别</param>
        /// <param name="apnEnrollData">用户登记的指纹数据</param>
        /// <param name="apnPassWord">由器判断文件的用户需UpdatePassword函数后才允许使用 APB版本是 UpdatePassword函数传入密码为1</param>
        /// <param name="apnEnableFlag">用户是否可用</param>
        /// <param name="apstrEnrollName">登记姓名</param>
        /// <param name="anNewsKind">设置下载到设备位置,0下载模板数据到设备，1下载新闻到设备,2下载模板与新闻数据到设备.</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBGetOneEnrollData_Color(int anHandleIndex, ref int apnEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege,
            byte[] apnEnrollData, ref int apnPassWord, ref int apnEnableFlag, 
            [MarshalAs(UnmanagedType.LPStr)]ref string apstrEnrollName, int anNewsKind);

        /// <summary>
        /// 下载模板数据到文件
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anBackupNumber">备份号</param>
        /// <param name="anMachinePrivilege">权限级别.</param>
        /// <param name="apnEnrollData">用户登记的指纹数据.</param>
        /// <param name="anPassWord">密码</param>
        /// <param name="anEnableFlag">用户是否可用</param>
        /// <param name="astrEnrollName">登记姓名</param>
        /// <param name="anNewsKind">设置下载到设备位置,0下载模板数据到设备，1下载新闻到设备,2下载模板与新闻数据到设备.</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_USBSetOneEnrollData_Color(int anHandleIndex, int anEnrollNumber, int anBackupNumber, int anMachinePrivilege,
            byte[] apnEnrollData, int anPassWord, int anEnableFlag, string astrEnrollName,
            int anNewsKind);

        /// <summary>
        /// 设备 UserName 扩展 用户保存用户名，僅为方便管理使用，不会 UserName 数据上传至考勤管理
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="apstrUserName">传出个姓名</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetUserName(int anHandleIndex , int anEnrollNumber,[MarshalAs(UnmanagedType.LPStr)] ref string apstrUserName);
        
        /// <summary>
        /// 认证成功语音启用用户姓名，须扇写相应语音包
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="astrUserName">传入名字</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetUserName(int anHandleIndex , int anEnrollNumber, string astrUserName);
        
        /// <summary>
        /// 获取新闻公告 NewsMessage是在指纹机尾部的8个滚动公告,每个公告可以显示400个字符，且显示的公告个数可以在系统信息里自行管理显示个数.
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anNewsId">报文编号</param>
        /// <param name="apstrNews">传出新闻</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetNewsMessage(int anHandleIndex , int anNewsId , [MarshalAs(UnmanagedType.LPStr)] ref string apstrNews);
        
        /// <summary>
        ///  设置新闻公告 NewsMessage是在指纹机尾部的8个滚动公告,每个公告可以显示400个字符，且显示的公告数可以在系统信息里管理显示个数.
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anNewsId">报文编号</param>
        /// <param name="astrNews">传入新闻</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetNewsMessage(int anHandleIndex , int anNewsId, string astrNews);
        
        /// <summary>
        /// 获得指定工号的用户公告ID 
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="apnNewsId">公告ID</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetUserNewsID(int anHandleIndex , int anEnrollNumber , ref int apnNewsId);
        
        /// <summary>
        /// 设置指定工号的用户公告ID 
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anNewsId">公告ID</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetUserNewsID(int anHandleIndex , int anEnrollNumber , int anNewsId);
        
        /// <summary>
        /// 获取闹铃时间
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnBellCount">闹铃组数(最大组数为 16)</param>
        /// <param name="apnBellInfo">闹铃的具体时间. 具体见结构体BellInfo</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetBellTime(int anHandleIndex, ref int apnBellCount, byte[] apnBellInfo);
        
        /// <summary>
        /// 设置闹铃时间,若设置成功通过FK_Disconnect 断开连接后响铃管理才正常使用 
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anBellCount">闹铃组数(最大组数为 16)</param>
        /// <param name="apnBellInfo">闹铃的具体时间  具体见结构体BellInfo</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetBellTime(int anHandleIndex, int anBellCount, byte[] apnBellInfo);

        /// <summary>
        /// 获取门禁打开方式
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnStatusVal">开门状态值</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetDoorStatus(int anHandleIndex, ref int apnStatusVal);
        
        /// <summary>
        /// 设置门禁状态
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anStatusVal">开门状态值</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetDoorStatus(int anHandleIndex, int anStatusVal);

        /// <summary>
        /// 获取通行时间段
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anPassTimeID">通行时间段ID</param>
        /// <param name="apnPassTime">通行时间段信息 </param>
        /// <param name="anPassTimeSize">通行时间段信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetPassTime(int anHandleIndex, int anPassTimeID, byte[] apnPassTime,
            int anPassTimeSize);
        
        /// <summary>
        /// 设置通行时间段
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anPassTimeID">通行时间段ID </param>
        /// <param name="apnPassTime">通行时间段信息 </param>
        /// <param name="anPassTimeSize">通行时间段信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetPassTime(int anHandleIndex, int anPassTimeID, byte[] apnPassTime, 
            int anPassTimeSize);
        
        /// <summary>
        /// 获取用户通行时间段
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="apnGroupID"> 组ID号 </param>
        /// <param name="apnUserPassTimeInfo">用户通行时间段信息</param>
        /// <param name="anUserPassTimeInfoSize">用户通行时间段信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetUserPassTime(int anHandleIndex, int anEnrollNumber, ref int apnGroupID, 
            byte[] apnUserPassTimeInfo, int anUserPassTimeInfoSize);
        
        /// <summary>
        /// 设置用户通行时间段
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号 </param>
        /// <param name="anGroupID">组ID号</param>
        /// <param name="apnUserPassTimeInfo">用户通行时间段信息</param>
        /// <param name="anUserPassTimeInfoSize">用户通行时间段信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetUserPassTime(int anHandleIndex, int anEnrollNumber, int anGroupID, byte[] apnUserPassTimeInfo,
            int anUserPassTimeInfoSize);

        /// <summary>
        /// 获取组通行时间段
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anGroupID">组ID号</param>
        /// <param name="apnGroupPassTimeInfo">组通行时间段信息</param>
        /// <param name="anGroupPassTimeInfoSize">组通行时间段信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetGroupPassTime(int anHandleIndex, int anGroupID, byte[] apnGroupPassTimeInfo, 
            int anGroupPassTimeInfoSize);
        
        /// <summary>
        /// 设置组通行时间段
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anGroupID">组ID号 </param>
        /// <param name="apnGroupPassTimeInfo">组通行时间段信息 </param>
        /// <param name="anGroupPassTimeInfoSize">组通行时间段信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetGroupPassTime(int anHandleIndex, int anGroupID, byte[] apnGroupPassTimeInfo,
            int anGroupPassTimeInfoSize);
        
        /// <summary>
        /// 获取组方式
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="apnGroupMatchInfo">组方式信息</param>
        /// <param name="anGroupMatchInfoSize">组方式信息大小</param>
        [DllImport(@"FingerLib\F370_390\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetGroupMatch(int nHandleIndex, byte[] apnGroupMatchInfo, 
            int anGroupMatchInfoSize);
        
        /// <summary>
        /// 设置组方式
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="apnGroupMatchInfo">组方式信息</param>
        /// <param name="anGroupMatchInfoSize">组方式信息大小</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetGroupMatch(int nHandleIndex, byte[] apnGroupMatchInfo, 
            int anGroupMatchInfoSize);

        /// <summary>
        /// 获取时间戳误差校正
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="apnAdjustedState"> 误差调整开关状态</param>
        /// <param name="apnAdjustedMonth">误差调整月份</param>
        /// <param name="apnAdjustedDay">误差调整天数</param>
        /// <param name="apnAdjustedHour">误差调整小时</param>
        /// <param name="apnAdjustedMinute">误差调整分钟</param>
        /// <param name="apnRestoredState">恢复开关状态</param>
        /// <param name="apnRestoredMonth">恢复月份</param>
        /// <param name="apnRestoredDay">恢复天数</param>
        /// <param name="apnRestoredHour">恢复小时</param>
        /// <param name="apnRestoredMinte">恢复分钟</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetAdjustInfo(int nHandleIndex, ref int apnAdjustedState, ref int apnAdjustedMonth, ref int apnAdjustedDay, 
            ref int apnAdjustedHour, ref int apnAdjustedMinute,  ref int apnRestoredState, ref int apnRestoredMonth, ref int apnRestoredDay, 
            ref int apnRestoredHour, ref int apnRestoredMinte);
        
        /// <summary>
        /// 设置时间戳误差校正
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="anAdjustedState">误差调整开关状态</param>
        /// <param name="anAdjustedMonth">误差调整月份</param>
        /// <param name="anAdjustedDay">误差调整天数</param>
        /// <param name="anAdjustedHour">误差调整小时</param>
        /// <param name="anAdjustedMinute">误差调整分钟</param>
        /// <param name="anRestoredState">恢复开关状态</param>
        /// <param name="anRestoredMonth">恢复月份</param>
        /// <param name="anRestoredDay">恢复天数</param>
        /// <param name="anRestoredHour">恢复小时</param>
        /// <param name="anRestoredMinte">恢复分钟</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetAdjustInfo(int anHandleIndex, int anAdjustedState, int anAdjustedMonth, int anAdjustedDay, int anAdjustedHour, 
            int anAdjustedMinute, int anRestoredState, int anRestoredMonth, int anRestoredDay, int anRestoredHour, int anRestoredMinte);

        /// <summary>
        /// 获取考勤时间失效时长
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="apnAccessTime">考勤时间失效时长,单位：小时.</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetAccessTime(int nHandleIndex, int anEnrollNumber, ref int apnAccessTime);
        /// <summary>
        /// 设置考勤时间失效时长
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="anEnrollNumber">登记工号</param>
        /// <param name="anAccessTime">考勤时间失效时长, 单位：小时.</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetAccessTime(int nHandleIndex, int anEnrollNumber, int anAccessTime);
        /// <summary>
        /// 设置字库文件
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="aStrFontName">字库文件路径</param>
        /// <param name="anFontType">字库类型,0表示汉字库文件，1表示英文字库文件</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetFontName(int nHandleIndex, string aStrFontName, int anFontType);
        
        /// <summary>
        /// 获得机型 RealTimeInfo 
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnRealTimeInfo">共享信息</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetRealTimeInfo(int anHandleIndex, byte[] apnRealTimeInfo);
        
        /// <summary>
        /// 设置机型 RealTimeInfo
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apnRealTimeInfo">共享信息</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetRealTimeInfo(int anHandleIndex, byte[] apnRealTimeInfo);
        
        /// <summary>
        /// 获得机型当前服务器相关的参数
        /// </summary>
        /// <param name="anHandleIndex">机具连接索引号</param>
        /// <param name="apstrServerIPAddress">主机IP</param>
        /// <param name="apnServerPort">主机端口地址</param>
        /// <param name="apnServerRequest">是不是请求模式</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_GetServerNetInfo(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apstrServerIPAddress, ref int apnServerPort, ref int apnServerRequest);
        
        /// <summary>
        /// 设置机型当前服务器相关的参数 
        /// </summary>
        /// <param name="nHandleIndex">机具连接索引号</param>
        /// <param name="astrServerIPAddress">主机IP地址</param>
        /// <param name="anServerPort"> 主机端口地址</param>
        /// <param name="anServerRequest">是不是请求模式</param>
        [DllImport("FingerLib\\F370_390\\FKAttend.dll", CharSet = CharSet.Ansi)]
        public extern static int FK_SetServerNetInfo(int nHandleIndex, string astrServerIPAddress, int anServerPort, int anServerRequest);
         #endregion
    }
}
