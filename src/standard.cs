using System;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Text-to-member conversion for the save data wrappers and the XML reader.
/// </summary>
public static class standard
{
	/// <summary>
	/// Parses value into the field's type and assigns it to field (every caller passes a null
	/// property). Empty text leaves a non-string field unchanged.
	/// </summary>
	public static void SetValue<T> (T target, string value, PropertyInfo property, FieldInfo field)
	{
		Type type = field.FieldType;

		if (value == string.Empty && type != typeof(string))
			return;

		field.SetValue (target, parse (value, type));
	}

	/// <summary>
	/// string and the IConvertible types (int, bool, float, double, long...), culture-invariant.
	/// </summary>
	public static object parse (string value, Type type)
	{
		if (type == typeof(string))
			return value;

		return Convert.ChangeType (value.Trim (), type, CultureInfo.InvariantCulture);
	}
}
