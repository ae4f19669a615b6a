using System;
using System.Collections.Concurrent;
using System.IO;
using System.Data.SQLite;
using Dapper;

namespace IxreNex.DataStorage.Infrastructure.Data;

/// <summary>
/// DB path resolution and RFC sanitization — partial of SqliteDbFactory.
/// </summary>
public sealed partial class SqliteDbFactory
{
    /// <summary>
    /// Obtiene la ruta de la base de datos de una empresa específica (RFC + GUID)
    /// </summary>
    public string GetCompanyDbPath(string rfc, Guid guid)
    {
        // Both parts go into the path: one folder per sanitized RFC and one file per company Guid
        // in "N" format.
        var safeRfc = SanitizeRfc(rfc);
        return Path.Combine(_basePath, safeRfc, $"storage_{guid:N}.db");
    }

    /// <summary>
    /// Replaces each invalid file-name character with '_' and keeps the length; for example "AB/C"
    /// becomes "AB_C".
    /// </summary>
    private static string SanitizeRfc(string rfc)
    {
        if (string.IsNullOrWhiteSpace(rfc))
            throw new ArgumentException("RFC inválido", nameof(rfc));

        var invalidChars = Path.GetInvalidFileNameChars();
        var chars = new char[rfc.Length];
        var changed = false;

        for (int i = 0; i < rfc.Length; i++)
        {
            char c = rfc[i];
            if (Array.IndexOf(invalidChars, c) >= 0)
            {
                chars[i] = '_';
                changed = true;
            }
            else
            {
                chars[i] = c;
            }
        }

        // Distinct RFCs can sanitize to the same folder name, such as "A/B" and "A:B".
        return changed ? new string(chars) : rfc;
    }
}
