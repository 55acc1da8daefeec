/*
 * Round-trips the service settings through their saved file and then checks that jobs driven by
 * those settings use the reloaded values: the school middle-table sync, the platform user login
 * and the HCC SOAP call. Each test sets fields on the shared settings instance, saves, blanks the
 * fields and calls Init, so only the file can bring the values back. Dispose deletes the file and
 * clears the private static singleton fields by reflection, so the next test gets a fresh
 * instance. The collection attribute keeps these tests from running in parallel with other classes
 * that share the same configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using MySql.Data.MySqlClient;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataBase;
using Selnetix.Interop.School;
using Selnetix.MelnoNex.Protocol;
using Selnetix.YKT.Handler;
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
        /// <summary>
        /// Built once for the class; the tests read this file and Dispose deletes it, so SaveConfig
        /// must write to exactly this path.
        /// </summary>
        static readonly string SettingsFile = Path.Combine(PathHelper.GetPath(PathType.Service), "Service", "SystemSettingConfig.xml");

        public void Dispose()
        {
            if (File.Exists(SettingsFile)) File.Delete(SettingsFile);
            // With m_Single set to null, the next access to Single builds a new instance; without
            // this reset, values set by one test would carry into the next.
            typeof(SystemSettingConfig).GetField("m_Single", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(SystemSettingHelper).GetField("m_Single", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void SavedSettings_LoadBackSameValues_PasswordsStoredEncrypted()
        {
            var cfg = SystemSettingConfig.Single;
            // The ports are all different, so two swapped fields would fail the comparison at the
            // end.
            cfg.ListenPort = 12528; cfg.BHListenPort = 12530; cfg.G7ListenPort = 5060; cfg.UseWatchDog = true;
            cfg.UseHCC = true; cfg.HCCServiceAddr = "http://127.0.0.1:1/InterFaceService.asmx"; cfg.HCCUserName = "u";
            cfg.UseTargetTable = true; cfg.IP = "127.0.0.1"; cfg.DBUser = "sa"; cfg.Password = "p@ss"; cfg.DBName = "school"; cfg.TableName = "mid";
            cfg.UseCardRecord = true; cfg.SelectedCardRecordTime = 2; cfg.FuncType = "1,2";
            // Saved as null, it comes back from Init as an empty string, which is the last value
            // the comparison expects.
            cfg.ComputerPwd = null; // no input in the dialog's view
            Assert.True(cfg.SaveConfig());
            // The plain password must not appear in the file, yet the comparison below expects
            // "p@ss" after Init, so Init has to reverse whatever SaveConfig did to it.
            Assert.DoesNotContain("p@ss", File.ReadAllText(SettingsFile));

            // Every field is reset to zero, false or null before Init, so a field that Init fails
            // to load shows up as a mismatch instead of passing on its leftover value.
            cfg.ListenPort = cfg.BHListenPort = cfg.G7ListenPort = cfg.SelectedCardRecordTime = 0;
            cfg.UseWatchDog = cfg.UseHCC = cfg.UseTargetTable = cfg.UseCardRecord = false;
            cfg.HCCServiceAddr = cfg.HCCUserName = cfg.IP = cfg.DBUser = cfg.Password = cfg.DBName = cfg.TableName = cfg.FuncType = null;
            cfg.Init();

            // Comparing two arrays in field order makes a single failure show every field at once;
            // the boxed ints and bools compare by value.
            Assert.Equal(new object[] { 12528, 12530, 5060, true, true, "http://127.0.0.1:1/InterFaceService.asmx", "u", true, "127.0.0.1", "sa", "p@ss", "school", "mid", true, 2, "1,2", "" },
                new object[] { cfg.ListenPort, cfg.BHListenPort, cfg.G7ListenPort, cfg.UseWatchDog, cfg.UseHCC, cfg.HCCServiceAddr, cfg.HCCUserName,
                    cfg.UseTargetTable, cfg.IP, cfg.DBUser, cfg.Password, cfg.DBName, cfg.TableName, cfg.UseCardRecord, cfg.SelectedCardRecordTime, cfg.FuncType, cfg.ComputerPwd });
        }

        [Fact]
        public void SchoolSync_QueriesTheMiddleTableNamedInSavedSettings()
        {
            // CreateDatabase returns the name it actually created, and that name is what goes into
            // DBName.
            string db = MariaDb.CreateDatabase("school");
            var notes = new List<string>();
            SchoolHelper.AsynPersonnelEventHandler note = e => { lock (notes) notes.Add(e.Content); };
            // The field handle is looked up before the try block so that the finally block can
            // stop the timer whatever happens.
            var timer = typeof(SchoolHelper).GetField("m_CheckTimer", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                using (var conn = new MySqlConnection(MariaDb.ConnectionString(db)))
                using (var cmd = new MySqlCommand("CREATE TABLE mid (cardid varchar(20), jobnumber varchar(20), name varchar(20))", conn))
                {
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                var cfg = SystemSettingConfig.Single;
                cfg.DBName = db; cfg.TableName = "mid"; cfg.TargetTableDelaySecond = 3600;
                // Save first and then blank both fields, so the sync below can only find the
                // database and table names through Init reading the file.
                Assert.True(cfg.SaveConfig());
                cfg.DBName = cfg.TableName = null;
                cfg.Init();

                // SchoolHelper.Init opens SQL Server on port 1433 from these settings; here the same database name on MariaDB
                SynDBHandler.Single.Info = new DBInfo { CurrentDBType = DataBaseType.MySql, DBServiceName = MariaDb.Host, DBName = cfg.DBName, UserName = MariaDb.User, Pwd = MariaDb.Password, IsUseUserName = true };
                SynDBHandler.Single.CurrentDBType = DataBaseType.MySql;
                SchoolHelper.Single.AsynPersonnelNotify += note;
                SchoolHelper.Single.StartCheckTime();
                // Invoking the private Elapsed handler directly runs one check now instead of
                // waiting for the timer; both sender and arguments are null.
                typeof(SchoolHelper).GetMethod("m_Timer_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SchoolHelper.Single, new object[] { null, null });

                // Notifications arrive on another thread, hence the lock. The test waits up to 10
                // s for two of them, and the second one carries the query outcome.
                Assert.True(SpinWait.SpinUntil(() => { lock (notes) return notes.Count >= 2; }, 10000));
                Assert.EndsWith("没有查询到任何数据", notes[1]); // the table was read (a missing one reports its error)
            }
            finally
            {
                // Unsubscribing keeps later tests' notifications out of this list. Stopping the
                // timer keeps it from firing against the database that is dropped next.
                SchoolHelper.Single.AsynPersonnelNotify -= note;
                ((System.Timers.Timer)timer.GetValue(SchoolHelper.Single))?.Stop();
                SynDBHandler.Single.DBService?.Close();
                MariaDb.DropDatabase(db);
            }
        }

        [Fact]
        public void DHPlatformUser_SavedBySettings_LogsInAfterReload()
        {
            // Both private statics are looked up up front: ConfigPath is needed to delete the file
            // and m_Single to reset the instance in the finally block.
            var configPath = typeof(MelnoNexConfig).GetField("ConfigPath", BindingFlags.NonPublic | BindingFlags.Static);
            var single = typeof(MelnoNexConfig).GetField("m_Single", BindingFlags.NonPublic | BindingFlags.Static);
            Action<Func<DHMessageBag, int, DHMessageBag>> body = send =>
            {
                // The dictionary key is the 32-character MD5 of the password, and the login
                // request below sends that same hash.
                string md5 = EncryptDecryptHelper.MD5Encrypt32("password");
                // as DHAbutmentSetting.OnOKClick fills it
                MelnoNexConfig.Single.UserInfoDic = new Dictionary<string, DHPasswordInfo> { { md5, new DHPasswordInfo { Name = "platform", Password = "password", MD5 = md5 } } };
                Assert.True(MelnoNexConfig.Single.SaveConfig());
                // After this reset, Single reloads from the saved file, so the login below sees
                // only what SaveConfig wrote.
                single.SetValue(null, null); // the next start reads the file

                var login = new DHMessageBag(1);
                login.MessageData.Add(md5);
                // Assert.Single requires the reply to carry exactly one data item, and that item
                // must be 0.
                Assert.Equal(0, Assert.Single(send(login, 0x10001).MessageData));
                Assert.Equal("password", MelnoNexConfig.Single.UserInfoDic[md5].Password); // the dialog shows it again as entered
            };
            try
            {
                // WithPlatform supplies the send delegate that carries a bag to the platform
                // handler and returns its reply.
                MelnoNexHandlerTests.WithPlatform(body);
            }
            finally
            {
                File.Delete((string)configPath.GetValue(null));
                single.SetValue(null, null);
            }
        }

        [Fact]
        public void HCC_CallsTheServiceAddressFromSavedSettings()
        {
            var server = new HCCTests(); // its SOAP stand-in on 127.0.0.1
            try
            {
                // Every request gets a null answer; the test checks what was sent, not what came
                // back.
                server.answer = m => null;
                var cfg = SystemSettingConfig.Single;
                cfg.HCCUserName = "u"; cfg.HCCPwd = "p"; cfg.HCCServiceID = "S1"; cfg.HCCServiceName = "n";
                cfg.HCCServiceAddr = server.url;
                Assert.True(cfg.SaveConfig());
                // The address is blanked so that InitHCC can only reach the server through the
                // value reloaded by Init.
                cfg.HCCServiceAddr = null;
                cfg.Init();

                HCCHelper.Single.InitHCC();
                // The timeout is raised to 20 s so a slow local round trip does not fail the call.
                HCCHelper.Single.HCC.IFS.Timeout = 20000;
                // The null result matches the null answer. Exactly one request must reach the
                // server, and it must carry the saved service ID.
                Assert.Null(HCCHelper.Single.HCC.GetIServiceStruct());
                Assert.Contains("<serviceID>S1</serviceID>", Assert.Single(server.requests));
            }
            finally
            {
                // Clearing HCC makes later tests build it again through InitHCC.
                HCCHelper.Single.HCC = null;
                server.Dispose();
            }
        }
    }
}
