// Stand-in for the EZData binding plugin (NGUI side): the component that gives the bindings below
// it in the hierarchy a data context to read their paths from.
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class NguiDataContext : MonoBehaviour
{
    Context _context;

    /// <summary>
    /// For each binding, the properties and collections its paths pass through: when one changes,
    /// the binding is told its context changed and binds again.
    /// </summary>
    static readonly Dictionary<IBinding, List<KeyValuePair<object, System.Delegate>>> s_Dependencies =
        new Dictionary<IBinding, List<KeyValuePair<object, System.Delegate>>>();

    /// <summary>
    /// Sets the context and has every binding below this object look up its paths again.
    /// </summary>
    public virtual void SetContext(Context context)
    {
        _context = context;

        foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
        {
            IBinding binding = behaviour as IBinding;
            if (binding != null)
                binding.OnContextChange();
        }
    }

    /// <summary>The context, when it is a T; else null.</summary>
    public T GetContext<T>() where T : Context
    {
        return _context as T;
    }

    public Property<T> FindProperty<T>(string path, IBinding binding)
    {
        return Resolve(path, binding) as Property<T>;
    }

    public Property FindBaseProperty(string path, IBinding binding)
    {
        return Resolve(path, binding) as Property;
    }

    public Collection FindCollection(string path, IBinding binding)
    {
        return Resolve(path, binding) as Collection;
    }

    object Resolve(string path, IBinding binding)
    {
        if (_context == null || string.IsNullOrEmpty(path))
            return null;

        List<object> dependencies = new List<object>();
        object found = Context.ResolvePath(_context, path, dependencies);
        if (binding != null)
            Follow(binding, dependencies);
        return found;
    }

    /// <summary>True when the context has a member named as the first part of path.</summary>
    internal bool CanResolve(string path)
    {
        if (_context == null || string.IsNullOrEmpty(path))
            return false;
        int dot = path.IndexOf('.');
        return Context.HasMember(_context, (dot < 0) ? path : path.Substring(0, dot));
    }

    /// <summary>True when this component or its context is of the type named typeName.</summary>
    internal bool IsOfType(string typeName)
    {
        if (GetType().Name == typeName || GetType().FullName == typeName)
            return true;
        return _context != null && (_context.GetType().Name == typeName || _context.GetType().FullName == typeName);
    }

    static void Follow(IBinding binding, List<object> sources)
    {
        List<KeyValuePair<object, System.Delegate>> followed;
        if (!s_Dependencies.TryGetValue(binding, out followed))
        {
            followed = new List<KeyValuePair<object, System.Delegate>>();
            s_Dependencies[binding] = followed;
        }

        foreach (object source in sources)
        {
            bool already = false;
            foreach (KeyValuePair<object, System.Delegate> entry in followed)
            {
                if (ReferenceEquals(entry.Key, source))
                    already = true;
            }
            if (already)
                continue;

            Property property = source as Property;
            if (property != null)
            {
                NotifyPropertyChanged handler = binding.OnContextChange;
                property.OnChange += handler;
                followed.Add(new KeyValuePair<object, System.Delegate>(property, handler));
                continue;
            }

            Collection collection = source as Collection;
            if (collection != null)
            {
                SelectionChangeDelegate handler = binding.OnContextChange;
                collection.OnSelectionChange += handler;
                followed.Add(new KeyValuePair<object, System.Delegate>(collection, handler));
            }
        }
    }

    /// <summary>Stops following what the binding's paths passed through.</summary>
    internal static void Release(IBinding binding)
    {
        List<KeyValuePair<object, System.Delegate>> followed;
        if (!s_Dependencies.TryGetValue(binding, out followed))
            return;
        s_Dependencies.Remove(binding);

        foreach (KeyValuePair<object, System.Delegate> entry in followed)
        {
            Property property = entry.Key as Property;
            if (property != null)
                property.OnChange -= (NotifyPropertyChanged)entry.Value;

            Collection collection = entry.Key as Collection;
            if (collection != null)
                collection.OnSelectionChange -= (SelectionChangeDelegate)entry.Value;
        }
    }

    /// <summary>
    /// The context a binding at start reads path from. With typeName set: the nearest one up the
    /// hierarchy of that type (component or context). Else the nearest one whose context has the
    /// path's first member, or failing that the nearest one.
    /// </summary>
    internal static NguiDataContext FindFor(Transform start, string path, string typeName)
    {
        if (!string.IsNullOrEmpty(typeName))
        {
            NguiDataContext typed = FindByType(start, typeName);
            if (typed != null)
                return typed;
        }

        NguiDataContext nearest = null;
        for (Transform t = start; t != null; t = t.parent)
        {
            foreach (NguiDataContext context in t.GetComponents<NguiDataContext>())
            {
                if (nearest == null)
                    nearest = context;
                if (context.CanResolve(path))
                    return context;
            }
        }
        return nearest;
    }

    internal static NguiDataContext FindByType(Transform start, string typeName)
    {
        for (Transform t = start; t != null; t = t.parent)
        {
            foreach (NguiDataContext context in t.GetComponents<NguiDataContext>())
            {
                if (context.IsOfType(typeName))
                    return context;
            }
        }
        return null;
    }
}

/// <summary>
/// The context at the top of a UI tree; the game gives it the player's data.
/// </summary>
public class NguiRootContext : NguiDataContext
{
}
