// Replacement for Mono.Data.SqliteClient, which no registry serves here. It hands the work on to the
// Microsoft.Data.Sqlite package, adding what the game's callers rely on: the "URI=file:<path>"
// connection string, a command whose text may change (or run again) while a reader from it is still
// open, and a reader whose columns read as null where the value is SQL NULL.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Mono.Data.SqliteClient
{
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
	{
		public SqliteConnection(string connectionString) : base(ToDataSource(connectionString)) { }

		private static string ToDataSource(string connectionString)
		{
			const string prefix = "URI=file:";
			return connectionString.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
				? "Data Source=" + connectionString.Substring(prefix.Length)
				: connectionString;
		}

		public override Microsoft.Data.Sqlite.SqliteCommand CreateCommand() { return new SqliteCommand { Connection = this }; }
	}

	public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
	{
		private DbDataReader openReader;

		private void CloseReader()
		{
			openReader?.Dispose();
			openReader = null;
		}

		public override string CommandText
		{
			get { return base.CommandText; }
			set { CloseReader(); base.CommandText = value; }
		}

		public override int ExecuteNonQuery() { CloseReader(); return base.ExecuteNonQuery(); }

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			CloseReader();
			return openReader = new SqliteDataReader(base.ExecuteReader(behavior));
		}
	}

	/// <summary>Reads through Microsoft.Data.Sqlite's reader; a column holding SQL NULL reads as null.</summary>
	public class SqliteDataReader : DbDataReader
	{
		private readonly DbDataReader inner;
		internal SqliteDataReader(DbDataReader inner) { this.inner = inner; }

		private static object Value(object v) { return v is DBNull ? null : v; }
		public override object this[string name] { get { return Value(inner[name]); } }
		public override object this[int ordinal] { get { return Value(inner[ordinal]); } }
		public override bool Read() { return inner.Read(); }
		public override bool NextResult() { return inner.NextResult(); }
		public override void Close() { inner.Close(); }
		public override int Depth { get { return inner.Depth; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }
		public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override string GetString(int ordinal) { return inner.GetString(ordinal); }
		public override object GetValue(int ordinal) { return Value(inner.GetValue(ordinal)); }
		public override int GetValues(object[] values) { return inner.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
		public override IEnumerator GetEnumerator() { return ((IEnumerable)inner).GetEnumerator(); }
		protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
	}
}
