using System;
using System.Collections.Generic;
using ExportMusicListHTML.common;
using Xunit;

namespace ExportMusicListHTML.Tests {
    public class TypeCollectionTests {
        [Fact]
        public void DataChecksTheIncomingValue() {
            IEnumerable<Leaf> none = null;
            TypeCollection<Leaf> collection = new TypeCollection<Leaf>(ref none);
            Leaf rock = new Leaf("Rock");

            collection.Data = new List<Leaf> { rock };
            Assert.Same(rock, collection["Rock"]);
            Exception ex = Assert.Throws<Exception>(() => { collection.Data = 42; });
            Assert.Equal("Type input not support!", ex.Message);
            Assert.Same(rock, collection["Rock"]);
        }
    }
}
