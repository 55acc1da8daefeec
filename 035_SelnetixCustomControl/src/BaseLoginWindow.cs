/*
 * Provides a login popup base whose constructor binds SettingCommand to the virtual SettingClick,
 * which is empty here. It also stores the shared skin configuration and applies its theme brush.
 * Its LoadStyle override supplies the BaseLoginWindowStyle resource.
 */
using System.Windows;
using System.Windows.Input;
namespace Selnetix.CustomControl
{
    /// <summary>
    /// 登录窗口基类, 有设置命令，主要是设置IP，端口号
    /// </summary>
    public class BaseLoginWindow : BasePopupWindow
    {
        /// <summary>
        /// The command text is read from LanguageManager once, when the static field is
        /// initialized.
        /// </summary>
        public static RoutedUICommand SettingCommand = new RoutedUICommand(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key141), "SettingCommand", typeof(BaseLoginWindow));
        public BaseLoginWindow()
        {
            CommandBindings.Add(new CommandBinding(SettingCommand, SettingClick));
            SkinConfig = Config.SkinManagerConfig.Single;
            if (null != SkinConfig.CurrentSolidBrush)
            {
                // The as cast passes null if the stored resource is not a SolidColorBrush.
                ResourceDictionaryManager.ChangedThemesBrush(SkinConfig.CurrentSolidBrush.GetResource() as System.Windows.Media.SolidColorBrush);
            }
        }
        /// <summary>
        /// 皮肤配置
        /// </summary>
        public Config.SkinManagerConfig SkinConfig
        {
            get;
            internal set;
        }
        /// <summary>
        /// 设置, 子类必现继承
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SettingClick(object sender, ExecutedRoutedEventArgs e)
        { }
        /// <summary>
        /// 加载样式
        /// </summary>
        protected override void LoadStyle()
        {
            if (null != this)
                Style = ResourceDictionaryManager.GetResource<Style>("BaseLoginWindowStyle");
        }
    }
}
