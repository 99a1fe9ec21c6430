using System;

namespace UnityParseHelpers
{
	/// <summary>
	/// Allows the assignment of a Type to an attribute of a Parse field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class ParseFieldTypeAttribute : Attribute
	{
		/// <summary>
		/// Only the constructor sets FieldType; at most one per field, inherited.
		/// </summary>
		public ParseFieldTypeAttribute(Type type)
		{
			FieldType = type;
		}

		public Type FieldType { get; private set; }
	}
}
