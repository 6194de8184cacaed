/*
 * Converts between common value shapes. Booleans, byte arrays, hex text, dates and table rows
 * become strings, and strings are parsed back into numbers, booleans, dates and bytes. Each method
 * stands alone with no shared state. Most catch their own failures and return a fixed fallback
 * instead of throwing: an empty string, null, 0, false, DateTime.MinValue or the current time.
 * Callers must check for that fallback.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;

namespace weldeDor.FuncLib
{
    public static class FLibConverter
    {
        public static string BoolToIntString(bool boolValue)
        {
            // Convert.ToInt32 maps true to 1 and false to 0, so the result is always "1" or "0".
            return Convert.ToInt32(boolValue).ToString();
        }

        public static string ByteArrayToString(byte[] ByteArray)
        {
            try
            {
                // BitConverter yields "0A-1B" for {0x0A, 0x1B}, and removing the dashes gives
                // "0A1B": upper case, two digits per byte, the reverse of StringToByteArray. A
                // null array throws inside the try and comes back as an empty string.
                return BitConverter.ToString(ByteArray).Replace("-", null);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Joins every cell of one row, each upper-cased, with no separator. Each column name is
        /// upper-cased before the lookup, so excludedColumns must hold upper-case names. A null
        /// table or a bad row index ends in the catch and returns an empty string.
        /// </summary>
        public static string DataTableRowToString(ref DataTable dataTable, int row, List<string> excludedColumns = null)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                for (int column = 0; column < dataTable.Columns.Count; column++)
                {
                    if(excludedColumns == null)
                    {
                        sb.Append(dataTable.Rows[row][dataTable.Columns[column].ColumnName].ToString().ToUpper());
                    }
                    else
                    {
                        // For example, a column named "Id" is skipped only when the list holds
                        // "ID".
                        if (!excludedColumns.Contains(dataTable.Columns[column].ColumnName.ToUpper())) sb.Append(dataTable.Rows[row][dataTable.Columns[column].ColumnName].ToString().ToUpper());
                    }
                    
                }

                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string DateTimeToSQLDate(DateTime datetime)
        {
            // Produces yyyyMMdd with zero padding and no separators; for example, month 3 becomes
            // "03" and year 5 becomes "0005".
            return string.Format("{0}{1}{2}",
                datetime.Year.ToString().PadLeft(4, '0'),
                datetime.Month.ToString().PadLeft(2, '0'),
                datetime.Day.ToString().PadLeft(2, '0'));
        }

        public static string DateTimeToSQLDateTime(DateTime datetime)
        {
            // Uses the same date part as DateTimeToSQLDate plus " HH:mm:ss" on a 24-hour clock;
            // milliseconds are dropped.
            return string.Format("{0}{1}{2} {3}:{4}:{5}",
                datetime.Year.ToString().PadLeft(4, '0'),
                datetime.Month.ToString().PadLeft(2, '0'),
                datetime.Day.ToString().PadLeft(2, '0'),
                datetime.Hour.ToString().PadLeft(2, '0'),
                datetime.Minute.ToString().PadLeft(2, '0'),
                datetime.Second.ToString().PadLeft(2, '0'));
        }

        public static string HexStringToString(string hex)
        {
            try
            {
                // An odd length throws, so the catch returns null. Otherwise each pair of hex
                // digits forms one character, so "4142" gives "AB"; a non-hex pair also ends in
                // null.
                if (hex.Length % 2 != 0)
                    throw new Exception("hex.Length % 2 must be 0.");

                StringBuilder input = new StringBuilder();
                for (int i = 0; i < (hex.Length / 2); i++)
                    input.Append((char)Convert.ToUInt16(hex.Substring(i * 2, 2), 16));
                return input.ToString();
            }
            catch
            {
                return null;
            }
        }

        public static string ItemArrayToString(object[] itemArray)
        {
            try
            {
                // The capacity is only an initial size and the builder grows as needed. A null
                // item throws on ToString, which turns the whole result into an empty string.
                StringBuilder sb = new StringBuilder(itemArray.Length);

                foreach (var item in itemArray)
                {
                    sb.Append(item.ToString().ToUpper());
                }

                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
            
        }

        public static DateTime StringToDateTime(string strValue)
        {
            DateTime result;
            result = DateTime.MinValue;
            // When parsing fails, TryParse sets result to default(DateTime), which equals
            // DateTime.MinValue, so MinValue is the failure value. Parsing follows the current
            // culture.
            DateTime.TryParse(strValue, out result);
            return result;
        }

        public static DateTime StringToDateTimeSCCM(string strValue)
        {
            DateTime result;
            result = DateTime.MinValue;
            // Unlike StringToDateTime, a failed parse returns the current local time, so bad input
            // can't be told apart from "now".
            if (DateTime.TryParse(strValue, out result))
                return result;
            else
                return DateTime.Now;
        }

        public static int StringToInt32(string strValue)
        {
            int result;
            // Failure and the input "0" both give 0. Null, empty and out-of-range text such as
            // "3000000000" all fail.
            if (int.TryParse(strValue, out result))
                return result;
            else
                return 0;
        }

        public static bool StringToBool(string boolValue)
        {
            bool boolResult = false;

            try
            {
                // A null input throws here and the catch returns false. The comparison runs on the
                // upper-cased text, so "yes", "True" and "checked" are true and anything else is
                // false.
                boolValue = boolValue.ToUpper();

                if (boolValue == "1" || boolValue == "TRUE" || boolValue == "YES" || boolValue == "CHECKED")
                    boolResult = true;
            }
            catch
            {
                return false;
            }

            return boolResult;
        }

        public static byte[] StringToByteArray(string byteString)
        {
            try
            {
                if (byteString.Length % 2 != 0)
                    throw new Exception("byteString.Length % 2 must be 0.");

                byte[] byteArray = new byte[byteString.Length / 2];
                // Steps two characters at a time and writes to index / 2, so "0A1B" gives {0x0A,
                // 0x1B}. An odd length or a non-hex pair returns null.
                for (int index = 0; index < byteString.Length; index += 2)
                    byteArray[index / 2] = (byte)int.Parse(byteString.Substring(index, 2), NumberStyles.HexNumber);
                return byteArray;
            }
            catch
            {
                return null;
            }
            
        }

        public static string StringToHexString(string str)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Each character becomes its lower-case hex code with at least two digits, so "AB"
                // gives "4142". A null input returns null.
                for (int i = 0; i < str.Length; i++)
                    sb.Append(Convert.ToInt32(str[i]).ToString("x2"));
                return sb.ToString();
            }
            catch
            {
                return null;
            }

        }

        public static string StringToTitleCase(string stringValue)
        {
            // Inserts a space before every capital letter that follows a word character, so
            // "FirstName" becomes "First Name" and "ABC" becomes "A B C". A capital at the start
            // or after a space is left alone.
            return Regex.Replace(stringValue, @"(\B[A-Z])", " $1");
        }
    }
}
