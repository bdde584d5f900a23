using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Resources;
using System.Security.Principal;
using Mono.Data.Sqlite;
using Welririx.Core.AgencyVariables;

namespace Welririx.Core.Configuration
{
	/// <summary>
	/// Reads the string resources of an owner class.
	/// </summary>
	public class LocalStrings
	{
		/// <summary>
		/// Puts the owner's string under p_Key into p_Text; NoDataFound leaves p_Text as it is.
		/// </summary>
		public Result LoadLocalString(ref String p_Text, object p_Owner, String p_Key)
		{
			Type owner = p_Owner.GetType();
			String text = new ResourceManager(owner.FullName, owner.Assembly).GetString(p_Key);
			if (text == null)
			{
				return Result.NoDataFound;
			}
			p_Text = text;
			return Result.Success;
		}
	}

	/// <summary>
	/// The application's services: strings, components, the agency variable table and the database.
	/// </summary>
	public class ServerApplication
	{
		#region Members
		private static readonly object m_Lock = new object();
		private static bool m_SchemaLoaded;
		private static Dictionary<String, IAgencyVariables> m_AgencyVarTable = new Dictionary<String, IAgencyVariables>();

		public static readonly LocalStrings Strings = new LocalStrings();
		#endregion

		/// <summary>
		/// The agency variables by name, as the rest of the application reads them.
		/// </summary>
		public static IDictionary<String, IAgencyVariables> AgencyVarTable
		{
			get { return m_AgencyVarTable; }
		}

		/// <summary>
		/// Creates the business component of the named class.
		/// </summary>
		public static object NewComponent(String p_TypeName, object p_Parent, IPrincipal p_User)
		{
			return Activator.CreateInstance(Type.GetType(p_TypeName, true));
		}

		/// <summary>
		/// Reloads the table of agency variables from storage.
		/// </summary>
		public static Result LoadAgencyVarTable(IPrincipal p_User)
		{
			AgencyVariablesCollection collection = new AgencyVariablesCollection();
			Result res = collection.Load();
			if (res.IsSuccess)
			{
				Dictionary<String, IAgencyVariables> table = new Dictionary<String, IAgencyVariables>();
				foreach (IAgencyVariables variable in collection)
				{
					table[variable.Name] = variable;
				}
				m_AgencyVarTable = table;
			}
			return res;
		}

		/// <summary>
		/// Opens the "Welririx" database; the first open runs App_Data/Schema.sql.
		/// </summary>
		public static SqliteConnection OpenDatabase()
		{
			SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Welririx"].ConnectionString);
			connection.Open();
			lock (m_Lock)
			{
				if (!m_SchemaLoaded)
				{
					String schema = Path.Combine((String)AppDomain.CurrentDomain.GetData("DataDirectory"), "Schema.sql");
					using (SqliteCommand command = new SqliteCommand(File.ReadAllText(schema), connection))
					{
						command.ExecuteNonQuery();
					}
					m_SchemaLoaded = true;
				}
			}
			return connection;
		}
	}
}
