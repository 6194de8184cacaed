/*
 * Describes a decimal column for a property from its nullability, precision, scale, an optional
 * primary key flag and an optional default or binding string. The constructor without a name
 * leaves ColumnName null. IsIdentity and IsNullableValueType are both false. Length and the
 * identity numbers stay zero.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnDecimalAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.Decimal;
    public override bool AllowNulls { get; }
    public override bool SetPrimaryKey { get; }
    public override string DefaultValueOrBinding { get; }
    public override int Length { get; }
    public override int Precision { get; }
    public override int Scale { get; }
    public override bool IsIdentity { get; } = false;
    public override int IdentitySeed { get; }
    public override int IdentityIncrement { get; }
    public override bool IsNullableValueType { get; } = false;
    public override object Value { get; set; }

    /// <summary>
    /// Precision 18 with scale 0 describes whole numbers of up to 18 digits. Precision 10 with
    /// scale 2 leaves 8 digits before the point and 2 after it.
    /// </summary>
    public FlibSqlColumnDecimalAttribute(string columnName, bool allowNulls, int precision = 18, int scale = 0, bool setPrimaryKey = false,
                                         string defaultValueOrBinding = null)
    {
        ColumnName = columnName;
        Precision = precision;
        Scale = scale;
        AllowNulls = allowNulls;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }

    public FlibSqlColumnDecimalAttribute(bool allowNulls, int precision = 18, int scale = 0, bool setPrimaryKey = false,
                                         string defaultValueOrBinding = null)
    {
        Precision = precision;
        Scale = scale;
        AllowNulls = allowNulls;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }
}
