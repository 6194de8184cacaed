using System;

namespace weldeDor.FuncLib
{
	[Serializable]
	public class FlibSqlConnection
	{
		public string SqlServer { get; set; }
		public string SqlDatabase { get; set; }
		public string SqlUsername { get; set; }
		public string SqlPassword { get; set; }
		public int SqlPort { get; set; }
		public int SqlConnectionTimeout { get; set; }

		/// <summary>
		/// Reading this property can overwrite SqlPort and SqlConnectionTimeout with their
		/// defaults, so the invalid values are lost after the first read.
		/// </summary>
		public string SqlConnectionString
		{
			get
			{
				// Any value outside 1 to 65535 is replaced. For example, a port of 0 or 70000
				// becomes 1433.
				if(SqlPort <= 0 || SqlPort > 65535)
				{
					SqlPort = FlibConstants.FlibSqlConnectionDefaultSqlPort; // Use default Sql port number if the SqlPort that was passed in is not valid
				}
				
				if (!(SqlConnectionTimeout > 0))
				{
					SqlConnectionTimeout = FlibConstants.FlibSqlConnectionTimeout; // If SqlConnectionTimeout is not positive due to it not being set, defaults to 30
				}

				// A null or empty user name selects Windows authentication, and SqlPassword is
				// then left out of the string entirely.
				if (string.IsNullOrEmpty(SqlUsername))
				{
					// Port 1433 is left out of the string. For example, with port 1500 the string
					// becomes "Server=host,1500;".
					if(HasDefaultSqlPort())
					{
						return $"Server={SqlServer};Database={SqlDatabase};Trusted_Connection=True;Connection Timeout={SqlConnectionTimeout};";
					}
					
					return $"Server={SqlServer},{SqlPort};Database={SqlDatabase};Trusted_Connection=True;Connection Timeout={SqlConnectionTimeout};";
				}
				else
				{
					if(HasDefaultSqlPort())
					{
						// The password is placed in the string, quoted where it holds a separator, so
						// any output of this string contains it.
						return $"Server={SqlServer};Database={SqlDatabase};User Id={FlibHelper.QuoteConnectionStringValue(SqlUsername)};Password={FlibHelper.QuoteConnectionStringValue(SqlPassword)};Connection Timeout={SqlConnectionTimeout};";
					}

					return $"Server={SqlServer},{SqlPort};Database={SqlDatabase};User Id={FlibHelper.QuoteConnectionStringValue(SqlUsername)};Password={FlibHelper.QuoteConnectionStringValue(SqlPassword)};Connection Timeout={SqlConnectionTimeout};";
				}	
			}
		}

		public FlibSqlConnection(string sqlServer, string sqlDatabase, string sqlUsername = null, string sqlPlaintextPassword = null, int sqlPort = FlibConstants.FlibSqlConnectionDefaultSqlPort, int sqlConnectionTimeout = FlibConstants.FlibSqlConnectionTimeout)
		{
			SqlServer = sqlServer;
			SqlDatabase = sqlDatabase;
			SqlUsername = sqlUsername;
			SqlPassword = sqlPlaintextPassword;
			SqlPort = sqlPort;
			SqlConnectionTimeout = sqlConnectionTimeout;
		}

		/// <summary>
		/// This returns the full connection string, including the password when a login is set.
		/// </summary>
		public override string ToString()
		{
			return SqlConnectionString;
		}

		private bool HasDefaultSqlPort()
		{
			return SqlPort == FlibConstants.FlibSqlConnectionDefaultSqlPort;
		}
	}
}
