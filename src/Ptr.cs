using System;

/// <summary>
/// Reads and writes a value that lives elsewhere through a getter and a setter.
/// </summary>
public class Ptr<T>
{
	Func<T> getter;
	Action<T> setter;

	public Ptr(Func<T> _getter, Action<T> _setter)
	{
		getter = _getter;
		setter = _setter;
	}

	public T Value
	{
		get { return getter(); }
		set { setter(value); }
	}
}
