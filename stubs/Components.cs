// Stand-in for the maker's framework (Ixlelin.Framework.UI): the form, its components and the
// status fields that round-trip through the page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>A form field. Editable when its STATUS_CODE list holds the view status,
	/// read-only otherwise, a hidden input when HIDDEN.</summary>
	public abstract class AComponent
	{
		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string Caption { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string OnBlurEvents { get; set; } = "";
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		public bool Compulsory { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }

		internal bool Editable(string cViewStatus)
		{
			return STATUS_CODE.Split(',').Select(s => s.Trim()).Contains(cViewStatus == "" ? "VIEW" : cViewStatus);
		}

		internal virtual bool Hidden
		{
			get { return STATUS_CODE == "HIDDEN"; }
		}

		internal void Render(HtmlTextWriter w, string cViewStatus)
		{
			if (Hidden)
			{
				w.Write(Html.Input("hidden", Name, Text, ""));
				return;
			}
			w.Write("<div class=\"zzfield\"><label for=\"" + Html.Attr(Name) + "\">" + HttpUtility.HtmlEncode(Caption)
				+ (Compulsory ? " *" : "") + "</label> ");
			w.Write(Control(Editable(cViewStatus) ? "class=\"zzin\"" : "class=\"zzin\" readonly"));
			w.Write("</div>\n");
		}

		internal virtual string Control(string cAttributes)
		{
			return Html.Input("text", Name, Text, cAttributes + (Length > 0 ? " maxlength=\"" + Length + "\"" : ""));
		}
	}

	public class WebTextBox : AComponent { }

	public class WebMemoBox : AComponent
	{
		internal override string Control(string cAttributes)
		{
			return "<textarea id=\"" + Html.Attr(Name) + "\" name=\"" + Html.Attr(Name) + "\" " + cAttributes + ">"
				+ HttpUtility.HtmlEncode(Text) + "</textarea>";
		}
	}

	/// <summary>A display field: always read-only, and not read back from the request.</summary>
	public class WebCaption : AComponent
	{
		internal override string Control(string cAttributes)
		{
			return Html.Input("text", Name, Text, "readonly");
		}
	}

	public class WebHideBox : AComponent
	{
		internal override bool Hidden
		{
			get { return true; }
		}
	}

	public class WebDateBox : AComponent
	{
		internal override string Control(string cAttributes)
		{
			return Html.Input("date", Name, Text, cAttributes);
		}
	}

	public class WebFloatBox : AComponent
	{
		internal override string Control(string cAttributes)
		{
			string step = Decimal_Point > 0 ? (1 / Math.Pow(10, Decimal_Point)).ToString(CultureInfo.InvariantCulture) : "1";
			return Html.Input("number", Name, Text, cAttributes + " step=\"" + step + "\"");
		}
	}

	public class WebCheckBox : AComponent
	{
		internal override string Control(string cAttributes)
		{
			bool on = Text == "Y" || Text == "1";
			return Html.Input("checkbox", Name, "Y", cAttributes.Replace("readonly", "onclick=\"return false\"") + (on ? " checked" : ""));
		}
	}

	/// <summary>The lookup box's text; the column choice hangs on XWebOption.</summary>
	public class WebLookup
	{
		public string Text { get; set; } = "";
		/// <summary>A stand-in: kept, not used.</summary>
		public string UGET_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebOption XWebOption { get; set; }
	}

	/// <summary>The lookup's column choice; a hidden input holding the first choice when HIDDEN.</summary>
	public class WebOption
	{
		internal readonly List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();
		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";

		public void Add(string cValue, string cCaption)
		{
			Options.Add(new KeyValuePair<string, string>(cValue, cCaption));
		}

		internal void Render(HtmlTextWriter w)
		{
			if (STATUS_CODE == "HIDDEN")
			{
				w.Write(Html.Input("hidden", Name, Options.Select(o => o.Key).FirstOrDefault() ?? "", ""));
				return;
			}
			w.Write("<select id=\"" + Html.Attr(Name) + "\" name=\"" + Html.Attr(Name) + "\">");
			foreach (KeyValuePair<string, string> option in Options)
				w.Write("<option value=\"" + Html.Attr(option.Key) + "\"" + (option.Key == Text ? " selected" : "") + ">"
					+ HttpUtility.HtmlEncode(option.Value) + "</option>");
			w.Write("</select>");
		}
	}

	public class XForm
	{
		internal readonly List<AComponent> Objects = new List<AComponent>();
		internal readonly List<AComponent> AuthObjects = new List<AComponent>();
		public string UID_CODE { get; set; } = "";
		public string DbName { get; set; } = "";

		public void AddObject(AComponent objComponent)
		{
			Objects.Add(objComponent);
		}

		/// <summary>A field shown after the Index-ordered ones, for logons cleared to see it.</summary>
		public void AuthObject(AComponent objComponent)
		{
			AuthObjects.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> objDepends)
		{
		}

		internal IEnumerable<AComponent> All
		{
			get { return Objects.OrderBy(o => o.Index).Concat(AuthObjects); }
		}
	}

	/// <summary>The window's status fields, read from the request and written back as hidden inputs.</summary>
	public class XStatus
	{
		internal static readonly string[] StatusKeys = { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE",
			"ZZVIEW_STAGEU_CODE", "ZZXUID_CODE", "ZZUSQL_CODE", "IsPostBack" };
		internal static readonly string[] EventKeys = { "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage" };
		private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

		public void OnInit(HttpContext objHttpContext)
		{
			foreach (string key in StatusKeys.Concat(EventKeys))
				_Values[key] = objHttpContext.Request[key] ?? "";
		}

		public string this[string cName]
		{
			get { string value; return _Values.TryGetValue(cName, out value) ? value : ""; }
			set { _Values[cName] = value ?? ""; }
		}
	}

	internal static class Html
	{
		public static string Attr(string cText)
		{
			return HttpUtility.HtmlAttributeEncode(cText ?? "");
		}

		public static string Input(string cType, string cName, string cValue, string cAttributes)
		{
			return "<input type=\"" + cType + "\" id=\"" + Attr(cName) + "\" name=\"" + Attr(cName) + "\" value=\""
				+ Attr(cValue) + "\" " + cAttributes + ">";
		}
	}
}
