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
        /// (LanguageConfig.Single). A Language entry whose key is no number is skipped; it comes first,
        /// so a parse that threw instead would leave no language loaded.
        /// </summary>
        [Fact]
        public void LanguageManager_LoadsTheConfiguredLanguages()
        {
            string dir = PathHelper.GetPath(PathType.Config);
            string file = Path.Combine(dir, "LanguageConfig.xml");
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, "<Config><LanguageList CurrentLanguage=\"2\">" +
                "<Language key=\"zh\" value=\"bad\" /><Language key=\"1\" value=\"简体中文\" />" +
                "<Language key=\"2\" value=\"English\" /></LanguageList></Config>");
            try
            {
                Assert.Equal(LanguageType.EN_US, LanguageManager.CurrentLanguageType);
                Assert.Equal(new[] { "ZH_CN=简体中文", "EN_US=English" },
                    LanguageManager.Config.LanguageList.Select(r => r.Key + "=" + r.Value));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
