/*
 * An abstract base for icon configurations that resolve either an IconStruct or a lookup key into
 * a resource object whose concrete type each subclass chooses. IconStruct is a key/value pair that
 * can only be set through its constructor.
 */
using Selnetix.Comm;
using System.Windows;

namespace Selnetix.Config
{
    /// <summary>
    /// Icon配置基类
    /// </summary>
    public abstract class BaseIconConfig : BaseXmlConfig
    {
        /// <summary>
        /// 获取图标资源
        /// </summary>
        /// <param name="m_struct">配置中图标的结构</param>
        /// <returns>返回图标资源（根据不同的类型返回不同的类型）</returns>
        public abstract object GetResource(IconStruct m_struct);

        /// <summary>
        /// 获取图标资源
        /// </summary>
        /// <param name="key">配置图标资源的索引key</param>
        /// <returns>返回图标资源（根据不同的类型返回不同的类型）</returns>
        public abstract object GetResource(string key);
    }

    /// <summary>
    /// 图标结构
    /// </summary>
    public class IconStruct
    {
        /// <summary>
        /// Both values are stored as given, with no null or whitespace check.
        /// </summary>
        public IconStruct(string _key, string _value)
        {
            this.Key = _key;
            this.Value = _value;
        }

        public string Key
        {
            get;
            private set;
        }

        public string Value
        {
            get;
            private set;
        }
    }
}
