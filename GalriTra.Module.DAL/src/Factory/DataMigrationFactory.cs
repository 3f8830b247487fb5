/*
 * Moves data both ways between the default-constructed SqliteDBContext and standalone SQLite files
 * named by path. It handles three kinds of data: records with their data rows, fingerprints, and
 * devices together with their fingerprints and records. The Get…SN methods read the SN of a file's
 * first row, so a caller can see whose data a file holds before importing it. Imports run
 * DataFactory.UnifiedVersion on the file and then copy only rows whose keys the default database
 * lacks. Exports copy the template database to the target path, fill it, and delete it when a save
 * step failed. Record data rows are copied in batches of DataSize by their Index, each batch
 * through fresh contexts, and progress goes to the callback as a percentage string.
 */
using GalriTra.Base.Util;
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalriTra.Util.Common;
using System.Data.Common;
using System.Data.SQLite.EF6;

namespace GalriTra.Module.DAL.Factory
{
    /// <summary>
    /// DataMigrationFactory
    /// </summary>
    public static class DataMigrationFactory
    {
        /// <summary>
        /// 获取导入数据的SN
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetImportRecordSN(string path) 
        {
            // The file is opened through its own provider connection built from the path, not
            // through the default context's database.
            var oldconnectionString = "Data Source=" + path;
            var oldconnection = SQLiteProviderFactory.Instance.CreateConnection();
            oldconnection.ConnectionString = oldconnectionString;
            using (var sqliteDBOld = new SqliteDBContext(oldconnection))
            {
                try
                {
                    // If the table is empty, FirstOrDefault returns null and reading SN throws.
                    // That exception, like one from an unreadable or non-database file, is caught
                    // and gives an empty string, so callers get no exception from this method.
                    return sqliteDBOld.RecordItems.FirstOrDefault().SN;
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// 导入记录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static ResultParameter ImportRecord(string path, Action<string> action)
        {
            // ResultBool starts true and only a failed batch turns it false. ResultString collects
            // the imported record IDs and Error collects the IDs skipped as already present, each
            // followed by a comma, e.g. "R1,R2,".
            var result0 = new ResultParameter() { ResultBool = true };
            var oldPath = path;
            var p = "0%";
            // UnifiedVersion runs on the source file before any context here opens it.
            DataFactory.UnifiedVersion(oldPath, false);
            // In this method sqliteDBNew is the default-constructed context that receives rows,
            // and sqliteDBOld reads the file at path.
            using (var sqliteDBNew = new SqliteDBContext())
            {

                var oldconnectionString = "Data Source=" + oldPath;
                var oldconnection = SQLiteProviderFactory.Instance.CreateConnection();
                oldconnection.ConnectionString = oldconnectionString;
                using (var sqliteDBOld = new SqliteDBContext(oldconnection))
                {
                    //导入总任务数
                    int TotalTask = sqliteDBOld.RecordDataItems.Count();
                    //导入完成量
                    int CompleteTask = 0;
                    // TotalTask counts every data row in the file, including rows of records
                    // skipped below. The skip branch therefore adds those rows to CompleteTask as
                    // well, so that progress can still reach the full share.
                    foreach (var item in sqliteDBOld.RecordItems)
                    {
                        // Data rows link to their record by Id matching the record's ID. This
                        // count sets how many batches the loop below runs.
                        var datacount = sqliteDBOld.RecordDataItems.Where(i => i.Id == item.ID).Count();
                        //存在记录 跳过
                        if (sqliteDBNew.RecordItems.Where(i => i.ID == item.ID).Count() <= 0)
                        {
                            // The record row is only queued here. The sqliteDBNew.SaveChanges in
                            // the first batch writes it before any of its data rows are inserted.
                            sqliteDBNew.RecordItems.Add(item);
                            //DataSize批 分批插入
                            for (int j = 0; j <= datacount / DataSize; j++)
                            {
                                // The loop runs datacount / DataSize + 1 times. A record with 0
                                // rows still makes one pass, and one with 4000 rows makes three
                                // passes, the last of which selects Index 4001–6000 and finds
                                // nothing. Each pass opens a new pair of contexts, and disposing
                                // them drops the entities tracked for that batch.
                                var newconnectionString = "Data Source=" + oldPath;
                                var newconnection = SQLiteProviderFactory.Instance.CreateConnection();
                                newconnection.ConnectionString = newconnectionString;
                                using (var sqliteDBOldc = new SqliteDBContext(newconnection))
                                {
                                    using (var sqliteDBNewc = new SqliteDBContext())
                                    {
                                        try
                                        {
                                            // Because the outer context is saved inside each
                                            // batch's try, a failure to store the record row ends
                                            // this record's batches just as a failed data insert
                                            // does.
                                            sqliteDBNew.SaveChanges();
                                            // The query is deferred. AddRange enumerates it and
                                            // pulls the rows with Index in (DataSize*j,
                                            // DataSize*(j+1)], so with DataSize 2000, j = 1 takes
                                            // Index 2001–4000.
                                            var RecordDataItems = sqliteDBOldc.RecordDataItems.Where(i => i.Id == item.ID && i.Index > DataSize * j && i.Index <= DataSize * (j + 1));
                                            sqliteDBNewc.RecordDataItems.AddRange(RecordDataItems);
                                            sqliteDBNewc.SaveChanges();
                                            //批量插入通知外层
                                            CompleteTask += RecordDataItems.Count();
                                            // The Count above runs the deferred query again, as a
                                            // count on the file. With TotalTask 4000 and
                                            // CompleteTask 1500, share is 0.375, and P1 formats it
                                            // with one decimal as 37.5 percent in the current
                                            // culture. Shares above 1 are capped at 1 before
                                            // formatting.
                                            var share = (double)CompleteTask / TotalTask;
                                            p = string.Format("{0:P1}", share > 1 ? 1 : share);
                                            action.Invoke(p);
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure marks the whole import as failed, but
                                            // break leaves only this record's batch loop. The
                                            // remaining records are still imported, and this ID is
                                            // still appended to ResultString.
                                            result0.ResultBool = false;
                                            Logger.Instance.Info($"SqliteDBOld Import Record Data Failed，{ex}", ex);
                                            break;
                                        }
                                    }
                                }
                            }
                            result0.ResultString += item.ID + ",";
                        }
                        else
                        {
                            // A skipped record adds all of its rows to progress at once. This
                            // ratio is not capped the way the batch ratio is.
                            CompleteTask += datacount;
                            p = string.Format("{0:P1}", (double)CompleteTask / TotalTask);
                            result0.Error += item.ID + ",";
                            action.Invoke(p);
                        }
                    }
                }
            }
            return result0;
        }
        /// <summary>
        /// 导出记录
        /// </summary>
        public static bool ExportRecord(string path, IEnumerable<RecordModel> recordModels, Action<string> action)
        {
            // result0 stays true unless a save fails. A false result also deletes the file at path
            // before returning.
            var result0 = true;
            var templatedbFilePath = System.IO.Path.Combine(AppFolderUtil.AppFolder, @"DB\TemplateDB.db");
            var newPath = path;
            var p = "0%";
            //拷贝新库
            try
            {
                // The template database is copied to path first. If the copy throws, the method
                // logs and returns false before any database work, and nothing is deleted.
                FileOperationUtil.FileStreamUseCopy(templatedbFilePath, newPath);
            }
            catch (Exception ex)
            {
                Logger.Instance.Info($"Copy TemplateDB Failed,{ex}", ex);
                return false;
            }

            // The names are the reverse of the import methods: sqliteDBOld is opened on the new
            // export file at path, and sqliteDBNew is the default context that is read from.
            using (var sqliteDBNew = new SqliteDBContext())
            {
                var newconnectionString = "Data Source=" + newPath;
                var newconnection = SQLiteProviderFactory.Instance.CreateConnection();
                newconnection.ConnectionString = newconnectionString;
                var CompleteTask = 0;
                int TotalTask = 0;
                using (var sqliteDBOld = new SqliteDBContext(newconnection))
                {
                    //导出总任务数
                    foreach (var item in recordModels)
                    {
                        // TotalTask sums the data rows of only the selected records.
                        TotalTask += sqliteDBNew.RecordDataItems.Where(i => i.Id == item.ID).Count();
                    }
                    // recordModels is enumerated twice, once for TotalTask and once here for
                    // copying. It must yield the same records both times for the progress to add
                    // up.
                    foreach (var item in recordModels)
                    {
                        // Only the ID of each model is used. The record row is reloaded from the
                        // default context and queued on the export context, and the first batch's
                        // SaveChanges writes it.
                        sqliteDBOld.RecordItems.Add(sqliteDBNew.RecordItems.Where(i => i.ID == item.ID).FirstOrDefault());
                        var count = sqliteDBNew.RecordDataItems.Where(i => i.Id == item.ID).Count();
                        //DataSize批 分批导出
                        for (int j = 0; j <= count / DataSize; j++)
                        {
                            // As in ImportRecord, there are count / DataSize + 1 passes with fresh
                            // contexts per pass. Here each pass reads from a new default context
                            // and writes through a new connection to the export file.
                            using (var sqliteDBNewc = new SqliteDBContext())
                            {
                                var connectionString = "Data Source=" + newPath;
                                var connection = SQLiteProviderFactory.Instance.CreateConnection();
                                connection.ConnectionString = connectionString;
                                using (var sqliteDBOldc = new SqliteDBContext(connection))
                                {
                                    try
                                    {
                                        sqliteDBOld.SaveChanges();
                                        var RecordDataItems = sqliteDBNewc.RecordDataItems.Where(i => i.Id == item.ID && i.Index > DataSize * j && i.Index <= DataSize * (j + 1));
                                        sqliteDBOldc.RecordDataItems.AddRange(RecordDataItems);
                                        sqliteDBOldc.SaveChanges();
                                        //批量插入通知外层
                                        CompleteTask += RecordDataItems.Count();
                                        var share = (double)CompleteTask / TotalTask;
                                        p = string.Format("{0:P1}", share > 1 ? 1 : share);
                                        action.Invoke(p);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed batch ends only this record's batches and later
                                        // records are still exported. The false result then
                                        // deletes the whole file once the contexts are disposed.
                                        result0 = false;
                                        Logger.Instance.Info($"sqliteDBNew Export Record Data failed，{ex}", ex);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (!result0)
            {
                // Only a failed save reaches this delete, which removes the template copy together
                // with whatever rows were already written to it.
                File.Delete(newPath);
            }
            return result0;
        }

        /// <summary>
        /// 获取导入指纹的SN
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetImportFingerprintSN(string path)
        {
            var oldconnectionString = "Data Source=" + path;
            var oldconnection = SQLiteProviderFactory.Instance.CreateConnection();
            oldconnection.ConnectionString = oldconnectionString;
            using (var sqliteDBOld = new SqliteDBContext(oldconnection))
            {
                try
                {
                    // Same pattern as GetImportRecordSN, reading from the fingerprint table: no
                    // row or an unreadable file gives an empty string.
                    return sqliteDBOld.FingerprintItems.FirstOrDefault().SN;
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 导入指纹信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static ResultParameter ImportFingerprint(string path)
        {
            // ResultBool is set only by the single SaveChanges below, so it reports whether that
            // save succeeded. The ID lists are filled before the save and keep their contents even
            // if it fails.
            var result0 = new ResultParameter();
            var oldPath = path;
            DataFactory.UnifiedVersion(oldPath, false);
            using (var sqliteDBNew = new SqliteDBContext())
            {
                var oldconnectionString = "Data Source=" + oldPath;
                var oldconnection = SQLiteProviderFactory.Instance.CreateConnection();
                oldconnection.ConnectionString = oldconnectionString;
                using (var sqliteDBOld = new SqliteDBContext(oldconnection))
                {

                    // Unlike record data, fingerprints are not batched; every new one is queued
                    // and written by one SaveChanges. For example, file IDs A and B with A already
                    // present give ResultString "B," and Error "A,".
                    foreach (var item in sqliteDBOld.FingerprintItems)
                    {
                        //存在记录 跳过
                        if (sqliteDBNew.FingerprintItems.Where(i => i.ID == item.ID).Count() <= 0)
                        {
                            sqliteDBNew.FingerprintItems.Add(item);
                            result0.ResultString += item.ID + ",";
                        }
                        else
                        {
                            result0.Error += item.ID + ",";
                        }
                    }
                    try
                    {
                        sqliteDBNew.SaveChanges();
                        result0.ResultBool = true;
                    }
                    catch (Exception ex)
                    {
                        result0.ResultBool = false;
                        Logger.Instance.Info($"SqliteDBOld Import Fingerprint Data Failed，{ex}", ex);
                    }

                }
            }
            return result0;
        }
        /// <summary>
        /// 导出指纹信息
        /// </summary>
        public static bool ExportFingerprint(string path, IEnumerable<FingerprintModel> fingerprintModels)
        {
            var result0 = true;
            var templatedbFilePath = System.IO.Path.Combine(AppFolderUtil.AppFolder, @"DB\TemplateDB.db");
            var newPath = path;
            //拷贝新库
            try
            {
                // Same template copy as ExportRecord: a failed copy returns false without any
                // database work.
                FileOperationUtil.FileStreamUseCopy(templatedbFilePath, newPath);
            }
            catch (Exception ex)
            {
                Logger.Instance.Info($"Copy TemplateDB Failed,{ex}", ex);
                return false;
            }
            using (var sqliteDBNew = new SqliteDBContext())
            {
                var newconnectionString = "Data Source=" + newPath;
                var newconnection = SQLiteProviderFactory.Instance.CreateConnection();
                newconnection.ConnectionString = newconnectionString;
                using (var sqliteDBOld = new SqliteDBContext(newconnection))
                {
                    foreach (var item in fingerprintModels)
                    {
                        var FingerprintItem = sqliteDBNew.FingerprintItems.Where(i => i.ID == item.ID).FirstOrDefault();
                        // IsApply is cleared on the entity tracked by sqliteDBNew. sqliteDBNew is
                        // never saved in this method, so the cleared flag is written only to the
                        // export file and the default database keeps its value.
                        FingerprintItem.IsApply = false;
                        sqliteDBOld.FingerprintItems.Add(FingerprintItem);
                    }
                    try
                    {
                        // One SaveChanges writes all queued fingerprints. If it fails, result0
                        // becomes false and the file is deleted below.
                        sqliteDBOld.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        result0 = false;
                        Logger.Instance.Info($"sqliteDBNew Export FingerprintModel Data failed，{ex}", ex);
                    }
                }
            }
            if (!result0)
            {
                File.Delete(newPath);
            }
            return result0;
        }
        /// <summary>
        /// 获取导入设备的SN
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetImportDeviceSN(string path)
        {
            var oldconnectionString = "Data Source=" + path;
            var oldconnection = SQLiteProviderFactory.Instance.CreateConnection();
            oldconnection.ConnectionString = oldconnectionString;
            using (var sqliteDBOld = new SqliteDBContext(oldconnection))
            {
                try
                {
                    // Same pattern as the other SN readers, reading from the device table.
                    return sqliteDBOld.DeviceItemItems.FirstOrDefault().SN;
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// 导入设备
        /// </summary>
        /// <param name="path"></param>
        /// <param name="groupID"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static DeviceInfoModel ImportDevice(string path, string groupID, Action<string> action)
        {
            // result0 ends as the model of the imported device, or null when the file holds no
            // device or any save fails.
            DeviceInfoModel result0;
            var oldPath = path;
            var p = "0%";
            DataFactory.UnifiedVersion(oldPath, false);
            using (var sqliteDBNew = new SqliteDBContext())
            {
                var oldconnectionString = "Data Source=" + oldPath;
                var oldconnection = SQLiteProviderFactory.Instance.CreateConnection();
                oldconnection.ConnectionString = oldconnectionString;
                using (var sqliteDBOld = new SqliteDBContext(oldconnection))
                {
                    // A file without a device imports nothing, and the null result reports it.
                    if (sqliteDBOld.DeviceItemItems.FirstOrDefault().IsNull())
                    {
                        return null;
                    }
                    // Each FirstOrDefault call runs a new query, but the context returns the same
                    // tracked entity. So GroupID and OpenTime set here are still on it when it is
                    // mapped, when its SN is read, and when the device loop below meets it.
                    sqliteDBOld.DeviceItemItems.FirstOrDefault().GroupID = groupID;
                    sqliteDBOld.DeviceItemItems.FirstOrDefault().OpenTime = DateTime.Now;
                    // result0 is built after GroupID and OpenTime were set, so the caller sees the
                    // group assignment even when a device with this SN already exists and the row
                    // is not added again.
                    result0 = sqliteDBOld.DeviceItemItems.FirstOrDefault().MapTo<DeviceItem, DeviceInfoModel>();
                    var sn = sqliteDBOld.DeviceItemItems.FirstOrDefault().SN;
                    // The group link (groupID, SN) is added only if that exact pair is missing. It
                    // is written by the first SaveChanges on sqliteDBNew.
                    if (sqliteDBNew.GroupDeviceItems.Where(i => i.Id == groupID && i.SN == sn).Count() <= 0)
                    {
                        sqliteDBNew.GroupDeviceItems.Add(new GroupDeviceItem() { Id = groupID, SN = sn });
                    }
                    // As in ImportRecord, rows whose keys are already in the local database are
                    // skipped, so importing the same file again adds only what is new.
                    foreach (var device in sqliteDBOld.DeviceItemItems)
                    {
                        if (sqliteDBNew.DeviceItemItems.Where(i => i.SN == device.SN).Count() <= 0)
                        {
                            sqliteDBNew.DeviceItemItems.Add(device);
                        }
                    }
                    // Fingerprints are matched on ID only, as in ImportFingerprint, but no ID
                    // lists are kept here.
                    foreach (var fingerprint in sqliteDBOld.FingerprintItems)
                    {
                        if (sqliteDBNew.FingerprintItems.Where(i => i.ID == fingerprint.ID).Count() <= 0)
                        {
                            sqliteDBNew.FingerprintItems.Add(fingerprint);
                        }
                    }
                    //导入总任务数
                    int TotalTask = sqliteDBOld.RecordDataItems.Count();
                    //导入完成量
                    int CompleteTask = 0;
                    // TotalTask counts all data rows in the file. A skipped record adds its rows
                    // to CompleteTask without a callback, so the next reported percentage jumps to
                    // include them.
                    foreach (var item in sqliteDBOld.RecordItems)
                    {
                        var datacount = sqliteDBOld.RecordDataItems.Where(i => i.Id == item.ID).Count();
                        //存在记录 跳过
                        if (sqliteDBNew.RecordItems.Where(i => i.ID == item.ID).Count() > 0)
                        {
                            CompleteTask += datacount;
                            continue;
                        }
                        // The first batch's sqliteDBNew.SaveChanges writes this record together
                        // with the group link, devices and fingerprints queued above.
                        sqliteDBNew.RecordItems.Add(item);
                        //DataSize批 分批插入         
                        for (int j = 0; j <= datacount / DataSize; j++)
                        {
                            var newconnectionString = "Data Source=" + oldPath;
                            var newconnection = SQLiteProviderFactory.Instance.CreateConnection();
                            newconnection.ConnectionString = newconnectionString;
                            using (var sqliteDBOldc = new SqliteDBContext(newconnection))
                            {
                                using (var sqliteDBNewc = new SqliteDBContext())
                                {
                                    try
                                    {
                                        sqliteDBNew.SaveChanges();
                                        // Same batch ranges as ImportRecord: Index in (DataSize*j,
                                        // DataSize*(j+1)], read through a fresh file context.
                                        var DataItems = sqliteDBOldc.RecordDataItems.Where(i => i.Id == item.ID && i.Index > DataSize * j && i.Index <= DataSize * (j + 1));
                                        sqliteDBNewc.RecordDataItems.AddRange(DataItems);
                                        sqliteDBNewc.SaveChanges();
                                        //批量插入通知外层
                                        CompleteTask += DataItems.Count();
                                        var share = (double)CompleteTask / TotalTask;
                                        p = string.Format("{0:P1}", share > 1 ? 1 : share);
                                        action.Invoke(p);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed batch sets the result to null and stops this
                                        // record's batches, yet later records and the final save
                                        // still run. result0 stays null whatever they do.
                                        result0 = null;
                                        Logger.Instance.Info($"SqliteDBOld Import Device Data Failed，{ex}", ex);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    try
                    {
                        // This save writes whatever is still queued. When the file has no records
                        // it is the only save, and it stores the group link, devices and
                        // fingerprints.
                        sqliteDBNew.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        result0 = null;
                        Logger.Instance.Info($"SqliteDBOld Import Device Data Failed，{ex}", ex);
                    }
                }
            }
            return result0;
        }
        /// <summary>
        /// 导出设备
        /// </summary>
        public static bool ExportDevice(string path, string SN, Action<string> action)
        {
            var result0 = true;
            var templatedbFilePath = System.IO.Path.Combine(AppFolderUtil.AppFolder, @"DB\TemplateDB.db");
            var newPath = path;
            var p = "0%";
            //拷贝新库
            try
            {
                FileOperationUtil.FileStreamUseCopy(templatedbFilePath, newPath);
            }
            catch (Exception ex)
            {
                Logger.Instance.Info($"Copy TemplateDB Failed,{ex}", ex);
                return false;
            }
            using (var sqliteDBNew = new SqliteDBContext())
            {
                var newconnectionString = "Data Source=" + newPath;
                var newconnection = SQLiteProviderFactory.Instance.CreateConnection();
                newconnection.ConnectionString = newconnectionString;
                using (var sqliteDBOld = new SqliteDBContext(newconnection))
                {
                    // sqliteDBOld is the export file and sqliteDBNew the default context. The
                    // device's fingerprints and its device row, chosen by SN, are queued first.
                    // They are written by the first batch's save or, if the device has no records,
                    // by the final save.
                    sqliteDBOld.FingerprintItems.AddRange(sqliteDBNew.FingerprintItems.Where(i => i.SN == SN));
                    sqliteDBOld.DeviceItemItems.Add(sqliteDBNew.DeviceItemItems.Where(i => i.SN == SN).FirstOrDefault());
                    //导出总任务数
                    var TotalTask = 0;
                    // Records belong to the device through their SN. TotalTask sums the data rows
                    // of all of them.
                    foreach (var item in sqliteDBNew.RecordItems.Where(i => i.SN == SN))
                    {
                        TotalTask += sqliteDBNew.RecordDataItems.Where(i => i.Id == item.ID).Count();
                    }
                    //导出完成量
                    var CompleteTask = 0;
                    foreach (var item in sqliteDBNew.RecordItems.Where(i => i.SN == SN))
                    {
                        // Looking the record up again by ID in the same context returns the
                        // tracked item itself, which is then queued on the export context.
                        sqliteDBOld.RecordItems.Add(sqliteDBNew.RecordItems.Where(i => i.ID == item.ID).FirstOrDefault());
                        var datacount = sqliteDBNew.RecordDataItems.Where(i => i.Id == item.ID).Count();
                        //DataSize批 分批导出
                        for (int j = 0; j <= datacount / DataSize; j++)
                        {
                            using (var sqliteDBNewc = new SqliteDBContext())
                            {
                                var connectionString = "Data Source=" + newPath;
                                var connection = SQLiteProviderFactory.Instance.CreateConnection();
                                connection.ConnectionString = connectionString;
                                using (var sqliteDBOldc = new SqliteDBContext(connection))
                                {
                                    try
                                    {
                                        sqliteDBOld.SaveChanges();
                                        // Same batches as ExportRecord: DataSize rows per pass by
                                        // Index range, each pass through fresh contexts.
                                        var RecordDataItems = sqliteDBNewc.RecordDataItems.Where(i => i.Id == item.ID && i.Index > DataSize * j && i.Index <= DataSize * (j + 1));
                                        sqliteDBOldc.RecordDataItems.AddRange(RecordDataItems);
                                        sqliteDBOldc.SaveChanges();
                                        //批量插入通知外层
                                        CompleteTask += RecordDataItems.Count();
                                        var share = (double)CompleteTask / TotalTask;
                                        p = string.Format("{0:P1}", share > 1 ? 1 : share);
                                        action.Invoke(p);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Only this record's batches stop; later records still
                                        // run, and the false result deletes the file at the end.
                                        result0 = false;
                                        Logger.Instance.Info($"sqliteDBNew Export Record Data failed，{ex}", ex);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    try
                    {
                        // Writes anything still queued, such as the device and fingerprints of a
                        // device without records.
                        sqliteDBOld.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        result0 = false;
                        Logger.Instance.Info($"sqliteDBNew Export Device Data failed，{ex}", ex);
                    }
                }
            }
            if (!result0)
            {
                // A failed batch or a failed final save removes the whole export file.
                File.Delete(newPath);
            }
            return result0;
        }


        /// <summary>
        /// Rows per batch in every record-data copy loop. A record with n rows takes n / DataSize +
        /// 1 passes, so 4500 rows give passes 0, 1 and 2, covering Index 1–2000, 2001–4000 and
        /// 4001–6000.
        /// </summary>
        private static int DataSize = 2000;
    }
}
