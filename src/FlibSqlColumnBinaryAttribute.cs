/*
 * Describes a binary column of fixed length for a property, with the length defaulting to 50. The
 * two constructors differ only in whether ColumnName is set; without a name it stays null. Primary
 * key, default, precision, scale and identity are never set, so they keep false, null or zero.
 * IsNullableValueType is true.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnBinaryAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.Binary;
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

    public FlibSqlColumnBinaryAttribute(string columnName, bool allowNulls, int length = 50)
    {
        ColumnName = columnName;
        AllowNulls = allowNulls;
        Length = length;
    }

    public FlibSqlColumnBinaryAttribute(bool allowNulls, int length = 50)
    {
        AllowNulls = allowNulls;
        Length = length;
    }
}
