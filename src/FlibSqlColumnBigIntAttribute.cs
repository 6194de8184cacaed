/*
 * Describes a bigint column for a property. The first two constructors take nullability, primary
 * key and default, and the other two take identity seed and increment. Each pair has one form with
 * a column name and one without, and a constructor without a name leaves ColumnName null. Members
 * the chosen constructor does not set keep zero, false or null, so Length, Precision and Scale are
 * always zero. IsNullableValueType is false.
 */
using System.Data;
using System.Runtime.CompilerServices;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public class FlibSqlColumnBigIntAttribute : FlibSqlColumnBaseAttribute
{
    public override string ColumnName { get; set; }
    public override SqlDbType DataType { get; } = SqlDbType.BigInt;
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
    /// Note that a call with only a column name binds to the identity constructor below, not this
    /// one; a column name and one bool bind here, since OverloadResolutionPriority puts these two first.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public FlibSqlColumnBigIntAttribute(string columnName, bool allowNulls, bool setPrimaryKey = false,
                                        string defaultValueOrBinding = null)
    {
        ColumnName = columnName;
        AllowNulls = allowNulls;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }

    /// <summary>
    /// Priority 1 also decides a lone bool. For example, FlibSqlColumnBigInt(true) binds here and
    /// sets AllowNulls, not IsIdentity.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public FlibSqlColumnBigIntAttribute(bool allowNulls, bool setPrimaryKey = false,
                                        string defaultValueOrBinding = null)
    {
        AllowNulls = allowNulls;
        SetPrimaryKey = setPrimaryKey;
        DefaultValueOrBinding = defaultValueOrBinding;
    }

    /// <summary>
    /// isIdentity defaults to true. So FlibSqlColumnBigInt("Id") gives an identity column with seed
    /// 1 and increment 1, AllowNulls false and no default.
    /// </summary>
    public FlibSqlColumnBigIntAttribute(string columnName, bool isIdentity = true, int identitySeed = 1,
                                        int identityIncrement = 1, bool setPrimaryKey = false)
    {
        ColumnName = columnName;
        IsIdentity = isIdentity;
        IdentitySeed = identitySeed;
        IdentityIncrement = identityIncrement;
        SetPrimaryKey = setPrimaryKey;
    }

    /// <summary>
    /// This is the only constructor that needs no arguments. A bare FlibSqlColumnBigInt therefore
    /// gives an identity column with seed 1 and increment 1 and a null ColumnName.
    /// </summary>
    public FlibSqlColumnBigIntAttribute(bool isIdentity = true, int identitySeed = 1, int identityIncrement = 1,
                                        bool setPrimaryKey = false)
    {
        IsIdentity = isIdentity;
        IdentitySeed = identitySeed;
        IdentityIncrement = identityIncrement;
        SetPrimaryKey = setPrimaryKey;
    }
}
