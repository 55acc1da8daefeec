namespace Selnetix.CustomControl
{
    /// <summary>
    /// 带图标按钮的输入框（搜索框、跳页框）：外观与按钮沿用 BaseTextBox，调用方只读 Text、听 TextChanged。
    /// </summary>
    public class PathBtnTextBox : BaseTextBox
    {
    }
}
