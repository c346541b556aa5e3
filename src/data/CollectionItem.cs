/*
 * Represents one folder of media files. Assigning the folder path rescans the folder and stores
 * the resulting file entries. The item is an Element named after the folder or a given name, and
 * two items are equal when their folder paths are equal. Any failure while reading the folder is
 * wrapped in CollectionLoadItemException, which carries the item.
 */
using System;
using System.Collections.Generic;
using ExportMusicListHTML.common;
using System.IO;

namespace ExportMusicListHTML.data {
    public class CollectionLoadItemException : Exception {
        public CollectionItem Data { get; set; }

        public CollectionLoadItemException(CollectionItem collectionItem, string message) : base(message) {
            this.Data = collectionItem;
        }

        /// <summary>
        /// Only the inner exception's message is kept; the exception is not passed on as
        /// InnerException.
        /// </summary>
        public CollectionLoadItemException(CollectionItem collectionItem, Exception ex) : base(ex.Message) {
            this.Data = collectionItem;
        }
    }

    public class CollectionItem : Element {

        public String FolderPath {
            get {
                return folderPath;
            }
            set {
                // Setting the path always rescans the folder, keeping only names ending in ".mp3"
                // or ".mp4", in any case. Backslashes become forward slashes so the path can be written
                // straight into a JavaScript string.
                folderPath = value.Replace("\\", "/");
                LoadData((item) => { 
                    return item.Name.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase) || item.Name.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase);  
                });
            }
        }

        public string Title { get; set; }

        public string Name { get; set; }

        public List<string> Items {
            get {
                return items;
            }
            set {
                // Assigning null or the current list is ignored; any other list is stored as
                // given.
                if (value == null || value.Equals(items)) {
                    return;
                }
                items = value;
            }
        }

        private List<string> items;
        private string folderPath;


        public CollectionItem(string folderPath, string name, string title) {
            this.Name = name;
            this.Title = title;
            this.items = new List<string>();

            // Assigned last and through the property, so the folder scan runs only after Name,
            // Title and the item list exist.
            this.FolderPath = folderPath;
        }

        public CollectionItem(string folderPath, string name) : this(folderPath, name, name) { }

        public CollectionItem(string folderPath) {
            items = new List<string>();
            // Name and Title default to the last component of the folder path, for example "Music"
            // for a path that ends in a folder named Music.
            this.Name = new DirectoryInfo(folderPath).Name;
            this.Title = this.Name;

            this.FolderPath = folderPath;
        }

        public string GetName() {
            return Name;
        }

        public override bool Equals(object obj) {
            if (obj == null || !(obj is CollectionItem)) {
                return false;
            }
            // Compares the stored paths after slash normalisation, ordinally and case-sensitively,
            // so two paths that differ only in letter case are not equal.
            return (obj as CollectionItem).folderPath.Equals(folderPath);
        }

        /// <summary>
        /// Without a filter every file is taken, and without a converter each entry is
        /// FileInfo.ToString(). If the folder does not exist, the current list is left as it is
        /// instead of being cleared.
        /// </summary>
        public void LoadData(Predicate<FileInfo> isValid = null, Func<FileInfo, String> convert = null) {
            try {
                DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
                if (directoryInfo.Exists) {
                    items.Clear();
                    foreach (FileInfo file in directoryInfo.GetFiles()) {
                        if (isValid == null || isValid(file)) {
                            items.Add(convert == null ? file.ToString() : convert(file));
                        }
                    }
                }
            } catch(Exception ex) {
                throw new CollectionLoadItemException(this, ex);
            }
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
