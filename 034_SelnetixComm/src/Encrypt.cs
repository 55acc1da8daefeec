/*
 * Provides interchangeable symmetric ciphers looked up by EncryptionMode. On first use of
 * BaseEncrypt, its static constructor reflects over this assembly, builds one instance of each
 * concrete subclass that has a parameterless constructor, and stores it under the mode that
 * instance reports; TryGetEncrypt hands out those shared instances. SymmetricEncrypt creates the
 * algorithm object and its fixed IV in its constructor through two overridable hooks. Each
 * subclass's Encrypt and Decrypt derive a fixed-length key from the caller's string, run CBC with
 * PKCS7 padding, and log and return null on any failure.
 */
namespace Selnetix.Comm {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Management.Instrumentation;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;

    #region 加密算法
    public abstract class BaseEncrypt {
        /// <summary>
        /// One shared instance per mode, filled only by the static constructor, so every
        /// TryGetEncrypt lookup for a mode returns the same object.
        /// </summary>
        private static Dictionary<EncryptionMode, BaseEncrypt> s_encryptionAlgorithm;

        static BaseEncrypt() {
            s_encryptionAlgorithm = new Dictionary<EncryptionMode, BaseEncrypt>();
            Type tBaseType = typeof(BaseEncrypt);
            Type[] tParamTypes = new Type[] { };
            Type[] tTypes = tBaseType.Assembly.GetTypes();
            try {
                foreach (Type tType in tTypes) {
                    // Abstract types such as SymmetricEncrypt are skipped because they cannot be
                    // instantiated.
                    if (tBaseType != tType && tBaseType.IsAssignableFrom(tType) && !tType.IsAbstract) {
                        ConstructorInfo tConstructorInfo = tType.GetConstructor(tParamTypes);
                        if (tConstructorInfo != null) {
                            BaseEncrypt tEncrypt = tConstructorInfo.Invoke(null) as BaseEncrypt;
                            if (tEncrypt != null) {
                                // Add throws when a second type reports an already stored mode,
                                // and a throwing subclass constructor also throws out of Invoke;
                                // either way the catch below ends the whole scan, so types later
                                // in GetTypes order stay unregistered.
                                s_encryptionAlgorithm.Add(tEncrypt.EncryptType, tEncrypt);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("初始化加密算法失败, 原因: {0}", ex.Message), LogLevel.Debug);
            }
        }

        #region 属性
        /// <summary>
        /// The base value is None; each concrete cipher overrides it, and the value becomes its key
        /// in the registry.
        /// </summary>
        public virtual EncryptionMode EncryptType {
            get { return EncryptionMode.None; }
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// The base versions return null, so a subclass that does not override them looks the same
        /// to callers as a failed call.
        /// </summary>
        public virtual byte[] Encrypt(byte[] buffer, string key) {
            return null;
        }
        public virtual byte[] Decrypt(byte[] buffer, string key) {
            return null;
        }
        /// <summary>
        /// Returns false with a null encrypt for any mode that has no registered instance.
        /// </summary>
        public static bool TryGetEncrypt(EncryptionMode encryptType, out BaseEncrypt encrypt) {
            return s_encryptionAlgorithm.TryGetValue(encryptType, out encrypt);
        }
        #endregion
        #region 公共函数
        /// <summary>
        /// 将字符串转成加密所用的KEY
        /// </summary>
        /// <param name="key">传入的字符串</param>
        /// <param name="length">前length个字符, 将在不够的情况下补0</param>
        /// <returns>加密所用的键值</returns>
        public byte[] GetAlgorithmKeyFromString(string key, int length) {
            // Takes the key's UTF-8 bytes, copies at most length of them and leaves the rest zero.
            // For "abc" and length 8 the result is 61 62 63 followed by five zero bytes, while a
            // 20-character ASCII key with length 16 keeps only its first 16 bytes. Characters are
            // counted as bytes, so a multi-byte character can be cut. A null key makes GetBytes
            // throw ArgumentNullException.
            byte[] bytes = Encoding.UTF8.GetBytes(key);
            byte[] encryptKey = new byte[length];
            Array.Copy(bytes, encryptKey, Math.Min(bytes.Length, encryptKey.Length));
            return encryptKey;
        }
        #endregion
    }
    /// <summary>
    /// 对称加密类
    /// </summary>
    public abstract class SymmetricEncrypt : BaseEncrypt {
        /// <summary>
        /// Shared by every symmetric cipher. Each subclass copies only as many leading bytes as its
        /// block size needs, 16 for AES and 8 for DES and TripleDES, and ignores the rest of the
        /// string.
        /// </summary>
        protected static byte[] s_AlgorithmIV = Encoding.UTF8.GetBytes("C5DA0C66-2DB8-4BC4-BD43-94938A9659DF");
        protected SymmetricAlgorithm m_symmetricAlgorithm;
        /// <summary>
        /// 构造函数
        /// </summary>
        public SymmetricEncrypt()
            : base() {
            // InitAlgorithm and InitIV are virtual calls made from the base constructor, so the
            // overrides run before the subclass constructor body and must not rely on subclass
            // instance fields. If InitAlgorithm returns null the IV is never set, and every later
            // Encrypt and Decrypt logs and returns null.
            m_symmetricAlgorithm = this.InitAlgorithm();
            if (m_symmetricAlgorithm != null) {
                m_symmetricAlgorithm.IV = this.InitIV();
            }
        }
        #region 公共函数
        protected virtual SymmetricAlgorithm InitAlgorithm() {
            return null;
        }
        protected virtual byte[] InitIV() {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// 高级加密标准AES加密类
    /// </summary>
    public class AESEncrypt : SymmetricEncrypt {
        #region 属性
        public override EncryptionMode EncryptType {
            get {
                return EncryptionMode.AES;
            }
        }
        #endregion

        #region 构造函数
        public AESEncrypt()
            : base() {

        }
        #endregion

        #region 公共函数
        /// <summary>
        /// RijndaelManaged run with the 128-bit block size set in Encrypt and Decrypt behaves as
        /// AES.
        /// </summary>
        protected override SymmetricAlgorithm InitAlgorithm() {
            return new RijndaelManaged();
        }
        protected override byte[] InitIV() {
            byte[] algorithmIV = new byte[16];
            Array.Copy(s_AlgorithmIV, algorithmIV, Math.Min(s_AlgorithmIV.Length, algorithmIV.Length));
            return algorithmIV;
        }
        #endregion

        #region 公共方法
        public override byte[] Encrypt(byte[] data, string key) {
            try {
                // Null or empty input is returned as is, so a null result can mean either null
                // input or a failure.
                if (data == null || data.Length == 0) {
                    return data;
                }
                if (m_symmetricAlgorithm != null) {
                    // Every call rewrites mode, padding, sizes and key on the shared algorithm
                    // object before creating the transform, so the result does not depend on the
                    // key used by the previous call.
                    m_symmetricAlgorithm.Mode = CipherMode.CBC;
                    m_symmetricAlgorithm.Padding = PaddingMode.PKCS7;
                    m_symmetricAlgorithm.KeySize = 128;   //128bit 即16字节
                    m_symmetricAlgorithm.BlockSize = 128; //块大小

                    // The 16 bytes match the 128-bit key size set just above.
                    m_symmetricAlgorithm.Key = this.GetAlgorithmKeyFromString(key, 16);
                    ICryptoTransform tICryptoTransform_Encryptor = m_symmetricAlgorithm.CreateEncryptor(m_symmetricAlgorithm.Key, m_symmetricAlgorithm.IV);
                    // PKCS7 pads up to the next multiple of 16 bytes and adds a whole block when
                    // the input is already aligned, so 20 input bytes give 32 and 16 input bytes
                    // also give 32.
                    byte[] tEncryptBytes = tICryptoTransform_Encryptor.TransformFinalBlock(data, 0, data.Length); //将二进制数组加密  
                    return tEncryptBytes;

                }
                else {
                    Log.WriteLog("算法对象引用为空", LogLevel.Debug);
                    return null;
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("[{0}]算法加密失败, 原因: {1}", this.EncryptType, ex.Message), LogLevel.Debug);
                return null;
            }
        }
        public override byte[] Decrypt(byte[] data, string key) {
            try {
                if (data == null || data.Length == 0) {
                    return data;
                }
                if (m_symmetricAlgorithm != null) {
                    m_symmetricAlgorithm.Mode = CipherMode.CBC;
                    m_symmetricAlgorithm.Padding = PaddingMode.PKCS7;
                    m_symmetricAlgorithm.KeySize = 128;   //128bit 即16字节
                    m_symmetricAlgorithm.BlockSize = 128; //块大小

                    m_symmetricAlgorithm.Key = this.GetAlgorithmKeyFromString(key, 16);
                    ICryptoTransform tICryptoTransform_Encryptor = m_symmetricAlgorithm.CreateDecryptor(m_symmetricAlgorithm.Key, m_symmetricAlgorithm.IV);
                    // The input must be a whole number of 16-byte blocks made with the same key
                    // string and this IV. A length or padding mismatch, the usual result of a
                    // wrong key, throws and is logged below, and the method returns null.
                    byte[] result = tICryptoTransform_Encryptor.TransformFinalBlock(data, 0, data.Length); //将二进制数组解密  
                    return result;
                }
                else {
                    Log.WriteLog("算法对象引用为空", LogLevel.Debug);
                    return null;
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("[{0}]算法解密失败, 原因: {1}", this.EncryptType, ex.Message), LogLevel.Debug);
                return null;
            }
        }
        #endregion
    }
    /// <summary>
    /// 数据加密标准DES加密类
    /// </summary>
    public class DESEncrypt : SymmetricEncrypt {
        #region 属性
        public override EncryptionMode EncryptType {
            get {
                return EncryptionMode.DES;
            }
        }
        #endregion

        #region 公共函数
        /// <summary>
        /// DES works on 8-byte blocks with an 8-byte key, so InitIV keeps the first 8 bytes of the
        /// shared IV string and the key string is cut or zero-padded to 8 bytes.
        /// </summary>
        protected override SymmetricAlgorithm InitAlgorithm() {
            return new DESCryptoServiceProvider();
        }
        protected override byte[] InitIV() {
            byte[] algorithmIV = new byte[8];
            Array.Copy(s_AlgorithmIV, algorithmIV, Math.Min(s_AlgorithmIV.Length, algorithmIV.Length));
            return algorithmIV;
        }
        #endregion

        #region 公共方法
        public override byte[] Encrypt(byte[] buffer, string key) {
            try {
                if (buffer == null || buffer.Length == 0) {
                    return buffer;
                }
                if (m_symmetricAlgorithm != null) {
                    m_symmetricAlgorithm.Mode = CipherMode.CBC;
                    m_symmetricAlgorithm.Padding = PaddingMode.PKCS7;
                    m_symmetricAlgorithm.Key = this.GetAlgorithmKeyFromString(key, 8);
                    MemoryStream tMS = new MemoryStream();
                    // The CryptoStream writes ciphertext into tMS, and FlushFinalBlock adds the
                    // PKCS7 padding, so 5 input bytes give 8 and 8 input bytes give 16.
                    CryptoStream tCS = new CryptoStream(tMS, m_symmetricAlgorithm.CreateEncryptor(m_symmetricAlgorithm.Key, m_symmetricAlgorithm.IV), CryptoStreamMode.Write);
                    tCS.Write(buffer, 0, buffer.Count());
                    tCS.FlushFinalBlock();
                    return tMS.ToArray();

                }
                else {
                    Log.WriteLog("算法对象引用为空", LogLevel.Debug);
                    return null;
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("[{0}]算法加密失败, 原因: {1}", this.EncryptType, ex.Message), LogLevel.Debug);
                return null;
            }
        }
        public override byte[] Decrypt(byte[] buffer, string key) {
            try {
                if (buffer == null || buffer.Length == 0) {
                    return buffer;
                }
                if (m_symmetricAlgorithm != null) {
                    m_symmetricAlgorithm.Mode = CipherMode.CBC;
                    m_symmetricAlgorithm.Padding = PaddingMode.PKCS7;
                    m_symmetricAlgorithm.Key = this.GetAlgorithmKeyFromString(key, 8);
                    MemoryStream tMS = new MemoryStream();
                    CryptoStream tCS = new CryptoStream(tMS, m_symmetricAlgorithm.CreateDecryptor(m_symmetricAlgorithm.Key, m_symmetricAlgorithm.IV), CryptoStreamMode.Write);
                    tCS.Write(buffer, 0, buffer.Length);
                    // FlushFinalBlock checks and strips the padding. A wrong key or truncated
                    // input usually throws here, and the catch then returns null.
                    tCS.FlushFinalBlock();
                    return tMS.ToArray();

                }
                else {
                    Log.WriteLog("算法对象引用为空", LogLevel.Debug);
                    return null;
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("[{0}]算法解密失败, 原因: {1}", this.EncryptType, ex.Message), LogLevel.Debug);
                return null;
            }
        }
        #endregion
    }
    /// <summary>
    /// 三重数据加密标准TripleDES加密类
    /// </summary>
    public class TripleDESEncrypt : SymmetricEncrypt {
        #region 属性
        public override EncryptionMode EncryptType {
            get {
                return EncryptionMode.TripleDES;
            }
        }
        #endregion

        #region 公共函数
        protected override SymmetricAlgorithm InitAlgorithm() {
            return new TripleDESCryptoServiceProvider();
        }
        protected override byte[] InitIV() {
            byte[] algorithmIV = new byte[8];
            Array.Copy(s_AlgorithmIV, algorithmIV, Math.Min(s_AlgorithmIV.Length, algorithmIV.Length));
            return algorithmIV;
        }
        #endregion

        #region 公共方法
        public override byte[] Encrypt(byte[] buffer, string key) {
            try {
                if (buffer == null || buffer.Length == 0) {
                    return buffer;
                }
                if (m_symmetricAlgorithm != null) {
                    // TripleDES takes a 24-byte key: the string's UTF-8 bytes fill its three
                    // 8-byte parts in order, with zeros after the string ends.
                    m_symmetricAlgorithm.Key = this.GetAlgorithmKeyFromString(key, 24);
                    m_symmetricAlgorithm.Mode = CipherMode.CBC;
                    m_symmetricAlgorithm.Padding = PaddingMode.PKCS7;

                    ICryptoTransform tICryptoTransform_Encryptor = m_symmetricAlgorithm.CreateEncryptor(m_symmetricAlgorithm.Key, m_symmetricAlgorithm.IV);
                    MemoryStream tMS_Encrypt = new MemoryStream();
                    CryptoStream tCS_Encrypt = new CryptoStream(tMS_Encrypt, tICryptoTransform_Encryptor, CryptoStreamMode.Write);
                    tCS_Encrypt.Write(buffer, 0, buffer.Length);
                    tCS_Encrypt.FlushFinalBlock();
                    // Closing the CryptoStream also closes tMS, but MemoryStream.ToArray still
                    // returns the contents of a closed stream.
                    tCS_Encrypt.Close();
                    return tMS_Encrypt.ToArray();

                }
                else {
                    Log.WriteLog("算法对象引用为空", LogLevel.Debug);
                    return null;
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("[{0}]算法加密失败, 原因: {1}", this.EncryptType, ex.Message), LogLevel.Debug);
                return null;
            }
        }
        public override byte[] Decrypt(byte[] buffer, string key) {
            try {
                if (buffer == null || buffer.Length == 0) {
                    return buffer;
                }
                if (m_symmetricAlgorithm != null) {
                    m_symmetricAlgorithm.Key = this.GetAlgorithmKeyFromString(key, 24);
                    m_symmetricAlgorithm.Mode = CipherMode.CBC;
                    m_symmetricAlgorithm.Padding = PaddingMode.PKCS7;
                    ICryptoTransform tICryptoTransform_Decryptor = m_symmetricAlgorithm.CreateDecryptor(m_symmetricAlgorithm.Key, m_symmetricAlgorithm.IV);
                    MemoryStream tMS_Decrypt = new MemoryStream();

                    CryptoStream tCS_Decrypt = new CryptoStream(tMS_Decrypt, tICryptoTransform_Decryptor, CryptoStreamMode.Write);

                    tCS_Decrypt.Write(buffer, 0, buffer.Length);
                    // The output is shorter than the input by the 1 to 8 padding bytes removed
                    // here.
                    tCS_Decrypt.FlushFinalBlock();
                    tCS_Decrypt.Close();

                    return tMS_Decrypt.ToArray();
                }
                else {
                    Log.WriteLog("算法对象引用为空", LogLevel.Debug);
                    return null;
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("[{0}]算法解密失败, 原因: {1}", this.EncryptType, ex.Message), LogLevel.Debug);
                return null;
            }
        }
        #endregion
    }
    #endregion
}
