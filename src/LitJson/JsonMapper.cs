/*
 * Declares delegate shapes for importing and exporting values, a factory for JSON wrappers, a
 * record holding a member's info, field flag and type, and a condition enum.
 */
using System;
using System.Reflection;

namespace LitJson
{
	internal delegate object ImporterFunc (object input);

	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);

	internal delegate void ExporterFunc (object obj, JsonWriter writer);

	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

	public delegate IJsonWrapper WrapperFactory ();

	struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}

	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
