using System;

namespace ExportMusicListHTML.util {
    /// <summary>
    /// Splits a path such as "Music/Rock/Live" into element names, skipping empty segments.
    /// </summary>
    public class PathParser {
        private String[] names;
        private int index;

        public PathParser(String path) {
            this.names = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            this.index = 0;
        }

        public String Next() {
            if (Finished()) {
                return null;
            }
            return names[index++];
        }

        public bool Finished() {
            return index >= names.Length;
        }
    }
}
