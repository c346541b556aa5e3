/*
 * Checks CollectionItemManager against real folders made by TempFolder: one item per folder path,
 * removal by item or by name, pruning empty items, and the JavaScript text that ExportTo writes.
 * Export writes into a StringWriter with "\n" newlines, so the expected strings compare the same
 * on any platform. The MaxItem test changes a static setting and restores it in finally, because
 * every manager shares that value.
 */
using System;
using System.IO;
using ExportMusicListHTML.data;
using Xunit;

namespace ExportMusicListHTML.Tests {
    public class CollectionItemManagerTests {
        [Fact]
        public void KeepsOneItemAFolderAndRemovesThem() {
            using (TempFolder rock = new TempFolder("a.mp3"), jazz = new TempFolder("b.mp3"), empty = new TempFolder()) {
                CollectionItemManager manager = new CollectionItemManager();
                Assert.True(manager.Add(new CollectionItem(rock.Path, "rock")));
                // A second item for the same folder is refused even under another name, so the
                // folder path, not the name, decides duplicates.
                Assert.False(manager.Add(new CollectionItem(rock.Path, "again")));
                manager.Add(new CollectionItem(jazz.Path, "jazz"));
                manager.Add(new CollectionItem(empty.Path, "empty"));
                Assert.Equal(new String[] { "rock", "jazz", "empty" }, manager.GetNames());

                // Optimal drops the item for the folder with no files, leaving "rock" and "jazz".
                manager.Optimal();
                Assert.Equal(new String[] { "rock", "jazz" }, manager.GetNames());
                // Removing with an item of another name works because it matches on the folder
                // path. The name "rock" is then gone, so removal by that name returns false.
                Assert.True(manager.Remove(new CollectionItem(rock.Path, "other")));
                Assert.False(manager.Remove("rock"));
                Assert.True(manager.Remove("jazz"));
                Assert.Empty(manager.GetNames());
            }
        }

        [Fact]
        public void ExportWritesArraysThenListCollection() {
            using (TempFolder rock = new TempFolder("a.mp3"), empty = new TempFolder()) {
                CollectionItemManager manager = new CollectionItemManager();
                manager.Add(new CollectionItem(rock.Path, "rock", "Rock Title"));
                manager.Add(new CollectionItem(empty.Path, "empty"));
                // Each item becomes a numbered JavaScript array of file paths. The empty folder
                // still gets its empty array _1, even after IgnoreEmptyItem hides its
                // listCollection entry.
                String arrays = "var _0 = [\n\t\t\"" + Path.Combine(rock.Path, "a.mp3") + "\",\n];\nvar _1 = [\n];\n";
                String entry0 = "\t\t\"_0\": new CollectionItem(\"" + rock.Path + "\", _0, \"Rock Title\"),\n";
                // With no title given, the entry repeats the name, "empty".
                String entry1 = "\t\t\"_1\": new CollectionItem(\"" + empty.Path + "\", _1, \"empty\"),\n";

                Assert.Equal(arrays + "var listCollection = {\n" + entry0 + entry1 + "};\n", Export(manager));
                manager.IgnoreEmptyItem = true;
                Assert.Equal(arrays + "var listCollection = {\n" + entry0 + "};\n", Export(manager));
            }
        }

        [Fact]
        public void KeysGrowAPrefixAfterMaxItemAndStartAgainAfterClear() {
            int maxItem = CollectionItemManager.MaxItem;
            try {
                CollectionItemManager.MaxItem = 2;
                using (TempFolder folder = new TempFolder()) {
                    CollectionItemManager manager = new CollectionItemManager();
                    foreach (String name in new String[] { "a", "b", "c" }) {
                        manager.Add(new CollectionItem(Path.Combine(folder.Path, name)));
                    }
                    String output = Export(manager);
                    Assert.Contains("var _0 = [", output);
                    Assert.Contains("var _1 = [", output);
                    // With MaxItem at 2, the third item gets key "__0": after two keys the counter
                    // restarts and the prefix grows by one underscore.
                    Assert.Contains("\"__0\": new CollectionItem(\"" + Path.Combine(folder.Path, "c") + "\"", output);

                    manager.Clear();
                    manager.Add(new CollectionItem(Path.Combine(folder.Path, "d")));
                    // Clear resets the key counter, so the next export starts again at _0.
                    Assert.StartsWith("var _0 = [", Export(manager));
                }
            } finally {
                CollectionItemManager.MaxItem = maxItem;
            }
        }

        private static String Export(CollectionItemManager manager) {
            StringWriter writer = new StringWriter();
            writer.NewLine = "\n";
            manager.ExportTo(writer);
            return writer.ToString();
        }
    }
}
