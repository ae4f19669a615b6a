/*
 * Fingerprints the set of index folders. The top-level subdirectory names of indexDirectory are
 * sorted, concatenated and hashed with SHA-1, giving a Base64 string that changes when folders are
 * added, removed or renamed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Linq;

namespace Indexer.Implement.Index
{
    public class IndexManagerDAO : Index
    {
        public IndexManagerDAO(Index index)
        {
            this.indexDirectory = index.indexDirectory;
        }
        public string GetFolderHash()
        {
            // Sorting by full path makes the hash independent of the order in which the file
            // system returns folders. The names are joined with no separator.
            List<string> directories = Directory.GetDirectories(indexDirectory, "*.*", SearchOption.TopDirectoryOnly).OrderBy(p => p).ToList();
            StringBuilder directoriesString = new StringBuilder();
            for (int i = 0; i < directories.Count; i++)
            {
                string index = System.IO.Path.GetFileName(directories[i]);
                directoriesString.Append(index);
            }

            return ComputeHash(directoriesString);
        }
        string ComputeHash(StringBuilder directoriesString)
        {
            using (SHA1Managed sha1 = new SHA1Managed())
            {
                return Convert.ToBase64String(sha1.ComputeHash(GetBytes(directoriesString.ToString())));
            }
        }
        /// <summary>
        /// Copies the string's UTF-16 code units as raw memory, two bytes per char, so "ab" becomes
        /// 4 bytes; no Encoding object or byte order mark is involved.
        /// </summary>
        private static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
