/*
 * Declares static P/Invoke entry points into a native library loaded from the FingerLib\F392
 * folder, plus two helpers that copy a marshaled struct to and from a byte array. The entry points
 * cover connection, device settings and time, log transfer, enrollment records, USB file import
 * and export, bells, door state, pass-time tables, photos and string-keyed variants. Apart from
 * the connect calls, each takes an int handle index first, and most return an int that nothing
 * here interprets, so callers must check it themselves. Byte-array buffers are pinned and handed
 * to native code, which reads or fills them in place, so callers size them before the call. The
 * two converters pack a managed struct into such a buffer or read one back out of it.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// Static and stateless: it holds only constants, so any coordination over a shared device
    /// handle is left to callers and to the native library.
    /// </summary>
    public static class F392SDK
    {
        #region Function
        /// <summary>
        /// Strings in these declarations use the default DllImport charset, so they cross as ANSI
        /// char pointers, and characters outside the current code page may be replaced in
        /// conversion. The relative path means the DLL must be found under FingerLib\F392 by the
        /// process's library search; otherwise the first call of any entry point throws
        /// DllNotFoundException.
        /// </summary>
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ConnectComm(int anMachineNo, int anComPort, int anBaudRate, String astrTelNumber, int anWaitDialTime, int anLicense, int anComTimeOut);

        /// <summary>
        /// The return value comes straight back from native code with no check or conversion, so a
        /// refused connection surfaces only through that int and never as an exception.
        /// </summary>
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ConnectNet(int anMachineNo, String astrIpAddress, int anNetPort, int anTimeOut, int anProtocolType, int anNetPassword, int anLicense);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ConnectGPRS(String astrMachineNo, String astrIpAddress, int anNetPort, int anTimeOut, int anProtocolType, int anNetPassword, int anLicense);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ConnectUSB(int anMachineNo, int anLicense);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern void FK_DisConnect(int anHandleIndex);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetLastError(int anHandleIndex);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_EnableDevice(int anHandleIndex, byte anEnableFlag); 

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern void FK_PowerOnAllDevice(int anHandleIndex);  
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_PowerOffDevice(int anHandleIndex); 
        
        #endregion

        #region Functions for accessing device parameters
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetDeviceStatus(int anHandleIndex, int anStatusIndex, ref int apnValue);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetDeviceTime(int anHandleIndex, ref DateTime apnDateTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetDeviceTime(int anHandleIndex, DateTime anDateTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetDeviceInfo(int anHandleIndex, int anInfoIndex, ref int apnValue);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetDeviceInfo(int anHandleIndex, int anInfoIndex, int anValue);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetProductData(int anHandleIndex, int anDataIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apstrValue);
        
        #endregion

        #region Functions for log data transmission
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_LoadSuperLogData(int anHandleIndex, int anReadMark);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBLoadSuperLogDataFromFile(int anHandleIndex, String astrFilePath);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetSuperLogData(int anHandleIndex, ref int apnSEnrollNumber, ref int apnGEnrollNumber, ref int apnMachinePrivilege, ref int apnBackupNumber, ref DateTime apnDateTime); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_EmptySuperLogData(int anHandleIndex); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_LoadGeneralLogData(int anHandleIndex, int anReadMark);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBLoadGeneralLogDataFromFile(int anHandleIndex, String astrFilePath);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetGeneralLogData(int anHandleIndex, ref int apnEnrollNumber, ref int apnVerifyMode, ref int apnInOutMode, ref DateTime apnDateTime); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_EmptyGeneralLogData(int anHandleIndex); 
        #endregion 
 
        #region Functions for user information transmission
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_EnableUser(int anHandleIndex, int anEnrollNumber, int anBackupNumber, int anEnableFlag);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ModifyPrivilege(int anHandleIndex, int anEnrollNumber, int anBackupNumber, int anMachinePrivilege);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_BenumbAllManager(int anHandleIndex);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ReadAllUserID(int anHandleIndex);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetAllUserID(int anHandleIndex, ref int apnEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege, ref int apnEnable); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetEnrollData(int anHandleIndex, int anEnrollNumber, int anBackupNumber, ref int apnMachinePrivilege, byte[] apnEnrollData, ref int apnPassword);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_PutEnrollData(int anHandleIndex,int anEnrollNumber, int anBackupNumber, int anMachinePrivilege, byte[] apnEnrollData , int anPassword);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SaveEnrollData(int anHandleIndex); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_DeleteEnrollData(int anHandleIndex, int anEnrollNumber, int anBackupNumber);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_EmptyEnrollData(int anHandleIndex);
        #endregion
 
        #region Functions for device keeper information transmission   
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ClearKeeperData(int anHandleIndex);
                
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBReadAllEnrollDataFromFile(int anHandleIndex, String astrFilePath); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUSBModel(int anHandleIndex, int anModel);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUDiskFileFKModel(int anHandleIndex, String strFKModel);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBReadAllEnrollDataCount(int anHandleIndex, ref int apnValue);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBGetOneEnrollData(int anHandleIndex, ref int apnEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege, byte[] apnEnrollData, ref uint apnPassword, ref int apnEnableFlag, [MarshalAs(UnmanagedType.LPStr)] ref string apstrEnrollName);
              
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBSetOneEnrollData(int anHandleIndex, int anEnrollNumber, int anBackupNumber, int anMachinePrivilege, byte[] apnEnrollData, int anPassword, int anEnableFlag, String astrEnrollName);        
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBWriteAllEnrollDataToFile(int anHandleIndex, String astrFilePath);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBReadAllEnrollDataFromFile_Color(int anHandleIndex, String astrFilePath);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBWriteAllEnrollDataToFile_Color(int anHandleIndex, String astrFilePath, int anNewsKind);        
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBGetOneEnrollData_Color(int anHandleIndex, ref int apnEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege, byte[] apnEnrollData, ref int apnPassWord, ref int apnEnableFlag, [MarshalAs(UnmanagedType.LPStr)] ref string apstrEnrollName, int anNewsKind);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBSetOneEnrollData_Color(int anHandleIndex, int anEnrollNumber, int anBackupNumber, int anMachinePrivilege, byte[] apnEnrollData, int anPassWord, int anEnableFlag, String astrEnrollName, int anNewsKind);        

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserName(int anHandleIndex, int anEnrollNumber, [MarshalAs(UnmanagedType.LPStr)] ref string apstrUserName);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserName(int anHandleIndex, int anEnrollNumber, String astrUserName); 

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetNewsMessage(int anHandleIndex, int anNewsId, [MarshalAs(UnmanagedType.LPStr)] ref string apstrNews);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetNewsMessage(int anHandleIndex, int anNewsId, String astrNews);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserNewsID(int anHandleIndex, int anEnrollNumber, ref int apnNewsId);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserNewsID(int anHandleIndex, int anEnrollNumber, int anNewsId);
        #endregion 
 
        #region Functions for ring bell time transmission
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetBellTime(int anHandleIndex, ref int apnBellCount, byte[] apnBellInfo);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetBellTime(int anHandleIndex, int anBellCount, byte[] apnBellInfo);  
        #endregion

        #region Functions for Open door transmission

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetDoorStatus(int anHandleIndex, ref int apnStatusVal);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetDoorStatus(int anHandleIndex, int anStatusVal);

        #endregion

        #region Functions for passtime transmission
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetPassTime(int anHandleIndex, int anPassTimeID, byte[] apnPassTime, int anPassTimeSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetPassTime(int anHandleIndex, int anPassTimeID, byte[] apnPassTime, int anPassTimeSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserPassTime(int anHandleIndex, int anEnrollNumber, ref int apnGroupID, byte[] apnUserPassTimeInfo, int anUserPassTimeInfoSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserPassTime(int anHandleIndex, int anEnrollNumber, int anGroupID, byte[] apnUserPassTimeInfo, int anUserPassTimeInfoSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetGroupPassTime(int anHandleIndex, int anGroupID, byte[] apnGroupPassTimeInfo, int anGroupPassTimeInfoSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetGroupPassTime(int anHandleIndex, int anGroupID, byte[] apnGroupPassTimeInfo, int anGroupPassTimeInfoSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetGroupMatch(int nHandleIndex, byte[] apnGroupMatchInfo, int anGroupMatchInfoSize);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetGroupMatch(int nHandleIndex, byte[] apnGroupMatchInfo, int anGroupMatchInfoSize);

        #endregion

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetAdjustInfo(int nHandleIndex, ref int apnAdjustedState, ref int apnAdjustedMonth, ref int apnAdjustedDay, ref int apnAdjustedHour
            , ref int apnAdjustedMinute, ref int apnRestoredState, ref int apnRestoredMonth, ref int apnRestoredDay, ref int apnRestoredHour
            , ref int apnRestoredMinte);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetAdjustInfo(int anHandleIndex, int anAdjustedState, int anAdjustedMonth, int anAdjustedDay, int anAdjustedHour, int anAdjustedMinute
            , int anRestoredState, int anRestoredMonth, int anRestoredDay, int anRestoredHour, int anRestoredMinte);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetAccessTime(int nHandleIndex, int anEnrollNumber, ref int apnAccessTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetAccessTime(int nHandleIndex, int anEnrollNumber, int anAccessTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetFontName(int nHandleIndex, String aStrFontName, int anFontType);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetRealTimeInfo(int anHandleIndex, byte[] apnRealTimeInfo);
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetRealTimeInfo(int anHandleIndex, byte[] apnRealTimeInfo);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetServerNetInfo(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apstrServerIPAddress, ref int apnServerPort, ref int apnServerRequest);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetServerNetInfo(int nHandleIndex, String astrServerIPAddress, int anServerPort, int anServerRequest);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetPostShiftInfo(int nHandleIndex, byte[] abytPostShiftInfo, ref int apPostShiftInfoLen);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetPostShiftInfo(int nHandleIndex, byte[] abytPostShiftInfo, int anPostShiftInfoLen);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserInfoEx(int nHandleIndex, int anEnrollNumber, byte[] abytUserInfo, ref int apUserInfoLen);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserInfoEx(int nHandleIndex, int anEnrollNumber, byte[] abytUserInfo, int anUserInfoLen);   
               
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetEnrollPhoto(int nHandleIndex, int anEnrollNumber, byte[] abytPhotoImage, ref int anPhotoLength);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetEnrollPhoto(int nHandleIndex, int anEnrollNumber,byte[] abytPhotoImage, int anPhotoLength);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_DeleteEnrollPhoto(int nHandleIndex, int anEnrollNumber);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetLogPhoto(int nHandleIndex, int anEnrollNumber, int anYear, int anMonth, int anDay, int anHour, int anMinute, int anSec, byte[] abytPhotoImage, ref int anPhotoLength);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_IsSupportedEnrollData(int nHandleIndex,int anBackupNumber,ref int apnSupportFlag);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_GetTimeZone(int anHandleIndex, byte[] abytOneTimeZone);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_SetTimeZone(int anHandleIndex, byte[] abytOneTimeZone);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_GetUserWeekPassTime(int anHandleIndex, byte[] abytUserWeekPassTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_SetUserWeekPassTime(int anHandleIndex, byte[] abytUserWeekPassTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_GetWeekOpenDoorTime(int anHandleIndex, byte[] abytUserWeekPassTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_SetWeekOpenDoorTime(int anHandleIndex, byte[] abytUserWeekPassTime);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ExecCommand(int nHandleIndex, string astrCommand, [MarshalAs(UnmanagedType.LPStr)] ref string astrResult);  
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ExtCommand(int anHandleIndex, byte[] abytCmdStruct);

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetIsSupportStringID(int anHandleIndex);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetLogDataIsSupportStringID(int anHandleIndex);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUSBEnrollDataIsSupportStringID(int anHandleIndex);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetSuperLogData_StringID(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apnSEnrollNumber, [MarshalAs(UnmanagedType.LPStr)] ref string apnGEnrollNumber, ref int apnManipulation, ref int apnBackupNumber, ref DateTime apnDateTime);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetGeneralLogData_StringID(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apnEnrollNumber, ref int apnVerifyMode, ref int apnInOutMode, ref DateTime apnDateTime);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetGeneralLogData_StringID_Workcode(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apnEnrollNumber, ref int apnVerifyMode, ref int apnInOutMode, ref DateTime apnDateTime, ref int apnWorkCode);     

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_EnableUser_StringID(int anHandleIndex, String apEnrollNumber, int anBackupNumber, int anEnableFlag);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_ModifyPrivilege_StringID(int anHandleIndex, String apEnrollNumber, int anBackupNumber, int anMachinePrivilege);   
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetAllUserID_StringID(int anHandleIndex, ref string apEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege, ref int apnEnableFlag);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetEnrollData_StringID(int anHandleIndex, String apEnrollNumber, int anBackupNumber, ref int apnMachinePrivilege, byte[] apEnrollData, ref int apnPassWord); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_PutEnrollData_StringID(int anHandleIndex, String apEnrollNumber, int anBackupNumber, int anMachinePrivilege, byte[] apEnrollData, int anPassWord);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_DeleteEnrollData_StringID(int anHandleIndex, String apEnrollNumber, int anBackupNumber);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserName_StringID(int anHandleIndex, String apEnrollNumber, [MarshalAs(UnmanagedType.LPStr)] ref string apstrUserName);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserName_StringID(int anHandleIndex, String apEnrollNumber, String astrUserName); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserPassTime_StringID(int anHandleIndex, String apEnrollNumber, ref int apnGroupID, byte[] apUserPassTimeInfo, int anUserPassTimeInfoSize);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserPassTime_StringID(int anHandleIndex, String anEnrollNumber, int anGroupID, byte[] apUserPassTimeInfo, int anUserPassTimeInfoSize); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBGetOneEnrollData_StringID(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref string apEnrollNumber, ref int apnBackupNumber, ref int apnMachinePrivilege, byte[] apEnrollData, ref int apnPassWord, ref int apnEnableFlag, [MarshalAs(UnmanagedType.LPStr)] ref string apstrEnrollName);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_USBSetOneEnrollData_StringID(int anHandleIndex, String apEnrollNumber, int anBackupNumber, int anMachinePrivilege, byte[] apEnrollData, int anPassWord, int anEnableFlag, String astrEnrollName);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetUserInfoEx_StringID(int anHandleIndex, String apEnrollNumber,byte[] apUserInfo, ref int apnUserInfoLen);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetUserInfoEx_StringID(int anHandleIndex, String apEnrollNumber, byte[] apUserInfo, int anUserInfoLen);   
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetEnrollPhoto_StringID(int anHandleIndex, String apEnrollNumber, byte[] apPhotoImage, ref int apnPhotoLength); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_SetEnrollPhoto_StringID(int anHandleIndex, String apEnrollNumber, byte[] apPhotoImage, int anPhotoLength); 
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_DeleteEnrollPhoto_StringID(int anHandleIndex, String apEnrollNumber);
        
        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_GetLogPhoto_StringID(int anHandleIndex, String apEnrollNumber, int anYear, int anMonth , int anDay , int anHour , int anMinute , int anSec, byte[] apPhotoImage, ref int apnPhotoLength);             

        [DllImport("FingerLib\\F392\\FK623Attend.dll")]
        public static extern int FK_HS_ExecJsonCmd(int anHandleIndex, [MarshalAs(UnmanagedType.LPStr)] ref StringBuilder apJsonStr);

        #region Information converter
        /// <summary>
        /// Packs aStruct into the front of aByteArray using its marshaled layout: the size comes
        /// from Marshal.SizeOf, the struct is written into a temporary unmanaged block, and then it
        /// is copied out. If the array is shorter than that size, it returns at once and leaves the
        /// array untouched; a 32-byte layout and a 20-byte array write nothing. Bytes after the
        /// struct size keep their earlier contents. Exceptions, such as those from a null argument
        /// or a type without a marshalable layout, are caught and dropped, so the caller gets no
        /// sign of failure.
        /// </summary>
        public static void ConvertStructureToByteArray(
             object aStruct,
             byte[] aByteArray)
        {
            try
            {
                IntPtr lBuffPtr = IntPtr.Zero;
                // Marshal.SizeOf gives the unmanaged size, which can differ from the managed size
                // when fields such as bool or string are marshaled differently, e.g. a bool
                // becomes four bytes.
                int lStructSize = Marshal.SizeOf(aStruct);
                // A null aByteArray throws here and ends in the empty catch below, with the same
                // silent result as the length check.
                if (aByteArray.Length < lStructSize)
                {
                    return;
                }

                // Both managed and unmanaged buffers required.
                lBuffPtr = Marshal.AllocHGlobal(lStructSize);

                // Copy object byte-to-byte to unmanaged memory.
                Marshal.StructureToPtr(aStruct, lBuffPtr, false);

                // Copy data from unmanaged memory to managed buffer.
                Marshal.Copy(lBuffPtr, aByteArray, 0, lStructSize);

                // Release unmanaged memory.
                Marshal.FreeHGlobal(lBuffPtr);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reverse of the method above: it copies the first Marshal.SizeOf(aType) bytes of
        /// aByteArray into a temporary unmanaged block and builds a boxed instance of aType from
        /// them, ignoring any bytes past that size. It returns null when the array is too short,
        /// for example 16 bytes for a 20-byte layout, and also when anything throws. Null is
        /// therefore the only failure signal, and callers must check for it before casting or
        /// unboxing, since unboxing null to a struct throws.
        /// </summary>
        public static object ConvertByteArrayToStructure(
            byte[] aByteArray,
            Type aType)
        {
            try
            {
                object lStructData = null;
                IntPtr lBuffPtr = IntPtr.Zero;
                
                int lStructSize = Marshal.SizeOf(aType);
                if (aByteArray.Length < lStructSize)
                {
                    return null;
                }

                // The unmanaged block exists only because Marshal.PtrToStructure reads from a
                // pointer.
                lBuffPtr = Marshal.AllocHGlobal(lStructSize);
                Marshal.Copy(aByteArray, 0, lBuffPtr, lStructSize);
                // PtrToStructure creates a new managed object, so the result shares nothing with
                // aByteArray, and later changes to the array do not affect it.
                lStructData = Marshal.PtrToStructure(lBuffPtr, aType);
                Marshal.FreeHGlobal(lBuffPtr);
                return lStructData;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// These are compile-time constants, so their values are copied into every assembly that
        /// uses them; a change here reaches callers only after they are rebuilt.
        /// </summary>
        public const int License = 5912;
        public const int LicenseV2 = 1261;

        /// <summary>
        /// Version numbers are paired with byte sizes: version 2 with 20 bytes, 3 with 32 and 4
        /// with 48. A buffer of a listed size passes ConvertStructureToByteArray's length check for
        /// any layout of at most that many bytes; a 48-byte array accepts a 32-byte layout and
        /// leaves its last 16 bytes as they were.
        /// </summary>
        public const int VER_USERDOORINFO_V1 = 2;
        public const int SIZE_USERDOORINFO_V1 = 20;

        public const int VER_USERDOORINFO_V3 = 3;
        public const int SIZE_USERDOORINFO_V3 = 32;

        public const int VER_USERDOORINFO_V4 = 4;
        public const int SIZE_USERDOORINFO_V4 = 48;

        public const int SIZE_EXT_CMD_CODE = 56;

        /// <summary>
        /// The command names are string constants, inlined into callers like the numeric constants
        /// above, so a spelling change here needs callers to be rebuilt as well.
        /// </summary>
        public const String EXTCMD_GET_USERDOORINFO = "ECMD_GetUserDoorInfo";
        public const String EXTCMD_SET_USERDOORINFO = "ECMD_SetUserDoorInfo";
    }
}
