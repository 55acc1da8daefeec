using System.IO;
using System.Linq;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Xunit;

namespace Selnetix.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// LanguageManager loads its languages once, from Config\LanguageConfig.xml beside the program
        /// (LanguageConfig.Single): the file 061 ships into the output of every program that uses it, and so
        /// beside the tests. Without it CurrentRecord stays null and CurrentLanguageType stays Unknown.
        /// </summary>
        [Fact]
        public void LanguageManager_LoadsTheShippedLanguageFile()
        {
            Assert.True(File.Exists(Path.Combine(PathHelper.GetPath(PathType.Config), "LanguageConfig.xml")));
            Assert.Equal(LanguageType.ZH_CN, LanguageManager.CurrentLanguageType);
            Assert.Equal(new[] { "ZH_CN=简体中文", "EN_US=English" },
                LanguageManager.Config.LanguageList.Select(r => r.Key + "=" + r.Value));
        }

        [Fact]
        public void InitLanguage_SwitchToEnglish_PointsConfigAtTheEnglishRecord_KeysUntouched()
        {
            try
            {
                LanguageManager.InitLanguage(LanguageType.EN_US);
                Assert.Equal(LanguageType.EN_US, LanguageManager.Config.CurrentLanguage);
                Assert.Equal("English", LanguageManager.Config.CurrentRecord.Value);
                Assert.Equal(new[] { "ZH_CN=简体中文", "EN_US=English" }, LanguageManager.Config.LanguageList.Select(r => r.Key + "=" + r.Value));
            }
            finally { LanguageManager.InitLanguage(LanguageType.ZH_CN); }
        }
    }
}
