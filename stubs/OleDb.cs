// Stand-in for the OLE DB providers (Jet 4.0 for the four Access files that DBConnection finds,
// and the SQL Server provider behind the "module60" connection string), compiled only where the
// build is not on Windows, since Mono has no System.Data.OleDb. It holds just the members that
// src/ calls, and hands each call on to SQLite through Mono.Data.Sqlite: the database is the file
// named by the Data Source of the OLE DB connection string.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal enum OleDbType
	{
		Char = 129
	}

	internal class OleDbConnection
	{
		internal SqliteConnection sqlite;

		public string ConnectionString { get; set; }

		public OleDbConnection()
		{
			ConnectionString = string.Empty;
		}

		public ConnectionState State
		{
			get { return sqlite == null ? ConnectionState.Closed : sqlite.State; }
		}

		/// <summary>
		/// A missing file is an error, as a missing .mdb or an unreachable server is, and so is a
		/// connection string without a Data Source.
		/// </summary>
		public void Open()
		{
			DbConnectionStringBuilder oleDb = new DbConnectionStringBuilder();
			oleDb.ConnectionString = ConnectionString;
			object file;
			if (!oleDb.TryGetValue("Data Source", out file) || file.ToString().Length == 0)
				throw new InvalidOperationException("The ConnectionString property has not been initialized.");
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = file.ToString();
			builder.FailIfMissing = true;
			sqlite = new SqliteConnection(builder.ConnectionString);
			sqlite.Open();
		}

		public OleDbTransaction BeginTransaction()
		{
			return new OleDbTransaction(sqlite.BeginTransaction());
		}

		/// <summary>
		/// As OLE DB's does, closing rolls back a transaction that was not committed.
		/// </summary>
		public void Close()
		{
			if (sqlite != null)
				sqlite.Close();
		}
	}

	internal class OleDbTransaction
	{
		internal readonly SqliteTransaction sqlite;

		internal OleDbTransaction(SqliteTransaction sqlite)
		{
			this.sqlite = sqlite;
		}

		public void Commit()
		{
			sqlite.Commit();
		}
	}

	internal class OleDbParameter
	{
		public object Value { get; set; }
	}

	internal class OleDbParameterCollection
	{
		internal readonly List<OleDbParameter> items = new List<OleDbParameter>();

		/// <summary>
		/// The name is not used: OLE DB binds parameters by position to the "?" marks.
		/// </summary>
		public OleDbParameter AddWithValue(string parameterName, object value)
		{
			OleDbParameter parameter = new OleDbParameter();
			parameter.Value = value;
			items.Add(parameter);
			return parameter;
		}

		public OleDbParameter Add(string parameterName, OleDbType oleDbType)
		{
			return AddWithValue(parameterName, null);
		}
	}

	internal class OleDbCommand
	{
		public string CommandText { get; set; }
		public CommandType CommandType { get; set; }
		public OleDbConnection Connection { get; set; }
		public OleDbTransaction Transaction { get; set; }
		public OleDbParameterCollection Parameters { get; private set; }

		public OleDbCommand()
		{
			CommandType = CommandType.Text;
			Parameters = new OleDbParameterCollection();
		}

		public OleDbCommand(string cmdText, OleDbConnection connection) : this()
		{
			CommandText = cmdText;
			Connection = connection;
		}

		internal SqliteCommand ToSqlite()
		{
			SqliteCommand command = new SqliteCommand(CommandText, Connection.sqlite);
			command.CommandType = CommandType;
			if (Transaction != null)
				command.Transaction = Transaction.sqlite;
			// Unnamed SQLite parameters bind in the order they are added, as OLE DB's do.
			foreach (OleDbParameter parameter in Parameters.items)
			{
				SqliteParameter sqliteParameter = new SqliteParameter();
				sqliteParameter.Value = parameter.Value ?? DBNull.Value;
				command.Parameters.Add(sqliteParameter);
			}
			return command;
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(ToSqlite().ExecuteReader());
		}

		public int ExecuteNonQuery()
		{
			return ToSqlite().ExecuteNonQuery();
		}

		/// <summary>
		/// SQLite gives integers as Int64; Jet and SQL Server give COUNT as Int32, which the
		/// callers cast to int.
		/// </summary>
		public object ExecuteScalar()
		{
			object value = ToSqlite().ExecuteScalar();
			if (value is long)
				return Convert.ToInt32(value);
			return value;
		}
	}

	internal class OleDbDataReader
	{
		private readonly SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public bool Read()
		{
			return reader.Read();
		}

		public object this[string name]
		{
			get { return reader[name]; }
		}

		public object this[int i]
		{
			get { return reader[i]; }
		}

		public void Close()
		{
			reader.Close();
		}
	}

	internal class OleDbDataAdapter
	{
		private readonly SqliteDataAdapter sqlite = new SqliteDataAdapter();

		public OleDbCommand SelectCommand { get; set; }

		public OleDbDataAdapter()
		{
		}

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public DataTableMappingCollection TableMappings
		{
			get { return sqlite.TableMappings; }
		}

		public int Fill(DataTable dataTable)
		{
			return Fill(delegate { return sqlite.Fill(dataTable); });
		}

		public int Fill(DataSet dataSet)
		{
			return Fill(delegate { return sqlite.Fill(dataSet); });
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return Fill(delegate { return sqlite.Fill(dataSet, srcTable); });
		}

		/// <summary>
		/// As OLE DB's adapter does, a closed connection is opened for the fill and closed again.
		/// </summary>
		private int Fill(Func<int> fill)
		{
			OleDbConnection connection = SelectCommand.Connection;
			bool closed = connection.State == ConnectionState.Closed;
			if (closed)
				connection.Open();
			try
			{
				sqlite.SelectCommand = SelectCommand.ToSqlite();
				return fill();
			}
			finally
			{
				if (closed)
					connection.Close();
			}
		}
	}
}
