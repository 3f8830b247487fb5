/*
 * Exercises the SQLite data layer and the migration factory against a database file of the test's
 * own. xUnit builds a new instance of the class for each test, so the constructor gives every test
 * a fresh folder and points the process-wide SqliteDBContext.DataBaseFile at DB.db inside it.
 * Dispose deletes that folder with all it holds. UseDataBase repoints the static path in the
 * middle of a test, so an export written from one database can be imported into "Other.db".
 * SaveRecordWithData builds records whose rows carry times one second apart, which the span,
 * begin-time and paging assertions rely on.
 */
using GalriTra.Base.Util;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The SQLite persistence (DataFactory) and data migration (DataMigrationFactory) of GalriTra.Module.DAL, each
    /// test on a new program database in a temporary folder, made from the schema shipped with
    /// GalriTra.Module.DAL.
    /// The program database is process-wide, so no other test runs meanwhile.
    /// </summary>
    [CollectionDefinition(nameof(DataFactoryTests), DisableParallelization = true)]
    [Collection(nameof(DataFactoryTests))]
    public class DataFactoryTests : IDisposable
    {
        /// <summary>
        /// The ID of the built-in "all devices" group (GalriTra.Module.Base NodeFactory.AllGroupID).
        /// </summary>
        private const string AllGroupID = "0164E3B593D7491CB10579298042AB6C";

        /// <summary>
        /// The GUID in "N" form makes the folder name unique to this instance, so no two tests
        /// share database files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "GalriTra.Tests." + Guid.NewGuid().ToString("N"));

        public DataFactoryTests()
        {
            Directory.CreateDirectory(folder);
            // Set before any test body runs, so every DataFactory call in a test goes to this
            // folder until UseDataBase changes it.
            UseDataBase("DB.db");
        }

        public void Dispose()
        {
            // The recursive delete also removes Other.db and the exported files that tests write
            // beside DB.db.
            Directory.Delete(folder, true);
        }

        private void UseDataBase(string name)
        {
            // Only the static path changes; the earlier file stays on disk and is no longer read.
            SqliteDBContext.DataBaseFile = Path.Combine(folder, name);
        }

        private static string LiveDataAt(DateTime time)
        {
            // The "o" format keeps the full fraction of seconds, e.g. 2024-05-01 08:00:00 plus 3 s
            // gives {"Time":"2024-05-01T08:00:03.0000000"}.
            return "{\"Time\":\"" + time.ToString("o") + "\"}";
        }

        private static void SaveRecordWithData(string id, string sn, int rows, DateTime start)
        {
            // Each save is asserted, so a failed insert fails here and not at a later count.
            Assert.True(DataFactory.SaveRecord(new RecordModel { ID = id, SN = sn, Name = id, Time = start, CheckLiveData = true }));
            // Indexes start at 1 and row i is timed start + i seconds, so the first row is start +
            // 1 s and the span is rows - 1 seconds: 120 rows give 119 s, 3 rows give 2 s.
            for (int index = 1; index <= rows; index++)
            {
                Assert.True(DataFactory.SaveRecordData(new RecordDataItem { Id = id, Index = index, LiveData = LiveDataAt(start.AddSeconds(index)) }));
            }
        }

        [Fact]
        public async Task DevicesAndGroupsAreSavedLinkedCountedAndDeletedWithTheirRecords()
        {
            var group = new GroupItem { ID = Guid.NewGuid().ToString(), Title = "Line 1" };
            Assert.True(DataFactory.SaveGroup(group));
            // GetGroup answers by title; "All Devices" is found in a fresh database without being
            // saved here.
            Assert.True(DataFactory.GetGroup("Line 1"));
            Assert.True(DataFactory.GetGroup("All Devices"));
            Assert.False(DataFactory.GetGroup("Line 2"));
            group.Title = "Line 2";
            Assert.True(DataFactory.UpdateGroup(group));
            // Both lookups in one tuple show the rename moved the title rather than adding a
            // second one.
            Assert.Equal((true, false), (DataFactory.GetGroup("Line 2"), DataFactory.GetGroup("Line 1")));

            var device = new DeviceItem { SN = "SN001", Name = "Meter 1", Model = "DN100_4", OpenTime = DateTime.Now, CloudPassword = "" };
            Assert.True(DataFactory.SaveDevice(device, AllGroupID));
            // A second save under another group adds a link; saving again under the same group
            // only renames, so two links remain.
            Assert.True(DataFactory.SaveDevice(device, group.ID));
            device.Name = "Meter 1a";
            Assert.True(DataFactory.SaveDevice(device, group.ID));
            // Single shows the repeated saves kept one device row.
            Assert.Equal("Meter 1a", DataFactory.GetDeviceItems(GroupEnum.All).Single().Name);
            // An edit without a cloud password keeps the stored one.
            device.CloudPassword = "Cloud#1";
            Assert.True(DataFactory.UpdateDevice(device));
            device.CloudPassword = "";
            device.Name = "Meter 1b";
            Assert.True(DataFactory.UpdateDevice(device));
            Assert.Equal(("Meter 1b", "Cloud#1"), (DataFactory.GetDeviceItem("SN001").Name, DataFactory.GetDeviceItem("SN001").CloudPassword));
            // The count is the device's links: one to "all devices" and one to the user group.
            Assert.Equal(2, DataFactory.GetGroupDeviceCount("SN001"));
            Assert.Equal(new[] { "SN001" }, DataFactory.GetGroupDeviceSN(group.ID));
            // A record with rows and a fingerprint are added so the device delete below can be
            // shown to remove them.
            SaveRecordWithData("R1", "SN001", 3, DateTime.Now);
            Assert.True(DataFactory.SaveFingerprint(new FingerprintModel { ID = "F1", SN = "SN001" }));

            // Leaving a user group drops that link only; leaving "all devices" drops every link.
            Assert.True(DataFactory.DeleteGroupDevice(group.ID, "SN001"));
            Assert.Equal(1, DataFactory.GetGroupDeviceCount("SN001"));
            // The link is already gone, so the same delete now returns false.
            Assert.False(DataFactory.DeleteGroupDevice(group.ID, "SN001"));
            Assert.True(DataFactory.DeleteGroupDevice(AllGroupID, "SN001"));
            Assert.Equal(0, DataFactory.GetGroupDeviceCount("SN001"));

            // Deleting the device also removes its records, their rows and its fingerprints, as
            // the next four checks show.
            Assert.True(await DataFactory.DeleteDeviceAsync("SN001"));
            Assert.Null(DataFactory.GetDeviceItem("SN001"));
            Assert.Empty(DataFactory.GetRecordItems("SN001"));
            Assert.Null(DataFactory.GetRecordDataItem("R1", 1));
            Assert.Empty(DataFactory.GetFingerprintItems("SN001"));

            Assert.True(DataFactory.DeleteGroup(group.ID));
            // Though found by title, the built-in group is not listed here, so the list is empty
            // once the only user group is deleted.
            Assert.Empty(DataFactory.GetGroupItems());
        }

        [Fact]
        public async Task RecordDataIsReadInPagesAndSpansTheTimesOfItsFirstAndLastRows()
        {
            // A fixed start makes the row times and span exact.
            var start = new DateTime(2024, 5, 1, 8, 0, 0);
            SaveRecordWithData("R1", "SN001", 120, start);

            // RecordCount counts the saved rows.
            Assert.Equal(120, DataFactory.GetRecordItem("R1").RecordCount);
            // A page read from index 1 returns indexes 1 to 50.
            Assert.Equal(Enumerable.Range(1, 50), DataFactory.GetRecordDataItems("R1", 1).Select(i => i.Index).OrderBy(i => i));
            // Index 101 gives the 20 rows left, 101 to 120.
            Assert.Equal(20, DataFactory.GetRecordDataItems("R1", 101).Count);
            // The begin time is the first row's time, start + 1 s, not the record's own Time.
            Assert.Equal(start.AddSeconds(1), DataFactory.GetRecordBeginTime("R1"));
            Assert.Equal(TimeSpan.FromSeconds(119), DataFactory.GetRecordTimeSpan("R1"));
            // A playback seek replays the rows between the last and the new index, at most the
            // 99 before the new one.
            Assert.Equal(Enumerable.Range(21, 59), DataFactory.GetRecordIpdateDataItems("R1", 80, 20).Select(i => i.Index).OrderBy(i => i));
            // From 20 to 80 the rows after 20 and before 80 come back, 21 to 79; from 0 to 115 the
            // cap keeps the 99 before 115, 16 to 114.
            Assert.Equal(Enumerable.Range(16, 99), DataFactory.GetRecordIpdateDataItems("R1", 115, 0).Select(i => i.Index).OrderBy(i => i));

            var record = DataFactory.GetRecordItem("R1");
            record.Comments = "Valve opened";
            // Despite its name it returns a bool directly and is not awaited.
            Assert.True(DataFactory.ReviseRecordAsync(new[] { record }));
            Assert.Equal("Valve opened", DataFactory.GetRecordItem("R1").Comments);

            // A record that holds no rows yet has no span and begins at the default time.
            Assert.True(DataFactory.SaveRecord(new RecordModel { ID = "R2", SN = "SN001", Time = start }));
            Assert.Equal(TimeSpan.Zero, DataFactory.GetRecordTimeSpan("R2"));
            Assert.Equal(default, DataFactory.GetRecordBeginTime("R2"));

            // Deleting every record of the serial also removes their rows, as the read of R1's
            // first page shows.
            Assert.True(await DataFactory.DeleteRecordAsync(DataFactory.GetRecordItems("SN001")));
            Assert.Empty(DataFactory.GetRecordItems("SN001"));
            Assert.Empty(DataFactory.GetRecordDataItems("R1", 1));
        }

        [Fact]
        public void ModulesAreListedUpToTheRoleAndCloudModulesFromTheDataBase()
        {
            // The Administrator role sees the user management module but not the manufacturer one.
            var administrator = DataFactory.GetModuleItem(IdentificationEnum.Administrator, ModuleKind.Config).Select(m => m.RegionContract).ToList();
            Assert.Contains("workbench_usermanagement_contract", administrator);
            Assert.DoesNotContain("workbench_manufacturer_contract", administrator);

            Assert.Equal(new[] { "workbench_fingerprint_contracts" }, DataFactory.GetCloudModuleItem(ModuleKind.Diagnositic).Select(m => m.RegionContract));
            // Six config modules are read from the database for the cloud.
            Assert.Equal(6, DataFactory.GetCloudModuleItem(ModuleKind.Config).Count);
        }

        [Fact]
        public void FingerprintsAreSavedAppliedUpdatedAndDeleted()
        {
            Assert.True(DataFactory.SaveFingerprint(new FingerprintModel { ID = "F1", SN = "SN001", FlowMax = 100, LiveData = LiveDataAt(DateTime.Now) }));
            Assert.True(DataFactory.SaveFingerprint(new FingerprintModel { ID = "F2", SN = "SN001", IsApply = true }));
            // Saving an ID that already exists returns false and leaves the stored row.
            Assert.False(DataFactory.SaveFingerprint(new FingerprintModel { ID = "F2", SN = "SN001" }));

            Assert.Equal(new[] { "F1", "F2" }, DataFactory.GetFingerprintItems("SN001").Select(f => f.ID).OrderBy(id => id));
            // With F2 the only applied one, it is the fingerprint returned for the serial.
            Assert.Equal("F2", DataFactory.GetFingerprintItem("SN001").ID);

            var first = DataFactory.GetFingerprintItems("SN001").Single(f => f.ID == "F1");
            Assert.Equal(100, first.FlowMax);
            first.IsApply = true;
            Assert.True(DataFactory.UpdateFingerprint(first));
            Assert.True(DataFactory.DeleteFingerprint(DataFactory.GetFingerprintItems("SN001").Where(f => f.ID == "F2")));
            // F1 is now applied and F2 is deleted, so F1 is returned.
            Assert.Equal("F1", DataFactory.GetFingerprintItem("SN001").ID);

            // Exported and imported into another database as the fingerprint page does: not
            // applied there, and skipped when imported again.
            var file = Path.Combine(folder, "F1." + GlobalDataParameter.FingerprintDefaultExt);
            Assert.True(DataMigrationFactory.ExportFingerprint(file, DataFactory.GetFingerprintItems("SN001")));
            UseDataBase("Other.db");
            Assert.Equal("SN001", DataMigrationFactory.GetImportFingerprintSN(file));
            var result = DataMigrationFactory.ImportFingerprint(file);
            // ResultString lists each imported ID followed by a comma.
            Assert.Equal((true, "F1,"), (result.ResultBool, result.ResultString));
            // F1 was applied in the source database but arrives unapplied.
            Assert.False(DataFactory.GetFingerprintItems("SN001").Single().IsApply);
            // On the second import the skipped ID is named in Error instead.
            Assert.Equal("F1,", DataMigrationFactory.ImportFingerprint(file).Error);
        }

        [Fact]
        public void SystemSettingsAreSavedAndReadBack()
        {
            // The AppConfig.ini the program ships holds the language the settings are read with.
            // It lies in the output folder every test shares, so it is put back afterwards.
            string appConfig = Path.Combine(AppFolderUtil.AppFolder, "AppConfig.ini");
            // Null marks a file that did not exist, so the finally block deletes it instead of
            // restoring lines.
            string[] before = File.Exists(appConfig) ? File.ReadAllLines(appConfig) : null;
            try
            {
                SaveAndReadBackSystemSettings();
            }
            finally
            {
                if (before == null)
                {
                    File.Delete(appConfig);
                }
                else
                {
                    File.WriteAllLines(appConfig, before);
                }
            }
        }

        private static void SaveAndReadBackSystemSettings()
        {
            AppConfigUtil.UpdateAppConfig("language", ((int)LanguageEnum.English).ToString());
            var setting = DataFactory.GetSystemSetting();
            Assert.Equal(LanguageEnum.English, setting.Language);
            // A fresh database reads back a refresh interval of 1.
            Assert.Equal(1, setting.LiveDataRefreshInterval);
            setting.Language = LanguageEnum.Russian;
            setting.CloudIP = "localhost";
            setting.CloudPort = 8443;
            setting.LiveDataRefreshInterval = 5;
            setting.PressureUnit = PressureUnitEnum.bar;
            setting.TemperatureUnit = TemperatureUnitEnum.K;
            setting.EnergyUnit = EnergyUnitEnum.kWh;
            // Every field changed here is read back below from a new GetSystemSetting call.
            Assert.True(DataFactory.SaveSystemSetting(setting));

            var read = DataFactory.GetSystemSetting();
            Assert.Equal(LanguageEnum.Russian, read.Language);
            Assert.Equal("localhost", read.CloudIP);
            Assert.Equal(8443, read.CloudPort);
            Assert.Equal(5, read.LiveDataRefreshInterval);
            Assert.Equal(PressureUnitEnum.bar, read.PressureUnit);
            Assert.Equal(TemperatureUnitEnum.K, read.TemperatureUnit);
            Assert.Equal(EnergyUnitEnum.kWh, read.EnergyUnit);
        }

        [Fact]
        public void ARecordExportedToAFileIsImportedIntoAnotherDataBaseOnce()
        {
            SaveRecordWithData("R1", "SN001", 3, new DateTime(2024, 5, 1, 8, 0, 0));
            var file = Path.Combine(folder, "R1." + GlobalDataParameter.RecordDefaultExt);
            var progress = new List<string>();
            Assert.True(DataMigrationFactory.ExportRecord(file, DataFactory.GetRecordItems("SN001"), progress.Add));
            // The last progress text is 100 % in the current culture's percent format with one
            // decimal.
            Assert.Equal(string.Format("{0:P1}", 1), progress.Last());

            UseDataBase("Other.db");
            Assert.Equal("SN001", DataMigrationFactory.GetImportRecordSN(file));
            var result = DataMigrationFactory.ImportRecord(file, progress.Add);
            Assert.True(result.ResultBool);
            // The imported record is named with a trailing comma, as for fingerprints.
            Assert.Equal("R1,", result.ResultString);
            Assert.Equal(3, DataFactory.GetRecordItem("R1").RecordCount);
            // The three rows keep their times, so the span is 3 - 1 = 2 s.
            Assert.Equal(TimeSpan.FromSeconds(2), DataFactory.GetRecordTimeSpan("R1"));

            // A record already in the database is skipped and named in Error.
            var again = DataMigrationFactory.ImportRecord(file, progress.Add);
            Assert.Equal("R1,", again.Error);
            Assert.Null(again.ResultString);
            // The skipped import added no rows: the count is still 3.
            Assert.Equal(3, DataFactory.GetRecordItem("R1").RecordCount);
        }

        [Fact]
        public void ADeviceFileIsImportedOnceAndAFileWithoutADeviceImportsNothing()
        {
            // The exported device has one group link, a record with three rows and a fingerprint.
            Assert.True(DataFactory.SaveDevice(new DeviceItem { SN = "SN001", Name = "Meter 1", Model = "DN100_4", OpenTime = DateTime.Now, CloudPassword = "" }, AllGroupID));
            SaveRecordWithData("R1", "SN001", 3, DateTime.Now);
            Assert.True(DataFactory.SaveFingerprint(new FingerprintModel { ID = "F1", SN = "SN001" }));
            var file = Path.Combine(folder, "SN001." + GlobalDataParameter.DeviceDefaultExt);
            var progress = new List<string>();
            Assert.True(DataMigrationFactory.ExportDevice(file, "SN001", progress.Add));

            UseDataBase("Other.db");
            var groupID = Guid.NewGuid().ToString();
            // The first import links the device to a group ID that is never saved as a group; its
            // result is not checked.
            DataMigrationFactory.ImportDevice(file, groupID, progress.Add);
            // Importing the file again only links the device to the second group.
            Assert.Equal("SN001", DataMigrationFactory.ImportDevice(file, AllGroupID, progress.Add).SN);
            // One link from each import.
            Assert.Equal(2, DataFactory.GetGroupDeviceCount("SN001"));
            Assert.Equal(3, DataFactory.GetRecordItem("R1").RecordCount);
            // The record and fingerprint came in once despite the second import.
            Assert.Single(DataFactory.GetFingerprintItems("SN001"));

            var empty = Path.Combine(folder, "Empty." + GlobalDataParameter.DeviceDefaultExt);
            // A copy of the template database holds no device, so importing it returns null.
            File.Copy(SqliteDBContext.TemplateDBFile, empty);
            Assert.Null(DataMigrationFactory.ImportDevice(empty, groupID, progress.Add));
        }
    }
}
