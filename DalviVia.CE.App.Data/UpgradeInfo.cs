using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// Represents upgrade info from the internal Info table
	/// </summary>
	internal class UpgradeInfo
	{
		public string Version { get; set; }
		public string Upgrade { get; set; }
		public DateTime Time { get; set; }

		/// <summary>
		/// Contains all SQLCe operations for UpgradeInfo
		/// </summary>
		public static class Adapter
		{
			/// <summary>
			/// Gets all info from the versioning table
			/// </summary>
			/// <param name="connection"> Target database </param>
			/// <returns> Version info </returns>
			public static IEnumerable< UpgradeInfo > GetAll( SqlCeConnection connection )
			{
				using ( SqlCeCommand command = connection.CreateCommand() )
				{
					// Version is a string, so DESC sorts text-wise: "10" comes before "9".
					command.CommandText = "SELECT Version, Upgrade, Time " +
					                      " FROM Info ORDER BY Version DESC";
					// The reader is iterated lazily; the connection must stay open until
					// enumeration ends.
					using ( SqlCeDataReader reader = command.ExecuteReader() )
					{
						while ( reader.Read() )
						{
							// Rows with a null Version are skipped, so every returned entry has a
							// version.
							if ( reader.IsDBNull( 0 ) )
							{
								continue;
							}

							string version = reader.GetString( 0 );
							string upgrade = !reader.IsDBNull( 1 ) ? reader.GetString( 1 ) : String.Empty;
							// A null time is reported as DateTime.MinValue rather than failing.
							DateTime time = ( !reader.IsDBNull( 2 ) ) ? reader.GetDateTime( 2 ) : DateTime.MinValue;

							yield return new UpgradeInfo { Version = version, Upgrade = upgrade, Time = time };
						}
					}
				}
			}

			/// <summary>
			/// Inserts a version log entry
			/// </summary>
			/// <param name="connection"> Target database </param>
			/// <param name="info"> Value to insert (cannot be null) </param>
			public static void Insert( SqlCeConnection connection, UpgradeInfo info )
			{
				// Entries without a version are silently dropped, matching GetAll which ignores
				// null versions.
				if ( info == null || String.IsNullOrEmpty( info.Version ) )
				{
					return;
				}

				using ( SqlCeCommand command = connection.CreateCommand() )
				{
					command.CommandText =
						"INSERT INTO Info (Version, Upgrade, Time) VALUES (@version,@upgrade,@time)";

					command.Parameters.Add( "@version", info.Version );
					// A null Upgrade is stored as NULL; GetAll reads a null back as empty.
					command.Parameters.Add( "@upgrade", (object)info.Upgrade ?? DBNull.Value );
					command.Parameters.Add( "@time", info.Time );

					command.ExecuteNonQuery();
				}
			}
		}
	}
}
