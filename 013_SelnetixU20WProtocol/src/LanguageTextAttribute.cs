/*
 * An attribute placed on a field, such as a result-code member, that carries the text shown to the
 * user; the text is set once through the constructor.
 */
using System;

namespace Selnetix.U20W.Protocol
{
    /// <summary>
    /// 结果码的提示文本(显示给用户的信息)
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LanguageTextAttribute : Attribute
    {
        public LanguageTextAttribute(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// 提示文本
        /// </summary>
        public string Text { get; private set; }
    }
}
