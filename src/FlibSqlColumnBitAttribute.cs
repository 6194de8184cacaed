/*
 * Describes a bit column for a property from its nullability and an optional default or binding
 * string. One constructor also sets ColumnName, and the other leaves it null. Neither constructor
 * can mark a primary key or identity, and Length, Precision and Scale stay zero.
 * IsNullableValueType is false.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnBitAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.Bit;
    public override bool AllowNulls { get; }
    public override bool SetPrimaryKey { get; }
    public override string DefaultValueOrBinding { get; }
    public override int Length { get; }
    public override int Precision { get; }
    public override int Scale { get; }
    public override bool IsIdentity { get; }
    public override int IdentitySeed { get; }
    public override int IdentityIncrement { get; }
    public override bool IsNullableValueType { get; } = false;
    public override object Value { get; set; }

    /// <summary>
    /// For example, FlibSqlColumnBit("Active", false) gives a non-null bit column with
    /// DefaultValueOrBinding left null.
    /// </summary>
    public FlibSqlColumnBitAttribute(string columnName, bool allowNulls, string defaultValueOrBinding = null)
    {
        ColumnName = columnName;
        AllowNulls = allowNulls;
        DefaultValueOrBinding = defaultValueOrBinding;
    }
    public FlibSqlColumnBitAttribute(bool allowNulls, string defaultValueOrBinding = null)
    {
        AllowNulls = allowNulls;
        DefaultValueOrBinding = defaultValueOrBinding;
    }
}
