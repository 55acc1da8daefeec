namespace Selnetix.Comm
{
    /// <summary>
    /// 结构序列化接口: BaseParseUtility 写入与解析实现它的对象
    /// </summary>
    public interface IStructSerializable
    {
        byte[] Write();

        void Read(byte[] buffer, ref int offSet);
    }

    /// <summary>
    /// 带类型ID的结构序列化接口, 解析时由类型ID创建子对象
    /// </summary>
    public interface IStructSerializableEX : IStructSerializable
    {
        int TypeID { get; }
    }

    /// <summary>
    /// 数据序列化接口
    /// </summary>
    public interface IDataSerializable
    {
        byte[] Fill();

        void Parse(byte[] data);
    }
}
