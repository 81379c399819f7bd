/*
 * Checks how rows in the framework tables shape the rendered screen: captions from ZZCAPTION,
 * lookup column choices, user-defined fields from ZZCDF and the security fields each live block
 * sees. Each test edits the database returned by Screen.Fresh before requesting the page, and
 * reads labels back through Labels.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Xunit;

namespace UID02174A.Tests
{
	public class ConfigurationTests
	{
		private static string[] Labels(string page)
		{
			// Pairs each label's for attribute with its text as "id=caption", in page order, so a
			// test can check both the wording and the placement of fields.
			return Regex.Matches(page, "<label for=\"([^\"]*)\">([^<]*)</label>").Cast<Match>().Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();
		}

		[Fact]
		public void LabelsAndLookupChoicesShowTheirCaptionsElseTheirId()
		{
			StreamContext db = Screen.Fresh("A");
			// With the remarks caption row removed, both the remarks label and its lookup option
			// fall back to the id lbl_PJTP_RMKS.
			db.Execute("DELETE FROM ZZCAPTION WHERE LABEL_ID = 'lbl_PJTP_RMKS'");
			// Turning ZZLOOKUP_ANY_COLUMN off is what makes the column select, with its option
			// captions, appear on the page.
			db.Execute("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
			string page = Screen.Request("ZZLiveBlock=DEMO");
			Assert.Equal(new[] { "Txt_PROJTPM_PJTP_CODE=Project type code *", "Txt_PROJTPM_PJTP_NAME01=Project type name *", "Txt_PROJTPM_PJTP_RMKS=lbl_PJTP_RMKS" }, Labels(page).Take(3));
			Assert.Contains("Txt_PROJTPM_UZCHG_USER=Changed by", Labels(page));
			Assert.Contains("<option value=\"PROJTPM.PJTP_NAME01\">Project type name</option><option value=\"PROJTPM.PJTP_RMKS\">lbl_PJTP_RMKS</option>", page);
		}

		[Fact]
		public void UserDefinedFieldsTakeTheirTypePlaceCaptionAndStatus()
		{
			StreamContext db = Screen.Fresh("A");
			// Before any ZZCDF row exists, no Txt_CDF_ field is rendered.
			Assert.DoesNotContain("Txt_CDF_", Screen.Request("ZZLiveBlock=DEMO"));
			// The last values (101000, 104000, 105000, 108000) put START before the code, OWNER
			// and ACTIVE between the name and the remarks, and BUDGET last, as the label order
			// below expects.
			db.Execute("INSERT INTO ZZCDF VALUES ('UID02174A', 'START', 'D', 'Start', '', 10, 0, 'UPDATE', 1, 101000),"
				+ " ('UID02174A', 'ACTIVE', 'L', 'Active', 'lbl_ACTIVE', 1, 0, 'UPDATE', 1, 105000),"
				+ " ('UID02174A', 'BUDGET', 'N', 'Budget', '', 12, 2, 'UPDATE', 0, 108000),"
				+ " ('UID02174A', 'OWNER', 'C', 'Owner', '', 20, 0, 'ADDNEW', 1, 104000)");
			// ACTIVE names the label lbl_ACTIVE, so its caption comes from this row ("Is active")
			// instead of "Active"; rows with an empty label id show their own caption.
			db.Execute("INSERT INTO ZZCAPTION VALUES ('UID02174A', 'lbl_ACTIVE', 'Is active')");
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "RETRIEVE", "UPDATE");
			Assert.Equal(new[] { "Txt_CDF_START=Start", "Txt_PROJTPM_PJTP_CODE=Project type code *", "Txt_PROJTPM_PJTP_NAME01=Project type name *",
				"Txt_CDF_OWNER=Owner", "Txt_CDF_ACTIVE=Is active", "Txt_PROJTPM_PJTP_RMKS=Remarks", "Txt_CDF_BUDGET=Budget *" }, Labels(page).Take(7));
			// The type letter chooses the input: D gives a date, L a checkbox, N (seventh value 2)
			// a number stepping 0.01, and C plain text.
			Assert.Contains("<input type=\"date\" id=\"Txt_CDF_START\"", page);
			Assert.Contains("<input type=\"checkbox\" id=\"Txt_CDF_ACTIVE\"", page);
			Assert.Contains("step=\"0.01\"", page);
			Assert.Contains("<input type=\"text\" id=\"Txt_CDF_OWNER\"", page);
			// In UPDATE the rows marked UPDATE are editable, while OWNER, marked ADDNEW, is
			// read-only; a posted OWNER value still comes back on the page.
			Assert.False(Screen.ReadOnly(page, "Txt_CDF_BUDGET"));
			Assert.True(Screen.ReadOnly(page, "Txt_CDF_OWNER"));
			page = Screen.Post(page, "Txt_CDF_BUDGET", "12.50", "Txt_CDF_OWNER", "Ann");
			Assert.Equal("12.50", Screen.Field(page, "Txt_CDF_BUDGET"));
			Assert.Equal("Ann", Screen.Field(page, "Txt_CDF_OWNER"));
		}

		[Fact]
		public void SecurityFieldsShowOnlyForTheSecurityRight()
		{
			StreamContext db = Screen.Fresh();
			// A single record carries security codes, a right, and an add date and user.
			db.Execute("INSERT INTO PROJTPM (PJTP_CODE, PJTP_NAME01, ZSECURITY_CODE1, ZSECURITY_CODE6, ZSECURITY_RIGHT, ZADD_DATE, ZADD_USER)"
				+ " VALUES ('A', 'Name', 'HQ', 'S6', 30, '2026-01-02 03:04:05', 'ANN')");
			string page = Screen.Request("ZZLiveBlock=DEMO");
			Assert.Equal("HQ", Screen.Field(page, "Txt_PROJTPM_USECURITY_CODE1"));
			Assert.Equal("S6", Screen.Field(page, "Txt_PROJTPM_USECURITY_CODE6"));
			Assert.Equal("30", Screen.Field(page, "Txt_PROJTPM_USECURITY_RIGHT"));
			Assert.Equal("2026-01-02 03:04:05", Screen.Field(page, "Txt_PROJTPM_UZADD_DATE"));
			// ZADD_USER stays read-only even after switching to UPDATE.
			Assert.True(Screen.ReadOnly(Screen.Press(page, "RETRIEVE", "UPDATE"), "Txt_PROJTPM_UZADD_USER"));
			Assert.Equal("UID02174A", Screen.Field(page, "Txt_PROJTPM_XUID_CODE"));
			Assert.Contains("<input type=\"hidden\" id=\"Txt_DATA_VFS_UXDIR_CODE\"", page);
			// The GUEST block sees the same record and its XUID_CODE, but none of the security,
			// add, change or stage fields.
			string guest = Screen.Request("ZZLiveBlock=GUEST");
			Assert.Equal("A", Screen.Code(guest));
			Assert.DoesNotMatch("USECURITY|UZADD|UZCHG|USTAGE", guest);
			Assert.Equal("UID02174A", Screen.Field(guest, "Txt_PROJTPM_XUID_CODE"));
		}
	}
}
