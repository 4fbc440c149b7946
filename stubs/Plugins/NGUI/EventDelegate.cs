// Stand-in for the NGUI plugin: EventDelegate (a callback list entry, bound either to a delegate or to a
// target's method by name with optional parameters) and BetterList<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument of a method bound by name: either a fixed value, or a field/property read from obj.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);

		object mValue;

		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				string member = this.field;
				if ((object)obj != null && !string.IsNullOrEmpty(member))
				{
					Type t = obj.GetType();
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
					FieldInfo fi = t.GetField(member, flags);
					if (fi != null) return fi.GetValue(obj);
					PropertyInfo pi = t.GetProperty(member, flags);
					if (pi != null) return pi.GetValue(obj, null);
					return null;
				}
				return obj;
			}
			set { mValue = value; }
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	Callback mCallback;
	MethodInfo mMethod;
	bool mResolved;

	public bool oneShot = false;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mCallback = null; mResolved = false; mParameters = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mCallback = null; mResolved = false; mParameters = null; }
	}

	/// <summary>
	/// One entry per argument of the bound method, made when the method is first looked up.
	/// </summary>
	public Parameter[] parameters
	{
		get
		{
			Resolve();
			return mParameters;
		}
	}

	public bool isValid
	{
		get
		{
			if (mCallback != null) return true;
			return (object)mTarget != null && mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	void Resolve()
	{
		if (mResolved) return;
		mResolved = true;
		mMethod = null;
		if (mCallback != null)
		{
			mParameters = new Parameter[0];
			return;
		}
		if ((object)mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			mParameters = new Parameter[0];
			return;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo mi in t.GetMethods(flags | BindingFlags.DeclaredOnly))
			{
				if (mi.Name == mMethodName && mi.ReturnType == typeof(void)) { mMethod = mi; break; }
			}
		}
		int count = mMethod != null ? mMethod.GetParameters().Length : 0;
		if (mParameters != null && mParameters.Length == count) return;  // serialized arguments kept, as NGUI does
		mParameters = new Parameter[count];
		for (int i = 0; i < count; ++i) mParameters[i] = new Parameter();
	}

	public void Set(Callback call)
	{
		Clear();
		if (call == null) return;
		mCallback = call;
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
		mResolved = false;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mCallback = null;
		mMethod = null;
		mParameters = null;
		mResolved = false;
	}

	/// <summary>
	/// Calls the delegate. Returns false when there is nothing to call (no callback, or the target is gone).
	/// </summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			if ((object)mTarget != null && mTarget == null) return false;
			mCallback();
			return true;
		}
		if ((object)mTarget == null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		Resolve();
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		object[] args = null;
		if (mParameters.Length > 0)
		{
			args = new object[mParameters.Length];
			ParameterInfo[] infos = mMethod.GetParameters();
			for (int i = 0; i < args.Length; ++i)
			{
				object v = mParameters[i] != null ? mParameters[i].value : null;
				if (v == null && infos[i].ParameterType.IsValueType) v = Activator.CreateInstance(infos[i].ParameterType);
				args[i] = v;
			}
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback)
		{
			Callback cb = (Callback)obj;
			if (mCallback != null) return mCallback.Equals(cb);
			return ReferenceEquals(mTarget, cb.Target) && mMethodName == cb.Method.Name;
		}
		EventDelegate del = obj as EventDelegate;
		if (del == null) return false;
		if (ReferenceEquals(del, this)) return true;
		if (mCallback != null && del.mCallback != null) return mCallback.Equals(del.mCallback);
		return ReferenceEquals(mTarget, del.mTarget) && string.Equals(mMethodName, del.mMethodName);
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	public override string ToString()
	{
		if ((object)mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
		return mMethodName ?? "[delegate]";
	}

	/// <summary>
	/// Runs every delegate of the list in order. One-shot entries are removed after they ran. A handler
	/// may change the list while it runs.
	/// </summary>
	static public void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				// Null entries are removed from the list here, whereas NGUI's
				// EventDelegate.Execute skips them and leaves them in place.
				list.RemoveAt(i);
				continue;
			}
			// An exception from a handler always propagates out of this loop here, whereas NGUI's
			// version catches and logs it in player builds.
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			++i;
		}
	}

	static public bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.isValid) return true;
		}
		return false;
	}

	static public EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	static public EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate d = list[i];
			if (d != null && d.Equals(callback)) return d;
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	static public void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	static public void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate d = list[i];
			if (d != null && d.Equals(ev)) return;
		}
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	static public bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate d = list[i];
			if (d != null && d.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	static public bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate d = list[i];
			if (d != null && d.Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

/// <summary>
/// A list that exposes its buffer and item count.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size = 0;

	public delegate int CompareFunc(T left, T right);

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	void Grow()
	{
		T[] next = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
		if (buffer != null && size > 0) Array.Copy(buffer, next, size);
		buffer = next;
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Grow();
		buffer[size++] = item;
	}

	public int IndexOf(T item)
	{
		if (buffer == null) return -1;
		EqualityComparer<T> cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i) if (cmp.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Contains(T item) { return IndexOf(item) != -1; }

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		if (index < size) Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	/// <summary>
	/// Stable sort of the items in use.
	/// </summary>
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T item = buffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(buffer[j], item) > 0)
			{
				buffer[j + 1] = buffer[j];
				--j;
			}
			buffer[j + 1] = item;
		}
	}
}
