/*
 * Brings a SQLite schema up to version 3 as soon as an instance is constructed. The current
 * version is the highest number in _VersionInfo. The switch enters at that version and falls
 * through every later step in order, and each step appends its own row to _VersionInfo. For
 * example, a database at version 1 gets both indexes and the ADDRetryCount column, plus rows for
 * versions 2 and 3. A database at 3 or above matches no case and is left unchanged.
 */
using Dapper;
using System;
using System.Data.SQLite;
using System.Linq;

namespace IxreNex.DataStorage.Infrastructure.Data.Migrations
{
    public class UpgradeDatabase
    {
        public UpgradeDatabase(SQLiteConnection connection)
        {
            RunMigration(connection);
        }

        private void RunMigration(SQLiteConnection connection)
        {
            int currentVersion = 0;

            try
            {
                // Any exception from this query is swallowed and the database is treated as
                // version 0, so every step runs.
                currentVersion = connection.ExecuteScalar<int>(
                    "SELECT MAX(Version) FROM _VersionInfo");
            }
            catch
            {
                currentVersion = 0;
            }

            switch (currentVersion)
            {
                case 0:
                    // Migración a versión 1
                    UpdateVersion(connection, 1);
                    goto case 1; // fall-through controlado

                // Both indexes use IF NOT EXISTS, so this step does not fail on a database that
                // already has them.
                case 1:
                    // Migración a versión 2
                    connection.Execute(@"
                        CREATE INDEX IF NOT EXISTS IX_Doc_DownloadGuid_FechaEmision 
                            ON DownloadReqDocument(DownloadGuid, FechaEmision);
                        CREATE INDEX IF NOT EXISTS IX_Doc_EfectoComprobante 
                            ON DownloadReqDocument(EfectoComprobante);
                    ");
                    UpdateVersion(connection, 2);
                    goto case 2; // fall-through controlado

                case 2:
                    // Migración a versión 3 — Agregar ADDRetryCount
                    if (!ColumnExists(connection, "DownloadReqDocument", "ADDRetryCount"))
                    {
                        connection.Execute(@"
                            ALTER TABLE DownloadReqDocument ADD COLUMN ADDRetryCount INTEGER DEFAULT 0;
                        ");
                    }
                    UpdateVersion(connection, 3);
                    break;
            }
        }

        private bool ColumnExists(SQLiteConnection connection, string tableName, string columnName)
        {
            return connection.Query<string>(
                "SELECT name FROM pragma_table_info(@tableName)",
                new { tableName })
                .Any(c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }

        private void UpdateVersion(SQLiteConnection connection, int version)
        {
            connection.Execute(
                "INSERT INTO _VersionInfo (Version, AppliedDate) VALUES (@version, @date)",
                new { version, date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }
    }
}
