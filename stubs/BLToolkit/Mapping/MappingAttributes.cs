// Stand-in for BLToolkit's mapping attributes (BLToolkit.Mapping): MapField, MapIgnore, NotNull, NullValue.
// BLToolkit is not served by any registry; LinqMetadataReader turns these into linq2db mapping.
using System;

namespace BLToolkit.Mapping
{
	/// <summary>Maps a property to the column of this name (the member name when none is given).</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class MapFieldAttribute : Attribute
	{
		public MapFieldAttribute() { }
		public MapFieldAttribute(string mapName) { MapName = mapName; }
		public string MapName { get; set; }
	}

	/// <summary>The member is not a column.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class MapIgnoreAttribute : Attribute
	{
	}

	/// <summary>The column holds no NULLs.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NotNullAttribute : Attribute
	{
	}

	/// <summary>This member value is written as NULL, and a NULL is read as this value.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NullValueAttribute : Attribute
	{
		public NullValueAttribute(object value) { Value = value; }
		public object Value { get; }
	}
}
