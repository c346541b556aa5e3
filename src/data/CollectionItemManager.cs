/*
 * Holds CollectionItems under generated keys and writes them out as JavaScript. Each item becomes
 * an array variable that lists its entries, followed by a listCollection object that maps each key
 * to a CollectionItem constructor call. Keys come from getNextName, which joins a prefix of
 * underscores with a counter, so keys stay distinct across adds until Clear resets both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExportMusicListHTML.common;
using System.IO;

namespace ExportMusicListHTML.data {
    public class CollectionItemManager {
        /// <summary>
        /// This is the counter limit per prefix. When the limit is reached, the prefix gains
        /// another PrefixUnit and counting restarts, so with 100 the keys run _0 to _99 and then
        /// __0.
        /// </summary>
        public static int MaxItem = 100;
        public static String PrefixUnit = "_";

        public bool IgnoreEmptyItem { get; set; }

        private String prefix = PrefixUnit;
        private Dictionary<String, CollectionItem> items;
        private int count;

        public CollectionItemManager() {
            items = new Dictionary<string, CollectionItem>();
            IgnoreEmptyItem = false;
        }

        public bool Add(CollectionItem item) {
            // The duplicate test uses CollectionItem.Equals, meaning the same folder path, and
            // scans all values linearly.
            if (items.Values.Contains(item)) {
                return false;
            }
            items.Add(getNextName(), item);
            return true;
        }

        public bool Remove(CollectionItem item) {
            foreach (KeyValuePair<String, CollectionItem> entry in items) {
                if (entry.Value.Equals(item)) {
                    // Returns immediately after removing, before the enumerator advances, so
                    // changing the dictionary inside the foreach does not throw.
                    return items.Remove(entry.Key);
                }
            }
            return false;
        }

        public bool Remove(String name) {
            foreach (KeyValuePair<String, CollectionItem> item in items) {
                if (item.Value.GetName().Equals(name)) {
                    return items.Remove(item.Key);
                }
            }
            return false;
        }

        public void Clear() {
            items.Clear();
            count = 0;
            prefix = PrefixUnit;
        }

        /// <summary>
        /// Removes the keys of empty items. The keys are gathered first because a Dictionary cannot
        /// be changed while it is being enumerated. The removed keys are not reused, since count is
        /// left as it is.
        /// </summary>
        public void Optimal() {
            Queue<String> queueItemRemove = new Queue<string>();
            foreach (KeyValuePair<String, CollectionItem> item in items) {
                if (item.Value.Items.Count <= 0) {
                    queueItemRemove.Enqueue(item.Key);
                }
            }
            foreach(String key in queueItemRemove) {
                items.Remove(key);
            }
        }

        public IEnumerable<String> GetNames() {
            return items.Values.SelectFilter(item => item.GetName());
        }

        public IEnumerable<CollectionItem> GetItems() {
            return items.Values;
        }

        /// <summary>
        /// Every item's array is written, including empty ones; IgnoreEmptyItem only affects the
        /// listCollection entries.
        /// </summary>
        public void ExportTo(TextWriter writer) {
            foreach (KeyValuePair<String, CollectionItem> item in items) {
                ExportCollectionItem(item.Value, writer, item.Key);
            }
            ExportList(writer);
            writer.Flush();
        }

        private void ExportCollectionItem(CollectionItem collectionItem, TextWriter writer, String index) {
            if (collectionItem != null) {
                writer.WriteLine(String.Format("var {0} = [", index));
                foreach (String item in collectionItem.Items) {
                    // Each entry is written verbatim inside double quotes, followed by a comma.
                    writer.WriteLine(String.Format("\t\t\"{0}\",", item));
                }
                writer.WriteLine("];");
            }
        }

        private void ExportList(TextWriter writer) {
            writer.WriteLine("var listCollection = {");
            foreach (KeyValuePair<String, CollectionItem> item in items) {
                CollectionItem collectionItem = item.Value;
                if(collectionItem.Items.Count > 0 || !IgnoreEmptyItem) {
                    // The key fills {0} twice, once as the quoted property name and once as the
                    // bare variable name of the array written earlier. This produces a line such
                    // as "_0": new CollectionItem("<path>", _0, "<title>"),
                    writer.WriteLine(String.Format("\t\t\"{0}\": new CollectionItem(\"{1}\", {0}, \"{2}\"),", item.Key, collectionItem.FolderPath, collectionItem.Title));
                }
            }
            writer.WriteLine("};");
        }

        private String getNextName() {
            if (count >= MaxItem) {
                count = 0;
                prefix += PrefixUnit;
            }
            // The post-increment returns the current count and then advances it, so the first key
            // is _0.
            return String.Format("{0}{1}", prefix, count++);
        }
    }
}
