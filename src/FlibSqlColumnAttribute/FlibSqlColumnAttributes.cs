/*
 * Collects SQL column attribute objects in a list that callers fill through the Add methods and
 * then read back.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using static weldeDor.FuncLib.FlibLogging;


namespace weldeDor.FuncLib.FlibSqlColumnAttribute {
    public class FlibSqlColumnAttributes {
        public List<FlibSqlColumnBaseAttribute> SqlColumnBaseAttributes { get; private set; } = new List<FlibSqlColumnBaseAttribute>();

        public FlibSqlColumnAttributes() { 
        }
        /// <summary>
        /// Appends a new big-int column attribute, and repeated calls add one more entry each time.
        /// </summary>
        public void AddColumnBigInt() {
            SqlColumnBaseAttributes.Add(new FlibSqlColumnBigIntAttribute());
        }
    }
}
