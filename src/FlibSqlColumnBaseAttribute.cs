/*
 * Declares the column description that each column attribute supplies for a property: name,
 * SqlDbType, nullability, primary key, default, size, identity settings and whether the mapped
 * value type is nullable. Subclasses fix DataType and set the rest in their constructors.
 * ColumnName and Value are the only settable members.
 */
using System.Data;

namespace weldeDor.FuncLib;

[AttributeUsage(AttributeTargets.Property)]
public abstract class FlibSqlColumnBaseAttribute : Attribute
{
    public abstract string ColumnName { get; set; }
    public abstract SqlDbType DataType { get; }
    public abstract bool AllowNulls { get; }
    public abstract bool SetPrimaryKey { get; }
    public abstract string DefaultValueOrBinding { get; }
    public abstract int Length { get; }
    public abstract int Precision { get; }
    public abstract int Scale { get; }
    public abstract bool IsIdentity { get; }
    public abstract int IdentitySeed { get; }
    public abstract int IdentityIncrement { get; }
    public abstract bool IsNullableValueType { get; }
    public abstract object Value { get; set; }
}
