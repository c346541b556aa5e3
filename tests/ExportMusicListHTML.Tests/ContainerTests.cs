using System;
using ExportMusicListHTML.common;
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
    }
}
