namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 处理请求 或 相应 的委托
    /// </summary>
    /// <param name="e"></param>
    public delegate void HttpYKTHandler(HttpYKTArgs e);
}
