// Stand-in for the maker's framework (Ixlelin.Framework.Util): request and text helpers, the trace
// log, captions and settings read from the framework tables.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	public static class Util
	{
		public static bool IsNullOrEmpty(string cValue)
		{
			return string.IsNullOrEmpty(cValue == null ? null : cValue.Trim());
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText ?? ""));
		}

		/// <summary>A value of the current request (query string or form), "" when absent.</summary>
		public static string XRequest(string cName)
		{
			HttpContext context = HttpContext.Current;
			return context == null ? "" : context.Request[cName] ?? "";
		}

		/// <summary>The database named by the application's setting DbName; outside a host
		/// (as in the tests) UID02174A.db beside the assemblies.</summary>
		public static string DbName()
		{
			return (HttpRuntime.AppDomainAppId == null ? null : ConfigurationManager.AppSettings["DbName"]) ?? "UID02174A.db";
		}
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string cFile, string cText)
		{
			if (IXLELIN_DEBUG_LOG)
				Console.Error.WriteLine("DEBUG " + cFile + ": " + cText);
		}

		public static void Error(string cFile, object objError)
		{
			Console.Error.WriteLine("ERROR " + cFile + ": " + objError);
		}
	}

	/// <summary>Splits "k=v" pairs; with DecodeBase64 each piece is Base64 text of "k=v".</summary>
	public class Spliter
	{
		private readonly string _Text;
		private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();
		public char Separator { get; set; } = ';';
		public char Separatorb { get; set; } = '=';
		public bool DecodeBase64 { get; set; }

		public Spliter(string cText)
		{
			_Text = cText ?? "";
		}

		public void Split()
		{
			_Values.Clear();
			foreach (string piece in _Text.Split(Separator))
			{
				string pair = piece;
				if (DecodeBase64)
				{
					try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(piece)); }
					catch (FormatException) { continue; }
				}
				int at = pair.IndexOf(Separatorb);
				if (at > 0)
					_Values[pair.Substring(0, at)] = pair.Substring(at + 1);
			}
		}

		public string this[string cName]
		{
			get { string value; return _Values.TryGetValue(cName, out value) ? value : ""; }
		}
	}

	public class XConvert
	{
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }

		public string ToString(string cValue)
		{
			return cValue ?? "";
		}

		/// <summary>A date and time as text; an unset date gives "".</summary>
		public string ToDateTimeString(DateTime dValue)
		{
			return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>Captions from ZZCAPTION; a label with no row shows its id.</summary>
	public class ZZCaptions
	{
		private readonly Dictionary<string, string> _Captions = new Dictionary<string, string>();
		public string DbName { get; set; } = "";

		public void LoadCaption()
		{
			_Captions.Clear();
			foreach (Dictionary<string, object> row in new StreamContext(DbName).Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
				_Captions[row["UID_CODE"] + "/" + row["LABEL_ID"]] = Convert.ToString(row["CAPTION"]);
		}

		public string Caption(string cUID_CODE, string cLabel_ID)
		{
			string caption;
			return _Captions.TryGetValue(cUID_CODE + "/" + cLabel_ID, out caption) ? caption : cLabel_ID;
		}
	}

	/// <summary>YES/NO settings from ZZSETTING; the caller's default when absent.</summary>
	public class ZZSetting
	{
		public string ZZLOGON_ID { get; set; } = "";
		public StreamContext Trans { get; set; }

		public bool getBoolean(string cSetting_Code, string cDefault)
		{
			List<Dictionary<string, object>> rows = Trans.Rows("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", cSetting_Code);
			string value = rows.Count > 0 ? Convert.ToString(rows[0]["SETTING_VALUE"]) : cDefault;
			return value.Trim().ToUpperInvariant() == "YES";
		}
	}
}
