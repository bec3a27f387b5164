/*
 * Keeps the program's records in one SQLite connection that every public method shares. Readers
 * build typed row objects from a SELECT through GetText and GetTime. Writers go through Execute,
 * which binds values as @p0, @p1 and so on through NewCommand and reports whether any row changed.
 * Every use of the connection, Dispose included, locks on the instance, so calls from several
 * threads run one at a time. Enums are written and read as their integer values and times as
 * invariant text in TimeFormat, so each reader turns back exactly what the matching writer stored.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace FenroLia
{
    /// <summary>
    /// The program's SQLite database beside the exe: parameter rows, stored devices, alarm records
    /// and operation records. A missing database file is created from FenroLia.sql.
    /// </summary>
    public class CDatabaseEngine : IDisposable
    {
        /// <summary>
        /// Stored in DeviceTable as the member's integer (HeaderControl 0, DeviceIP 1, DeviceMAC
        /// 2), so reordering or inserting members changes what existing rows mean.
        /// </summary>
        public enum NetTypes
        {
            HeaderControl,
            DeviceIP,
            DeviceMAC
        }

        /// <summary>
        /// Written to TrapLogTable as the member's integer, so each member's position is part of
        /// the stored data.
        /// </summary>
        public enum TrapLogTypes
        {
            Default,
            GenericTrap,
            HfcColdStart,
            HfcWarmStart,
            HfcAlarmEventNormal,
            HfcAlarmEventHiHi,
            HfcAlarmEventHi,
            HfcAlarmEventLo,
            HfcAlarmEventLoLo,
            HfcAlarmEventMajor,
            HfcAlarmEventMinor,
            HfcOptSwitch,
            WosTrapRestart,
            WosTrapDeviceUp,
            WosTrapDeviceDown,
            WosTrapDeviceEvent,
            WosTrapDeviceNormal,
            TestOnline,
            TestOffline,
            TestHfcTypeChanged
        }

        /// <summary>
        /// Written to OperLogTable as the member's integer; only appending members keeps older rows
        /// reading as before.
        /// </summary>
        public enum OperLogTypes
        {
            Default,
            LogonSystem,
            ExitSystem,
            BroadcastSearch,
            AddressSearch,
            BackupTrapLog,
            BackupOperLog,
            RegisterDevice,
            UnregisterDevice,
            ModifyDevice
        }

        /// <summary>
        /// One ParmsTable row as ParmsTableGetAllRows reads it; text columns that are NULL arrive
        /// as empty strings.
        /// </summary>
        public class ParmsTableRow
        {
            public string ParamMibLabel;
            public string ParamMibOID;
            public string ParamDispText;
            /// <summary>
            /// True for any nonzero stored integer, not only 1.
            /// </summary>
            public bool IsFormatEnable;
            public float FormatCoff;
            public string FormatText;
            public string FormatUnit;
        }

        /// <summary>
        /// One DeviceTable row. NetAddress is the key that the update and delete statements match
        /// on; the other fields are written as they stand, and null ones as NULL.
        /// </summary>
        public class DeviceTableRow
        {
            public string NetAddress;
            public NetTypes NetType;
            public HFCTypes HFCType;
            public string HeadAddress;
            public int UserGroupID;
            public string Name;
            public string ID;
            public string MD;
            public string SN;
            public string DEVICEID;
            public string ROCommunity;
            public string RWCommunity;
        }

        /// <summary>
        /// One TrapLogTable row. TrapLogID is filled only by TrapLogTableGetAllRows; the insert
        /// never writes it, so a new row's 0 is not stored.
        /// </summary>
        public class TrapLogTableRow
        {
            public int TrapLogID;
            public TrapLogTypes TrapLogType;
            public string TrapDevAddress;
            public string TrapLogContent;
            public DateTime TrapLogTime;

            public TrapLogTableRow(TrapLogTypes type, string addr, string content, DateTime time)
            {
                TrapLogType = type;
                TrapDevAddress = addr;
                TrapLogContent = content;
                TrapLogTime = time;
            }
        }

        /// <summary>
        /// One OperLogTable row; OperLogID behaves like TrapLogID in TrapLogTableRow: it is set on
        /// reading and ignored on insert.
        /// </summary>
        public class OperLogTableRow
        {
            public int OperLogID;
            public OperLogTypes OperLogType;
            public string OperLogContent;
            public DateTime OperLogTime;

            public OperLogTableRow(OperLogTypes type, string content, DateTime time)
            {
                OperLogType = type;
                OperLogContent = content;
                OperLogTime = time;
            }
        }

        // Times are stored as invariant text, so the archives and the day filter read them back
        // the same in every culture.
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// The single connection for the object's lifetime; commands are created on it per call and
        /// disposed after, while the connection is disposed only by Dispose.
        /// </summary>
        private readonly SqliteConnection _Connection;

        /// <summary>
        /// Opens FenroLia.db beside the program. When the file does not exist it is created and
        /// FenroLia.sql (beside the program too) is run on it.
        /// </summary>
        public CDatabaseEngine()
        {
            string dbfile = Path.Combine(Application.StartupPath, "FenroLia.db");
            // Checked before Open, because opening a missing SQLite file creates it empty and the
            // test would then always find a file.
            bool isnew = !File.Exists(dbfile);

            _Connection = new SqliteConnection("Data Source=" + dbfile + ";Version=3;");
            // A file that can't be opened or set up leaves the queries failing, so
            // ParmsTableGetAllRows returns null and CAppKernel stops the start with its message.
            try
            {
                _Connection.Open();

                if (isnew)
                {
                    using (SqliteCommand cmd = _Connection.CreateCommand())
                    {
                        // The whole script text goes to one ExecuteNonQuery. If it throws, the
                        // file created by Open stays behind, and the next start finds it and does
                        // not run the script again.
                        cmd.CommandText = File.ReadAllText(Path.Combine(Application.StartupPath, "FenroLia.sql"));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private SqliteCommand NewCommand(string sql, params object[] values)
        {
            SqliteCommand cmd = _Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
            return cmd;
        }

        /// <summary>
        /// Runs one write and returns true only when at least one row changed. An UPDATE or DELETE
        /// that matches nothing returns false, just as a failing statement does; a failure's
        /// message goes to the console.
        /// </summary>
        private bool Execute(string sql, params object[] values)
        {
            lock (this)
            {
                try
                {
                    using (SqliteCommand cmd = NewCommand(sql, values))
                        return cmd.ExecuteNonQuery() > 0;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// NULL reads as an empty string and any other value as its ToString text, so a numeric
        /// column comes back as its digits.
        /// </summary>
        private static string GetText(SqliteDataReader reader, int i)
        {
            return reader.IsDBNull(i) ? string.Empty : reader.GetValue(i).ToString();
        }

        /// <summary>
        /// Reverses the insert's formatting: text shaped as yyyy-MM-dd HH:mm:ss becomes the same
        /// DateTime again. Text in any other shape, or NULL (which GetText turns into an empty
        /// string), makes ParseExact throw, and the log readers do not catch it.
        /// </summary>
        private static DateTime GetTime(SqliteDataReader reader, int i)
        {
            return DateTime.ParseExact(GetText(reader, i), TimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null when the parameter table can't be read.
        /// </summary>
        public List<ParmsTableRow> ParmsTableGetAllRows()
        {
            List<ParmsTableRow> rows = new List<ParmsTableRow>();
            lock (this)
            {
                try
                {
                    using (SqliteCommand cmd = NewCommand("SELECT ParamMibLabel, ParamMibOID, ParamDispText, " +
                        "IsFormatEnable, FormatCoff, FormatText, FormatUnit FROM ParmsTable"))
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ParmsTableRow row = new ParmsTableRow();
                            row.ParamMibLabel = GetText(reader, 0);
                            row.ParamMibOID = GetText(reader, 1);
                            row.ParamDispText = GetText(reader, 2);
                            // IsFormatEnable and FormatCoff are converted from the raw value; a
                            // NULL in either makes the conversion throw, and the catch below turns
                            // that into a null result.
                            row.IsFormatEnable = Convert.ToInt32(reader.GetValue(3)) != 0;
                            row.FormatCoff = Convert.ToSingle(reader.GetValue(4));
                            row.FormatText = GetText(reader, 5);
                            row.FormatUnit = GetText(reader, 6);
                            rows.Add(row);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    // Returns null instead of the rows read so far, so a caller can tell a failed
                    // read from an empty table.
                    return null;
                }
            }
            return rows;
        }

        public List<DeviceTableRow> DeviceTableGetAllRows(NetTypes nettype)
        {
            List<DeviceTableRow> rows = new List<DeviceTableRow>();
            lock (this)
            {
                // Returns only devices of the given kind, matched on the stored integer of
                // nettype. This reader has no catch, so a failing query throws to the caller.
                using (SqliteCommand cmd = NewCommand("SELECT NetAddress, NetType, HFCType, HeadAddress, UserGroupID, " +
                    "Name, ID, MD, SN, DEVICEID, ROCommunity, RWCommunity FROM DeviceTable WHERE NetType = @p0", (int)nettype))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DeviceTableRow row = new DeviceTableRow();
                        row.NetAddress = GetText(reader, 0);
                        // The casts accept any stored integer, even one outside the enum's
                        // members.
                        row.NetType = (NetTypes)Convert.ToInt32(reader.GetValue(1));
                        row.HFCType = (HFCTypes)Convert.ToInt32(reader.GetValue(2));
                        row.HeadAddress = GetText(reader, 3);
                        row.UserGroupID = Convert.ToInt32(reader.GetValue(4));
                        row.Name = GetText(reader, 5);
                        row.ID = GetText(reader, 6);
                        row.MD = GetText(reader, 7);
                        row.SN = GetText(reader, 8);
                        row.DEVICEID = GetText(reader, 9);
                        row.ROCommunity = GetText(reader, 10);
                        row.RWCommunity = GetText(reader, 11);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public bool DeviceTableInsertRow(DeviceTableRow row)
        {
            // Parameter order follows the column list, with enums stored as integers. Returns
            // false when SQLite rejects the statement.
            return Execute("INSERT INTO DeviceTable (NetAddress, NetType, HFCType, HeadAddress, UserGroupID, " +
                "Name, ID, MD, SN, DEVICEID, ROCommunity, RWCommunity) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                row.NetAddress, (int)row.NetType, (int)row.HFCType, row.HeadAddress, row.UserGroupID,
                row.Name, row.ID, row.MD, row.SN, row.DEVICEID, row.ROCommunity, row.RWCommunity);
        }

        public bool DeviceTableDeleteRow(string netAddress)
        {
            // Returns false when no row has this address, as well as on failure.
            return Execute("DELETE FROM DeviceTable WHERE NetAddress = @p0", netAddress);
        }

        public bool DeviceTableUpdateRow(DeviceTableRow row)
        {
            // @p0 is the address in the WHERE clause, so this never changes the address itself.
            // Values go in the same order as for the insert, so both take the same row shape.
            return Execute("UPDATE DeviceTable SET NetType = @p1, HFCType = @p2, HeadAddress = @p3, " +
                "UserGroupID = @p4, Name = @p5, ID = @p6, MD = @p7, SN = @p8, DEVICEID = @p9, " +
                "ROCommunity = @p10, RWCommunity = @p11 WHERE NetAddress = @p0",
                row.NetAddress, (int)row.NetType, (int)row.HFCType, row.HeadAddress, row.UserGroupID,
                row.Name, row.ID, row.MD, row.SN, row.DEVICEID, row.ROCommunity, row.RWCommunity);
        }

        /// <summary>
        /// Oldest first.
        /// </summary>
        public List<TrapLogTableRow> TrapLogTableGetAllRows()
        {
            List<TrapLogTableRow> rows = new List<TrapLogTableRow>();
            lock (this)
            {
                using (SqliteCommand cmd = NewCommand("SELECT TrapLogID, TrapLogType, TrapDevAddress, TrapLogContent, " +
                    "TrapLogTime FROM TrapLogTable ORDER BY TrapLogID"))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read by position, so the SELECT list must keep this order: 1
                        // type, 2 address, 3 content, 4 time. Column 0, the ID, is set afterwards
                        // because the constructor takes no ID.
                        TrapLogTableRow row = new TrapLogTableRow((TrapLogTypes)Convert.ToInt32(reader.GetValue(1)),
                            GetText(reader, 2), GetText(reader, 3), GetTime(reader, 4));
                        row.TrapLogID = Convert.ToInt32(reader.GetValue(0));
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public bool TrapLogTableInsertRow(TrapLogTableRow row)
        {
            // The time is formatted with TimeFormat in the invariant culture so GetTime can parse
            // it back; the ID column is not written.
            return Execute("INSERT INTO TrapLogTable (TrapLogType, TrapDevAddress, TrapLogContent, TrapLogTime) " +
                "VALUES (@p0, @p1, @p2, @p3)", (int)row.TrapLogType, row.TrapDevAddress, row.TrapLogContent,
                row.TrapLogTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
        }

        public void TrapLogTableDelAllRows()
        {
            // The result is ignored, so an empty table and a failed delete look the same to the
            // caller.
            Execute("DELETE FROM TrapLogTable");
        }

        /// <summary>
        /// Oldest first.
        /// </summary>
        public List<OperLogTableRow> OperLogTableGetAllRows()
        {
            List<OperLogTableRow> rows = new List<OperLogTableRow>();
            lock (this)
            {
                using (SqliteCommand cmd = NewCommand("SELECT OperLogID, OperLogType, OperLogContent, OperLogTime " +
                    "FROM OperLogTable ORDER BY OperLogID"))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Uses the same positional layout as the trap reader, minus the address
                        // column: 1 type, 2 content, 3 time, then column 0 as the ID.
                        OperLogTableRow row = new OperLogTableRow((OperLogTypes)Convert.ToInt32(reader.GetValue(1)),
                            GetText(reader, 2), GetTime(reader, 3));
                        row.OperLogID = Convert.ToInt32(reader.GetValue(0));
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public bool OperLogTableInsertRow(OperLogTableRow row)
        {
            return Execute("INSERT INTO OperLogTable (OperLogType, OperLogContent, OperLogTime) VALUES (@p0, @p1, @p2)",
                (int)row.OperLogType, row.OperLogContent, row.OperLogTime.ToString(TimeFormat, CultureInfo.InvariantCulture));
        }

        public void OperLogTableDelAllRows()
        {
            // Like TrapLogTableDelAllRows, the result is discarded.
            Execute("DELETE FROM OperLogTable");
        }

        #region IDisposable 成员

        public void Dispose()
        {
            // Takes the same lock as the queries, so it waits for a running call to finish before
            // the connection is closed.
            lock (this)
            {
                _Connection.Dispose();
            }
        }

        #endregion
    }
}
