namespace Selnetix.Comm.Helper
{
    /// <summary> BCD码类型, 名称即 BCD 表的列名 </summary>
    public enum BCDType
    {
        码8421,
        码5421,
        码2421,
        余3码,
        余3循环码
    }

    /// <summary> 图片类型, 值为文件头前两个字节(低字节在前) </summary>
    public enum ImageType
    {
        None = 0,
        BMP = 0x4D42,
        JPG = 0xD8FF,
        PNG = 0x5089,
        GIF = 0x4947
    }

    /// <summary> 程序目录下的子目录, 目录名即成员名 </summary>
    public enum PathType
    {
        Exception,
        Config,
        CurrentPath,
        ExecutingPath,
        File,
        Service,
        Image,
        Help,
        /// <summary> 第三方程序(如 mysql_win32 安装脚本) </summary>
        ThirdParty,
        /// <summary> 数据库备份的默认目录 </summary>
        DBBackup
    }
}
