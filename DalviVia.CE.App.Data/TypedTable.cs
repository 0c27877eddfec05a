using System;
using System.Data;
using System.Data.SqlServerCe;

namespace DalviVia.CE.App.Data
{
	/// <summary>
	/// The base of the hand-written typed tables: named, typed columns and rows of TRow.
	/// </summary>
	public abstract class TypedTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
	{
		private readonly Func<DataRowBuilder, TRow> _newRow;

		/// <param name="columns">Pairs of column name and type.</param>
		protected TypedTable(string tableName, Func<DataRowBuilder, TRow> newRow, params object[] columns)
			: base()
		{
			TableName = tableName;
			_newRow = newRow;
			for (int i = 0; i < columns.Length; i += 2)
			{
				Columns.Add((string)columns[i], (Type)columns[i + 1]);
			}
		}

		public TRow this[int index]
		{
			get { return (TRow)Rows[index]; }
		}

		public int Count
		{
			get { return Rows.Count; }
		}

		protected override Type GetRowType()
		{
			return typeof(TRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return _newRow(builder);
		}
	}

	/// <summary>
	/// The base of the hand-written typed rows: a null column reads as the type's default.
	/// </summary>
	public abstract class TypedRow : DataRow
	{
		protected TypedRow(DataRowBuilder builder)
			: base(builder)
		{
		}

		protected T Get<T>(string column)
		{
			var value = this[column];
			return value == DBNull.Value ? default(T) : (T)value;
		}

		protected void Set(string column, object value)
		{
			this[column] = value ?? DBNull.Value;
		}
	}

	/// <summary>
	/// The base of the hand-written table adapters: commands on Database's connection, with
	/// the values as parameters given as name and value pairs.
	/// </summary>
	public abstract class TableAdapter
	{
		public SqlCeConnection Connection { get; set; }

		protected SqlCeCommand Command(string sql, object[] parameters)
		{
			var command = new SqlCeCommand(sql, Connection);
			for (int i = 0; i < parameters.Length; i += 2)
			{
				command.Parameters.Add((string)parameters[i], parameters[i + 1]);
			}
			return command;
		}

		protected T Fill<T>(T table, string sql, params object[] parameters) where T : DataTable
		{
			using (var command = Command(sql, parameters))
			{
				new SqlCeDataAdapter(command).Fill(table);
			}
			return table;
		}

		protected int Execute(string sql, params object[] parameters)
		{
			using (var command = Command(sql, parameters))
			{
				return command.ExecuteNonQuery();
			}
		}

		protected object Scalar(string sql, params object[] parameters)
		{
			using (var command = Command(sql, parameters))
			{
				var value = command.ExecuteScalar();
				return value == DBNull.Value ? null : value;
			}
		}
	}
}
