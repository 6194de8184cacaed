/*
 * Declares property attributes for Real and for the character types NChar, NText, NVarChar, Text
 * and VarChar. Each overrides every base column setting with fixed starting values and its own
 * SqlDbType. Every class has a pair of constructors that differ only in whether the column name is
 * passed; the unnamed form leaves ColumnName null. The character types also take a length: NChar
 * defaults it to 10, NVarChar and VarChar to 50, and NText and Text require it.
 * IsNullableValueType is false for Real and true for the five character types.
 */
using System;
using System.Data;

namespace weldeDor.FuncLib
{
	/// <summary>
	/// Sets the following SQL column values - Data Type: Real, Allow Nulls: False
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnRealAttribute : FlibSqlColumnBaseAttribute
	{
		/// <summary>
		/// ColumnName and Value have setters; the other settings are get-only and can change only
		/// in a constructor.
		/// </summary>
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
		/// DataType is fixed per class, and no constructor changes it.
		/// </summary>
		public override SqlDbType DataType { get; } = SqlDbType.Real;

		/// <summary>
		/// allowNulls has no default, so each usage states nullability and the false initializer is
		/// always replaced. Real takes no length, so Length, Precision and Scale stay 0.
		/// </summary>
		public FlibSqlColumnRealAttribute(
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
		/// A usage such as (false) binds here and leaves ColumnName null.
		/// </summary>
		public FlibSqlColumnRealAttribute(
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}
	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: NChar, Allow Nulls: True, Length: 10
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnNCharAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		/// <summary>
		/// No initializer, so AllowNulls would be false, but both constructors below assign it.
		/// </summary>
		public override bool AllowNulls { get; }
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = true;
		public override SqlDbType DataType { get; } = SqlDbType.NChar;

		/// <summary>
		/// Length comes before setPrimaryKey in the parameter order. ("Code", true, 3) gives Length
		/// 3, while ("Code", true) gives Length 10, and a primary key flag needs the length written
		/// out first, as in ("Code", false, 10, true).
		/// </summary>
		public FlibSqlColumnNCharAttribute(
			string columnName, 
			bool allowNulls, 
			int length = 10, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Unnamed form: (true, 20) gives Length 20 and a null ColumnName.
		/// </summary>
		public FlibSqlColumnNCharAttribute(
			bool allowNulls, 
			int length = 10, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}
	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: NText, Allow Nulls: True
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnNTextAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; }
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = true;
		public override SqlDbType DataType { get; } = SqlDbType.NText;

		/// <summary>
		/// length has no default here, unlike NChar and NVarChar. ("Notes", true) matches neither
		/// constructor and does not compile; a length must be passed, as in ("Notes", true, 0).
		/// </summary>
		public FlibSqlColumnNTextAttribute(
			string columnName, 
			bool allowNulls, 
			int length, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Positional order is allowNulls then length, so (true, 100) stores Length 100 with
		/// ColumnName null.
		/// </summary>
		public FlibSqlColumnNTextAttribute(
			bool allowNulls, 
			int length, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}
	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: NVarChar, Allow Nulls: True, Length: 50
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnNVarCharAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; }
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = true;
		public override SqlDbType DataType { get; } = SqlDbType.NVarChar;

		/// <summary>
		/// ("Name", true) gives Length 50. Any int is stored unchanged, so 0 or a negative length
		/// passes through to whatever reads Length.
		/// </summary>
		public FlibSqlColumnNVarCharAttribute(
			string columnName, 
			bool allowNulls, 
			int length = 50, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Unnamed form: (false, 200) yields a non-null column with Length 200 and a null
		/// ColumnName.
		/// </summary>
		public FlibSqlColumnNVarCharAttribute(
			bool allowNulls, 
			int length = 50, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}
	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: Text, Allow Nulls: True
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnTextAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; }
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = true;
		public override SqlDbType DataType { get; } = SqlDbType.Text;

		/// <summary>
		/// As with NText, length is required, so every usage of this attribute passes one after
		/// allowNulls.
		/// </summary>
		public FlibSqlColumnTextAttribute(
			string columnName, 
			bool allowNulls, 
			int length, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Unnamed form: (true, 16) stores Length 16 and leaves ColumnName null.
		/// </summary>
		public FlibSqlColumnTextAttribute(
			bool allowNulls, 
			int length, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

	}

	/// <summary>
	/// Sets the following SQL column values - Data Type: VarChar, Allow Nulls: True, Length: 50
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnVarCharAttribute : FlibSqlColumnBaseAttribute
	{
		public override string ColumnName { get; set; } = null;
		public override bool AllowNulls { get; }
		public override bool SetPrimaryKey { get; } = false;
		public override string DefaultValueOrBinding { get; } = null;
		public override int Length { get; }
		public override int Precision { get; }
		public override int Scale { get; }
		public override bool IsIdentity { get; } = false;
		public override int IdentitySeed { get; }
		public override int IdentityIncrement { get; }
		public override object? Value { get; set; } = null;
		public override bool IsNullableValueType { get; } = true;
		public override SqlDbType DataType { get; } = SqlDbType.VarChar;

		/// <summary>
		/// Same shape as NVarChar but with VarChar as DataType; ("Code", false, 10, true) yields a
		/// non-null primary key column of Length 10.
		/// </summary>
		public FlibSqlColumnVarCharAttribute(
			string columnName, 
			bool allowNulls, 
			int length = 50, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Omitting length gives 50, so (true) yields a nullable VarChar column of Length 50 with
		/// ColumnName null.
		/// </summary>
		public FlibSqlColumnVarCharAttribute(
			bool allowNulls, 
			int length = 50, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			AllowNulls = allowNulls;
			Length = length;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}
	}
}
