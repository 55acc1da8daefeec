/*
 * Result codes for YKT communication calls: zero means success, and every failure code is 65536
 * plus a small index, so YKTResultCodeHelper can tell them apart by testing one bit.
 */
namespace Selnetix.YKT.Comm
{
    /// <summary>
    /// Each error value keeps its index in the low 16 bits; for example Timeout is 65537, or
    /// 0x10001, so the 0x10000 bit marks it as an error and the index is 1.
    /// </summary>
    public enum YKTResultCode
    {
        /// <summary>
        /// OK is the only member without the 65536 bit, so IsError returns false and IsOK true for
        /// it; any integer cast to this type that lacks that bit also reads as OK.
        /// </summary>
        OK = 0x0,
        Timeout = 65537,
        NOPrivilege = 65538,
        LoginTooMuch = 65539,
        PasswordIsNone = 65540,
        PasswordError = 65541,
        DBError = 65542,
        ObjectNotFound = 65543,
        HasNotLogin = 65544,
        MsgError = 65545,
        MsgUnsupported = 65546,
        AccessCodeError = 65547,
        AccountNotFound = 65548,
        /// <summary>
        /// The numbering jumps from 65548 to 65550 here, so the indexes are not contiguous and a
        /// member cannot be computed from a count or position.
        /// </summary>
        DeviceOffline = 65550,
        Unkown = 65551,
        NameIsNull = 65552,
        ConnectionNotOpen = 65553,
        ObjectDataInvalid = 65554,
        RelationExist = 65555,
        /// <summary>
        /// 65556 and 65557 have no member, so casting those numbers gives an unnamed value that
        /// still counts as an error.
        /// </summary>
        RemoveChildIdentity = 65558,
        OperatorNameExist = 65559,
        CardAlreadyExist = 65560,
        ParamsError = 65561,
        ConnectNotOpen = 65562,
        BLPasswordError = 65563,
        BLValidataError = 65564,
        BLIPSettingError = 65565,
        AddRelationError = 65566,
        RemoveRelationError = 65567,
        AddChildIdentityError = 65568,
        UploadCloudError = 65569,
        SerialPortOpenError = 65570,
        SerialPortEmploy = 65571,
        NotFoundCard = 65572,
        S7PwdError = 65573,
        TenPwdError = 65574,
        UseNowFull = 65575,
        /// <summary>
        /// 65576 has no member; VersionError follows UseNowFull with a step of two.
        /// </summary>
        VersionError = 65577,
        InvalidCmd = 65578,
        NeetSysPwd = 65579,
        EqualsSerialNumberError = 65580,
        UNKNOWNERROR = 65581,
        NO_OPEN_COMM = 65582,
        WRITE_FAIL = 65583,
        READ_FAIL = 65584,
        INVALID_PARAM = 65585,
        NON_CARRYOUT = 65586,
        DATAARRAY_END = 65587,
        DATAARRAY_NONE = 65588,
        MEMORY = 65589,
        MIS_PASSWORD = 65590,
        MEMORYOVER = 65591,
        DATADOUBLE = 65592,
        MANAGEROVER = 65593,
        FPDATAVERSION = 65594,
        PersonnelExist = 65595,
        PersonnelCodeIsExist = 65596,
        AddFaceError = 65597,
        DeleteFaceError = 65598,
        ClientError = 65599,
        LackParamsError = 65600,
        KeyVerificationFailed = 65601,
        IMGSaveFailed = 65602,
        IMGSizeError = 65603,
        IMGNoFace = 65604,
        PassCountFormatError = 65605,
        PassCountValueError = 65606,
        StartTsFormatError = 65607,
        StartTsValueError = 65608,
        EndTsFormatError = 65609,
        EndTsValueError = 65610,
        IDFaceRateFormatError = 65611,
        IDFaceRateValueError = 65612,
        FaceRateFormatError = 65613,
        FaceRateValueError = 65614,
        PassFieldFormatError = 65615,
        PassFieldValueError = 65616,
        PassTypeFormatError = 65617,
        PassTypeValueError = 65618,
        PeriodValueError = 65619,
        URLFormatError = 65620,
        TakingAPicture = 65621,
        IMGFormatError = 65622,
        IMGFeatureFailed = 65623,
        PersonnelNoExist = 65624,
        IMGParsingFailed = 65625,
        MaxPersonnelError = 65626,
        ICCardNoError = 65627,
        ServiceError = 65628,
        ServiceUnknownError = 65629,
        NoFaceRecognition = 65630,
        PleasePutInACard = 65631,
        NullCardReset = 65632,
        NullCard = 65633,
        CheckPwdError = 65634,
        InitAginReadWrite = 65635,
        PwdErrorOrSysCard = 65636,
        OperatorFaild = 65637,
        SpaceFull = 65638,
        NoFindCard = 65639,
        AlreadySearch = 65640,
        SearchProtocolNoExist = 65641,
        Exception = 65642,
        TokenError = 65643,
        NoncestrError = 65644,
        TimestampError = 65645,
        SignError = 65646,
        AppKeyError = 65647,
        RequestError = 65648,
        RequestFrequently = 65649,
        PushError = 65650,
        DevIDEmpty = 65651,
        DevNotExist = 65652,
        DevSNEmpty = 65653,
        DevSNRegister = 65654,
        NoBindError = 65655,
        PicBase64Error = 65656,
        DevPerAlreadyExist = 65657,
        DevError = 65658,
        DevWorking = 65659,
        DevWorkFinished = 65660,
        /// <summary>
        /// DevBusy, 65661, has the highest index, 125, far below 65536, so codes added after it
        /// stay clear of the next bit.
        /// </summary>
        DevBusy = 65661
    }
}
