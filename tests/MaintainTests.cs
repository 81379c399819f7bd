/*
 * Drives the maintenance screen through Screen the way a browser posts, then checks both the
 * rendered page and the PROJTPM table. Each test starts from Screen.Fresh with its own seeded
 * codes. It then chains Press calls, feeding each returned page into the next so that untouched
 * fields carry over. Row reads a stored record back as one pipe-joined string.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Xunit;

namespace UID02174A.Tests
{
	public class MaintainTests
	{
		/// <summary>
		/// Returns the first matching row's values joined with "|" in column order, or null when
		/// the code is not stored; for seeded code A the string begins "A|Name A|Remark A".
		/// </summary>
		private static string Row(StreamContext db, string code)
		{
			List<Dictionary<string, object>> rows = db.Rows("SELECT * FROM PROJTPM WHERE PJTP_CODE = @p0", code);
			return rows.Count == 0 ? null : string.Join("|", rows[0].Values);
		}

		[Fact]
		public void NewThenSaveStoresTheRowWithItsStamps()
		{
			StreamContext db = Screen.Fresh("A");
			// Gives PJTP_RMKS a default value, which the DEFAULT press must copy into the blank
			// remark box.
			db.Execute("INSERT INTO ZZDEFAULT VALUES ('UID02174A', 'PJTP_RMKS', 'none yet')");
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "DEFAULT", "ADDNEW",
				"Txt_PROJTPM_PJTP_CODE", "", "Txt_PROJTPM_PJTP_NAME01", "", "Txt_PROJTPM_PJTP_RMKS", "");
			Assert.Equal("none yet", Screen.Field(page, "Txt_PROJTPM_PJTP_RMKS"));
			Assert.False(Screen.ReadOnly(page, "Txt_PROJTPM_PJTP_CODE"));
			// Saving is pressing ADDNEW with status VIEW; the typed code and name replace the
			// blanks, while the defaulted remark is posted as shown.
			page = Screen.Press(page, "ADDNEW", "VIEW", "Txt_PROJTPM_PJTP_CODE", "N1", "Txt_PROJTPM_PJTP_NAME01", "New one");
			Assert.Equal("", Screen.Exceptions(page));
			Assert.Equal("ADMIN", Screen.Field(page, "Txt_PROJTPM_UZADD_USER"));
			Assert.NotEqual("", Screen.Field(page, "Txt_PROJTPM_UZADD_DATE"));
			Assert.True(Screen.ReadOnly(page, "Txt_PROJTPM_PJTP_NAME01"));
			// The prefix fixes the stored column order: code, name and defaulted remark first,
			// followed by values filled in on save.
			Assert.StartsWith("N1|New one|none yet|HQ|ADMIN|ALL|PM|P01|S1|70|", Row(db, "N1"));
		}

		[Fact]
		public void SaveWithAMissingCodeOrNameStoresNothing()
		{
			StreamContext db = Screen.Fresh();
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "DEFAULT", "ADDNEW");
			string missed = Screen.Press(page, "ADDNEW", "VIEW", "Txt_PROJTPM_PJTP_NAME01", "Typed");
			Assert.Equal("PJTP_CODE DataMiss", Screen.Exceptions(missed));
			Assert.Equal("Typed", Screen.Field(missed, "Txt_PROJTPM_PJTP_NAME01"));
			Assert.False(Screen.ReadOnly(missed, "Txt_PROJTPM_PJTP_CODE"));
			// Starts again from the unsaved add page, so this press has a code but a blank name.
			Assert.Equal("PJTP_NAME01 DataMiss", Screen.Exceptions(Screen.Press(page, "ADDNEW", "VIEW", "Txt_PROJTPM_PJTP_CODE", "N1")));
			// Fresh() seeds nothing, so any stored row here could only come from one of the
			// refused saves.
			Assert.Empty(db.Rows("SELECT * FROM PROJTPM"));
		}

		[Fact]
		public void SaveWithAStoredCodeSaysItExists()
		{
			StreamContext db = Screen.Fresh("A");
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "DEFAULT", "ADDNEW");
			page = Screen.Press(page, "ADDNEW", "VIEW", "Txt_PROJTPM_PJTP_CODE", "A", "Txt_PROJTPM_PJTP_NAME01", "Other");
			Assert.Equal("PJTP_CODE DataExist A", Screen.Exceptions(page));
			Assert.StartsWith("A|Name A|", Row(db, "A"));
			// This SQLite trigger aborts every insert, so the next save fails inside the database
			// rather than in the screen's own checks.
			db.Execute("CREATE TRIGGER REFUSE BEFORE INSERT ON PROJTPM BEGIN SELECT RAISE(ABORT, 'not now'); END");
			// The page after the DataExist error still holds the name Other, so only the code
			// changes.
			page = Screen.Press(page, "ADDNEW", "VIEW", "Txt_PROJTPM_PJTP_CODE", "B");
			Assert.StartsWith("UID02174A Error", Screen.Exceptions(page));
			Assert.Contains("not now", Screen.Exceptions(page));
			Assert.Null(Row(db, "B"));
		}

		[Fact]
		public void EditThenSaveStoresTheChangeWithItsStamp()
		{
			StreamContext db = Screen.Fresh("A", "B");
			// lnk_PROJTPM_PJTP_CODE picks record B on first load, and RETRIEVE with status UPDATE
			// opens it for editing.
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO&lnk_PROJTPM_PJTP_CODE=B"), "RETRIEVE", "UPDATE");
			Assert.True(Screen.ReadOnly(page, "Txt_PROJTPM_PJTP_CODE"));
			Assert.False(Screen.ReadOnly(page, "Txt_PROJTPM_PJTP_RMKS"));
			Assert.Equal("PJTP_NAME01 DataMiss", Screen.Exceptions(Screen.Press(page, "UPDATE", "VIEW", "Txt_PROJTPM_PJTP_NAME01", "")));
			Assert.Equal("PJTP_CODE DataNotFd", Screen.Exceptions(Screen.Press(page, "UPDATE", "VIEW", "Txt_PROJTPM_PJTP_CODE", "Z")));
			page = Screen.Press(page, "UPDATE", "VIEW", "Txt_PROJTPM_PJTP_NAME01", "Renamed", "Txt_PROJTPM_PJTP_RMKS", "Noted");
			Assert.Equal("ADMIN", Screen.Field(page, "Txt_PROJTPM_UZCHG_USER"));
			// Pins code, name and remark at the front, and ends with a date-like change stamp
			// followed by the change user.
			Assert.Matches("^B\\|Renamed\\|Noted\\|.*\\|20\\d\\d-[^|]+\\|ADMIN$", Row(db, "B"));
		}

		[Fact]
		public void DeleteRemovesTheRecordAndShowsTheNext()
		{
			StreamContext db = Screen.Fresh("A", "B", "C");
			// Deleting B out of A, B and C must leave the screen on C.
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO&lnk_PROJTPM_PJTP_CODE=B"), "DELETE", "VIEW");
			Assert.Equal("C", Screen.Code(page));
			Assert.Null(Row(db, "B"));
		}

		[Fact]
		public void RefusedRightsLeaveTheTableAsItWas()
		{
			StreamContext db = Screen.Fresh("A");
			// Every press below starts from this same first page, so each refusal is checked on
			// its own.
			string page = Screen.Request("ZZLiveBlock=GUEST");
			Assert.Equal("UID02174A NotAddnewRight", Screen.Exceptions(Screen.Press(page, "ADDNEW", "VIEW", "Txt_PROJTPM_PJTP_CODE", "N1", "Txt_PROJTPM_PJTP_NAME01", "N")));
			Assert.Equal("UID02174A NotUpdateRight", Screen.Exceptions(Screen.Press(page, "UPDATE", "VIEW", "Txt_PROJTPM_PJTP_NAME01", "N")));
			Assert.Equal("UID02174A NotDeleteRight", Screen.Exceptions(Screen.Press(page, "DELETE", "VIEW")));
			// Comparing the whole row shows that the remaining columns still hold their seeded
			// empty and zero values, so no stamp was written either.
			Assert.Equal(new[] { "A|Name A|Remark A|||||||0||||" }, db.Rows("SELECT * FROM PROJTPM").ConvertAll(r => string.Join("|", r.Values)));
		}

		[Fact]
		public void AUserDefinedActionMovesTheViewToItsStatus()
		{
			Screen.Fresh("A");
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "RETRIEVE", "UPDATE");
			// After this non-standard args value, the page must report view status VIEW and still
			// show A, the only stored record.
			page = Screen.Press(page, "CHECK,X", "VIEW");
			Assert.Equal("VIEW", Screen.Field(page, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("A", Screen.Code(page));
		}
	}
}
