/*
 * Provides lookup by name for elements of type T over one of three sources: a plain object
 * sequence, a sequence of T, or a Container. The constructor that is used records the kind of
 * source in TypeInput. GetElement then switches on that tag, casts the stored data and searches
 * it. The search returns the first element of type T whose name matches, or default(T) when none
 * does.
 */
using System;
using System.Collections.Generic;

namespace ExportMusicListHTML.common {
    public class TypeCollection<T> where T : Element {
        public enum DataTypeInput { OBJECT, GENERIC, CONTAINER };

        private Object data;

        /// <summary>
        /// The ref parameter is only read; the collection stores the referenced sequence, so
        /// changes made to that sequence later are visible to lookups.
        /// </summary>
        public TypeCollection(ref IEnumerable<Object> enumerable) {
            this.data = enumerable;
            TypeInput = DataTypeInput.OBJECT;
        }

        public TypeCollection(ref IEnumerable<T> enumerable) {
            this.data = enumerable;
            TypeInput = DataTypeInput.GENERIC;
        }

        public TypeCollection(ref Container container) {
            this.data = container;
            TypeInput = DataTypeInput.CONTAINER;
        }

        public DataTypeInput TypeInput {
            get; set;
        }

        public object Data {
            get {
                return data;
            }
            set {
                // TypeInput stays unchanged.
                if (value is IEnumerable<T> || value is IEnumerable<Object> || value is Container) {
                    data = value;
                    return;
                }
                throw new Exception("Type input not support!");
            }
        }

        public T this[String name]{
            get {
                return GetElement(name);
            }
        }

        /// <summary>
        /// Throws when no data is set. In the GENERIC and OBJECT cases the sequence is scanned in
        /// order and the first element whose name matches is returned.
        /// </summary>
        public T GetElement(String name) {
            if (data == null) {
                throw new Exception("Data NULL");
            }
            switch (TypeInput) {
                case DataTypeInput.CONTAINER: {
                    return (data as Container).GetElement<T>(name);
                }
                case DataTypeInput.GENERIC: {
                    foreach (T element in (data as IEnumerable<T>)) {
                        if (element.GetName().Equals(name)) {
                            return element;
                        }
                    }
                    break;
                }
                case DataTypeInput.OBJECT: {
                    foreach (Object item in (data as IEnumerable<Object>)) {
                        // Items of other types are skipped before GetName is called on them.
                        if (item is T && ((T) item).GetName().Equals(name)) {
                            return (T) item;
                        }
                    }
                    break;
                }
            }
            return default(T);
        }
    }
}
