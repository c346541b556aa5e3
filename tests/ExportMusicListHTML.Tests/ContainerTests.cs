/*
 * Tests Container, the general child list from ExportMusicListHTML.common, with two small Element
 * types declared here: Leaf, which only has a name, and Folder, which is also a Container and
 * compares equal by name. The tests cover path lookup through nested containers, add and remove
 * events, merging, replacement, clearing by type and lookups by name and type. CollectionItem is
 * used where a real data element is needed, with TempFolder giving it a folder to scan.
 */
using System;
using System.Collections.Generic;
using ExportMusicListHTML.common;
using ExportMusicListHTML.data;
using Xunit;

namespace ExportMusicListHTML.Tests {
    /// <summary>
    /// An element-container as a caller of the library hands one in.
    /// </summary>
    public class Folder : Container, Element {
        private String name;

        public Folder(String name) {
            this.name = name;
        }

        public String GetName() {
            return name;
        }

        /// <summary>
        /// Equality by name lets Merge treat two separate "Music" folders as the same container.
        /// </summary>
        public override bool Equals(Object obj) {
            return obj is Folder && (obj as Folder).name.Equals(name);
        }

        public override int GetHashCode() {
            return name.GetHashCode();
        }
    }

    /// <summary>
    /// Leaf has no Equals override, so two leaves with the same name still count as different
    /// items.
    /// </summary>
    public class Leaf : Element {
        private String name;

        public Leaf(String name) {
            this.name = name;
        }

        public String GetName() {
            return name;
        }
    }

    public class ContainerTests {
        [Fact]
        public void GetElementByPathFollowsNestedContainers() {
            Container root = new Container();
            Folder music = new Folder("Music");
            Folder live = new Folder("Live");
            Folder song = new Folder("Song");
            live.Add(song);
            music.Add(live);
            music.Add(new Leaf("Note"));
            root.Add(music);

            Assert.Same(live, root.GetElementByPath("Music/Live"));
            // Leading, trailing and doubled slashes are skipped, so this path resolves like
            // "Music/Live/Song".
            Assert.Same(song, root.GetElementByPath("/Music//Live/Song/"));
            Assert.Null(root.GetElementByPath("Music/Rock"));
            // "Note" is a Leaf, not a container, so the walk stops there and yields null.
            Assert.Null(root.GetElementByPath("Music/Note/Song"));
            // GetElementsByPath returns the children of the named container in the order they were
            // added.
            Assert.Equal(new Element[] { live, music["Note"] }, root.GetElementsByPath("Music"));
        }

        [Fact]
        public void MergeAndOverrideReplacesAnEqualElement() {
            using (TempFolder rock = new TempFolder(), jazz = new TempFolder()) {
                Container container = new Container();
                container.Add(new CollectionItem(rock.Path, "rock", "Old"));
                Container incoming = new Container();
                incoming.Add(new CollectionItem(rock.Path, "rock", "New"));
                incoming.Add(new CollectionItem(jazz.Path, "jazz"));

                // The incoming "rock" has the same folder, so it replaces the old one in its
                // place, and "jazz" is appended after it.
                container.MergeAndOverride(incoming);

                Assert.Equal(new String[] { "rock", "jazz" }, container.GetNames());
                Assert.Equal("New", container.GetElement<CollectionItem>("rock").Title);
            }
        }
    
        [Fact]
        public void AddAndRemoveIgnoreWhatDoesNotChangeTheContainer() {
            Container container = new Container();
            List<Object> added = new List<Object>();
            List<Object> removed = new List<Object>();
            container.ItemAdded = (sender, element) => { added.Add(element); };
            container.ItemRemoved = (sender, element) => { removed.Add(element); };
            Leaf a = new Leaf("a");
            Leaf b = new Leaf("b");

            // A null, a repeat of a, and b added as a Folder change nothing, so ItemAdded fires
            // only for a and b. Removing the absent leaf "c" fires no ItemRemoved.
            container.Add(null);
            container.Add(a);
            container.Add(a);
            // Add<Folder> rejects b because it is a Leaf, and Add<Leaf> then accepts it.
            container.Add<Folder>(b);
            container.Add<Leaf>(b);
            container.Remove(new Leaf("c"));
            container.Remove(a);

            Assert.Equal(new Object[] { a, b }, added);
            Assert.Equal(new Object[] { a }, removed);
            Assert.Equal(new Object[] { b }, container.GetEnumerable());
        }

        [Fact]
        public void MergeSkipsEqualItemsAndMergesEqualContainers() {
            Container container = new Container();
            Folder music = new Folder("Music");
            Leaf a = new Leaf("a");
            Leaf x = new Leaf("x");
            music.Add(a);
            container.Add(music);
            container.Add(x);
            Container incoming = new Container();
            Folder otherMusic = new Folder("Music");
            Leaf b = new Leaf("b");
            Leaf y = new Leaf("y");
            otherMusic.Add(b);
            incoming.Add(otherMusic);
            incoming.Add(x);
            incoming.Add(y);

            // x is already present and is skipped. The two equal "Music" folders are merged into
            // the existing one, so b lands inside music and only y is appended.
            container.Merge(incoming);

            Assert.Equal(new Object[] { music, x, y }, container.GetEnumerable());
            Assert.Equal(new Object[] { a, b }, music.GetEnumerable());
        }

        [Fact]
        public void ReplaceReplaceElementAndClearOfAType() {
            Container container = new Container();
            Leaf a = new Leaf("a");
            Leaf b = new Leaf("b");
            Leaf c = new Leaf("c");
            Leaf d = new Leaf("d");
            container.Add(a);
            container.Add(c);

            // Replace removes a and appends b at the end, not at a's position.
            container.Replace(a, b);
            Assert.Equal(new Object[] { c, b }, container.GetEnumerable());
            // b is already present, so this replace leaves the container unchanged.
            container.Replace(c, b);
            Assert.Equal(new Object[] { c, b }, container.GetEnumerable());
            // ReplaceElement finds "c" by name, removes it and appends d.
            container.ReplaceElement("c", d, (item) => { return true; });
            Assert.Equal(new Object[] { b, d }, container.GetEnumerable());

            Folder folderB = new Folder("b");
            container.Add(folderB);
            // Only Leaf items that pass the predicate are removed. folderB shares the name "b" but
            // is not a Leaf, so it stays.
            container.Clear<Leaf>((item) => { return item.GetName().Equals("b"); });
            Assert.Equal(new Object[] { d, folderB }, container.GetEnumerable());
        }

        [Fact]
        public void LookUpsByNameAndType() {
            Container container = new Container();
            Leaf a = new Leaf("a");
            Folder folderA = new Folder("a");
            Leaf b = new Leaf("b");
            container.Add(a);
            container.Add(folderA);
            // An int is accepted as a child, and the name and type lookups below pass over it.
            container.Add(5);
            container.Add(b);

            // With a Leaf and a Folder both named "a", GetElement returns the one added first.
            Assert.Same(a, container.GetElement("a"));
            Assert.Same(b, container["b"]);
            Assert.Null(container.GetElement("c"));
            Assert.Equal(new Element[] { a, folderA }, container.GetElements("a"));
            Assert.Equal(new String[] { "a" }, container.GetNames<Folder>());
            Assert.Equal(new Leaf[] { a, b }, container.GetObjects<Leaf>());
        }
    }
}
