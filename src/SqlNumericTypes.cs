/*
 * Declares Int, SmallInt and TinyInt column attributes that share one shape: two constructors for
 * ordinary columns and two for identity columns. The two families overlap on a leading bool, so
 * the ordinary constructors carry OverloadResolutionPriority(1), which makes a call fitting both,
 * such as (true) or ("Id", true), bind to allowNulls rather than isIdentity. A bare attribute, or
 * a name alone, fits only an identity constructor and yields an identity column starting at 1 and
 * stepping by 1. The identity constructors leave AllowNulls false and DefaultValueOrBinding null.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace weldeDor.FuncLib
{
	/// <summary>
	/// Sets the following SQL column values - Data Type: Int, Allow Nulls: False, Is Identity: False
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnIntAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; } = false;
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = false;
		public override SqlDbType DataType { get; } = SqlDbType.Int;

		/// <summary>
		/// ("Id", false) also fits the identity constructor below, whose second parameter is a
		/// bool; priority 1 makes this one win, giving a non-identity, non-null column.
		/// </summary>
		[OverloadResolutionPriority(1)]
		public FlibSqlColumnIntAttribute(
			string columnName, 
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// (true) fits both this and the identity constructor with all defaults; priority 1 selects
		/// this one, so the result is a nullable column with IsIdentity false.
		/// </summary>
		[OverloadResolutionPriority(1)]
		public FlibSqlColumnIntAttribute(
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Reached only when the arguments cannot fit the allowNulls form. ("Id") does this, and so
		/// does ("Id", true, 100, 5), whose third argument is an int; the latter gives an identity
		/// column seeded at 100 and stepping by 5.
		/// </summary>
		public FlibSqlColumnIntAttribute(
			string columnName, 
			bool isIdentity = true, 
			int identitySeed = 1, 
			int identityIncrement = 1, 
			bool setPrimaryKey = false)
			: base()
		{
			ColumnName = columnName;
			IsIdentity = isIdentity;
			IdentitySeed = identitySeed;
			IdentityIncrement = identityIncrement;
			SetPrimaryKey = setPrimaryKey;
		}

		/// <summary>
		/// The only constructor that can take no arguments, so a bare attribute yields an identity
		/// column with seed 1, increment 1 and a null ColumnName.
		/// </summary>
		public FlibSqlColumnIntAttribute(
			bool isIdentity = true, 
			int identitySeed = 1, 
			int identityIncrement = 1, 
			bool setPrimaryKey = false)
			: base() 
		{
			IsIdentity = isIdentity;
			IdentitySeed = identitySeed;
			IdentityIncrement = identityIncrement;
			SetPrimaryKey = setPrimaryKey;
		}
	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: SmallInt, Allow Nulls: False, Is Identity: False
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnSmallIntAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; } = false;
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = false;
		/// <summary>
		/// Same rules as the Int attribute, with SmallInt as the fixed DataType.
		/// </summary>
		public override SqlDbType DataType { get; } = SqlDbType.SmallInt;

		/// <summary>
		/// Wins over the identity constructor for ("Id", false) through its higher priority.
		/// </summary>
		[OverloadResolutionPriority(1)]
		public FlibSqlColumnSmallIntAttribute(
			string columnName, 
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		[OverloadResolutionPriority(1)]
		public FlibSqlColumnSmallIntAttribute(
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Chosen for ("Id") or ("Id", true, 10). Seed and increment are stored as int, with no
		/// check against the SmallInt range.
		/// </summary>
		public FlibSqlColumnSmallIntAttribute(
			string columnName, 
			bool isIdentity = true, 
			int identitySeed = 1, 
			int identityIncrement = 1, 
			bool setPrimaryKey = false)
			: base()
		{
			ColumnName = columnName;
			IsIdentity = isIdentity;
			IdentitySeed = identitySeed;
			IdentityIncrement = identityIncrement;
			SetPrimaryKey = setPrimaryKey;
		}

		/// <summary>
		/// Parameterless use lands here and gives identity 1,1 with ColumnName null.
		/// </summary>
		public FlibSqlColumnSmallIntAttribute(
			bool isIdentity = true, 
			int identitySeed = 1, 
			int identityIncrement = 1, 
			bool setPrimaryKey = false)
			: base()
		{
			IsIdentity = isIdentity;
			IdentitySeed = identitySeed;
			IdentityIncrement = identityIncrement;
			SetPrimaryKey = setPrimaryKey;
		}

	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: TinyInt, Allow Nulls: False, Is Identity: False
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnTinyIntAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; } = false;
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = false;
		/// <summary>
		/// Same rules as the Int attribute, with TinyInt as the fixed DataType.
		/// </summary>
		public override SqlDbType DataType { get; } = SqlDbType.TinyInt;

		[OverloadResolutionPriority(1)]
		public FlibSqlColumnTinyIntAttribute(
			string columnName, 
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// (false) binds here rather than to the identity constructor, so the column is non-null
		/// and not an identity.
		/// </summary>
		[OverloadResolutionPriority(1)]
		public FlibSqlColumnTinyIntAttribute(
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Chosen when the third argument is an int, e.g. ("Id", true, 0, 1) seeds at 0. Values are
		/// stored as int, with no check against the TinyInt range.
		/// </summary>
		public FlibSqlColumnTinyIntAttribute(
			string columnName, 
			bool isIdentity = true, 
			int identitySeed = 1, 
			int identityIncrement = 1, 
			bool setPrimaryKey = false)
			: base()
		{
			ColumnName = columnName;
			IsIdentity = isIdentity;
			IdentitySeed = identitySeed;
			IdentityIncrement = identityIncrement;
			SetPrimaryKey = setPrimaryKey;
		}

		/// <summary>
		/// Parameterless use lands here; AllowNulls keeps its false initializer because no identity
		/// constructor assigns it.
		/// </summary>
		public FlibSqlColumnTinyIntAttribute(
			bool isIdentity = true, 
			int identitySeed = 1, 
			int identityIncrement = 1, 
			bool setPrimaryKey = false)
			: base()
		{
			IsIdentity = isIdentity;
			IdentitySeed = identitySeed;
			IdentityIncrement = identityIncrement;
			SetPrimaryKey = setPrimaryKey;
		}
	}
}
