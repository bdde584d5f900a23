/*
 * Keeps agency variables in the SQLite table AgencyVariables. Each AgencyVariables instance holds
 * one row's fields, and every load, insert, update and delete goes through Execute, which opens a
 * connection from ServerApplication.OpenDatabase, binds all seven fields as parameters and hands
 * the command to a delegate that reads or writes. A value equal to its NullDefault is bound as
 * NULL, and Fill turns NULL back into that default. AgencyVariablesCollection reads every row with
 * the same select and Fill. Set Name or the key first, because the loads, the update and the
 * delete filter on the current field value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using Welririx.Core.Configuration;

namespace Welririx.Core.AgencyVariables
{
	/// <summary>
	/// The type of an agency variable's value; stored as its number.
	/// </summary>
	public enum VariableType
	{
		/// <summary>
		/// Fill casts the stored number back to this enum, so existing rows depend on these numbers
		/// staying as they are.
		/// </summary>
		String = 0,
		Int = 1,
		Float = 2,
		DateTime = 3
	}

	/// <summary>
	/// One agency variable: a unique name, a type and one value of that type.
	/// </summary>
	public interface IAgencyVariables
	{
		object PrimaryKey { get; set; }
		int VariableKey { get; }
		String Name { get; set; }
		VariableType Type { get; set; }
		String ValueAsString { get; set; }
		int ValueAsInt { get; set; }
		double ValueAsFloat { get; set; }
		DateTime ValueAsDateTime { get; set; }
		void Clear();
		Result LoadByKey();
		Result LoadByID();
		Result CreateAgencyVariable();
		Result ModifyAgencyVariable(bool p_Changed);
		Result RemoveAgencyVariable();
	}

	/// <summary>
	/// The stored agency variables, by name.
	/// </summary>
	public interface IAgencyVariablesCollection : IEnumerable
	{
		Result Load();
		bool Remove(IAgencyVariables p_Variable);
	}

	/// <summary>
	/// An agency variable kept in the AgencyVariables table; a NullDefault value is stored as NULL.
	/// </summary>
	public class AgencyVariables : IAgencyVariables
	{
		#region Members
		/// <summary>
		/// Fill reads columns by index, so it relies on this column order (0 to 6); the trailing
		/// space lets a WHERE or ORDER BY clause be appended directly.
		/// </summary>
		internal const String m_Select = "SELECT VariableKey, Name, Type, ValueAsString, ValueAsInt, ValueAsFloat, ValueAsDateTime FROM AgencyVariables ";
		private int m_VariableKey;
		private String m_Name;
		private VariableType m_Type;
		private String m_ValueAsString;
		private int m_ValueAsInt;
		private double m_ValueAsFloat;
		private DateTime m_ValueAsDateTime;
		#endregion

		public AgencyVariables()
		{
			Clear();
		}

		#region Properties
		public object PrimaryKey
		{
			get { return m_VariableKey; }
			// Convert.ToInt32 accepts any convertible key, for example a long or the string "42".
			set { m_VariableKey = Convert.ToInt32(value); }
		}

		public int VariableKey { get { return m_VariableKey; } }
		public String Name { get { return m_Name; } set { m_Name = value; } }
		public VariableType Type { get { return m_Type; } set { m_Type = value; } }
		public String ValueAsString { get { return m_ValueAsString; } set { m_ValueAsString = value; } }
		public int ValueAsInt { get { return m_ValueAsInt; } set { m_ValueAsInt = value; } }
		public double ValueAsFloat { get { return m_ValueAsFloat; } set { m_ValueAsFloat = value; } }
		public DateTime ValueAsDateTime { get { return m_ValueAsDateTime; } set { m_ValueAsDateTime = value; } }
		#endregion

		#region Methods
		/// <summary>
		/// Resets the key, the name, the type and every value to its default.
		/// </summary>
		public void Clear()
		{
			m_VariableKey = 0;
			// After Clear, every value is at its NullDefault, so Execute binds it as NULL until a
			// real value is set.
			m_Name = NullDefault.StringDefault;
			m_Type = VariableType.String;
			m_ValueAsString = NullDefault.StringDefault;
			m_ValueAsInt = NullDefault.IntDefault;
			m_ValueAsFloat = NullDefault.DoubleDefault;
			m_ValueAsDateTime = NullDefault.DateTimeDefault;
		}

		public Result LoadByKey()
		{
			// Filters on the current VariableKey, set through PrimaryKey; if no row matches, it
			// returns NoDataFound and leaves the fields unchanged.
			return Load("WHERE VariableKey = @VariableKey");
		}

		/// <summary>
		/// Loads the variable whose name is Name.
		/// </summary>
		public Result LoadByID()
		{
			return Load("WHERE Name = @Name");
		}

		public Result CreateAgencyVariable()
		{
			return Execute("INSERT INTO AgencyVariables (Name, Type, ValueAsString, ValueAsInt, ValueAsFloat, ValueAsDateTime) " +
				"VALUES (@Name, @Type, @ValueAsString, @ValueAsInt, @ValueAsFloat, @ValueAsDateTime); SELECT last_insert_rowid();",
				delegate(SqliteCommand p_Command)
				{
					// The insert and SELECT last_insert_rowid() run as one command; ExecuteScalar
					// returns the new rowid, which becomes this variable's key.
					m_VariableKey = Convert.ToInt32(p_Command.ExecuteScalar());
					return Result.Success;
				});
		}

		/// <summary>
		/// Writes the variable back; with p_Changed false nothing is written.
		/// </summary>
		public Result ModifyAgencyVariable(bool p_Changed)
		{
			if (!p_Changed)
			{
				return Result.Success;
			}
			// Writes every column, keyed on VariableKey; if no row has that key, nothing changes
			// and the result is still Success.
			return Execute("UPDATE AgencyVariables SET Name = @Name, Type = @Type, ValueAsString = @ValueAsString, ValueAsInt = @ValueAsInt, " +
				"ValueAsFloat = @ValueAsFloat, ValueAsDateTime = @ValueAsDateTime WHERE VariableKey = @VariableKey", NonQuery);
		}

		public Result RemoveAgencyVariable()
		{
			return Execute("DELETE FROM AgencyVariables WHERE VariableKey = @VariableKey", NonQuery);
		}
		#endregion

		#region Storage
		private Result Load(String p_Where)
		{
			return Execute(m_Select + p_Where, delegate(SqliteCommand p_Command)
			{
				using (SqliteDataReader reader = p_Command.ExecuteReader())
				{
					// Only the first matching row is used; NoDataFound has Information severity,
					// so IsSuccess stays true.
					if (!reader.Read())
					{
						return Result.NoDataFound;
					}
					Fill(reader);
					return Result.Success;
				}
			});
		}

		private static Result NonQuery(SqliteCommand p_Command)
		{
			p_Command.ExecuteNonQuery();
			return Result.Success;
		}

		/// <summary>
		/// Takes the row's columns, in the order of m_Select; NULL becomes the NullDefault.
		/// </summary>
		internal void Fill(SqliteDataReader p_Reader)
		{
			// Convert copes with whatever integer width the provider returns for these columns.
			m_VariableKey = Convert.ToInt32(p_Reader.GetValue(0));
			m_Name = p_Reader.GetString(1);
			m_Type = (VariableType)Convert.ToInt32(p_Reader.GetValue(2));
			// A NULL column becomes the NullDefault, so it reads the same as a value that was
			// stored as its sentinel.
			m_ValueAsString = p_Reader.IsDBNull(3) ? NullDefault.StringDefault : p_Reader.GetString(3);
			m_ValueAsInt = p_Reader.IsDBNull(4) ? NullDefault.IntDefault : Convert.ToInt32(p_Reader.GetValue(4));
			m_ValueAsFloat = p_Reader.IsDBNull(5) ? NullDefault.DoubleDefault : p_Reader.GetDouble(5);
			m_ValueAsDateTime = p_Reader.IsDBNull(6) ? NullDefault.DateTimeDefault : p_Reader.GetDateTime(6);
		}

		/// <summary>
		/// Runs p_Sql with this variable's fields as parameters; a unique violation comes back as C3493999.
		/// </summary>
		internal Result Execute(String p_Sql, Func<SqliteCommand, Result> p_Action)
		{
			try
			{
				using (SqliteConnection connection = ServerApplication.OpenDatabase())
				using (SqliteCommand command = new SqliteCommand(p_Sql, connection))
				{
					// All seven parameters are bound on every command, even those the SQL does not
					// name.
					command.Parameters.AddWithValue("@VariableKey", m_VariableKey);
					command.Parameters.AddWithValue("@Name", m_Name);
					command.Parameters.AddWithValue("@Type", (int)m_Type);
					// Stored maps a sentinel to NULL, so a ValueAsInt of int.MinValue is bound as
					// NULL and 5 as 5; Name skips Stored, so an empty name is stored as "".
					command.Parameters.AddWithValue("@ValueAsString", Stored(m_ValueAsString));
					command.Parameters.AddWithValue("@ValueAsInt", Stored(m_ValueAsInt));
					command.Parameters.AddWithValue("@ValueAsFloat", Stored(m_ValueAsFloat));
					command.Parameters.AddWithValue("@ValueAsDateTime", Stored(m_ValueAsDateTime));
					return p_Action(command);
				}
			}
			catch (SqliteException ex)
			{
				// Any constraint failure maps to C3493999, and other SqliteExceptions get code 0;
				// both have Error severity, and other exception types propagate.
				return new Result(ex.ErrorCode == SQLiteErrorCode.Constraint ? Codes.C3493999 : 0, ResultSeverity.Error, ex.Message, ex);
			}
		}

		private static object Stored(object p_Value)
		{
			// The value is compared with the NullDefault of its runtime type, so "" and
			// double.MinValue become DBNull while 2.5 stays 2.5.
			return p_Value.Equals(NullDefault.For(p_Value.GetType())) ? DBNull.Value : p_Value;
		}
		#endregion
	}

	/// <summary>
	/// All stored agency variables, ordered by name.
	/// </summary>
	public class AgencyVariablesCollection : List<IAgencyVariables>, IAgencyVariablesCollection
	{
		public Result Load()
		{
			// Clearing first makes a reload replace the list; if a read fails partway, the rows
			// already added stay and the error Result is returned.
			Clear();
			// A blank AgencyVariables serves only for Execute; this SELECT uses none of its bound
			// parameters.
			return new AgencyVariables().Execute(AgencyVariables.m_Select + "ORDER BY Name", delegate(SqliteCommand p_Command)
			{
				using (SqliteDataReader reader = p_Command.ExecuteReader())
				{
					while (reader.Read())
					{
						AgencyVariables variable = new AgencyVariables();
						variable.Fill(reader);
						Add(variable);
					}
				}
				return Result.Success;
			});
		}
	}
}
