using System;

namespace Welririx.Core
{
	/// <summary>
	/// How grave a Result is; a Result is a success below Warning.
	/// </summary>
	public enum ResultSeverity
	{
		Success = 0,
		Information = 1,
		Warning = 2,
		Error = 3
	}

	/// <summary>
	/// Result codes that storage reports and the applets test for.
	/// </summary>
	public class Codes
	{
		/// <summary>The record still has derived records.</summary>
		public const long C3493998 = 3493998;
		/// <summary>A unique key was violated.</summary>
		public const long C3493999 = 3493999;
	}

	/// <summary>
	/// Values that stand for a stored NULL.
	/// </summary>
	public class NullDefault
	{
		public const int IntDefault = int.MinValue;
		public const double DoubleDefault = double.MinValue;
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
		public const string StringDefault = "";

		/// <summary>
		/// The null default of a value type: int, double, DateTime, else the string one.
		/// </summary>
		public static object For(Type p_Type)
		{
			if (p_Type == typeof(int)) return IntDefault;
			if (p_Type == typeof(double)) return DoubleDefault;
			if (p_Type == typeof(DateTime)) return DateTimeDefault;
			return StringDefault;
		}
	}

	/// <summary>
	/// The outcome of an operation: a code, a severity, a message and the exception behind it.
	/// </summary>
	public class Result
	{
		#region Members
		public static readonly Result Success = new Result(0, ResultSeverity.Success, "");
		/// <summary>A load that found no row; still a success.</summary>
		public static readonly Result NoDataFound = new Result(0, ResultSeverity.Information, "No data found.");

		private readonly long m_Code;
		private readonly ResultSeverity m_Severity;
		private readonly String m_Message;
		private readonly Exception m_Exception;
		#endregion

		#region Constructors
		public Result(long p_Code, ResultSeverity p_Severity, String p_Message) : this(p_Code, p_Severity, p_Message, null)
		{
		}

		public Result(long p_Code, ResultSeverity p_Severity, String p_Message, Exception p_Exception)
		{
			m_Code = p_Code;
			m_Severity = p_Severity;
			m_Message = p_Message;
			m_Exception = p_Exception;
		}
		#endregion

		#region Properties
		public long Code { get { return m_Code; } }
		public ResultSeverity Severity { get { return m_Severity; } }
		public String Message { get { return m_Message; } }
		public Exception Exception { get { return m_Exception; } }
		public bool IsSuccess { get { return m_Severity < ResultSeverity.Warning; } }
		#endregion

		/// <summary>
		/// Keeps the more severe of the two results; the left one on a tie.
		/// </summary>
		public static Result operator +(Result p_Left, Result p_Right)
		{
			return p_Right.Severity > p_Left.Severity ? p_Right : p_Left;
		}
	}
}
