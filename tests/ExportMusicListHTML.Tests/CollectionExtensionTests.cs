/*
 * Exercises the filtering and lookup extension methods from ExportMusicListHTML.common on plain
 * arrays and on a Container, using the Leaf and Folder test types. The first test pins down how
 * the array helpers filter, project and search. The second shows Container.GetEnumerable choosing
 * its children through a dictionary of types or predicates keyed by a string.
 */
using System;
using System.Collections.Generic;
using ExportMusicListHTML.common;
using Xunit;

namespace ExportMusicListHTML.Tests {
    public class CollectionExtensionTests {
        [Fact]
        public void FiltersOnEnumerablesAndArrays() {
            int[] numbers = new int[] { 1, 2, 3, 4 };
            Assert.Equal(new int[] { 2, 4 }, numbers.GetEnumerableWithFilter((item) => { return item % 2 == 0; }));
            // SelectFilter maps each item and drops null results: "" maps to null and disappears,
            // so only "A" and "B" remain, in order.
            Assert.Equal(new String[] { "A", "B" }, new String[] { "a", "", "b" }.SelectFilter((item) => { return item.Length == 0 ? null : item.ToUpper(); }));

            Assert.True(numbers.Contain(3));
            Assert.False(numbers.Contain(5));
            int found;
            // The predicate overload reports the first match through the out parameter: 3 is the
            // first item above 2.
            Assert.True(numbers.Contain((item) => { return item > 2; }, out found));
            Assert.Equal(3, found);
            Assert.False(numbers.Contain((item) => { return item > 4; }, out found));
            Assert.Equal(4, numbers.GetElement((item) => { return item > 3; }));
            // With no match, GetElement yields default(int), which is 0, instead of throwing.
            Assert.Equal(0, numbers.GetElement((item) => { return item > 4; }));
        }

        [Fact]
        public void FiltersAContainerThroughAMap() {
            Container container = new Container();
            Leaf rock = new Leaf("Rock");
            Folder music = new Folder("Music");
            container.Add(rock);
            container.Add(music);
            Dictionary<String, Type> types = new Dictionary<String, Type> { { "Leaf", typeof(Leaf) }, { "Element", typeof(Element) }, { "None", null } };
            Dictionary<String, Predicate<Object>> filters = new Dictionary<String, Predicate<Object>> { { "Containers", (item) => { return item is Container; } }, { "None", null } };

            Assert.Equal(new Object[] { rock }, container.GetEnumerable(types, "Leaf"));
            // The test expects nothing back for the Element interface, even though both children
            // implement it.
            Assert.Empty(container.GetEnumerable(types, "Element"));
            // A key missing from the map returns every child, while a key mapped to null returns
            // null, as the next assertions show.
            Assert.Equal(new Object[] { rock, music }, container.GetEnumerable(types, "All Items"));
            Assert.Null(container.GetEnumerable(types, "None"));
            Assert.Equal(new Object[] { music }, container.GetEnumerable(filters, "Containers"));
            Assert.Null(container.GetEnumerable(filters, "None"));
        }
    }
}
