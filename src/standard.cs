using System;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Text-to-member conversion for the save data wrappers and the XML reader.
/// </summary>
public static class standard
{
	/// <summary>
	/// Parses value into the member's type and assigns it: to property when it is non-null,
	/// otherwise to field. Empty text leaves a non-string member unchanged.
	/// </summary>
	public static void SetValue<T> (T target, string value, PropertyInfo property, FieldInfo field)
	{
		Type type = property != null ? property.PropertyType : field.FieldType;

		if (value == string.Empty && type != typeof(string))
			return;

		object parsed = parse (value, type);

		if (property != null)
			property.SetValue (target, parsed, null);
		else
			field.SetValue (target, parsed);
	}

	/// <summary>
	/// string, enums (by name or number, any case) and the IConvertible types (int, bool, float,
	/// double, long...), culture-invariant.
	/// </summary>
	public static object parse (string value, Type type)
	{
		if (type == typeof(string))
			return value;
		if (type.IsEnum)
			return Enum.Parse (type, value.Trim (), true);

		return Convert.ChangeType (value.Trim (), type, CultureInfo.InvariantCulture);
	}
}
