using System;
using System.Text;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// F370~390(FK)机具的卡号/密码登记数据编解码.
    /// 登记数据为40字节: 0~7字节为算法标记("IDC"为卡号, "PWD"为密码, 其余字节须非0),
    /// 从第8字节起为内容, 以0结尾; 与F390ServerHandler.showCardorPasswd的解析对应.
    /// </summary>
    public static class F370_390_Util
    {
        /// <summary>
        /// 登记数据长度(与机具读回的缓冲区一致)
        /// </summary>
        private const int ENROLL_DATA_SIZE = 40;
        /// <summary>
        /// 标记长度
        /// </summary>
        private const int TAG_SIZE = 8;

        /// <summary>
        /// 生成卡号登记数据: "IDC"加5个空格作标记(解析只看前3字节, 只要求8字节都非0),
        /// 其后为卡号的ASCII十进制文本, 余下补0.
        /// </summary>
        public static byte[] getCard(string cardNo)
        {
            byte[] data = new byte[ENROLL_DATA_SIZE];
            byte[] tag = Encoding.ASCII.GetBytes("IDC     ");
            byte[] text = Encoding.ASCII.GetBytes(cardNo);
            Array.Copy(tag, data, TAG_SIZE);
            Array.Copy(text, 0, data, TAG_SIZE, text.Length);
            return data;
        }

        /// <summary>
        /// 生成卡号登记数据(第二种格式). 首版代码中只有一种卡号解析, 读不出两种格式的差别,
        /// 故与getCard生成相同的字节.
        /// </summary>
        public static byte[] getCardV2(string cardNo)
        {
            return getCard(cardNo);
        }

        /// <summary>
        /// 生成密码登记数据. "PWD"数据的内容由厂家算法加密, 该算法不在首版代码中,
        /// 故无法生成; 返回1字节数组, 即记录中"无密码数据"的值, 上传时不写入机具.
        /// </summary>
        public static byte[] getPWD(string password)
        {
            return new byte[1];
        }

        /// <summary>
        /// 解密"PWD"登记数据中的密码. 厂家解密算法不在首版代码中, 故不解密:
        /// 输出缓冲区保持不变(调用方传入的全0数组, 解析后得不到密码), 返回ErrorCode.NOSUPPORT.
        /// </summary>
        public static int FKHS3760_DecryptPwd(byte[] encryptedData, ref byte[] decryptedData, int length)
        {
            return (int)ErrorCode.NOSUPPORT;
        }
    }
}
