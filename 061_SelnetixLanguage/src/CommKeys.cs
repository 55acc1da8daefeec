/*
 * Maps plain string names to WPF component resource keys scoped to the CommKey type, so a resource
 * can be found by a short name.
 */
using System.Collections.Generic;
using System.Windows;
namespace Selnetix.Language {
    #region 语言转换
    public static partial class CommKey {
        /// <summary>
        /// A lookup name and its resource id can differ: "main_Width" resolves to
        /// "TableMain_Width", while "rTable_Width" keeps its name. A duplicate name here would
        /// throw when the class is first initialized.
        /// </summary>
        private static Dictionary<string, ComponentResourceKey> m_LanguageDic =
            new Dictionary<string, ComponentResourceKey>() {
                {"main_Width", new ComponentResourceKey(typeof(Selnetix.Language.CommKey), "TableMain_Width")},
                {"main_Height", new ComponentResourceKey(typeof(Selnetix.Language.CommKey), "TableMain_Height") },
                { "rTable_Width",new ComponentResourceKey(typeof(Selnetix.Language.CommKey),"rTable_Width")},
            };

    }
    #endregion
}
