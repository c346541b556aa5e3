/*
 * Checks TypeCollection<Leaf>, which wraps a source passed by ref and looks up by name through its
 * indexer, passing over items that are not Leaf. The source may be a Leaf sequence, a mixed object
 * sequence or a Container. Data can replace the source, and it rejects values of an unsupported
 * type.
 */
using System;
using System.Collections.Generic;
using ExportMusicListHTML.common;
using Xunit;

namespace ExportMusicListHTML.Tests {
    public class TypeCollectionTests {
        [Fact]
        public void GetElementLooksUpEachSource() {
            Leaf rock = new Leaf("Rock");
            IEnumerable<Leaf> leaves = new List<Leaf> { new Leaf("Jazz"), rock };
            IEnumerable<Object> objects = new List<Object> { new Folder("Rock"), 5, rock };
            Container container = new Container();
            container.Add(new Folder("Rock"));
            container.Add(rock);

            Assert.Same(rock, new TypeCollection<Leaf>(ref leaves)["Rock"]);
            // In the mixed list, a Folder also named "Rock" comes first but is passed over for the
            // Leaf.
            Assert.Same(rock, new TypeCollection<Leaf>(ref objects)["Rock"]);
            Assert.Same(rock, new TypeCollection<Leaf>(ref container)["Rock"]);
            Assert.Null(new TypeCollection<Leaf>(ref leaves)["Pop"]);
        }

        [Fact]
        public void DataChecksTheIncomingValue() {
            IEnumerable<Leaf> none = null;
            TypeCollection<Leaf> collection = new TypeCollection<Leaf>(ref none);
            Leaf rock = new Leaf("Rock");
            // A null source makes the indexer throw a plain Exception with the message "Data
            // NULL".
            Assert.Equal("Data NULL", Assert.Throws<Exception>(() => { return collection["Rock"]; }).Message);

            collection.Data = new List<Leaf> { rock };
            Assert.Same(rock, collection["Rock"]);
            // Setting Data to an unsupported value throws, and the list set before stays in use.
            Exception ex = Assert.Throws<Exception>(() => { collection.Data = 42; });
            Assert.Equal("Type input not support!", ex.Message);
            Assert.Same(rock, collection["Rock"]);
        }
    }
}
