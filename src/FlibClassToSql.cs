/*
 * Builds SQL script text for CREATE TABLE, INSERT and SELECT from an object whose properties carry
 * attributes deriving directly from FlibSqlColumnBaseAttribute. Every public method first calls
 * GetSqlColumnBaseAttributeList, which reflects over the properties, enforces the nullability,
 * primary key and identity rules, and fills in missing column names. For INSERT and SELECT it also
 * copies each property's current value onto its attribute. CREATE TABLE is assembled here from
 * per-type templates and helpers that return null for absent clauses, then tidied by
 * ReplaceOutsideQuotes; INSERT and SELECT hand the columns to FlibSqlStatement. The only shared
 * state is the provider, whose logger records each failure before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Serilog;

namespace weldeDor.FuncLib
{
    /// <summary>
    /// Class that creates SQL scripts from a FlibSqlColumnBaseAttribute class.
    /// </summary>
    public class FlibClassToSql
    {
        /// <summary>
        /// Supplies the logger used by every catch block in this class; it is set once in the
        /// constructor.
        /// </summary>
        private readonly FlibProvider _flibProvider;


        public FlibClassToSql([NotNull] FlibProvider funcLibProvider)
        {
            _flibProvider = funcLibProvider;
        }

        /// <summary>
        /// Returns an SQL script that contains a CREATE TABLE statement for the specified object.
        /// Note: The class name of the object will be used for the table name.
        /// </summary>
        public string ScriptCreateTable([NotNull] object obj)
        {
            // The runtime type's simple name becomes the table name, so an instance of a derived
            // class uses the derived class name.
            return ScriptCreateTable(obj.GetType().Name, obj);
        }

        /// <summary>
        /// Returns an SQL script that contains a CREATE TABLE statement for the specified table name and object.
        /// </summary>
        public string ScriptCreateTable([NotNull] string tableName, [NotNull] object obj)
        {
            // The handle is captured before the try so the catch can pass it to the logger along
            // with the exception.
            RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
            try
            {
                // Null and empty names both fail here. The exception passes through this method's
                // own catch, so it is logged before it reaches the caller.
                if (string.IsNullOrEmpty(tableName)) throw new Exception("The table name must not be empty.");

                // Only attribute metadata is needed for a table definition, so property values are
                // not read.
                List<FlibSqlColumnBaseAttribute> sqlColumnBaseAttributes = GetSqlColumnBaseAttributeList(obj);

                StringBuilder sb = new StringBuilder();

                // The table name is wrapped in brackets, the same form ReplaceOutsideQuotes later
                // recognises and leaves untouched.
                sb.AppendLine($"CREATE TABLE [{tableName}]");
                sb.AppendLine("(");

                // Each column becomes one tab-indented line ending in a comma, with one slot per
                // optional clause. A slot is empty when its helper returns null, so a plain INT
                // column first produces "[Id] [INT]  NOT NULL  ,".
                foreach (FlibSqlColumnBaseAttribute sqlColumnBaseAttribute in sqlColumnBaseAttributes)
                {
                    switch (sqlColumnBaseAttribute.DataType)
                    {
                        // Only the four integer types (BIGINT, INT, SMALLINT, TINYINT) have an
                        // IDENTITY slot. IsIdentity on any other type adds nothing to the
                        // definition, though it still suppresses the default clause.
                        case SqlDbType.BigInt:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [BIGINT] {GetIdentity(sqlColumnBaseAttribute)} {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Binary:
                        {
                            // The sized types (BINARY, CHAR, NCHAR, NVARCHAR, VARBINARY, VARCHAR)
                            // get their size from GetLength, so a Length of 0 aborts the whole
                            // script.
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [BINARY]({GetLength(sqlColumnBaseAttribute)}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Bit:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [BIT] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Char:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [CHAR]({GetLength(sqlColumnBaseAttribute)}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Date:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [DATE] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.DateTime2:
                        {
                            // DATETIME2 always gets precision 7, whatever the attribute holds.
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [DATETIME2](7) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.DateTime:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [DATETIME] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Decimal:
                        {
                            // DECIMAL takes Precision and Scale straight from the attribute, so 18
                            // and 2 give [DECIMAL](18,2).
                            sb.AppendLine(
                                $"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [DECIMAL]({sqlColumnBaseAttribute.Precision},{sqlColumnBaseAttribute.Scale}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Float:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [FLOAT] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Image:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [IMAGE] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Int:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [INT] {GetIdentity(sqlColumnBaseAttribute)} {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.NChar:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [NCHAR]({GetLength(sqlColumnBaseAttribute)}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.NText:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [NTEXT] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.NVarChar:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [NVARCHAR]({GetLength(sqlColumnBaseAttribute)}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Real:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [REAL] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.SmallDateTime:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [SMALLDATETIME] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.SmallInt:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [SMALLINT] {GetIdentity(sqlColumnBaseAttribute)} {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.Text:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [TEXT] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.TinyInt:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [TINYINT] {GetIdentity(sqlColumnBaseAttribute)} {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.UniqueIdentifier:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [UNIQUEIDENTIFIER] {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.VarBinary:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [VARBINARY]({GetLength(sqlColumnBaseAttribute)}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        case SqlDbType.VarChar:
                        {
                            sb.AppendLine($"{Tabs(1)}[{sqlColumnBaseAttribute.ColumnName}] [VARCHAR]({GetLength(sqlColumnBaseAttribute)}) {GetAllowNulls(sqlColumnBaseAttribute)} {GetDefaultValueOrBinding(sqlColumnBaseAttribute)} {GetSetPrimaryKey(sqlColumnBaseAttribute)},");
                            break;
                        }
                        default:
                        {
                            // Any other SqlDbType, such as Money or Xml, has no template here and
                            // stops the script; the exception is logged and rethrown.
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                }

                // Every helper that has nothing to add returns null, which leaves runs of blanks
                // before the trailing comma. This replace and the next one pull the comma back
                // onto the last word, so "NOT NULL  ," becomes "NOT NULL,"; quoted defaults and
                // bracketed names are kept as they are.
                string str = ReplaceOutsideQuotes(sb.ToString(), "  ,", ",");
                // A single blank before the comma remains when only the last slot is empty, so
                // "DEFAULT((0)) ," becomes "DEFAULT((0)),".
                str = ReplaceOutsideQuotes(str, " ,", ",");
                // Trimming the last column's comma and line break keeps a dangling comma away from
                // the closing parenthesis; for example, "[Name] [NVARCHAR](50) NULL," loses its
                // comma.
                str = str.TrimEnd(',', '\r', '\n');
                // The closing parenthesis goes on its own line; no semicolon or batch separator is
                // added.
                str += "\r\n)";

                //Remove all double spaces outside quoted defaults and bracketed names
                str = ReplaceOutsideQuotes(str, "  ", " ");

                // For a single INT identity key column the result is the lines "CREATE TABLE [T]",
                // "(", "\t[Id] [INT] IDENTITY(1,1) NOT NULL PRIMARY KEY" and ")". The empty
                // default slot left "NOT NULL  PRIMARY KEY", and the double-space pass shrank it.
                return str;
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the same error the log recorded.
                throw;
            }
        }

        /// <summary>
        /// Returns an SQL script that contains an INSERT statement for the specified object.
        /// Note: The class name of the object will be used for the table name.
        /// </summary>
        public string ScriptInsert([NotNull] object obj)
        {
            // Uses the same naming rule as the CREATE TABLE overload: the runtime class name is
            // the table name.
            return ScriptInsert(obj.GetType().Name, obj);
        }

        /// <summary>
        /// Returns an SQL script that contains an INSERT statement for the specified table name and object.
        /// </summary>
        public string ScriptInsert([NotNull] string tableName, [NotNull] object obj)
        {
            RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
            try
            {
                if (string.IsNullOrEmpty(tableName)) throw new Exception("The table name must not be empty.");

                // Passing true copies each property's current value onto its attribute's Value
                // before the statement is built.
                List<FlibSqlColumnBaseAttribute> sqlColumnBaseAttributes = GetSqlColumnBaseAttributeList(obj, true);
                FlibSqlStatement sqlStatement = new (FlibSqlStatement.StatementTypes.Insert, tableName);

                foreach (FlibSqlColumnBaseAttribute sqlColumnBaseAttribute in sqlColumnBaseAttributes)
                {
                    //Skip identity columns
                    if (sqlColumnBaseAttribute.IsIdentity) continue;

                    //Throw exception if property is null and not nullable
                    if (!sqlColumnBaseAttribute.AllowNulls && sqlColumnBaseAttribute.Value == null)
                        throw new Exception("The value of '" + sqlColumnBaseAttribute.ColumnName +
                                            "' must not be null.");

                    // The name and raw value are passed on as they are; this method does no
                    // quoting or formatting of values. A nullable column whose value is null is
                    // still added.
                    sqlStatement.AddColumn(sqlColumnBaseAttribute.ColumnName, sqlColumnBaseAttribute.Value);
                }

                // The column order follows the order of the attribute list.
                return sqlStatement.Get();
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns an SQL script that contains a SELECT statement for the specified table name and object.
        /// Note: The class name of the object will be used for the table name.
        /// </summary>
        public string ScriptSelect([NotNull] object obj, string where = null, string orderBy = null)
        {
            // The runtime class name becomes the table name, as in the other single-object
            // overloads.
            return ScriptSelect(obj.GetType().Name, obj, where, orderBy);
        }

        /// <summary>
        /// Returns an SQL script that contains a SELECT statement for the specified table name and object.
        /// </summary>
        public string ScriptSelect([NotNull] string tableName, [NotNull] object obj, string where = null,
            string orderBy = null)
        {
            RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
            try
            {
                if (string.IsNullOrEmpty(tableName)) throw new Exception("The table name must not be empty.");

                // Values are read here too and passed with every column; unlike INSERT, identity
                // columns are included.
                List<FlibSqlColumnBaseAttribute> sqlColumnBaseAttributes = GetSqlColumnBaseAttributeList(obj, true);
                FlibSqlStatement sqlStatement = new (FlibSqlStatement.StatementTypes.Select, tableName);

                foreach (FlibSqlColumnBaseAttribute sqlColumnBaseAttribute in sqlColumnBaseAttributes)
                {
                    sqlStatement.AddColumn(sqlColumnBaseAttribute.ColumnName, sqlColumnBaseAttribute.Value);
                }

                // Null and empty strings both leave Where and OrderBy as FlibSqlStatement set
                // them; any other text is assigned unchanged.
                if (!string.IsNullOrEmpty(where)) sqlStatement.Where = where;
                if (!string.IsNullOrEmpty(orderBy)) sqlStatement.OrderBy = orderBy;

                return sqlStatement.Get();
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Reflects over obj's public properties and returns one attribute per decorated property.
        /// It throws on the first broken rule, after logging it. CREATE TABLE, INSERT and SELECT
        /// all go through here, so these checks apply to every script.
        /// </summary>
        private List<FlibSqlColumnBaseAttribute> GetSqlColumnBaseAttributeList([NotNull] object obj, bool readPropertyValues = false)
        {
            RuntimeMethodHandle methodHandle = MethodBase.GetCurrentMethod()!.MethodHandle;
            try
            {
                List<FlibSqlColumnBaseAttribute> sqlColumnBaseAttributes = new ();
                bool primaryKeySet = false; //Makes sure there are no multiple primary key attributes.
                bool identitySet = false; //Make sure there are no multiple identity columns.
                bool containsAttribute = false; //Flag to check if at least one FlibSqlColumnBaseAttribute exists.

                // Reflection does not promise a property order, so the column order in each script
                // follows whatever order GetProperties returns.
                PropertyInfo[] properties = obj.GetType().GetProperties();

                foreach (PropertyInfo propertyInfo in properties)
                {
                    if (propertyInfo.CustomAttributes is null) continue;

                    foreach (CustomAttributeData customAttributeData in propertyInfo.CustomAttributes)
                    {
                        // Only attributes whose immediate base class is FlibSqlColumnBaseAttribute
                        // count; an attribute two levels down the hierarchy is skipped.
                        if (customAttributeData.AttributeType.BaseType != typeof(FlibSqlColumnBaseAttribute)) continue;

                        // Fetches the attribute instance assignable to FlibSqlColumnBaseAttribute;
                        // ColumnName and Value are written onto this instance below.
                        FlibSqlColumnBaseAttribute sqlColumnBaseAttribute =
                            (FlibSqlColumnBaseAttribute)propertyInfo.GetCustomAttribute(
                                typeof(FlibSqlColumnBaseAttribute))!;

                        //Check for valid null definition - Make sure that all value types are nullable by using a question mark (e.g. bool?)
                        if (sqlColumnBaseAttribute.AllowNulls
                            && !sqlColumnBaseAttribute.IsNullableValueType
                            && (!propertyInfo.PropertyType.IsGenericType || propertyInfo.PropertyType.GetGenericTypeDefinition() != typeof(Nullable<>)))
                        {
                            // For example, an int property marked AllowNulls throws while int?
                            // passes. Any type that is not Nullable<T> needs IsNullableValueType
                            // set on its attribute to pass.
                            throw new Exception("Property '" + propertyInfo.Name + "' must be nullable by using a question mark (e.g. bool?).");
                        }

                        //Check to see if multiple primary key constraints are specified.
                        if (sqlColumnBaseAttribute.SetPrimaryKey)
                        {
                            // A primary key flag on a second property throws, so a key spanning
                            // several columns cannot be declared this way.
                            if (primaryKeySet)
                                throw new Exception("Cannot add multiple PRIMARY KEY constraints.");
                            else
                                primaryKeySet = true;
                        }

                        //Check to see if multiple identity columns are set.
                        if (sqlColumnBaseAttribute.IsIdentity)
                        {
                            // In the same way, an identity flag on a second property throws.
                            if (identitySet)
                                throw new Exception("Multiple identity columns specified. Only one identity column is allowed.");
                            else
                                identitySet = true;
                        }

                        // This is reached only once the property has passed every check above.
                        containsAttribute = true;

                        //Use the property name if no custom column name is specified
                        if (string.IsNullOrEmpty(sqlColumnBaseAttribute.ColumnName)) sqlColumnBaseAttribute.ColumnName = propertyInfo.Name;

                        //Use the property value if specified
                        if (readPropertyValues) sqlColumnBaseAttribute.Value = propertyInfo.GetValue(obj);

                        sqlColumnBaseAttributes.Add(sqlColumnBaseAttribute);
                        // Stops after the first qualifying attribute, so each property yields at
                        // most one column.
                        break;
                    }
                }

                // With no decorated property no script is built, so CREATE TABLE never emits an
                // empty column list.
                if (!containsAttribute) throw new Exception("Please define at least one FlibSqlColumnBaseAttribute.");

                return sqlColumnBaseAttributes;
            }
            catch (Exception ex)
            {
                _flibProvider.Log.Here(methodHandle).Error(ex, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Always returns one of the two keywords, so this slot is never empty.
        /// </summary>
        private string GetAllowNulls(FlibSqlColumnBaseAttribute sqlColumnBaseAttribute)
        {
            return sqlColumnBaseAttribute.AllowNulls ? "NULL" : "NOT NULL";
        }

        private string GetDefaultValueOrBinding(FlibSqlColumnBaseAttribute sqlColumnBaseAttribute)
        {
            // Identity columns never get a default, and an empty default means no clause. The null
            // becomes an empty slot that is collapsed later.
            if (sqlColumnBaseAttribute.IsIdentity || string.IsNullOrEmpty(sqlColumnBaseAttribute.DefaultValueOrBinding)) return null;

            //Special cases do not depend on the data type.
            if (sqlColumnBaseAttribute.DefaultValueOrBinding.ToUpper() == "NEWID()" || sqlColumnBaseAttribute.DefaultValueOrBinding.ToUpper() == "GETDATE()")
                return "DEFAULT(" + sqlColumnBaseAttribute.DefaultValueOrBinding + ")";

            // The wrapping depends on the type. Numeric types get double parentheses, so an Int
            // with "0" gives DEFAULT((0)). Character, date and UniqueIdentifier values get quotes.
            // Binary types get none.
            switch (sqlColumnBaseAttribute.DataType)
            {
                case SqlDbType.BigInt:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.Binary:
                    //Binding to other columns - Use without quotes. Otherwise the value would be a fixed string inseatd of a binding.
                    return "DEFAULT(" + sqlColumnBaseAttribute.DefaultValueOrBinding + ")";
                case SqlDbType.Bit:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.Char:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.Date:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.DateTime2:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.DateTime:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.Decimal:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.Float:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.Image:
                    //Binding to other columns - Use without quotes. Otherwise the value would be a fixed string inseatd of a binding.
                    return "DEFAULT(" + sqlColumnBaseAttribute.DefaultValueOrBinding + ")";
                case SqlDbType.Int:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.NChar:
                    return "DEFAULT(N'" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.NText:
                    return "DEFAULT(N'" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.NVarChar:
                    return "DEFAULT(N'" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.Real:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.SmallDateTime:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.SmallInt:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.Text:
                    // TEXT gets the N prefix like NCHAR, NTEXT and NVARCHAR, while CHAR and
                    // VARCHAR use plain quotes.
                    return "DEFAULT(N'" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.TinyInt:
                    return "DEFAULT((" + sqlColumnBaseAttribute.DefaultValueOrBinding + "))";
                case SqlDbType.UniqueIdentifier:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                case SqlDbType.VarBinary:
                    //Binding to other columns - Use without quotes. Otherwise the value would be a fixed string inseatd of a binding.
                    return "DEFAULT(" + sqlColumnBaseAttribute.DefaultValueOrBinding + ")";
                case SqlDbType.VarChar:
                    return "DEFAULT('" + sqlColumnBaseAttribute.DefaultValueOrBinding + "')";
                default:
                    // This mirrors the CREATE TABLE switch: a type without a case here also aborts
                    // the script.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetSetPrimaryKey(FlibSqlColumnBaseAttribute sqlColumnBaseAttribute)
        {
            // Null leaves an empty slot that the CREATE TABLE clean-up removes.
            return sqlColumnBaseAttribute.SetPrimaryKey ? "PRIMARY KEY" : null;
        }

        private string GetLength(FlibSqlColumnBaseAttribute sqlColumnBaseAttribute)
        {
            // A Length of 0 is rejected with the column name in the message. Any negative Length
            // means MAX, so -1 gives NVARCHAR(MAX) while 50 gives NVARCHAR(50).
            if (sqlColumnBaseAttribute.Length == 0)
                throw new Exception("The length of attribute " + sqlColumnBaseAttribute.ColumnName +
                                    " must not be 0.");

            return sqlColumnBaseAttribute.Length < 0 ? "MAX" : sqlColumnBaseAttribute.Length.ToString();
        }

        private string GetIdentity(FlibSqlColumnBaseAttribute sqlColumnBaseAttribute)
        {
            // Seed 1 and increment 1 give IDENTITY(1,1); non-identity columns get null, which
            // leaves an empty slot.
            return
                !sqlColumnBaseAttribute.IsIdentity
                    ? null
                    : $"IDENTITY({sqlColumnBaseAttribute.IdentitySeed},{sqlColumnBaseAttribute.IdentityIncrement})";
        }

        /// <summary>
        /// Replaces oldValue everywhere except inside quoted literals ('...') and bracketed names ([...]).
        /// </summary>
        private static string ReplaceOutsideQuotes(string str, string oldValue, string newValue)
        {
            // At each position the pattern tries a quoted literal, then a bracketed name, then
            // oldValue. Literals and names are consumed whole and returned unchanged; only bare
            // matches equal to oldValue are swapped. With "  " in "[A  B]  NULL", only the gap
            // after the bracket shrinks.
            return Regex.Replace(str, @"'[^']*'|\[[^\]]*\]|" + Regex.Escape(oldValue),
                                 match => match.Value == oldValue ? newValue : match.Value);
        }

        private string Spaces(int n)
        {
            // Returns n spaces, or an empty string for 0; a negative n makes PadRight throw
            // ArgumentOutOfRangeException.
            return "".PadRight(n, ' ');
        }

        private string Tabs(int n)
        {
            // Tabs(1) supplies the single tab that indents each column line.
            return "".PadRight(n, '\t');
        }
    }
}
