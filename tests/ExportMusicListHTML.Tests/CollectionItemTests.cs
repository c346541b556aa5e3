/*
 * Covers how CollectionItem scans its folder on construction, where only .mp3 and .mp4 files are
 * listed, and how FolderPath treats a path given with backslashes. It also covers how LoadData
 * rescans with a caller's filter and converter and wraps converter failures in
 * CollectionLoadItemException.
 */
using System;
using System.IO;
using ExportMusicListHTML.data;
using Xunit;

namespace ExportMusicListHTML.Tests {
    public class CollectionItemTests {
        [Fact]
        public void ScanListsOnlyMp3AndMp4Files() {
            // "d.mp3.bak" checks that the final extension, not a substring, decides what is
            // listed.
            using (TempFolder folder = new TempFolder("a.mp3", "b.mp4", "c.txt", "d.mp3.bak")) {
                CollectionItem item = new CollectionItem(folder.Path);

                // The list is sorted first, so the assertion does not depend on the order the
                // files are found in.
                item.Items.Sort();
                Assert.Equal(new String[] { Path.Combine(folder.Path, "a.mp3"), Path.Combine(folder.Path, "b.mp4") }, item.Items);
                Assert.Equal(new DirectoryInfo(folder.Path).Name, item.Name);
                Assert.Equal(item.Name, item.Title);
            }
        }

        [Fact]
        public void FolderPathTakesBackslashesAndKeepsItemsOfAMissingFolder() {
            using (TempFolder folder = new TempFolder("a.mp3")) {
                // Every slash is passed as a backslash, and FolderPath is expected to equal the
                // original path.
                CollectionItem item = new CollectionItem(folder.Path.Replace("/", "\\"), "rock");
                Assert.Equal(folder.Path, item.FolderPath);
                Assert.Single(item.Items);

                item.FolderPath = Path.Combine(folder.Path, "missing");
                // Pointing FolderPath at a folder that does not exist keeps the single item from
                // the earlier scan.
                Assert.Single(item.Items);
            }
        }

        [Fact]
        public void LoadDataFiltersConvertsAndWrapsFailures() {
            using (TempFolder folder = new TempFolder("a.mp3", "c.txt")) {
                CollectionItem item = new CollectionItem(folder.Path);

                item.LoadData((file) => { return file.Extension.Equals(".txt"); }, (file) => { return file.Name; });
                Assert.Equal(new String[] { "c.txt" }, item.Items);

                CollectionLoadItemException ex = Assert.Throws<CollectionLoadItemException>(() => {
                    // A null filter with a throwing converter makes LoadData raise
                    // CollectionLoadItemException, which carries the item in Data and the inner
                    // message.
                    item.LoadData(null, (file) => { throw new InvalidOperationException("unreadable"); });
                });
                Assert.Same(item, ex.Data);
                Assert.Equal("unreadable", ex.Message);
            }
        }
    }
}
