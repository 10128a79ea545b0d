// Part of the BLToolkit stand-in: reads BLToolkit's mapping attributes (TableName, MapField, PrimaryKey,
// NonUpdatable, Identity, MapIgnore, NullValue) and gives linq2db the same mapping as its own attributes.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using LinqToDB.Common;
using LinqToDB.Mapping;
using LinqToDB.Metadata;
using PrimaryKeyAttribute = BLToolkit.DataAccess.PrimaryKeyAttribute;
using IdentityAttribute = BLToolkit.DataAccess.IdentityAttribute;

namespace BLToolkit.Data
{
	internal sealed class LinqMetadataReader : IMetadataReader
	{
		static readonly MappingAttribute[] None = new MappingAttribute[0];

		readonly ConcurrentDictionary<Type, MappingAttribute[]> _types = new ConcurrentDictionary<Type, MappingAttribute[]>();
		readonly ConcurrentDictionary<(Type, MemberInfo), MappingAttribute[]> _members = new ConcurrentDictionary<(Type, MemberInfo), MappingAttribute[]>();

		/// <summary>A class is a BLToolkit table when it has TableName or a BLToolkit-mapped member.</summary>
		static bool IsTable(Type type)
		{
			if (type.IsDefined(typeof(TableNameAttribute), true))
				return true;
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			return type.GetProperties(flags).Cast<MemberInfo>().Concat(type.GetFields(flags))
				.Any(m => m.IsDefined(typeof(MapFieldAttribute), true) || m.IsDefined(typeof(PrimaryKeyAttribute), true));
		}

		public MappingAttribute[] GetAttributes(Type type)
		{
			return _types.GetOrAdd(type, t =>
			{
				if (!IsTable(t))
					return None;
				var tn = t.GetCustomAttribute<TableNameAttribute>(true);
				var name = tn?.Name ?? t.Name;
				string schema = tn?.Owner;
				var dot = name.LastIndexOf('.');
				if (dot > 0)
				{
					schema = name.Substring(0, dot);
					name = name.Substring(dot + 1);
				}
				return new MappingAttribute[]
				{
					new TableAttribute(name) { Schema = schema, Database = tn?.Database, IsColumnAttributeRequired = true }
				};
			});
		}

		public MappingAttribute[] GetAttributes(Type type, MemberInfo memberInfo)
		{
			return _members.GetOrAdd((type, memberInfo), k => Read(k.Item1, k.Item2));
		}

		MappingAttribute[] Read(Type type, MemberInfo member)
		{
			if (GetAttributes(type).Length == 0)
				return None;
			if (member.IsDefined(typeof(MapIgnoreAttribute), true))
				return new MappingAttribute[] { new NotColumnAttribute() };

			var mapField = member.GetCustomAttribute<MapFieldAttribute>(true);
			Type memberType;
			if (member is PropertyInfo p)
			{
				memberType = p.PropertyType;
				if (mapField == null && (p.GetGetMethod() == null || p.GetSetMethod() == null || p.GetIndexParameters().Length > 0))
					return None;
			}
			else if (member is FieldInfo f && !f.IsStatic && !f.IsInitOnly)
				memberType = f.FieldType;
			else
				return None;
			// BLToolkit maps every public read/write member of a scalar type; MapField only renames it.
			if (mapField == null && !IsScalar(memberType))
				return None;

			var column = new ColumnAttribute(mapField?.MapName ?? member.Name)
			{
				IsPrimaryKey = member.IsDefined(typeof(PrimaryKeyAttribute), true),
				IsIdentity = member.IsDefined(typeof(IdentityAttribute), true),
			};
			if (member.IsDefined(typeof(NonUpdatableAttribute), true))
			{
				column.SkipOnInsert = true;
				column.SkipOnUpdate = true;
			}
			var nullValue = member.GetCustomAttribute<NullValueAttribute>(true);
			if (nullValue != null && memberType.IsValueType && Nullable.GetUnderlyingType(memberType) == null)
				return new MappingAttribute[] { column, new ValueConverterAttribute { ValueConverter = NullValueConverter(memberType, nullValue.Value) } };
			return new MappingAttribute[] { column };
		}

		static bool IsScalar(Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
				|| t == typeof(DateTimeOffset) || t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(byte[]);
		}

		/// <summary>NullValue(v): v is written as NULL, NULL is read as v.</summary>
		static IValueConverter NullValueConverter(Type type, object value)
		{
			var nullable = typeof(Nullable<>).MakeGenericType(type);
			var constant = Expression.Constant(Convert.ChangeType(value, type), type);
			var v = Expression.Parameter(type, "v");
			var toProvider = Expression.Lambda(
				Expression.Condition(Expression.Equal(v, constant), Expression.Constant(null, nullable), Expression.Convert(v, nullable)), v);
			var p = Expression.Parameter(nullable, "p");
			var fromProvider = Expression.Lambda(Expression.Coalesce(p, constant), p);
			var converterType = typeof(StoredAsIs<>).MakeGenericType(type);
			return (IValueConverter)Activator.CreateInstance(converterType, toProvider, fromProvider);
		}

		/// <summary>Stores the value itself (only v as NULL), so linq2db lets the column meet plain columns in joins.</summary>
		sealed class StoredAsIs<T> : ValueConverter<T, T?>, LinqToDB.Internal.Mapping.IStorageTransparentConverter where T : struct
		{
			public StoredAsIs(Expression<Func<T, T?>> toProvider, Expression<Func<T?, T>> fromProvider) : base(toProvider, fromProvider, true) { }
		}

		public MemberInfo[] GetDynamicColumns(Type type) => new MemberInfo[0];

		public string GetObjectID() => "BLToolkit.LinqMetadataReader";
	}
}
