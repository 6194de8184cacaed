/*
 * Marks a property as a UniqueIdentifier column. Each base column setting is overridden with a
 * fixed starting value, and the size and identity settings stay at 0. The two constructors differ
 * only in whether a column name is passed; both must receive allowNulls.
 */
using System;
using System.Data;

namespace weldeDor.FuncLib
{
	/// <summary>
	/// Sets the following SQL column values - Data Type: UniqueIdentifier, Allow Nulls: False
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnUniqueIdentifierAttribute : FlibSqlColumnBaseAttribute
	{
		/// <summary>
		/// Settable, unlike most settings here, so the name can be supplied after construction or
		/// as a named property argument.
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
		public override SqlDbType DataType { get; } = SqlDbType.UniqueIdentifier;

		public FlibSqlColumnUniqueIdentifierAttribute(
			string columnName, 
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			// Assigning the get-only properties here replaces their initializers, so ("Key",
			// false, true) yields a non-null primary key column.
			ColumnName = columnName;
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// Without a name argument, ColumnName stays null.
		/// </summary>
		public FlibSqlColumnUniqueIdentifierAttribute(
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
}
