using System;
using System.IO;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataStructure;
using Xunit;
using YktDB = Selnetix.YKT.DBManager;

using static Selnetix.Tests.DataStructureTests;

namespace Selnetix.Tests
{
    /// <summary>
    /// The service's first start as 008's MainWindow runs it (InitObjectID, the managers' caches, then the
    /// server, the organize and the administrator, then InitObjectID again), the login's password check, and
    /// the shipped device settings file. InitServiceObject and InitOrganizeObject name their objects through
    /// GetString, which Mono cannot compile, so their inserts (the server, the organize and its privilege) are
    /// made here as they make them (ID 1, Insert), after the caches were loaded.
    /// </summary>
    [Collection("YKTServiceConfig")]
    public class FirstStartTests
    {
        static Tuple<bool, string> Run(Action<Action<bool, string>> op) =>
            Wait<Tuple<bool, string>>(done => op((ok, msg) => done(Tuple.Create(ok, msg))));

        static BaseObject Find(ObjectType type, int id)
        {
            Assert.True(BaseObjectManager.TryGetInstanceManager(type, out var manager));
            return Wait<BaseObject>(done => manager.TryGetCacheItem(type, id, (found, obj) => done(found ? obj : null)));
        }

        [Fact]
        public void FirstStart_FindsServerOrganizeAndAdmin_AndAdminLogsInWithItsPassword()
        {
            foreach (var type in new[] { typeof(DeviceServer), typeof(Organize), typeof(SuperAdministrator), typeof(PrivilegeObject) })
                BaseObject.InstanceCreator.RegisterObjectType(((BaseObject)Activator.CreateInstance(type)).TypeID, type);
            string db = ServiceDatabase("fs");
            try
            {
                ObjectIDManager.Single.DBService = YktDB.DBHandler.Single.DBService;
                Assert.True(Run(ObjectIDManager.Single.InitObjectID).Item1);
                Assert.True(Run(BaseObjectManager.InitInstanceManagers).Item1);
                foreach (var type in new[] { ObjectType.DeviceServer, ObjectType.Organize, ObjectType.PrivilegeObject })
                {
                    var root = BaseObject.Create(type);
                    root.ID = 1; root.Name = type.ToString();
                    Assert.True(Run(root.Insert).Item1);
                }
                Assert.True(Run(done => BaseObjectManager.InitSuperAdministrator(null, done)).Item1);
                // The counters are read again (the queries run on the query thread: one more query waits for them);
                // a new privilege then gets an ID the fixed row does not hold.
                Assert.True(Run(ObjectIDManager.Single.InitObjectID).Item1);
                Wait<bool>(done => DBServiceHelper.DBService.ExcuteSqlQuery("select 1", (table, ex) => done(ex == null)));
                Assert.True(ObjectIDManager.Single.TryGetObjectID(ObjectType.PrivilegeObject, out int privilegeID));
                Assert.Equal(2, privilegeID);

                Assert.IsType<DeviceServer>(Find(ObjectType.DeviceServer, 1));
                Assert.IsType<Organize>(Find(ObjectType.Organize, 1));
                Assert.Null(Find(ObjectType.Device, 1));
                var admin = Wait<Operator>(done => Operator.GetOperatorByFullName("admin", (found, opt) => done(found ? opt : null)));
                Assert.IsType<SuperAdministrator>(admin);
                Assert.Same(admin, Find(ObjectType.SuperAdministrator, admin.ID));

                // MsgHandler_0001's check: the client's password against Decrypt of the operator's password.
                Assert.Equal("admin", EncryptDecryptHelper.Decrypt(admin.Password));
                Assert.NotEqual("admin2", EncryptDecryptHelper.Decrypt(admin.Password));
            }
            finally
            {
                MariaDb.DropDatabase(db);
            }
        }

        class ShippedDeviceConfig : DeviceConfig
        {
            public ShippedDeviceConfig(string path) { UseEncrypt = true; Init(path, "Config"); }
        }

        [Fact]
        public void ShippedDeviceConfig_GivesBH804AndDK402StructsAndPorts()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "008_SelnetixYKTService")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            var cfg = new ShippedDeviceConfig(Path.Combine(dir, "008_SelnetixYKTService", "files", "File", "DeviceConfig.xml"));

            var bh804 = cfg.GetDeviceStruct((int)ObjectType.BH804);
            Assert.True(bh804.Check() && bh804.IsUse);
            Assert.Equal(new[] { 1, 4 }, new[] { bh804.Minmum, bh804.Maxmum });
            Assert.Equal(8000, cfg.GetServerPort((int)ObjectType.BH804));
            Assert.True(cfg.GetDeviceStruct((int)ObjectType.DK402).Check());
            Assert.Equal(8000, cfg.GetServerPort((int)ObjectType.DK402));
        }
    }
}
