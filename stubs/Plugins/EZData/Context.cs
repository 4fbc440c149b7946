// Stand-in for the EZData binding plugin: the base of every data context, and the lookup of a
// dotted path ("MyHudDisplay.Gold", "Items.SelectedItem.Name") over a context's members.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EZData
{
    public class Context
    {
        const BindingFlags MemberFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        const BindingFlags FieldFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Takes over the state of source, a context of this class or of a base class of it: each
        /// property gets source's value (so its bindings hear of it), each collection source's items,
        /// and every other field source's value as it is (references are shared, not copied).
        /// </summary>
        public void CopyTo(object source)
        {
            if (source == null || ReferenceEquals(source, this))
                return;

            for (Type t = GetType(); t != null && t != typeof(Context); t = t.BaseType)
            {
                if (!t.IsInstanceOfType(source))
                    continue;

                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    object value = field.GetValue(source);
                    object own = field.GetValue(this);

                    Property ownProperty = own as Property;
                    Property sourceProperty = value as Property;
                    if (ownProperty != null && sourceProperty != null)
                    {
                        ownProperty.SetBoxedValue(sourceProperty.GetBoxedValue());
                        continue;
                    }

                    Collection ownCollection = own as Collection;
                    Collection sourceCollection = value as Collection;
                    if (ownCollection != null && sourceCollection != null)
                    {
                        ownCollection.CopyItemsFrom(sourceCollection);
                        continue;
                    }

                    if (!field.IsInitOnly && !field.IsLiteral)
                        field.SetValue(this, value);
                }
            }
        }

        /// <summary>
        /// Reads the member called name on source: the property "nameProperty" when the class backs
        /// name with one, else the property or field "name" itself. A collection also answers
        /// "SelectedItem".
        /// </summary>
        internal static object ReadMember(object source, string name)
        {
            if (source == null || string.IsNullOrEmpty(name))
                return null;

            Collection collection = source as Collection;
            if (collection != null)
            {
                if (name == "SelectedItem")
                    return collection.SelectedBaseItem;
            }

            Type type = source.GetType();
            object backing = ReadNamed(source, type, name + "Property");
            if (backing is Property)
                return backing;
            return ReadNamed(source, type, name);
        }

        /// <summary>True when source has a member called name (or a backing "nameProperty").</summary>
        internal static bool HasMember(object source, string name)
        {
            if (source == null || string.IsNullOrEmpty(name))
                return false;
            if (source is Collection && name == "SelectedItem")
                return true;
            Type type = source.GetType();
            return FindProperty(type, name + "Property") != null || FindProperty(type, name) != null
                || FindField(type, name + "Property") != null || FindField(type, name) != null;
        }

        static object ReadNamed(object source, Type type, string name)
        {
            PropertyInfo property = FindProperty(type, name);
            if (property != null)
                return property.GetValue(source, null);

            FieldInfo field = FindField(type, name);
            if (field != null)
                return field.GetValue(source);

            return null;
        }

        // The nearest declaration wins, so a member hidden with "new" in a subclass is the one read.
        static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (PropertyInfo property in t.GetProperties(MemberFlags))
                {
                    if (property.Name == name && property.CanRead && property.GetIndexParameters().Length == 0)
                        return property;
                }
            }
            return null;
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, MemberFlags);
                if (field != null)
                    return field;
            }
            return null;
        }

        /// <summary>
        /// Walks path from root and returns what its last part names (a Property, a Collection or a
        /// plain value), or null when a part does not resolve. Each property and collection passed on
        /// the way is added to dependencies: when one of them changes, the path may lead elsewhere.
        /// </summary>
        internal static object ResolvePath(object root, string path, List<object> dependencies)
        {
            if (root == null || string.IsNullOrEmpty(path))
                return null;

            string[] parts = path.Split('.');
            object current = root;
            for (int i = 0; i < parts.Length; ++i)
            {
                if (current == null)
                    return null;

                Collection owner = current as Collection;
                object next = ReadMember(current, parts[i]);
                if (owner != null && parts[i] == "SelectedItem")
                {
                    if (dependencies != null)
                        dependencies.Add(owner);
                }

                if (i == parts.Length - 1)
                    return next;

                Property property = next as Property;
                if (property != null)
                {
                    if (dependencies != null)
                        dependencies.Add(property);
                    next = property.GetBoxedValue();
                }
                current = next;
            }
            return current;
        }
    }
}
