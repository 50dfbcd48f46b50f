using System.IO;
using System.Linq;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using Xunit;

namespace TellaLin.Tests
{
    public class DatabaseSetupTests
    {
        public static string FreshDatabase()
        {
            var file = Path.Combine(Path.GetTempPath(), "tellalin-" + System.Guid.NewGuid().ToString("N") + ".db");
            return "Data Source=" + file;
        }

        [Fact]
        public void FreshDatabaseGetsTheCoreSchemaOnceAndKeepsUsers()
        {
            var connectionString = FreshDatabase();
            var setup = new CoreDatabaseSetup(new TechLogService());
            Assert.True(setup.CheckUpdateVersion(connectionString));

            setup.Update(connectionString);

            Assert.False(setup.CheckUpdateVersion(connectionString));
            var connection = new TellaLinConnection(connectionString);
            Assert.Equal("1.00", setup.GetAppVersion(connection).Version);
            var user = new User { UserName = "Anna Berg", LogonName = "anna" };
            using (var transaction = new Transaction(setup, connection))
            {
                transaction.Mapper.FlatSave(user);
                transaction.Commit();
            }
            using (var transaction = new Transaction(setup, connection))
            {
                var loaded = transaction.Mapper.Query<User>().Single();
                Assert.Equal(user.Id, loaded.UserId);
                Assert.Equal("anna", loaded.LogonName);
            }
        }
    }
}
