/*
 * Loads every file in the Fonts subdirectory of a given folder into one private font collection
 * during construction. Callers then read that collection directly or request sized Font objects,
 * selected by enum position.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;

namespace SATScrapper.UserInterface
{
    public class CustomFonts
    {
        //create new privateFontCollection object
        private PrivateFontCollection privateFontCollection ;

        public CustomFonts(string path)
        {
            LoadFonts(path);
        }

        /// <summary>
        /// Each member's numeric value (KARLA is 0, KARLA_SEMI_BOLD is 5) is used directly as an
        /// index into the collection's Families array.
        /// </summary>
        public enum EnumCustomFonts
        {                        
            KARLA,
            KARLA_EXTRA_BOLD,
            KARLA_EXTRA_LIGHT,
            KARLA_LIGHT,
            KARLA_MEDIUM,
            KARLA_SEMI_BOLD,
        }

        private void LoadFonts(string path)
        {
            // A new collection is created on each load, so fonts from any earlier call are not
            // carried over.
            privateFontCollection  = new PrivateFontCollection();

            //get fonts
            String[] fonts = Directory.GetFiles(Path.Combine(path, "Fonts"));

            //add fonts to privateFontCollection 
            foreach (String fontTemp in fonts)
            {
                privateFontCollection.AddFontFile(fontTemp);
            }
        }

        //get a collection on custom fonts
        public PrivateFontCollection GetFontsCollection()
        {
            return privateFontCollection;
        }

        //get a font
        public Font GetFont(EnumCustomFonts font, float size)
        {
            // Casting the enum gives the array index, for example KARLA_LIGHT becomes Families[3].
            // An index past the last loaded family throws.
            Font fontTemp = new Font(privateFontCollection.Families[(int) font], size);
            return fontTemp;
        }
    }
}
