/*
 * Defines the command kinds and numeric result codes used by the message classes, plus extension
 * methods that classify a result code as success or failure. Classification looks at one flag bit
 * only, not the whole value, so a code need not be a named member to be judged.
 */
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{ 
    public enum CmdType
    {
        AUTH = 0,
        ACTIVE = 1,
        DOOREVENT = 2,
        DOORLIST = 3,
        OPENDOOR = 4,
        DOORCMD = 5
    }

    public enum DHResultCode
    {
        OK = 0,
        Timeout = 0x00010001,
        NOPrivilege = 0x00010002,
        LoginTooMuch = 0x00010003,
        PasswordIsNone = 0x00010004,
        PasswordError = 0x00010005,
        DBError = 0x00010006,
        ObjectNotFound = 0x00010007,
        HasNotLogin = 0x00010008,
        MsgError = 0x00010009,   
        MsgUnsupported = 0x0001000A,
        AccessCodeError = 0x0001000B,
        AccountNotFound = 0x0001000C,
        DeviceOffline = 0x0001000E,
        Unkown = 0x0001000F,
        NameIsNull = 0x00010010,
        ConnectionNotOpen = 0x00010011,
        ObjectDataInvalid = 0x00010012,
        RelationExist = 0x00010013,
        RemoveChildIdentity = 0x00010016,
        OperatorNameExist = 0x00010017,
        CardAlreadyExist = 0x00010018,
        ParamsError = 0x00010019,
        ConnectNotOpen = 0x0001001A,
        BLPasswordError = 0x0001001B,
        BLValidataError = 0x0001001C,
        BLIPSettingError = 0x0001001D,
        AddRelationError = 0x0001001E,
        RemoveRelationError = 0x0001001F,
        AddChildIdentityError = 0x00010020
    }

    public static class DHResultCodeHelper
    {
        public const int ERROR_FIX = 0x00010000;
        public const int OK_FIX = 0x00000000;

        public static bool IsOK(this DHResultCode pwResultCode)
        {
            return !pwResultCode.IsError();
        }

        public static bool IsError(this DHResultCode pwResultCode)
        {
            // Masks with 0x00010000. Timeout (0x00010001) keeps that bit and is an error. OK (0)
            // loses it and counts as success, as does any value lacking the bit.
            return (pwResultCode & (DHResultCode)ERROR_FIX) == (DHResultCode)ERROR_FIX;
        }
    }
}
