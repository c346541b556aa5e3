/*
 * Holds an insertion-ordered list of arbitrary objects and raises the ItemAdded and ItemRemoved
 * callbacks when items are appended or removed. Most overloads are thin wrappers that supply an
 * always-true predicate or an identity converter and pass the call on to Add, Remove, GetObject,
 * GetEnumerable or ItemForEach. Add skips null items and items already present by Equals. Items
 * that implement Element can be found by name, and a Container that is also an Element can be
 * nested. This nesting lets GetElementByPath walk down one segment per level, and lets Merge and
 * MergeAndOverride recurse into matching child containers. Lookups return the first match in list
 * order, or null or default when nothing matches.
 */
using System;
using System.Collections.Generic;
using ExportMusicListHTML.util;

namespace ExportMusicListHTML.common {
    public delegate void ContainerChangedEventHandler(Container sender, Object element);

    /// <summary>
    /// Name lookups in Container and TypeCollection compare GetName() with String.Equals, so
    /// matching is ordinal and case-sensitive, and an element whose name is null makes the
    /// comparison throw.
    /// </summary>
    public interface Element {
        String GetName();
    }

    public class Container {
        /// <summary>
        /// OnItemAdded invokes this field after an item has been appended; it stays null until a
        /// handler is assigned.
        /// </summary>
        public ContainerChangedEventHandler ItemAdded;
        public ContainerChangedEventHandler ItemRemoved;

        public Container() {
            this.objects = new List<Object>();
        }

        /// <summary>
        /// Read-only; returns the first Element with this name, or null.
        /// </summary>
        public Element this[string name] {
            get {
                return GetElement(name);
            }
        }

        #region ItemControl
        public void Add(Object item) {
            // The duplicate check is a linear scan using item.Equals, so adding n distinct items
            // one by one costs about n²/2 comparisons. Null items and duplicates are ignored
            // without raising an event.
            if(item != null && GetObject<Object>((obj) => { return item.Equals(obj); }) == null) {
                objects.Add(item);
                OnItemAdded(item);
            }                 
        }

        /// <summary>
        /// Resolves to Add&lt;Object&gt;(element, predicate) with an "is T" test, so an element
        /// whose runtime type is not T is silently ignored.
        /// </summary>
        public void Add<T>(Object element) {
            Add(element, (item) => { return item is T; });
        }

        public void Add<T>(IEnumerable<T> objects, Predicate<T> isValid) {
            foreach (T item in objects) {
                if (isValid(item)) {
                    Add(item);
                }
            }
        }

        public void Add<T>(IEnumerable<T> objects) {
            Add<T>(objects, (item) => { return true; });
        }

        public void Add<T>(T item, Predicate<T> isValid) {
            if (isValid(item)) {
                Add(item);
            }
        }

        public void Remove(Object item) {
            // Only the first equal occurrence is removed, and ItemRemoved fires only when
            // something was actually removed.
            if(objects.Remove(item)) {
                OnItemRemoved(item);
            }
        }

        public void Remove<T>(Object item) {
            if (item is T) {
                Remove(item);
            }
        }

        /// <summary>
        /// Each candidate is removed by Equals; candidates not present in the container are skipped
        /// without an event.
        /// </summary>
        public void RemoveMany<T>(IEnumerable<T> objects, Predicate<T> isValid) {
            foreach(T item in objects) {
                if (isValid(item)) {
                    Remove(item);
                }
            }
        }

        public void RemoveMany<T>(IEnumerable<T> objects) {
            RemoveMany(objects, (item) => { return true; });
        }

        public void Remove<T>(T element, Predicate<T> isValid) {
            if (isValid(element)) {
                Remove(element);
            }
        }

        public void RemoveElement(String name, Predicate<Element> isValid) {
            // When no element matches, GetElement returns null and that null is passed to Remove,
            // which then removes a stored null entry if there is one and otherwise does nothing.
            Remove(GetElement(name, isValid));
        }

        public void RemoveElement(String name) {
            Remove(GetElement(name));
        }

        /// <summary>
        /// Each source that passes isValidSource is converted and checked. A new result is
        /// appended. A result already present by Equals is skipped, unless it is both an Element
        /// and a Container; then the stored element with the same name is merged with it
        /// recursively. For example, if container A holds child "x", merging container B that holds
        /// an equal child "x" merges B's "x" children into A's "x" instead of adding a second "x".
        /// </summary>
        public void Merge<TSource, TResult>(IEnumerable<TSource> objects, Predicate<TSource> isValidSource, Predicate<TResult> isValid, Func<TSource, TResult> convert) {
            foreach (TSource source in objects.GetEnumerableWithFilter(isValidSource)) {
                TResult resultObject = convert(source);
                if (resultObject != null && isValid(resultObject)) {
                    if (GetObject<TResult>((obj) => { return obj.Equals(resultObject); }) != null) {
                        if (!(resultObject is Element && resultObject is Container)) {
                            continue;
                        }
                        // The recursion target is found by name rather than by Equals, so it is
                        // the first element with that name in this container.
                        Element itemInContainer = GetElement((resultObject as Element).GetName());
                        if(itemInContainer is Container) {
                            (itemInContainer as Container).Merge(resultObject as Container);
                        }
                    } else {
                        Add(resultObject);
                    }
                }
            }
        }

        public void Merge<TSource, TResult>(IEnumerable<TSource> objects, Predicate<TResult> isValid, Func<TSource, TResult> convert) {
            Merge(objects, (item) => { return true; }, isValid, convert);
        }

        public void Merge<T>(IEnumerable<T> objects, Predicate<T> isValid) {
            Merge(objects, isValid, (item) => { return item; });
        }

        public void Merge<T>(IEnumerable<T> objects) {
            Merge(objects, (item) => { return true; });
        }

        public void Merge(Container container, Predicate<Object> isValid) {
            Merge(container.GetEnumerable(), isValid);
        }

        /// <summary>
        /// Passes through Merge&lt;Object&gt;(IEnumerable) and ends in the full overload with an
        /// identity converter and always-true filters.
        /// </summary>
        public void Merge(Container container) {
            Merge(container.GetEnumerable());
        }

        /// <summary>
        /// Like Merge, but an existing equal item that is an Element gets replaced. If both the
        /// stored and the incoming items are containers, the merge recurses into them. Otherwise
        /// the stored equal item is removed and the new one is appended, which raises ItemRemoved
        /// and then ItemAdded. An existing equal item that is not an Element is left in place.
        /// </summary>
        public void MergeAndOverride<TSource, TResult>(IEnumerable<TSource> objects, Predicate<TSource> isValidSource, Predicate<TResult> isValid, Func<TSource, TResult> convert) {
            foreach (TSource source in objects.GetEnumerableWithFilter(isValidSource)) {
                TResult resultObject = convert(source);
                if (resultObject != null && isValid(resultObject)) {
                    if (GetObject<TResult>((obj) => { return obj.Equals(resultObject); }) != null) {
                        if (!(resultObject is Element)) {
                            continue;
                        }
                        Element itemInContainer = GetElement((resultObject as Element).GetName());
                        if (itemInContainer is Container && resultObject is Container) {
                            (itemInContainer as Container).MergeAndOverride(resultObject as Container);
                        } else {
                            // The old item's position is lost: because of the removal followed by
                            // Add, the replacement always goes to the end of the list.
                            Remove(GetObject<TResult>((obj) => { return obj.Equals(resultObject); }));
                            Add(resultObject);
                        }
                    } else {
                        Add(resultObject);
                    }
                }
            }
        }

        public void MergeAndOverride<TSource, TResult>(IEnumerable<TSource> objects, Predicate<TResult> isValid, Func<TSource, TResult> convert) {
            MergeAndOverride(objects, (item) => { return true; }, isValid, convert);
        }

        public void MergeAndOverride<T>(IEnumerable<T> objects, Predicate<T> isValid) {
            MergeAndOverride(objects, isValid, (item) => { return item; });
        }

        public void MergeAndOverride<T>(IEnumerable<T> objects) {
            MergeAndOverride(objects, (item) => { return true; });
        }

        public void MergeAndOverride(Container container, Predicate<Object> isValid) {
            MergeAndOverride(container.GetEnumerable(), isValid);
        }

        public void MergeAndOverride(Container container) {
            MergeAndOverride(container.GetEnumerable());
        }

        /// <summary>
        /// Acts only when newItem is valid, not null and not already present. It then removes every
        /// stored TSource that matches isValid and appends newItem, so one ItemRemoved is raised
        /// per removal before a single ItemAdded. isValidItem is called before the null test and
        /// may therefore receive null.
        /// </summary>
        public void Replace<TSource, TResult>(Predicate<TSource> isValid, TResult newItem, Predicate<TResult> isValidItem) {
            if (isValidItem(newItem) && newItem != null && GetObject<Object>((obj) => { return newItem.Equals(obj); }) == null) {
                Clear(isValid);
                objects.Add(newItem);
                OnItemAdded(newItem);
            }
        }

        public void Replace<TSource, TResult>(Predicate<TSource> isValid, TResult newItem) {
            Replace(isValid, newItem, (item) => { return true; });
        }

        public void Replace(Object value, Object newItem) {
            // A null value matches every stored item, so Replace(null, x) empties the container
            // before adding x. Otherwise only the items equal to value are removed.
            Replace<Object, Object>((item) => { return item.Equals(value) || value == null;  }, newItem, (item) => { return true; });
        }

        /// <summary>
        /// Unlike Replace, this method checks newItem neither for null nor for duplicates. It
        /// removes the first element with this name that passes isValidElement, then appends
        /// newItem even when no element with that name was found.
        /// </summary>
        public void ReplaceElement<T>(String name, Predicate<Element> isValidElement, T newItem, Predicate<T> isValidItem) {
            if (isValidItem(newItem)) {
                RemoveElement(name, isValidElement);
                objects.Add(newItem);
                OnItemAdded(newItem);
            }
        }

        public void ReplaceElement<T>(String name, Predicate<Element> isValidElement, T newItem) {
            ReplaceElement(name, isValidElement, newItem, (obj) => { return true; });
        }

        public void ReplaceElement<T>(String name, T newItem, Predicate<T> isValidItem) {
            ReplaceElement(name, (obj) => { return true; }, newItem, isValidItem);
        }

        public void ReplaceElement<T>(Predicate<Element> isValidElement, Predicate<T> isValid, T element) where T: Element {
            // The element's own name selects which stored element it replaces.
            ReplaceElement(element.GetName(), isValidElement, element, isValid);
        }

        public void ReplaceElement<T>(Predicate<T> isValid, T element) where T : Element {
            ReplaceElement(element.GetName(), element, isValid);
        }

        public void Clear() {
            // No ItemRemoved is raised for the cleared items; only OnCleaned runs, and that method
            // is empty unless overridden.
            objects.Clear();
            OnCleaned();
        }

        public void Clear<T>(Predicate<T> isValid) {
            // Targets are collected first and removed afterwards, because ItemForEach walks the
            // live list by index and removing items during that walk would shift later entries
            // past the index.
            Queue<T> queueClear = new Queue<T>();
            ItemForEach ((item) => { 
                queueClear.Enqueue((T) item);
            }, (item) => { return item is T && isValid((T) item); });             
            try {
                T target;
                // The loop ends when Dequeue throws on an empty queue, and the catch swallows
                // only that; an exception from an ItemRemoved handler reaches the caller, except an
                // InvalidOperationException thrown for the last target. A null target also stops it early.
                while((target = queueClear.Dequeue()) != null) {
                    Remove(target);
                }
            } catch (InvalidOperationException) when (queueClear.Count == 0) {
            }
        }

        public void Clear<T>() {
            Clear<T>((item) => { return true; });
        }
        #endregion

        #region GetItem

        /// <summary>
        /// Returns the first match in list order, or default(T) when there is none. Add, Merge and
        /// Replace treat a null result as "not present".
        /// </summary>
        public T GetObject<T>(Predicate<T> isValid) {
            foreach(Object item in objects) {
                if(item is T && isValid((T) item)) {
                    return (T) item;
                }
            }
            return default(T);
        }

        public T GetElement<T>(String name, Predicate<T> isValid) where T : Element {
            // Items that are not of type T are skipped before GetName is called, and the caller's
            // predicate runs before the name comparison.
            return GetObject((T item) => { return isValid(item) && item.GetName().Equals(name); });
        }

        public T GetElement<T>(String name) where T : Element {
            return GetElement<T>(name, (item) => { return true;  });
        }

        /// <summary>
        /// Lazy: matches are produced only during enumeration, so later changes to the list are
        /// seen by an enumeration that has not yet started.
        /// </summary>
        public IEnumerable<T> GetObjects<T>(Predicate<T> isValid) {
            foreach (Object item in objects) {
                if (item is T && isValid((T)item)) {
                    yield return (T) item;
                }
            }
        }

        public IEnumerable<T> GetObjects<T>() {
            return GetObjects<T>((item) => { return true; });
        }

        public IEnumerable<T> GetEnumerable<T>(Predicate<T> isValid) {
            foreach (Object item in objects) {
                if (item is T && isValid((T)item)) {
                    yield return (T)item;
                }
            }
        }

        public IEnumerable<T> GetEnumerable<T>() {
            return GetEnumerable<T>((item) => { return true; });
        }

        public IEnumerable<T> GetElements<T>(String name, Predicate<T> isValid) where T : Element {
            return GetEnumerable<T>((item) => { return isValid(item) && item.GetName().Equals(name); });
        }

        public IEnumerable<T> GetElements<T>(String name) where T : Element {
            return GetElements<T>(name, (item) => { return true; });
        }

        /// <summary>
        /// With T as Element, only the stored items that implement Element reach isValid.
        /// </summary>
        public IEnumerable<Element> GetElements(Predicate<Element> isValid) {
            return GetObjects((Element item) => {
                return isValid(item);
            });
        }

        public IEnumerable<Element> GetElements() {
            return GetElements((Element item) => {
                return true;
            });
        }

        public IEnumerable<Element> GetElements(String name, Predicate<Element> isValid) {
            return GetElements((Element item) => {
                return item.GetName().Equals(name) && isValid(item);
            });
        }

        public IEnumerable<Element> GetElements(String name) {
            return GetElements(name, (element) => {
                return true;
            });
        }

        public IEnumerable<String> GetNames<T>(Predicate<T> isValid) where T : Element {
            // The predicate tests the element and the projection takes its name; SelectFilter also
            // drops elements whose name is null.
            return GetEnumerable<T>().SelectFilter((item) => { return item.GetName(); }, isValid);
        }

        public IEnumerable<String> GetNames<T>() where T : Element {
            return GetEnumerable<T>().SelectFilter((item) => { return item.GetName(); }, (item) => { return true; });
        }

        public IEnumerable<String> GetNames() {
            return GetNames<Element>((item) => { return true; });
        }
        #endregion

        #region Get Adv
        /// <summary>
        /// PathParser splits the path, and the private overload at the end of the class walks the
        /// segments.
        /// </summary>
        public Element GetElementByPath(String path) {
            return GetElementByPath(new PathParser(path));
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the path does not resolve or ends at an
        /// element that is not a Container.
        /// </summary>
        public IEnumerable<Element> GetElementsByPath(String path, Predicate<Element> isValid) {
            Element element = GetElementByPath(path);
            if (element is Container) {
                return (element as Container).GetElements(isValid);
            }
            return null;
        }

        public IEnumerable<Element> GetElementsByPath(String path) {
            return GetElementsByPath(path, (item) => { return true; });
        }

        public Element GetElement(String name, Predicate<Element> isValid) {
            return GetObject<Element>((element) => { return element.GetName().Equals(name) && isValid(element); });
        }

        public Element GetElement(String name) {
            return GetElement(name, (element) => { return true; });
        }
        #endregion

        /// <summary>
        /// Returns the internal list itself, so enumerating it while the container is being changed
        /// makes List's enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<Object> GetEnumerable() {
            return objects;
        }

        public IEnumerable<Object> GetEnumerable(Predicate<Object> isValid) {
            foreach (Object item in objects) {
                if (isValid(item)) {
                    yield return item;
                }
            }
        }

        public void ItemForEach<T>(Action<T> action, Predicate<T> isValid) {
            // Count is read again on each pass, so items appended by the action are also visited,
            // and a removal shifts later entries down past the current index.
            for (int i = 0; i < objects.Count; i++) {
                Object check = objects[i];
                if (check is T && isValid((T) check)) {
                    action((T) check);
                }
            }
        }

        public void ItemForEach<T> (Action<T> action) {
            ItemForEach(action, (item) => { return true; });
        }

        public void ItemForEach(Action<Object> action, Predicate<Object> isValid) {
            ItemForEach<Object>(action, isValid);
        }

        public void ItemForEach(Action<Object> action) {
            ItemForEach<Object>(action, item => { return true; });
        }

        public void ElementForEach(Action<Element> action, Predicate<Element> isValid) {
            ItemForEach<Element>(action, isValid);
        }

        public void ElementForEach(Action<Element> action) {
            ItemForEach<Element>(action, (element) => { return true; });
        }

        public virtual void OnItemAdded(Object itemAdd) {
            if (ItemAdded != null) {
                ItemAdded(this, itemAdd);
            }
        }

        /// <summary>
        /// The handler runs after the item has left the list.
        /// </summary>
        public virtual void OnItemRemoved(Object itemRemove) {
            if (ItemRemoved != null) {
                ItemRemoved(this, itemRemove);
            }
        }

        /// <summary>
        /// Only Clear() calls this; the base version does nothing.
        /// </summary>
        public virtual void OnCleaned() {
        }

        /// <summary>
        /// Consumes one segment per level. It looks the name up here, returns the element if the
        /// parser reports that the path is finished, and otherwise descends into the element when
        /// it is a Container. For a path with segments "a" then "b", it finds "a" here and then
        /// asks "a" for "b". A missing segment, or a non-container element partway along the path,
        /// yields null.
        /// </summary>
        private Element GetElementByPath(PathParser pathParser) {
            String name = pathParser.Next();
            Element element = GetElement(name);
            if (element == null) {
                return null;
            }
            if (pathParser.Finished()) {
                return element;
            }
            if (element is Container) {
                return (element as Container).GetElementByPath(pathParser);
            }
            return null;
        }

        private List<Object> objects;
        private Object lockObject = new object();
    }
}
