namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 进出标志
    /// </summary>
    /// <remarks>ex:0-1-2门</remarks>
    public enum InOutSignType
    {
        /// <summary>
        /// '0-不控制/01
        /// </summary>
        None,
        /// <summary>
        /// 1-进/02
        /// </summary>
        IN,

        /// <summary>
        /// 2-出/03
        /// </summary>
        Out,
        /// <summary>
        /// 3-进出/04
        /// </summary>
        INOut
    }
}
