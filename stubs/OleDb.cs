// 代替（スタンドイン）: System.Data.OleDb（Jet / Microsoft Access）は Linux の Mono では動かないため、
// プログラムが呼ぶクラスとメンバだけを同じ名前で用意し、処理は Mono.Data.Sqlite（SQLite）へ渡す。
// 接続文字列の Data Source のファイルを SQLite のデータベースとして開く（無ければ失敗）。
// Jet の書式は SQLite の書式に直す: @名前 のパラメータは位置で結び付く ? に、#yyyy/MM/dd# の日付は
// Mono.Data.Sqlite が DateTime を保存する文字列 'yyyy-MM-dd HH:mm:ss' にする。
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// OleDbConnection の代替
	/// </summary>
	public class OleDbConnection
	{
		public string ConnectionString;

		internal SqliteConnection Connection;

		public OleDbConnection()
		{
		}

		public OleDbConnection(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public void Open()
		{
			Match m = Regex.Match(this.ConnectionString ?? "", "Data Source=\"?([^\";]*)\"?", RegexOptions.IgnoreCase);
			if (!m.Success || !File.Exists(m.Groups[1].Value))
			{
				throw new OleDbException("データベース '" + m.Groups[1].Value + "' が見つかりません。");
			}
			this.Connection = new SqliteConnection("Data Source=" + m.Groups[1].Value);
			this.Connection.Open();
		}

		public void Close()
		{
			if (this.Connection != null)
			{
				this.Connection.Close();
				this.Connection = null;
			}
		}
	}

	/// <summary>
	/// OleDbCommand の代替
	/// </summary>
	public class OleDbCommand
	{
		public string CommandText;
		public OleDbConnection Connection;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.CommandText = commandText;
			this.Connection = connection;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand command = this.ToSqlite())
			{
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Jet の SQL を SQLite のコマンドにする。パラメータは出現順に結び付け、余りは使わない。
		/// </summary>
		internal SqliteCommand ToSqlite()
		{
			string text = Regex.Replace(this.CommandText, "#([^#]+)#", m => "'" +
				DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss") + "'");
			int count = 0;
			text = Regex.Replace(text, @"@[^\s,()=]+", m => { count++; return "?"; });
			SqliteCommand command = new SqliteCommand(text, this.Connection == null ? null : this.Connection.Connection);
			for (int i = 0; i < count && i < this.Parameters.Count; i++)
			{
				command.Parameters.Add(new SqliteParameter { Value = this.Parameters[i].Value });
			}
			return command;
		}
	}

	/// <summary>
	/// OleDbParameter の代替
	/// </summary>
	public class OleDbParameter
	{
		public string ParameterName;
		public object Value;

		public OleDbParameter(string name, object value)
		{
			this.ParameterName = name;
			this.Value = value;
		}
	}

	/// <summary>
	/// OleDbParameterCollection の代替
	/// </summary>
	public class OleDbParameterCollection : CollectionBase
	{
		public OleDbParameter this[int index]
		{
			get { return (OleDbParameter)this.List[index]; }
		}

		public OleDbParameter Add(OleDbParameter parameter)
		{
			this.List.Add(parameter);
			return parameter;
		}
	}

	/// <summary>
	/// OleDbDataAdapter の代替
	/// </summary>
	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;
		public OleDbCommand InsertCommand;
		public OleDbCommand UpdateCommand;
		public OleDbCommand DeleteCommand;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
		{
			this.SelectCommand = new OleDbCommand(selectCommandText, connection);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			using (SqliteDataAdapter adapter = new SqliteDataAdapter(this.SelectCommand.ToSqlite()))
			{
				return adapter.Fill(dataSet, srcTable);
			}
		}

		public int Fill(DataTable dataTable)
		{
			using (SqliteDataAdapter adapter = new SqliteDataAdapter(this.SelectCommand.ToSqlite()))
			{
				return adapter.Fill(dataTable);
			}
		}

		public int Update(DataTable dataTable)
		{
			using (SqliteDataAdapter adapter = new SqliteDataAdapter(this.SelectCommand.ToSqlite()))
			{
				adapter.InsertCommand = this.InsertCommand == null ? null : this.InsertCommand.ToSqlite();
				adapter.UpdateCommand = this.UpdateCommand == null ? null : this.UpdateCommand.ToSqlite();
				adapter.DeleteCommand = this.DeleteCommand == null ? null : this.DeleteCommand.ToSqlite();
				return adapter.Update(dataTable);
			}
		}
	}

	/// <summary>
	/// OleDbException の代替
	/// </summary>
	public class OleDbException : Exception
	{
		public OleDbException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// OleDbType の代替
	/// </summary>
	public enum OleDbType
	{
		/// <summary>
		/// Only VarChar is defined in this stub, with the same value 200 as in the real OleDbType
		/// enum, which has many more members.
		/// </summary>
		VarChar = 200
	}
}
