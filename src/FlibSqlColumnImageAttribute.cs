/*
 * Describes an image column for a property from its nullability alone, with or without a column
 * name; without a name, ColumnName stays null. Primary key, default, length, precision, scale and
 * identity are never set, so they keep false, null or zero. IsNullableValueType is true.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnImageAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.Image;
    public override bool AllowNulls { get; }
    public override bool SetPrimaryKey { get; }
    public override string DefaultValueOrBinding { get; }
    public override int Length { get; }
    public override int Precision { get; }
    public override int Scale { get; }
    public override bool IsIdentity { get; }
    public override int IdentitySeed { get; }
    public override int IdentityIncrement { get; }
    public override bool IsNullableValueType { get; } = true;
    public override object Value { get; set; }

    public FlibSqlColumnImageAttribute(string columnName, bool allowNulls)
    {
        ColumnName = columnName;
        AllowNulls = allowNulls;
    }

    public FlibSqlColumnImageAttribute(bool allowNulls)
    {
        AllowNulls = allowNulls;
    }
    
}
