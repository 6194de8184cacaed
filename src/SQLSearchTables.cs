using DateTime = System.DateTime;
using MySqlConnector;
using Serilog;
using Serilog.Events;
using SQLFormatter;
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using static weldeDor.FuncLib.FlibLogging;
using static weldeDor.FuncLib.FlibSqlColumnAttribute.FlibSqlColumnAttributes;

namespace weldeDor.FuncLib
{
}
