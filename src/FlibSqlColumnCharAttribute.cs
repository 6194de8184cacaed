/*
 * Describes a fixed-length char column for a property, with the length defaulting to 10. Either
 * constructor also takes an optional primary key flag and an optional default or binding string.
 * The constructor without a name leaves ColumnName null. Identity, precision and scale are never
 * set and stay false or zero. IsNullableValueType is true.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnCharAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.Char;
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

    /// <summary>
    /// For example, FlibSqlColumnChar("Code", false) gives Length 10, no primary key and a null
    /// DefaultValueOrBinding.
    /// </summary>
    public FlibSqlColumnCharAttribute(string columnName, bool allowNulls, int length = 10,
                                      bool setPrimaryKey = false, string defaultValueOrBinding = null)
    {
        ColumnName = columnName;
        AllowNulls = allowNulls;
        Length = length;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }

    public FlibSqlColumnCharAttribute(bool allowNulls, int length = 10, bool setPrimaryKey = false,
                                      string defaultValueOrBinding = null)
    {
        AllowNulls = allowNulls;
        Length = length;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }
}
