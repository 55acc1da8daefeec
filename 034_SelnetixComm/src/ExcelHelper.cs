namespace Selnetix.Comm
{
    /// <summary>
    /// Excel 导出帮助类：各导出对话框构造时各建一个并持有（ExcelObject），此外不调用其成员。
    /// </summary>
    public class ExcelHelper
    {
    }
}
