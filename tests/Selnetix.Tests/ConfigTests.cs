/*
 * Checks that settings survive a save and reload: the database settings singleton through its XML
 * file, the scheduler address in the service config, the colour list in the skin file, and the
 * binary settings block through Write and Read. YKTServiceConfig.Single is one shared instance, so
 * each test sets the fields it checks, saves them, then calls Init to reload from the file. The
 * collection attribute keeps these tests from running in parallel with others in the same
 * collection. Dispose deletes the app folder after every test, so each test starts with no saved
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataBase;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 058 configs: the service's database settings file (YKTServiceConfig, fixed under the test host's
    /// app folder, removed afterwards) and the service settings block sent to clients (SystemSettingConfig).
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// YktFile is the path where SaveConfig is expected to write the database settings, under
        /// the Service folder inside Dir.
        /// </summary>
        static readonly string Dir = PathHelper.GetPath(PathType.ExecutingPath);
        static readonly string YktFile = Path.Combine(Dir, "Service", "YKTServiceConfig.xml");

        public void Dispose()
        {
            // xUnit builds a new instance for each test and disposes it afterwards, so this runs
            // after every test here.
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        }

        [Fact]
        public void YKTServiceConfig_SavedToFile_LoadsBackSameValues()
        {
            var cfg = YKTServiceConfig.Single;
            cfg.ServiceName = "svc"; cfg.DBServiceName = "127.0.0.1,1433"; cfg.DHListenPort = 9001;
            cfg.IP = "127.0.0.1"; cfg.DBName = "ykt"; cfg.Version = "1.2"; cfg.UserName = "sa";
            cfg.CurrentDBType = DataBaseType.MySql; cfg.ValidType = SqlValidType.SqlServer;
            cfg.Pwd = EncryptDecryptHelper.Encrypt("p@ss"); // callers store it encrypted; reading decrypts
            Assert.True(cfg.SaveConfig());
            Assert.True(File.Exists(YktFile));

            // Clearing every field first proves that the values checked below come from the file
            // and not from the singleton's memory.
            cfg.ServiceName = cfg.DBServiceName = cfg.IP = cfg.DBName = cfg.Version = cfg.UserName = cfg.Pwd = null;
            // IsUseUserName is set false here and asserted true after Init, so Init itself sets it
            // again from the loaded data.
            cfg.DHListenPort = 0; cfg.ValidType = SqlValidType.Window; cfg.IsUseUserName = false;
            cfg.Init();

            Assert.Equal(new object[] { "svc", "127.0.0.1,1433", 9001, "127.0.0.1", "ykt", "1.2", "sa", "p@ss" },
                new object[] { cfg.ServiceName, cfg.DBServiceName, cfg.DHListenPort, cfg.IP, cfg.DBName, cfg.Version, cfg.UserName, cfg.Pwd });
            Assert.Equal(DataBaseType.MySql, cfg.CurrentDBType);
            Assert.Equal(SqlValidType.SqlServer, cfg.ValidType);
            Assert.True(cfg.IsUseUserName);
        }

        [Fact]
        public void YKTServiceConfig_SavedWithoutNameAndVersion_AsDataBaseSettingLeavesThem_LoadsBack()
        {
            var cfg = YKTServiceConfig.Single;
            cfg.ServiceName = cfg.Version = null; // a first start has no file, and 008's DataBaseSetting sets neither
            cfg.DBName = "ykt"; cfg.CurrentDBType = DataBaseType.MySql;
            // Saving with a null name and version must still succeed and leave the database type
            // readable.
            Assert.True(cfg.SaveConfig());
            cfg.Init();

            Assert.Equal(DataBaseType.MySql, cfg.CurrentDBType);
        }

        [Fact]
        public void YKTServiceConfig_UnparsableDBType_FallsBackToUnknown_RestStillLoads()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(YktFile));
            // The file is written by hand with a DBType value that the loader does not parse into
            // DataBaseType.
            File.WriteAllText(YktFile, "<Config><Service Name=\"old\" DBType=\"mysql\" /></Config>");
            var cfg = YKTServiceConfig.Single;
            // Preset to MySql so the assert shows that Init overwrote it with Unknown instead of
            // keeping the old value.
            cfg.CurrentDBType = DataBaseType.MySql;
            cfg.Init();

            Assert.Equal(DataBaseType.Unknown, cfg.CurrentDBType);
            // The rest of the Service element still loads despite the bad DBType.
            Assert.Equal("old", cfg.ServiceName);
        }

        [Fact]
        public void ServiceConfig_Saved_SchedulerPortSitsBesideItsAddress()
        {
            var cfg = WelneTro.MAXInfoManageService.Config.ServiceConfig.GetServiceConfig();
            cfg.MCServiceIP = "10.0.0.5"; cfg.MCServicePort = 21581;
            cfg.SaveServiceConfig();
            string file = Path.Combine(PathHelper.GetPath(PathType.Config), "ServiceConfig.xml");
            // Dispose only removes Dir, so this file is deleted here.
            try
            {
                var mc = System.Xml.Linq.XDocument.Load(file).Root.Element("MCService");
                // The address and the port must both be child elements of the same MCService
                // element.
                Assert.Equal(new[] { "10.0.0.5", "21581" }, new[] { (string)mc.Element("MCServiceIP"), (string)mc.Element("MCServicePort") });
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void SkinManagerConfig_SavedWithNoImageSkin_KeepsItsColours()
        {
            string skinFile = Path.Combine(Dir, "Skin.xml");
            Directory.CreateDirectory(Dir);
            // An empty ImageKey means no image skin is chosen; the solid colour list must survive
            // the rewrite.
            File.WriteAllText(skinFile, "<Config SolidKey=\"blue\" ImageKey=\"\" MaskValue=\"5\" UseWallpaper=\"false\"><ImageBrushList />"
                + "<SolidColorBrushList><SolodColor key=\"blue\" value=\"#FF0000FF\" /></SolidColorBrushList></Config>");
            Assert.True(SkinManagerConfig.Single.SaveConfig());

            Assert.Contains("<SolodColor key=\"blue\" value=\"#FF0000FF\" />", File.ReadAllText(skinFile));
        }

        static SystemSettingConfig Sample() => new SystemSettingConfig
        {
            ListenPort = 8001, BHListenPort = 8002, G7ListenPort = 8007, UseFace = true, FaceThreshold = 80,
            DBSavePath = "D:\\bak", FuncType = "12", IP = "127.0.0.1", DBUser = "root", UseTTSAlarm = true,
            ReserveIPAddressList = new List<string> { "127.0.0.2", "127.0.0.3" }, UseReserveService = true,
            SmartSiteMinute = 5, HCCProjectCode = "P1", UseValidTime = true, ValidTime = new DateTime(2030, 1, 31, 23, 59, 59),
        };

        [Fact]
        public void SystemSettingConfig_WriteThenRead_RoundTrips()
        {
            byte[] buf = Sample().Write();
            var back = new SystemSettingConfig();
            int off = 0;
            back.Read(buf, ref off);

            // off ending at the buffer's length shows that Read consumed every byte Write
            // produced.
            Assert.Equal(buf.Length, off);
            Assert.Equal(new object[] { 8001, 8002, 8007, true, 80, "D:\\bak", "12", "127.0.0.1", "root", true, true, 5, "P1", true },
                new object[] { back.ListenPort, back.BHListenPort, back.G7ListenPort, back.UseFace, back.FaceThreshold, back.DBSavePath,
                    back.FuncType, back.IP, back.DBUser, back.UseTTSAlarm, back.UseReserveService, back.SmartSiteMinute, back.HCCProjectCode, back.UseValidTime });
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, back.ReserveIPAddressList);
            Assert.Equal(new DateTime(2030, 1, 31, 23, 59, 59), back.ValidTime);
            // Sample never sets these two, yet both read back true.
            Assert.True(back.UseDeviceTime && back.UseRecord);
        }

        [Fact]
        public void SystemSettingConfig_OlderBlockWithoutTail_LoadsAndKeepsTailValues()
        {
            byte[] full = Sample().Write();
            byte[] old = new byte[full.Length - 8]; // without UseTTSAlarm (4 bytes) and G7ListenPort (4 bytes)
            Array.Copy(full, old, old.Length);
            // The tail fields are preset to values unlike Sample's, so the asserts show that Read
            // left them alone when the block ran out.
            var back = new SystemSettingConfig { G7ListenPort = 1, UseTTSAlarm = false };
            int off = 0;
            back.Read(old, ref off);

            Assert.Equal(8001, back.ListenPort);
            // ValidTime still reads correctly, so it lies before the two dropped tail fields.
            Assert.Equal(new DateTime(2030, 1, 31, 23, 59, 59), back.ValidTime);
            Assert.Equal(1, back.G7ListenPort);
            Assert.False(back.UseTTSAlarm);
        }
    }
}
