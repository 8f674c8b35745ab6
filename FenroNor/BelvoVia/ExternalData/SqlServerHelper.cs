using System.Data.SqlClient;

namespace FenroNor.BelvoVia.ExternalData
{
	/// <summary>
	/// Backs up and restores a project database on its SQL Server. The backup of a catalog goes to
	/// "&lt;catalog&gt;_&lt;backupName&gt;.bak" in the server's default backup folder.
	/// </summary>
	public static class SqlServerHelper
	{
		#region Private Definitions

		private const string BackupSql = "BACKUP DATABASE @database TO DISK = @file WITH INIT, NAME = @name";
		private const string RestoreSql = "RESTORE DATABASE @database FROM DISK = @file WITH REPLACE";
		private const string RestoreClosingConnectionsSql =
			"DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@database) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE'; EXEC (@sql); " +
			RestoreSql + "; SET @sql = N'ALTER DATABASE ' + QUOTENAME(@database) + N' SET MULTI_USER'; EXEC (@sql);";

		#endregion

		#region Methods

		/// <summary>
		/// Backs up the catalog of cs, replacing an earlier backup of the same name.
		/// </summary>
		public static void BackupDatabase(SqlConnectionStringBuilder cs, string backupName)
		{
			Execute(cs, backupName, BackupSql);
		}

		/// <summary>
		/// Restores the catalog of cs from its backup of that name. With closeConnections the other
		/// connections to the database are rolled back and closed first (single user during the restore).
		/// </summary>
		public static void RestoreDatabase(SqlConnectionStringBuilder cs, string backupName, bool closeConnections)
		{
			Execute(cs, backupName, closeConnections ? RestoreClosingConnectionsSql : RestoreSql);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Runs the statement on the server's master database, the catalog, backup file and backup
		/// name passed as parameters.
		/// </summary>
		private static void Execute(SqlConnectionStringBuilder cs, string backupName, string sql)
		{
			SqlConnectionStringBuilder master = new SqlConnectionStringBuilder(cs.ConnectionString) { InitialCatalog = "master" };
			using (SqlConnection connection = new SqlConnection(master.ConnectionString))
			using (SqlCommand command = new SqlCommand(sql, connection) { CommandTimeout = 0 })
			{
				command.Parameters.AddWithValue("@database", cs.InitialCatalog);
				command.Parameters.AddWithValue("@file", cs.InitialCatalog + "_" + backupName + ".bak");
				command.Parameters.AddWithValue("@name", backupName);
				connection.Open();
				command.ExecuteNonQuery();
			}
		}

		#endregion
	}
}
