using System;
using ExportMusicListHTML.data;

namespace ExportList {
    /// <summary>
    /// Scans each folder given as an argument and writes the JavaScript music list to the console.
    /// </summary>
    public class Program {
        public static void Main(String[] args) {
            CollectionItemManager manager = new CollectionItemManager();
            foreach (String folder in args) {
                manager.Add(new CollectionItem(folder));
            }
            manager.ExportTo(Console.Out);
        }
    }
}
