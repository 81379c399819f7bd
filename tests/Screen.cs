/*
 * Hosts the UID02174AUI handler in-process for the tests. Fresh rebuilds the database file.
 * Request runs one request built from a query string and returns the rendered HTML. Post scrapes a
 * page's inputs, textareas and selects into the next query, as a browser submits a form. Field,
 * ReadOnly, Exceptions and Code read results back out of the HTML with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02174A.Tests
{
	/// <summary>Runs UID02174AUI as the host does, on a fresh database made from the two SQL files.</summary>
	internal static class Screen
	{
		/// <summary>
		/// Every test shares this one file, and Request sets the static HttpContext.Current, which
		/// is why test parallelization is disabled for the assembly.
		/// </summary>
		public static readonly string DbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UID02174A.db");

		public static StreamContext Fresh(params string[] codes)
		{
			// File.Delete does nothing when the file is absent, so a first run needs no existing
			// database.
			File.Delete(DbPath);
			StreamContext db = new StreamContext(DbPath);
			// framework.sql runs before the screen's own script.
			foreach (string file in new[] { "framework.sql", "UID02174A.sql" })
				db.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)));
			foreach (string code in codes)
				db.Execute("INSERT INTO PROJTPM (PJTP_CODE, PJTP_NAME01, PJTP_RMKS) VALUES (@p0, @p1, @p2)", code, "Name " + code, "Remark " + code);
			return db;
		}

		/// <summary>One request with these values (a query string), as the host hands it over.</summary>
		public static string Request(string query)
		{
			StringWriter output = new StringWriter();
			HttpContext context = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02174A.aspx", query), new HttpResponse(output));
			// This is set before ProcessRequest so that code reading HttpContext.Current sees this
			// request.
			HttpContext.Current = context;
			new UID02174AUI().ProcessRequest(context);
			return output.ToString();
		}

		/// <summary>What a browser posts from this page: its fields, with the given ones changed.</summary>
		public static string Post(string page, params string[] changes)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			// Attributes must appear in exactly this order; a checkbox is posted only when its tag
			// contains checked, as a browser would post it.
			foreach (Match m in Regex.Matches(page, "<input type=\"(\\w+)\" id=\"[^\"]*\" name=\"([^\"]*)\" value=\"([^\"]*)\"([^>]*)>"))
				if (m.Groups[1].Value != "checkbox" || m.Groups[4].Value.Contains("checked"))
					fields[m.Groups[2].Value] = HttpUtility.HtmlDecode(m.Groups[3].Value);
			foreach (Match m in Regex.Matches(page, "<textarea id=\"[^\"]*\" name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>"))
				fields[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
			// If no selected option comes before </select>, group 2 does not take part, and the
			// field posts as empty.
			foreach (Match m in Regex.Matches(page, "<select id=\"[^\"]*\" name=\"([^\"]*)\">.*?(?:<option value=\"([^\"]*)\" selected|</select>)"))
				fields[m.Groups[1].Value] = m.Groups[2].Value;
			// Changes come as name, value pairs and overwrite scraped fields; an unpaired last
			// name is ignored.
			for (int i = 0; i + 1 < changes.Length; i += 2)
				fields[changes[i]] = changes[i + 1];
			return Request(string.Join("&", fields.Select(f => f.Key + "=" + HttpUtility.UrlEncode(f.Value))));
		}

		/// <summary>Presses a button: its event fields, the page's other fields as they are.</summary>
		public static string Press(string page, string args, string status, params string[] changes)
		{
			return Post(page, new[] { "ZZEventArgs", args, "ZZEventStatus", status }.Concat(changes).ToArray());
		}

		public static string Field(string page, string name)
		{
			// Only one alternative can match, so joining both groups yields either the value
			// attribute or the textarea text.
			Match m = Regex.Match(page, "name=\"" + Regex.Escape(name) + "\" (?:value=\"([^\"]*)\"|[^>]*>([^<]*)</textarea>)");
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value + m.Groups[2].Value) : null;
		}

		public static bool ReadOnly(string page, string name)
		{
			return Regex.IsMatch(page, "name=\"" + Regex.Escape(name) + "\"[^>]*readonly");
		}

		public static string Exceptions(string page)
		{
			// Messages are joined with ";" and are not HTML-decoded; an empty result means the
			// page listed none.
			return string.Join(";", Regex.Matches(page, "<li>([^<]*)</li>").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		public static string Code(string page)
		{
			return Field(page, "Txt_PROJTPM_PJTP_CODE");
		}
	}
}
