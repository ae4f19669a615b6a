/*
 * Picks which of 26 subfolders, named "A" to "Z" under a root path, should receive the next file
 * by choosing the one that holds the fewest files. The first call to GetLesserDirectoryName counts
 * each subfolder's top-level files on disk, creating the root and any missing subfolder, and
 * caches the counts in a Hashtable keyed 0 to 25. Later calls use only those cached counts and add
 * one to the chosen folder's count each time, so files added or removed by other means go unseen
 * by the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;


namespace Indexer.Implement.Index.Persistence
{
    public class FolderStructure
    {
        /// <summary>
        /// Must match the letter range: keys 0 to 25 map to 'A' to 'Z', and every loop reads the
        /// Hashtable by these integer keys.
        /// </summary>
        int MAX_SIZE_ARRAY_ITEMS = 26;

        private string path = string.Empty;
        private Hashtable folderName = new Hashtable();

        public FolderStructure(string path)
        {
            this.path = path;
        }


        /// <summary>
        /// Devuelve el nombre del folder con menor contenido
        /// </summary>
        public string GetLesserDirectoryName()
        {
            string resultDirectory = string.Empty;

            // Counts are loaded from disk only while the table is still empty, that is on the
            // first call.
            if (folderName.Count<1)
            {
                AToZ(ref folderName);
            }

            Dictionary<string, int> toSort = new Dictionary<string, int>();

            for (int i = 0; i < MAX_SIZE_ARRAY_ITEMS; i++)
            {
                toSort.Add(((FolderStructureItem)folderName[i]).name, ((FolderStructureItem)folderName[i]).length);
            }

            /*here is the actual code to sort a Dictionary by value -> LINQ! */
            var sorted = toSort.OrderBy(entry => entry.Value).ToDictionary(pair => pair.Key, pair => pair.Value);

            // Only the first entry is taken, which has the smallest count; OrderBy is stable, so
            // ties go to the letter enumerated first. Example: A=3, B=1 and all others 2 returns
            // "B", and B's cached count becomes 2.
            foreach (var s in sorted)
            {
                resultDirectory = s.Key;
                _add(ref folderName, s.Key);
                break;
            }

            return resultDirectory;
        }


        /// <summary>
        /// Incrementa el tamaño del folder en 1
        /// </summary>
        private void _add(ref Hashtable sw, string itemKey)
        {
            for (int i = 0; i < MAX_SIZE_ARRAY_ITEMS; i++)
            {
                if (((FolderStructureItem)sw[i]).name == itemKey)
                {
                    // FolderStructureItem is a class, so f refers to the object stored in the
                    // table and the increment updates the cache in place.
                    var f = ((FolderStructureItem)sw[i])  ;
                    f.length = f.length + 1;
                    break;
                }
            }
        }


        /// <summary>
        /// Inicia Hashtable con las letras de la a-z y 
        /// el numero de documentos que hay en cada directorio
        /// </summary>
        private void AToZ(ref Hashtable sw)
        {
            string prependKey = string.Empty;

            for (int i = 0; i < MAX_SIZE_ARRAY_ITEMS; i++)
            {
                FolderStructureItem fsi = new FolderStructureItem();
                // prependKey is empty, so i=0 gives "A" and i=25 gives "Z".
                fsi.name = prependKey + ((char)(Convert.ToInt32('A') + i)).ToString();

                Stopwatch sp = new Stopwatch();
                sp.Start();

                fsi.length = CountFiles(fsi);

                sw[i] = fsi;
            }
        }


        /// <summary>
        /// Determina el numero de archivos que existe en un directorio
        /// </summary>
        private int CountFiles(FolderStructureItem folderStructureItem)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            int numberOfFiles = 0;

            string PathQueFaltaEnConfig = Path.Combine(path, folderStructureItem.name);

            // Only files directly inside the letter folder are counted; a missing letter folder is
            // created and counted as 0, and any other error also yields 0.
            try
            {
                numberOfFiles = Directory.GetFiles(PathQueFaltaEnConfig, "*.*", SearchOption.TopDirectoryOnly).Length;
            }
            catch(DirectoryNotFoundException)
            {
                Directory.CreateDirectory(PathQueFaltaEnConfig);
            }
            catch (Exception)
            {
            }

            return numberOfFiles;
        }
    }


    class FolderStructureItem
    {
        public FolderStructureItem() { }

        public FolderStructureItem(string name, int length)
        {
            this.name = name;
            this.length = length;
        }

        public string name
        {
            get;
            set;
        }

        public int length
        {
            get;
            set;
        }
    }
}
