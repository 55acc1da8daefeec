/*
 * A XAML markup extension that looks up its Key through LanguageManager.GetString once, when the
 * markup loads. It returns a plain string rather than a binding, so the text does not change when
 * the language is switched later.
 */
using System;
using System.Windows.Markup;

namespace Selnetix.Language
{
    /// <summary>
    /// XAML 标记扩展：{Lang:LanguageBinding Comm_KeyN} 在标记加载时取该 CommKey 的本地化文本（经 LanguageManager.GetString）。
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LanguageBinding : MarkupExtension
    {
        public LanguageBinding()
        {
        }

        /// <summary>
        /// The positional form {LanguageBinding Comm_Key64} arrives here. ConstructorArgument on
        /// Key lets XAML write the key back the same way.
        /// </summary>
        public LanguageBinding(string key)
        {
            Key = key;
        }

        /// <summary>
        /// CommKey 名，如 "Comm_Key64"
        /// </summary>
        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return LanguageManager.GetString(Key);
        }
    }
}
