/*
 * Marks a property as a VarBinary column whose constructors take only nullability and length.
 * SetPrimaryKey therefore stays false and DefaultValueOrBinding stays null on every use.
 * IsNullableValueType is fixed at true.
 */
using System;
using System.Data;

namespace weldeDor.FuncLib
{
	/// <summary>
	/// Sets the following SQL column values - Data Type: VarBinary, Allow Nulls: True, Length: 50
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FlibSqlColumnVarBinaryAttribute : FlibSqlColumnBaseAttribute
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
		public override SqlDbType DataType { get; } = SqlDbType.VarBinary;

		/// <summary>
		/// Omitting length gives 50, so ("Data", true) stores Length 50. A given length is stored
		/// as is, with no range check.
		/// </summary>
		public FlibSqlColumnVarBinaryAttribute(
			string columnName, 
			bool allowNulls, 
			int length = 50)
			: base()
		{
			ColumnName = columnName;
			AllowNulls = allowNulls;
			Length = length;
		}

		/// <summary>
		/// Same as the named form, but ColumnName stays null.
		/// </summary>
		public FlibSqlColumnVarBinaryAttribute(
			bool allowNulls, 
			int length = 50)
			: base()
		{
			AllowNulls = allowNulls;
			Length = length;
		}
	}
}
