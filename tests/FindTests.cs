/*
 * Exercises finding records on the UID02174A screen: the quick lookup on any column or on a chosen
 * one, the paged grid, picking a grid row by its key, the tab restoring an earlier lookup, and the
 * model's Search called directly. Most tests seed twenty project types with Twenty and read the
 * grid's codes with GridCodes.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02174A.Tests
{
	public class FindTests
	{
		/// <summary>Twenty project types: T01..T20, named Office, Plant or Road by turns, remarks "remark 7*i".</summary>
		private static StreamContext Twenty()
		{
			StreamContext db = Screen.Fresh();
			for (int i = 1; i <= 20; i++)
				db.Execute("INSERT INTO PROJTPM (PJTP_CODE, PJTP_NAME01, PJTP_RMKS) VALUES (@p0, @p1, @p2)",
					"T" + i.ToString("00"), new[] { "Road", "Office", "Plant" }[i % 3] + " " + i, "remark " + i * 7);
			return db;
		}

		private static string[] GridCodes(string page)
		{
			// Takes the first data cell after each row's pick cell, which holds the code on this
			// screen, in grid order.
			return Regex.Matches(page, "data-pk=\"[^\"]*\"><td>.*?</td><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void LookupOnAnyColumnShowsTheFirstMatchAndFiltersTheGrid()
		{
			Twenty();
			string page = Screen.Request("ZZLiveBlock=DEMO");
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Screen.Field(page, "Txt_Quick_Field"));
			Assert.DoesNotContain("<select", page);
			// The value 14 on any column matches T02 (remark 14), T14 (code and "Plant 14") and
			// T20 (remark 140); the record shown is the first match, T02.
			page = Screen.Press(page, "RETRIEVE,LOOKUP", "VIEW", "Txt_Quick_Value", "14");
			Assert.Equal("T02", Screen.Code(page));
			Assert.Equal(new[] { "T02", "T14", "T20" }, GridCodes(page));
			// A lookup with no match keeps the shown record T02 but empties the grid.
			string none = Screen.Press(page, "RETRIEVE,LOOKUP", "VIEW", "Txt_Quick_Value", "nothing like it");
			Assert.Equal("T02", Screen.Code(none));
			Assert.Empty(GridCodes(none));
		}

		[Fact]
		public void LookupOnAChosenColumnMatchesItAlone()
		{
			Twenty().Execute("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
			string page = Screen.Request("ZZLiveBlock=DEMO");
			Assert.Equal(new[] { "PROJTPM.PJTP_CODE", "PROJTPM.PJTP_NAME01", "PROJTPM.PJTP_RMKS" },
				Regex.Matches(page, "<option value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
			// Matching 14 on the name column alone leaves only "Plant 14", so T14 is both the
			// shown record and the only grid row.
			page = Screen.Press(page, "RETRIEVE,LOOKUP", "VIEW", "Txt_Quick_Value", "14", "Txt_Quick_Field", "PROJTPM.PJTP_NAME01");
			Assert.Equal("T14", Screen.Code(page));
			Assert.Equal(new[] { "T14" }, GridCodes(page));
		}

		[Fact]
		public void TheGridPagesByFifteenAndMarksTheShownRecord()
		{
			Twenty();
			string page = Screen.Request("ZZLiveBlock=DEMO");
			Assert.Equal(15, GridCodes(page).Length);
			// The expected key is built from an entity holding only the code T01, the first record
			// shown.
			Assert.Contains("class=\"Pointer_Value\" data-pk=\"" + new UID02174AE { PJTP_CODE = "T01" }.PK_DATA + "\"", page);
			// Posting page 2 of the grid named Wxf shows the last 5 of the 20 rows, T16 to T20.
			Assert.Equal(new[] { "T16", "T17", "T18", "T19", "T20" }, GridCodes(Screen.Post(page, "Wxf_Page", "2")));
		}

		[Fact]
		public void PickingAGridRowShowsThatRecord()
		{
			Twenty();
			string page = Screen.Request("ZZLiveBlock=DEMO");
			// Reads the key from the pick link of the row whose code cell is T07, so the test
			// never builds the key itself.
			string pk = Regex.Match(page, "PICKUP','VIEW','([^']*)'\\)\">&gt;</a></td><td>T07<").Groups[1].Value;
			page = Screen.Press(page, "RETRIEVE,PICKUP", "VIEW", "ZZEventOpts", pk);
			Assert.Equal("T07", Screen.Code(page));
			Assert.Equal("Office 7", Screen.Field(page, "Txt_PROJTPM_PJTP_NAME01"));
		}

		[Fact]
		public void TheTabBringsBackTheLookupAndItsRecord()
		{
			Twenty();
			// "Plant" matches seven rows (i = 2, 5, 8, 11, 14, 17, 20), starting at T02; NEXT with
			// the lookup emptied moves to T03, and the grid goes back to 15 rows.
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "RETRIEVE,LOOKUP", "VIEW", "Txt_Quick_Value", "Plant");
			page = Screen.Press(page, "RETRIEVE,NEXT", "VIEW", "Txt_Quick_Value", "");
			Assert.Equal("T03", Screen.Code(page));
			Assert.Equal(15, GridCodes(page).Length);
			// ACTIVETAB restores the lookup text "Plant" and its seven-row grid, while keeping the
			// record T03 that NEXT reached.
			page = Screen.Press(page, "RETRIEVE,ACTIVETAB", "VIEW");
			Assert.Equal("Plant", Screen.Field(page, "Txt_Quick_Value"));
			Assert.Equal("T03", Screen.Code(page));
			Assert.Equal(7, GridCodes(page).Length);
			// Looking up T05 with no column chosen, then NEXT and ACTIVETAB, keeps T06 as the
			// record and the one-row grid holding T05.
			page = Screen.Press(page, "RETRIEVE,LOOKUP", "VIEW", "Txt_Quick_Value", "T05", "Txt_Quick_Field", "");
			page = Screen.Press(Screen.Press(page, "RETRIEVE,NEXT", "VIEW"), "RETRIEVE,ACTIVETAB", "VIEW");
			Assert.Equal("T06", Screen.Code(page));
			Assert.Equal(new[] { "T05" }, GridCodes(page));
		}

		[Fact]
		public void SearchReturnsTheMatchingRowsWithAKeyThatPickupAccepts()
		{
			StreamContext db = Twenty();
			// Calls the model directly, with no request, running Initialize before Search; the
			// lookup goes in as column T1 and value V1 of the event data.
			UID02174AM model = new UID02174AM { Trans = db, ZZLOGON_ID = "ADMIN" };
			model.Initialize();
			XEventArgs args = new XEventArgs();
			args.Data["T1"] = "PROJTPM.PJTP_NAME01";
			args.Data["V1"] = "Road";
			UID02174AE found = model.Search(args, new UID02174AE());
			// "Road" falls on every i divisible by 3, giving six codes from T03 to T18; the first
			// row's remark is 7 × 3 = 21.
			Assert.Equal(new[] { "T03", "T06", "T09", "T12", "T15", "T18" }, found.Wxf.Rows.Select(r => r["PJTP_CODE"]));
			Assert.Equal("remark 21", found.Wxf.Rows[0]["PJTP_RMKS"]);
			// Picking the second found row's PK_DATA on the screen shows T06, so the keys Search
			// returns are accepted by PICKUP.
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "RETRIEVE,PICKUP", "VIEW", "ZZEventOpts", (string)found.Wxf.Rows[1]["PK_DATA"]);
			Assert.Equal("T06", Screen.Code(page));
			// With no lookup and Top = 15, Search returns 15 of the 20 rows.
			Assert.Equal(15, model.Search(new XEventArgs { Top = 15 }, new UID02174AE()).Wxf.Rows.Count);
		}
	}
}
