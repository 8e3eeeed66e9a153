// Stands in for the SQL Server that holds the DNA database: an Entity Framework configuration that
// serves SQLite, so that new dnaModel("Data Source=file.db") opens a SQLite file once the caller has
// passed an instance to DbConfiguration.SetConfiguration.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace DnaDatabase
{
	public class SQLiteConfiguration : DbConfiguration
	{
		public SQLiteConfiguration()
		{
			SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
			SetProviderServices("System.Data.SQLite", (DbProviderServices) SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
			SetDefaultConnectionFactory(new SQLiteConnectionFactory());
		}

		private class SQLiteConnectionFactory : IDbConnectionFactory
		{
			public DbConnection CreateConnection(string nameOrConnectionString)
			{
				return new SQLiteConnection(nameOrConnectionString);
			}
		}
	}
}
