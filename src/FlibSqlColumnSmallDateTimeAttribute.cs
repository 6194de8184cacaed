/*
 * Marks a property as a SmallDateTime column. Each base column setting is overridden with a fixed
 * starting value, and Length, Precision, Scale and the identity settings stay at 0. Both
 * constructors require allowNulls, so every use states nullability and replaces the false
 * initializer.
 */
using System;
using System.Data;

namespace weldeDor.FuncLib
{
	/// <summary>
	/// Sets the following SQL column values - Data Type: SmallDateTime, Allow Nulls: False
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnSmallDateTimeAttribute : FlibSqlColumnBaseAttribute
	{
		/// <summary>
		/// ColumnName and Value have setters, so an attribute usage can give the name as a named
		/// property argument even when the unnamed constructor is used.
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
		public override SqlDbType DataType { get; } = SqlDbType.SmallDateTime;

		public FlibSqlColumnSmallDateTimeAttribute(
			string columnName, 
			bool allowNulls, 
			bool setPrimaryKey = false, 
			string defaultValueOrBinding = null)
			: base()
		{
			// Get-only auto-properties such as AllowNulls can be assigned only inside a
			// constructor, and these assignments overwrite the initializer values above.
			ColumnName = columnName;
			AllowNulls = allowNulls;
			SetPrimaryKey = setPrimaryKey;
			DefaultValueOrBinding = defaultValueOrBinding;
		}

		/// <summary>
		/// ColumnName keeps its null initializer here unless it is set afterwards through its
		/// setter.
		/// </summary>
		public FlibSqlColumnSmallDateTimeAttribute(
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
