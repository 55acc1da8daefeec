using System;
using System.IO;
using System.Reflection;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// The service window's settings (058 SystemSettingConfig, saved by SystemSettingDialog through SaveConfig to
    /// its file under the program folder, read back by Init at the next start) and the jobs that read them.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class ServiceSettingsTests : IDisposable
    {
        static readonly string SettingsFile = Path.Combine(PathHelper.GetPath(PathType.Service), "Service", "SystemSettingConfig.xml");

        public void Dispose()
        {
            if (File.Exists(SettingsFile)) File.Delete(SettingsFile);
            typeof(SystemSettingConfig).GetField("m_Single", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void SavedSettings_LoadBackSameValues_PasswordsStoredEncrypted()
        {
            var cfg = SystemSettingConfig.Single;
            cfg.ListenPort = 12528; cfg.BHListenPort = 12530; cfg.G7ListenPort = 5060; cfg.UseWatchDog = true;
            cfg.UseHCC = true; cfg.HCCServiceAddr = "http://127.0.0.1:1/InterFaceService.asmx"; cfg.HCCUserName = "u";
            cfg.UseTargetTable = true; cfg.IP = "127.0.0.1"; cfg.DBUser = "sa"; cfg.Password = "p@ss"; cfg.DBName = "school"; cfg.TableName = "mid";
            cfg.UseCardRecord = true; cfg.SelectedCardRecordTime = 2; cfg.FuncType = "1,2";
            cfg.ComputerPwd = null; // no input in the dialog's view
            Assert.True(cfg.SaveConfig());
            Assert.DoesNotContain("p@ss", File.ReadAllText(SettingsFile));

            cfg.ListenPort = cfg.BHListenPort = cfg.G7ListenPort = cfg.SelectedCardRecordTime = 0;
            cfg.UseWatchDog = cfg.UseHCC = cfg.UseTargetTable = cfg.UseCardRecord = false;
            cfg.HCCServiceAddr = cfg.HCCUserName = cfg.IP = cfg.DBUser = cfg.Password = cfg.DBName = cfg.TableName = cfg.FuncType = null;
            cfg.Init();

            Assert.Equal(new object[] { 12528, 12530, 5060, true, true, "http://127.0.0.1:1/InterFaceService.asmx", "u", true, "127.0.0.1", "sa", "p@ss", "school", "mid", true, 2, "1,2", "" },
                new object[] { cfg.ListenPort, cfg.BHListenPort, cfg.G7ListenPort, cfg.UseWatchDog, cfg.UseHCC, cfg.HCCServiceAddr, cfg.HCCUserName,
                    cfg.UseTargetTable, cfg.IP, cfg.DBUser, cfg.Password, cfg.DBName, cfg.TableName, cfg.UseCardRecord, cfg.SelectedCardRecordTime, cfg.FuncType, cfg.ComputerPwd });
        }
    }
}
