namespace Selnetix.Config
{
    /// <summary>
    /// 用户密码信息
    /// </summary>
    public class DHPasswordInfo
    {
        /// <summary>
        /// Name, Password and MD5 map to the same-named attributes of each Item in the MelnoNex config
        /// file.
        /// </summary>
        public string Name { get; set; }

        public string Password { get; set; }
         
        public string MD5 { get; set; }      
    }
}
