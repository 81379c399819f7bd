// Stand-in for the maker's framework (Ixlelin.Framework): the request handler base and the small
// value types that the screen's action and model share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	/// <summary>The host calls the screen as an IHttpHandler: OnInit, Process, then Render.</summary>
	public abstract class BaseAction : IHttpHandler
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			OnInit(objHttpContext);
			Process();
			Render(new HtmlTextWriter(objHttpContext.Response.Output));
		}

		/// <summary>Dispatches ZZEventArgs, "ACTION" or "ACTION,CODE", to its handler.</summary>
		public virtual void Process()
		{
			string[] parts = (ZZEventArgs ?? "").Split(new char[] { ',' }, 2);
			string action = parts[0].Trim();
			string code = parts.Length > 1 ? parts[1].Trim() : "";
			switch (action)
			{
				case "":
				case "RETRIEVE":
					OnRetrieve(code);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "ADDNEW":
					OnAddNew();
					break;
				case "UPDATE":
					OnUpdate();
					break;
				case "DELETE":
					OnDelete();
					break;
				default:
					OnUserDef(action, code);
					break;
			}
		}

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
	}

	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
	}

	/// <summary>Named values; a missing name reads as "".</summary>
	public class VContexts
	{
		private readonly Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public VContexts() { }

		public VContexts(Dictionary<string, object> row)
		{
			foreach (KeyValuePair<string, object> pair in row)
				_Values[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
		}

		public string this[string cName]
		{
			get { string value; return _Values.TryGetValue(cName, out value) && value != null ? value : ""; }
			set { _Values[cName] = value; }
		}

		public int Count
		{
			get { return _Values.Count; }
		}

		public string getValue(string cName)
		{
			return this[cName];
		}

		public int getInteger(string cName)
		{
			int value;
			return int.TryParse(this[cName], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public bool getBoolean(string cName)
		{
			string value = this[cName].Trim().ToUpperInvariant();
			return value == "1" || value == "Y" || value == "YES" || value == "TRUE";
		}

		/// <summary>The values as a query string, the form they take in a hidden field.</summary>
		public override string ToString()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in _Values)
				pairs.Add(HttpUtility.UrlEncode(pair.Key) + "=" + HttpUtility.UrlEncode(pair.Value));
			return string.Join("&", pairs);
		}

		public static VContexts Parse(string cText)
		{
			VContexts contexts = new VContexts();
			System.Collections.Specialized.NameValueCollection values = HttpUtility.ParseQueryString(cText ?? "");
			foreach (string key in values.AllKeys)
				if (key != null)
					contexts[key] = values[key];
			return contexts;
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; } = "";
		public string Events { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";
		/// <summary>Most rows to read; 0 reads them all.</summary>
		public int Top { get; set; }
		public VContexts Data { get; set; } = new VContexts();
	}

	/// <summary>A rule's refusal: the field or screen, the rule's word, and a reference value.</summary>
	public class LogisticException : Exception
	{
		public string Name { get; private set; }
		public string Logistic { get; private set; }
		public string Refx { get; private set; }

		public LogisticException(string cName, string cLogistic, string cRefx)
			: base(cName + " " + cLogistic + " " + cRefx)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}
}

namespace Ixlelin.Framework.Exceptions
{
	// A namespace only exists for another assembly when a type stands in it.
	internal static class NamespaceMarker
	{
	}
}
