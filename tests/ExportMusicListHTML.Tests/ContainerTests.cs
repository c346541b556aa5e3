using System;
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

        public override bool Equals(Object obj) {
            return obj is Folder && (obj as Folder).name.Equals(name);
        }

        public override int GetHashCode() {
            return name.GetHashCode();
        }
    }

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
            Assert.Same(song, root.GetElementByPath("/Music//Live/Song/"));
            Assert.Null(root.GetElementByPath("Music/Rock"));
            Assert.Null(root.GetElementByPath("Music/Note/Song"));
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

                container.MergeAndOverride(incoming);

                Assert.Equal(new String[] { "rock", "jazz" }, container.GetNames());
                Assert.Equal("New", container.GetElement<CollectionItem>("rock").Title);
            }
        }
    }
}
