/*
 * Describes a float column for a property from its nullability, an optional primary key flag and
 * an optional default or binding string. The constructor without a name leaves ColumnName null.
 * IsIdentity and IsNullableValueType are both false. Length, Precision and Scale stay zero, so no
 * mantissa size is recorded.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnFloatAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.Float;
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
    /// For example, FlibSqlColumnFloat("Rate", true) allows nulls and is neither a key nor
    /// defaulted.
    /// </summary>
    public FlibSqlColumnFloatAttribute(string columnName, bool allowNulls, bool setPrimaryKey = false,
                                       string defaultValueOrBinding = null)
    {
        ColumnName = columnName;
        AllowNulls = allowNulls;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }

    public FlibSqlColumnFloatAttribute(bool allowNulls, bool setPrimaryKey = false,
                                       string defaultValueOrBinding = null)
    {
        AllowNulls = allowNulls;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }

}
