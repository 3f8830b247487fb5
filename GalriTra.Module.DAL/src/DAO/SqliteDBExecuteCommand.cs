/*
 * Runs raw SQL against SQLite through System.Data.SQLite. Both methods treat constring as a file
 * path, not a full connection string. An empty value selects SqliteDBContext.DataBaseFile, read
 * again on every call; any other value is prefixed with "Data source=". ExecuteScalar opens and
 * closes its own connection, while ExecuteReader leaves closing the connection to the returned
 * reader.
 */
using System;
using System.Collections.Generic;

namespace GalriTra.Module.DAL.DAO
{
    /// <summary>
    /// 数据库查询语句执行类
    /// </summary>
    public class SqliteDBExecuteCommand
    {
        /// <summary>
        /// Used whenever a caller passes no connection text: the program database.
        /// </summary>
        private static string Constring => "Data source=" + SqliteDBContext.DataBaseFile;
        private static string OldConstring = "Data source=C:\\ProgramData\\Valtatia_SmartLink\\DB\\DB.db";

        /// <summary>
        /// Returns the first column of the first row, or null when no row comes back; the using
        /// blocks close the connection before the value is returned.
        /// </summary>
        public static object ExecuteScalar(string sql, string constring = "", params System.Data.SQLite.SQLiteParameter[] param)
        {
            if (string.IsNullOrEmpty(constring))
            {
                constring = Constring;
            }
            else
            {
                constring = "Data source=" + constring;
            }
            using (System.Data.SQLite.SQLiteConnection myConn = new System.Data.SQLite.SQLiteConnection(constring))
            {
                using (System.Data.SQLite.SQLiteCommand myCmd = new System.Data.SQLite.SQLiteCommand(sql, myConn))
                {
                    myConn.Open();
                    if (param != null)
                        myCmd.Parameters.AddRange(param);
                    return myCmd.ExecuteScalar();
                }
            }

        }
        /// <summary>
        /// The caller must dispose the returned reader. CloseConnection makes that the only step
        /// that closes the connection once the query succeeds.
        /// </summary>
        public static System.Data.SQLite.SQLiteDataReader ExecuteReader(string sql, string constring = "", params System.Data.SQLite.SQLiteParameter[] param)
        {
            if (string.IsNullOrEmpty(constring))
            {
                constring = Constring;
            }
            else
            {
                constring = "Data source=" + constring;
            }
            System.Data.SQLite.SQLiteConnection myConn = new System.Data.SQLite.SQLiteConnection(constring);
            System.Data.SQLite.SQLiteCommand myCmd = new System.Data.SQLite.SQLiteCommand(sql, myConn);
            if (param != null)
                myCmd.Parameters.AddRange(param);
            try
            {
                myConn.Open();
                return myCmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                // No reader exists on failure to close the connection, so it is closed and
                // disposed here before the exception goes to the caller.
                myConn.Close();
                myConn.Dispose();
                throw ex;
            }

        }
    }
}
