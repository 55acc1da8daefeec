/*
 * Checks for a ViKey USB hardware lock through the native ViKey library and reports whether the
 * lock holds a fixed set of expected values. CheckUsbDog calls the imported functions in a set
 * order. It finds devices, reads the software ID of device 0, logs on with two 16-bit passwords,
 * and compares the update tag and version flag. It then reads 16 bytes from the data area,
 * compares their hex form, and logs off. Any failed call or mismatched value prints a console
 * message and returns false at once, so only a run that passes every step returns true.
 */
using System;
using System.Linq;
using System.Text;

namespace USBDogTool
{
    /// <summary>
    /// Holds the native imports and the return codes they share. Every method is static, so no
    /// instance state is kept between checks.
    /// </summary>
    public class USBDog
    {
       

        #region DLL接口调用的返回参数宏定义
        /// <summary>
        /// 操作成功
        /// </summary>
        private const uint VIKEY_SUCCESS = 0x00000000;

        /// <summary>
        /// 加密锁没有插入
        /// </summary>
        private const uint VIKEY_ERROR_NO_VIKEY = 0x80000001;

        /// <summary>
        /// 无效加密密码
        /// </summary>
        private const uint VIKEY_ERROR_INVALID_PASSWORD = 0x80000002;

        /// <summary>
        /// 没有进行查找应用,没有调用VikeyFind
        /// </summary>
        private const uint VIKEY_ERROR_NEED_FIND = 0x80000003;

        /// <summary>
        /// 无效加密锁索引号
        /// </summary>
        private const uint VIKEY_ERROR_INVALID_INDEX = 0x80000004;

        /// <summary>
        /// 无效参数
        /// </summary>
        private const uint VIKEY_ERROR_INVALID_VALUE = 0x80000005;

        /// <summary>
        /// 错误加密锁密钥
        /// </summary>
        private const uint VIKEY_ERROR_INVALID_KEY = 0x80000006;

        /// <summary>
        /// 读操作错误
        /// </summary>
        private const uint VIKEY_ERROR_GET_VALUE = 0x80000007;

        /// <summary>
        /// 写操作错误
        /// </summary>
        private const uint VIKEY_ERROR_SET_VALUE = 0x80000008;

        /// <summary>
        /// 没有更多次尝试机会了
        /// </summary>
        private const uint VIKEY_ERROR_NO_CHANCE = 0x80000009;

        /// <summary>
        /// 没有权限操作
        /// </summary>
        private const uint VIKEY_ERROR_NO_TAUTHORITY = 0x8000000A;

        /// <summary>
        /// 无效的地址或尺寸
        /// </summary>
        private const uint VIKEY_ERROR_INVALID_ADDR_OR_SIZE = 0x8000000B;

        /// <summary>
        /// RANDOM命令错误
        /// </summary>
        private const uint VIKEY_ERROR_RANDOM = 0x8000000C;

        /// <summary>
        /// SEED命令错误
        /// </summary>
        private const uint VIKEY_ERROR_SEED = 0x8000000D;

        /// <summary>
        /// 没有进行登录应用,没有调用VikeyUserLogon
        /// </summary>
        private const uint VIKEY_ERROR_CONNECTION = 0x8000000E;

        /// <summary>
        /// 计算错误
        /// </summary>
        private const uint VIKEY_ERROR_CALCULATE = 0x8000000F;

        /// <summary>
        /// 模块空间错误
        /// </summary>
        private const uint VIKEY_ERROR_MODULE = 0x80000010;

        /// <summary>
        /// DES生成新密码失败
        /// </summary>
        private const uint VIKEY_ERROR_GENERATE_NEW_PASSWORD = 0x80000011;

        /// <summary>
        /// 加密数据失败
        /// </summary>
        private const uint VIKEY_ERROR_ENCRYPT_FAILED = 0x80000012;

        /// <summary>
        /// 解密数据失败
        /// </summary>
        private const uint VIKEY_ERROR_DECRYPT_FAILED = 0x80000013;

        /// <summary>
        /// 加密锁已经被锁死
        /// </summary>
        private const uint VIKEY_ERROR_ALREADY_LOCKED = 0x80000014;

        /// <summary>
        /// 加密锁执行了一个未知的命令
        /// </summary>
        private const uint VIKEY_ERROR_UNKNOWN_COMMAND = 0x80000015;

        /// <summary>
        /// 未知错误
        /// </summary>
        private const uint VIKEY_ERROR_UNKNOWN_ERROR = 0xFFFFFFFF;
        #endregion


        #region DLL接口库导入
        /// <summary>
        /// 查找系统中连接的ViKey加密锁硬件，该函数将查找到的ViKey加密锁设备的个数返回。后续所有操作都是基于此查找过后的ViKey加密锁设备。
        /// </summary>
        /// <param name="pdwCount">返回查找到的ViKey加密锁设备个数</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 VikeyFind(ref UInt32 pdwCount);

        /// <summary>
        /// 系统根据用户密码，访问加密锁需要验证用户密码
        /// </summary>
        /// <param name="Index">当前ViKey加密锁设备号</param>
        /// <param name="pPassword1">读写ViKey加密锁第一个用户密码</param>
        /// <param name="pPassword2">读写ViKey加密锁第二个用户密码</param>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 VikeyUserLogon(
          UInt16 Index,
          UInt16 pPassword1,
          UInt16 pPassword2
            );

        /// <summary>
        /// 设置ViKey加密锁硬件的软件ID，如果已经存在ViKey加密锁硬件的软件ID，那么将被覆盖
        /// </summary>
        /// <param name="Index">当前ViKey加密锁设备号</param>
        /// <param name="SoftID">加锁软件ID值</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 VikeySetSoftID(
          UInt16 Index,
          Int32 SoftID
          );

        /// <summary>
        /// 获取ViKey加密锁硬件的软件ID
        /// </summary>
        /// <param name="Index">当前ViKey加密锁的设备号</param>
        /// <param name="pSoftID">返回加密锁中保存的软件ID值</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 VikeyGetSoftID(
          UInt16 Index,
         ref UInt32 pSoftID
          );

        /// <summary>
        /// 获取ViKey加密锁中的“软件下载/更新”标识
        /// </summary>
        /// <param name="Index">当前ViKey加密锁设备号</param>
        /// <param name="pUpdateTag">返回的“软件下载/更新”的值</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 ViKeyGetUpdateTag(
          UInt16 Index,
         ref UInt32 pUpdateTag
          );

        /// <summary>
        /// 从ViKey加密锁的数据块中地址pStartAddress开始，读取pBufferLength长度的数据
        /// </summary>
        /// <param name="Index">当前ViKey加密锁设备号</param>
        /// <param name="pStartAddress">数据块读取的起始地址</param>
        /// <param name="pBufferLength">读取的长度</param>
        /// <param name="pBuffer">需要读取的数据内容</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 VikeyReadData(
          UInt16 Index,
          UInt16 pStartAddress,
          UInt16 pBufferLength,
          byte[] pBuffer
          );

        /// <summary>
        /// 注销刚才的用户密码登录加密锁
        /// </summary>
        /// <param name="Index">当前ViKey加密锁设备号</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 VikeyLogoff(
          UInt16 Index
          );

        /// <summary>
        /// 5.17	获取ViKey加密锁硬件中的版本标志
        /// </summary>
        /// <param name="Index">当前ViKey加密锁设备号</param>
        /// <param name="pdwVersionFlag">返回的版本标志</param>
        /// <returns>成功返回VIKEY_SUCCESS，出错返回其他错误值</returns>
        [System.Runtime.InteropServices.DllImport("ViKey", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern UInt32 ViKeyGetVersionFlag(
          UInt16 Index,
          ref UInt32 pdwVersionFlag
          );

        #endregion

        /// <summary>
        /// Returns true only when each of the seven native calls returns VIKEY_SUCCESS and each
        /// value read equals its expected constant. The first failure stops the check. By the codes
        /// above, VIKEY_ERROR_NEED_FIND marks calls made before VikeyFind and
        /// VIKEY_ERROR_CONNECTION marks calls made without VikeyUserLogon, which is why the calls
        /// run in this order.
        /// </summary>
        static  public bool CheckUsbDog() {
            UInt32 uiCount = 0;
            uint result;
            // VikeyFind has to come first. The count it writes into uiCount is never checked
            // afterward, so index 0 is used whether the count is 0, 1 or more.
            result = VikeyFind(ref uiCount);
            if(result != VIKEY_SUCCESS) {
                // Only this message formats the code in hex, so 0x80000001 prints as 0x80000001.
                // The later messages concatenate the uint, so the same code prints as 2147483649.
                System.Console.WriteLine("查找ViKey加密狗错误 error code: 0x{0:x}", result);
                return false;
            }
            
            //-----------获取索引值，索引号从0开始
            UInt16 uiIndex = 0;

            //-----------获取加密狗的软件ID
            UInt32 dwSoftID = 0;
            // The software ID is read before logging on. The exact match that follows rejects a
            // lock carrying any other ID.
            result = VikeyGetSoftID(uiIndex, ref dwSoftID);
            if (result != VIKEY_SUCCESS) {
                System.Console.WriteLine("读取软件IDerror code: " + result);
                return false;
            }

            // A successful read with a different ID is handled the same way as a failed call.
            if (dwSoftID != 2017081299) {
                System.Console.WriteLine("读取软件IDerror code: " + result);
                return false;
            }

            //-----------利用用户密码登录加密锁，如果不知道加密锁用户密码，那么后续相关的函数都无法使用
            UInt16 pPassword1 = 0x488f;
            // The two 16-bit values are passed unchanged to VikeyUserLogon. If either is wrong,
            // the logon fails and every later step is skipped.
            UInt16 pPassword2 = 0x5e3c;

            //5.9.3	返回值:成功返回VIKEY_SUCCESS，出错返回其他错误值
            result = VikeyUserLogon(uiIndex, pPassword1, pPassword2);
            // From here on, the remaining reads depend on this logon having succeeded.
            if (result != VIKEY_SUCCESS) {
                System.Console.WriteLine("用户权限登陆加密锁错误 error code: " + result);
                return false;
            }

            // 加密狗有没有下载应用程序
            //-----------读取加密锁更新标签
            UInt32 dwUpdateTag = 0;
            // The update tag and, below, the version flag are each compared with a fixed value by
            // exact equality, so any other value fails the check.
            result = ViKeyGetUpdateTag(uiIndex, ref dwUpdateTag);
            //------------5.18.3	返回值:成功返回VIKEY_SUCCESS，出错返回其他错误值
            if (result != VIKEY_SUCCESS) {
                System.Console.WriteLine("验证更新标识失败 error code: " + result);
                return false;
            }

            //has the update been downloaded
            if (dwUpdateTag != 20170812) {
                System.Console.WriteLine("验证更新标识失败 error code: " + result);
                return false;
            }

            //验证软件版本
            UInt32 dwVersionFlag = 0;
            // The version flag is read through the same device index 0 under the same logon.
            result = ViKeyGetVersionFlag(uiIndex, ref dwVersionFlag);
            //5.17.3	返回值:成功返回VIKEY_SUCCESS，出错返回其他错误值
            if (result != VIKEY_SUCCESS) {
                System.Console.WriteLine("版本检测失败 error code: " + result);
                return false;
            }
            //is the update up to date
            if (dwVersionFlag != 2017081217) {
                System.Console.WriteLine("验证版本失败 error code: " + result);
                return false;
            }


            //3验证在加密锁数据区内的数据块与原始数据一致
            //-----------读取和验证数据块
            string strData = "771DF46F3694180A951C5D5F63D7AA91";
            // The read starts at address 0 of the lock's data area.
            UInt16 uiStartAddress = 0;

            //读取的数据
            byte[] Buffer = new byte[16];
            // The length given to the native read must not exceed the 16 bytes of Buffer, because
            // the library writes into that array. Sixteen bytes give 32 hex characters, the same
            // length as strData.
            UInt16 uiBufferLength = 16;
            //5.12.3	返回值:成功返回VIKEY_SUCCESS，出错返回其他错误值
            result = VikeyReadData(uiIndex, uiStartAddress, uiBufferLength, Buffer);

            if (result != VIKEY_SUCCESS) {
                System.Console.WriteLine("验证数据块失败 error code: " + result);
                return false;
            }

            // ToHexString produces uppercase digits and string != compares ordinally, so strData
            // must stay uppercase for a match. For example, a byte 0x1D becomes "1D", and a
            // lowercase "1d" in strData would never match.
            if (ToHexString(Buffer) != strData) {
                System.Console.WriteLine("验证数据块失败 error code: " + result);
                return false;
            }

            /////-----------注销刚才的用户密码登录加密锁
            result = VikeyLogoff(uiIndex); // Cancel login

            //5.16.3	返回值:成功返回VIKEY_SUCCESS，出错返回其他错误值
            if (result != VIKEY_SUCCESS) {
                // A failed logoff also fails the check, even though every value above matched.
                System.Console.WriteLine("取消登录" + result);
                return false;
            }

            // Reached only after all comparisons pass and the lock has been logged off.
            return true;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits with no separators, so {0x0A, 0xFF} gives
        /// "0AFF". A null array or an empty array gives an empty string.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                // The builder collects the pieces so that one string is created at the end rather
                // than one per byte.
                StringBuilder strB = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    // X2 pads values below 0x10 with a leading zero, so 0x05 becomes "05" and
                    // every byte adds exactly two characters.
                    strB.Append(bytes[i].ToString("X2"));
                }
                hexString = strB.ToString();
            }
            return hexString;
        }
    }
}
