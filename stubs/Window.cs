// Stand-in for the maker's framework (Ixlelin.Framework.UI): the window that renders one HTML form
// (toolbar, lookup, form, exceptions, grid and hidden fields), its panels, buttons and
// configuration read from the framework tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.UI
{
	/// <summary>Values kept across requests per screen, as hidden inputs "ZZPNL$uid$key".</summary>
	public class WebPanels
	{
		internal const string Prefix = "ZZPNL$";
		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		public string this[string cUID_CODE, string cKey]
		{
			get { string value; return Values.TryGetValue(cUID_CODE + "$" + cKey, out value) ? value : ""; }
			set { Values[cUID_CODE + "$" + cKey] = value ?? ""; }
		}

		public VContexts getVContexts(string cUID_CODE, string cKey)
		{
			return VContexts.Parse(this[cUID_CODE, cKey]);
		}

		public void setValue(string cUID_CODE, string cKey, VContexts objValue)
		{
			this[cUID_CODE, cKey] = objValue == null ? "" : objValue.ToString();
		}
	}

	/// <summary>The screen's tab: its panels, read back from the request.</summary>
	public class dbTab
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebPanels Panels { get; private set; } = new WebPanels();

		public void Create()
		{
			Panels = new WebPanels();
			HttpRequest request = HttpContext.Current.Request;
			string prefix = WebPanels.Prefix + UID_CODE + "$";
			foreach (string key in request.QueryString.AllKeys.Concat(request.Form.AllKeys))
				if (key != null && key.StartsWith(prefix))
					Panels[UID_CODE, key.Substring(prefix.Length)] = request[key];
		}
	}

	/// <summary>Button rows of ZZBTNS.</summary>
	public class WebBTNS : List<VContexts> { }

	/// <summary>The buttons of the sets in BTNS_CODE (";"-separated) and of BTN_CLASS_CODE when
	/// set, by ORDINAL; BTNS is null when there are none.</summary>
	public class ZZBTNS
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string BTN_CLASS_CODE { get; set; } = "";
		public string DATA_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebBTNS BTNS { get; private set; }

		public void Process()
		{
			List<object> args = BTNS_CODE.Split(';').Where(c => c != "").Cast<object>().ToList();
			string sql = "SELECT * FROM ZZBTNS WHERE BTNS_CODE IN ("
				+ string.Join(", ", args.Select((c, i) => "@p" + i)) + ")";
			if (BTN_CLASS_CODE != "")
			{
				sql += " AND BTN_CLASS_CODE = @p" + args.Count;
				args.Add(BTN_CLASS_CODE);
			}
			WebBTNS buttons = new WebBTNS();
			if (args.Count > 0)
				buttons.AddRange(Trans.Rows(sql + " ORDER BY ORDINAL", args.ToArray()).Select(r => new VContexts(r)));
			BTNS = buttons.Count > 0 ? buttons : null;
		}
	}

	public class dbToolbar
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string DATA_STATUS_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();

		public void Process()
		{
			ZZBTNS buttons = new ZZBTNS { BTNS_CODE = BTNS_CODE, UID_CODE = UID_CODE, DATA_STATUS_CODE = DATA_STATUS_CODE, Trans = Trans };
			buttons.Process();
			XWebBTNS = buttons.BTNS ?? new WebBTNS();
		}
	}

	/// <summary>The screen's user-defined fields (ZZCDF), by ORDINAL.</summary>
	public class ZZCDF
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE)
				.Select(r => new VContexts(r)).ToList();
		}
	}

	/// <summary>A stand-in: no dependency rules are rebuilt, so Depends stays empty.</summary>
	public class XDepend
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public List<VContexts> Depends { get; } = new List<VContexts>();

		public void Process() { }
	}

	/// <summary>A stand-in: only created.</summary>
	public class XOption
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
	}

	/// <summary>The grid: the rows of a stored query, a page at a time, each row picked by its PK_DATA.</summary>
	public class WebCellsPanel
	{
		private readonly List<string[]> _Clauses = new List<string[]>();
		public string ZZMUKI_EDITION { get; set; } = "";
		public string Name { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string USQL_CODE { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		public string Pointer_Value { get; set; } = "";
		public bool IsRender { get; set; }
		public bool WxfLook_Up { get; set; }
		public int PageSize { get; set; } = 15;
		public int Page { get; set; } = 1;
		public int PageCount { get; private set; } = 1;
		public StreamContext Trans { get; set; }
		public Wxf Data { get; private set; } = new Wxf();

		/// <summary>The grid's own state (its page), as kept in the panels.</summary>
		public VContexts VIEW_STATUS
		{
			get { VContexts status = new VContexts(); status["PAGE"] = Page.ToString(); return status; }
			set { if (value != null && value.getInteger("PAGE") > 0) Page = value.getInteger("PAGE"); }
		}

		public void OnInit(HttpContext objHttpContext)
		{
			int page;
			if (int.TryParse(objHttpContext.Request[Name + "_Page"], out page) && page > 0)
				Page = page;
		}

		public void AddXWhereClause(string cKind, string cColumns, string cValue)
		{
			_Clauses.Add(new string[] { cKind, cColumns, cValue });
		}

		public void Process()
		{
			if (ZZEventArgs == "RETRIEVE,LOOKUP")
				Page = 1;
			ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
			statement.Process(USQL_CODE);
			ZZQLite q = statement.oZZQLite;
			foreach (string[] clause in _Clauses)
				q.AddXWhereClause(clause[0], clause[1], clause[2]);
			q.Make();
			int count = Convert.ToInt32(Trans.Rows("SELECT COUNT(*) AS N FROM (" + q.SQLStatement + ")")[0]["N"]);
			PageCount = Math.Max(1, (count + PageSize - 1) / PageSize);
			Page = Math.Min(Math.Max(1, Page), PageCount);
			QueryRows rows = new QueryRows(Trans);
			rows.CommandText = q.SQLStatement + " LIMIT " + PageSize + " OFFSET " + (Page - 1) * PageSize;
			rows.Open();
			Data = Wxf.Load(q, rows, Trans);
			rows.Close();
		}

		internal void Render(HtmlTextWriter w)
		{
			if (!IsRender)
				return;
			w.Write("<table class=\"zzgrid\" id=\"" + Html.Attr(Name) + "\"><tr><th></th>");
			foreach (AttributeMapping column in Data.Columns)
				w.Write("<th>" + HttpUtility.HtmlEncode(column.Name) + "</th>");
			w.Write("</tr>\n");
			foreach (Dictionary<string, object> row in Data.Rows)
			{
				string pk = Convert.ToString(row["PK_DATA"]);
				w.Write("<tr" + (pk == Pointer_Value ? " class=\"Pointer_Value\"" : "") + " data-pk=\"" + Html.Attr(pk) + "\"><td>");
				if (WxfLook_Up)
					w.Write("<a href=\"#\" onclick=\"return zzPost('RETRIEVE,PICKUP','VIEW','" + Html.Attr(pk) + "')\">&gt;</a>");
				w.Write("</td>");
				foreach (AttributeMapping column in Data.Columns)
					w.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(row[column.Name])) + "</td>");
				w.Write("</tr>\n");
			}
			w.Write("</table>\n<div class=\"zzpager\">" + Html.Input("hidden", Name + "_Page", Page.ToString(), ""));
			for (int page = 1; page <= PageCount; page++)
				w.Write(page == Page ? " <b>" + page + "</b>"
					: " <a href=\"#\" onclick=\"return zzPage('" + Html.Attr(Name) + "'," + page + ")\">" + page + "</a>");
			w.Write("</div>\n");
		}
	}

	/// <summary>Renders the screen as one HTML form and loads its components from the request.</summary>
	public class Window
	{
		private const string Script = @"
function zzPost(a,s,o,clear){var f=document.getElementById('ZZForm');
 if(clear){var e=f.querySelectorAll('.zzform .zzin');for(var i=0;i<e.length;i++){e[i].value='';e[i].checked=false;}
  e=f.querySelectorAll('.zzform input[type=checkbox]');for(i=0;i<e.length;i++)e[i].value='Y';}
 f.ZZEventArgs.value=a;f.ZZEventStatus.value=s||'';f.ZZEventOpts.value=o||'';f.submit();return false;}
function zzPage(n,p){var f=document.getElementById('ZZForm');f.elements[n+'_Page'].value=p;f.submit();return false;}";
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private readonly List<XForm> _Forms = new List<XForm>();
		private readonly List<WebCellsPanel> _Grids = new List<WebCellsPanel>();
		private WebBTNS _Buttons = new WebBTNS();
		public string UID_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
		public string Template { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public XStatus WindowsStatus { get; set; } = new XStatus();
		public List<Ixlelin.Framework.LogisticException> Exceptions { get; set; } = new List<Ixlelin.Framework.LogisticException>();

		public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
		public void AddLookUp(WebLookup objLookup) { _Lookup = objLookup; }
		public void AddWebForm(XForm objForm) { _Forms.Add(objForm); }
		public void AddWxfPanel(WebCellsPanel objGrid) { _Grids.Add(objGrid); }
		public void AddToolBar(WebBTNS objButtons) { _Buttons = objButtons ?? new WebBTNS(); }

		/// <summary>Loads the form's fields (all but display captions), the lookup box and its
		/// column choice from the request. A grid loads its page in its own OnInit.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			HttpRequest request = objHttpContext.Request;
			bool postBack = (request["IsPostBack"] ?? "") != "";
			foreach (AComponent component in _Forms.SelectMany(f => f.All))
				if (!(component is WebCaption) && (postBack || request[component.Name] != null))
					component.Text = request[component.Name] ?? "";
			if (_Lookup != null)
			{
				_Lookup.Text = request["Txt_Quick_Value"] ?? "";
				if (_Lookup.XWebOption != null)
					_Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? "";
			}
		}

		public void Render(HtmlTextWriter w)
		{
			string path = HttpContext.Current == null ? "" : HttpContext.Current.Request.FilePath;
			w.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + HttpUtility.HtmlEncode(UID_CODE) + "</title>"
				+ "<style>.zzfield label{display:inline-block;width:14em}.Pointer_Value{background:#ffd}"
				+ "input[readonly],textarea[readonly]{background:#eee}.zzexceptions{color:#b00}</style>"
				+ "<script>" + Script + "</script></head><body>\n");
			w.Write("<form id=\"ZZForm\" method=\"post\" action=\"" + Html.Attr(path) + "\">\n");
			string status = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
			w.Write("<div class=\"zztabs\"><a href=\"#\" onclick=\"return zzPost('RETRIEVE,ACTIVETAB','VIEW')\">"
				+ HttpUtility.HtmlEncode(UID_CODE) + "</a> [" + HttpUtility.HtmlEncode(status) + "]</div>\n");
			w.Write("<div class=\"zztoolbar\">");
			foreach (VContexts button in _Buttons)
				if (button.getValue("VIEW_STATUS_CODE").Split(',').Contains(status))
					w.Write("<button type=\"button\" name=\"" + Html.Attr(button.getValue("BTN_CODE")) + "\" onclick=\"return zzPost('"
						+ Html.Attr(button.getValue("EVENT_ARGS")) + "','" + Html.Attr(button.getValue("EVENT_STATUS")) + "',''"
						+ (button.getValue("EVENT_ARGS") == "DEFAULT" ? ",true" : "") + ")\">"
						+ HttpUtility.HtmlEncode(button.getValue("CAPTION")) + "</button> ");
			w.Write("</div>\n");
			if (_Lookup != null)
			{
				w.Write("<div class=\"zzlookup\">" + Html.Input("text", "Txt_Quick_Value", _Lookup.Text, ""));
				if (_Lookup.XWebOption != null)
					_Lookup.XWebOption.Render(w);
				w.Write(" <button type=\"button\" onclick=\"return zzPost('RETRIEVE,LOOKUP','VIEW')\">Find</button></div>\n");
			}
			w.Write("<div class=\"zzform\">\n");
			foreach (AComponent component in _Forms.SelectMany(f => f.All))
				component.Render(w, VIEW_STATUS_CODE);
			w.Write("</div>\n<ul class=\"zzexceptions\">");
			foreach (Ixlelin.Framework.LogisticException exception in Exceptions)
				w.Write("<li>" + HttpUtility.HtmlEncode((exception.Name + " " + exception.Logistic + " " + exception.Refx).Trim()) + "</li>");
			w.Write("</ul>\n");
			foreach (WebCellsPanel grid in _Grids)
				grid.Render(w);
			WindowsStatus["IsPostBack"] = "Y";
			foreach (string key in XStatus.StatusKeys)
				w.Write(Html.Input("hidden", key, WindowsStatus[key], "") + "\n");
			foreach (string key in XStatus.EventKeys)
				w.Write(Html.Input("hidden", key, "", "") + "\n");
			foreach (KeyValuePair<string, string> panel in _Panels.Values)
				w.Write(Html.Input("hidden", WebPanels.Prefix + panel.Key, panel.Value, "") + "\n");
			w.Write("</form></body></html>\n");
			w.Flush();
		}
	}
}
