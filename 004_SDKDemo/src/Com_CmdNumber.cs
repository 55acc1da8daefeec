namespace SDKDemo
{
    /// <summary>
    /// Command numbers MainWindow checks before it sends the selected command: the device commands
    /// need a selected device, the personnel and authorization commands a fetched personnel list.
    /// Each number is the CmdNum of this demo's command of that meaning; the first members have no
    /// command in this demo and keep numbers no command uses.
    /// </summary>
    public enum Com_CmdNumber
    {
        CmdGetHDState,
        CmdRestartDevice,
        CmdSetDS,
        CmdQueryDS,
        CmdAddPersonnel,
        CmdModifyAuthorize,
        CmdDeleteAuthorize,

        /// <summary>
        /// _0x1002GetDeviceByIdentityGUID
        /// </summary>
        CmdGetDeviceInfo = 0x1002,
        /// <summary>
        /// _0x1004GetMutiDeviceRunInfo
        /// </summary>
        CmdGetDeviceState = 0x1004,
        /// <summary>
        /// _0x1007GetDeviceDBRecord
        /// </summary>
        CmdGetTransactionLog = 0x1007,
        /// <summary>
        /// _0x100DModifyPersonnel
        /// </summary>
        CmdModifyPersonnel = 0x100D,
        /// <summary>
        /// _0x100EDeletePersonnel
        /// </summary>
        CmdDeletePersonnel = 0x100E,
        /// <summary>
        /// _0x1010SetAuthorize
        /// </summary>
        CmdAddAuthorize = 0x1010,
    }
}
