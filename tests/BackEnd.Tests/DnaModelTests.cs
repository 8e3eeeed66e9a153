/*
 * Saves a setting and a keycard through one EF context on a fresh SQLite file and reads them back
 * through a second context, so the values must survive the database and not just the first
 * context's cache.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DNAFusionData.EFData;
using DnaDatabase;
using Xunit;

namespace BackEnd.Tests
{
    public class DnaModelTests
    {
        [Fact]
        public void RowsSavedThroughOneContextComeBackThroughAnother()
        {
            var connectionString = "Data Source=" + Path.GetTempFileName();
            using (var connection = new SQLiteConnection(connectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // The schema comes from dnaModel.sql beside the test binaries; the tables must
                // exist before the context is used.
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dnaModel.sql"));
                command.ExecuteNonQuery();
            }
            // Must run before the first context is created, so EF uses SQLite instead of its
            // default SQL Server provider.
            DbConfiguration.SetConfiguration(new SQLiteConfiguration());

            using (var model = new dnaModel(connectionString))
            {
                model.DNASettings.Add(new DNASetting { KeyName = "Server", SettingName = "Port", StationName = "ST1", OperatorName = "admin", ValueSetting1 = 3560, DateSetting = new DateTime(2024, 3, 7) });
                model.Keycards.Add(new Keycard { KeyNumber = 123456789012345678m, MobileID = "M1" });
                model.SaveChanges();
            }

            using (var model = new dnaModel(connectionString))
            {
                var setting = model.DNASettings.Single(s => s.KeyName == "Server" && s.SettingName == "Port");
                Assert.Equal(3560, setting.ValueSetting1);
                Assert.Equal(new DateTime(2024, 3, 7), setting.DateSetting);
                // An 18-digit key number must come back exactly.
                Assert.Equal("M1", model.Keycards.Single(k => k.KeyNumber == 123456789012345678m).MobileID);
            }
        }
    }
}
