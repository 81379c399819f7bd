/*
 * Drives the UID02174A browse screen through first requests, button presses and postbacks against
 * seeded project types. Each rendered page is checked for its record code, field values, toolbar
 * and exception text. Each test seeds codes with Screen.Fresh, and later steps press buttons on
 * the page the previous step returned.
 */
using Xunit;

namespace UID02174A.Tests
{
	public class BrowseTests
	{
		[Fact]
		public void OpenShowsTheFirstRecordAndTheToolbar()
		{
			// The codes go in as B, A, C, so seeing A on the first page shows that the starting
			// record is picked by code order, not insertion order.
			Screen.Fresh("B", "A", "C");
			string page = Screen.Request("ZZLiveBlock=DEMO");
			Assert.Equal("A", Screen.Code(page));
			Assert.Equal("Name A", Screen.Field(page, "Txt_PROJTPM_PJTP_NAME01"));
			Assert.Contains(">Next</button>", page);
			Assert.Equal("", Screen.Exceptions(page));
		}

		[Fact]
		public void OpenWithALinkShowsThatRecordOnlyOnTheFirstRequest()
		{
			Screen.Fresh("A", "B", "C");
			string page = Screen.Request("ZZLiveBlock=DEMO&lnk_PROJTPM_PJTP_CODE=B");
			Assert.Equal("B", Screen.Code(page));
			// This second request is a postback (IsPostBack=Y) that still carries the link to B
			// but posts code C; seeing C shows the link only counts on the first request.
			Assert.Equal("C", Screen.Code(Screen.Request("ZZLiveBlock=DEMO&lnk_PROJTPM_PJTP_CODE=B&IsPostBack=Y&Txt_PROJTPM_PJTP_CODE=C")));
		}

		[Fact]
		public void AnUnknownLiveBlockHasNoAccess()
		{
			Screen.Fresh("A");
			string page = Screen.Request("ZZLiveBlock=NOBODY");
			Assert.Equal("UID02174A NotAccessRight", Screen.Exceptions(page));
			Assert.Equal("", Screen.Code(page));
		}

		[Fact]
		public void NextPrevLastAndFirstMoveByCode()
		{
			// Seeded as C, A, B: from A, NEXT visits B then C, PREV goes back to B, LAST gives C
			// and FIRST gives A, all by code order.
			Screen.Fresh("C", "A", "B");
			string page = Screen.Request("ZZLiveBlock=DEMO");
			page = Screen.Press(page, "RETRIEVE,NEXT", "VIEW");
			Assert.Equal("B", Screen.Code(page));
			page = Screen.Press(page, "RETRIEVE,NEXT", "VIEW");
			Assert.Equal("C", Screen.Code(page));
			page = Screen.Press(page, "RETRIEVE,PREV", "VIEW");
			Assert.Equal("B", Screen.Code(page));
			page = Screen.Press(page, "RETRIEVE,LAST", "VIEW");
			Assert.Equal("C", Screen.Code(page));
			page = Screen.Press(page, "RETRIEVE,FIRST", "VIEW");
			Assert.Equal("A", Screen.Code(page));
		}

		[Fact]
		public void MovingPastTheEndsKeepsTheRecordAndSaysWhy()
		{
			Screen.Fresh("A", "B");
			string last = Screen.Request("ZZLiveBlock=DEMO&lnk_PROJTPM_PJTP_CODE=B");
			// NEXT on the last record B keeps B and reports DataEOF; PREV on the first record A
			// keeps A and reports DataBOF; FIRST on an empty table reports DataBlank.
			string page = Screen.Press(last, "RETRIEVE,NEXT", "VIEW");
			Assert.Equal("B", Screen.Code(page));
			Assert.Equal("PJTP_CODE DataEOF DataEOF", Screen.Exceptions(page));
			page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO"), "RETRIEVE,PREV", "VIEW");
			Assert.Equal("A", Screen.Code(page));
			Assert.Equal("PJTP_CODE DataBOF DataBOF", Screen.Exceptions(page));
			Screen.Fresh();
			Assert.Equal("PJTP_CODE DataBlank DataBlank", Screen.Exceptions(Screen.Request("ZZLiveBlock=DEMO&ZZEventArgs=RETRIEVE,FIRST")));
		}

		[Fact]
		public void DescendingOrderStartsAtTheHighestCode()
		{
			// With ZZOrderByAsc set to NO, FIRST lands on the highest code C and NEXT steps down
			// to B.
			Screen.Fresh("A", "B", "C").Execute("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
			string page = Screen.Request("ZZLiveBlock=DEMO&ZZEventArgs=RETRIEVE,FIRST");
			Assert.Equal("C", Screen.Code(page));
			Assert.Equal("B", Screen.Code(Screen.Press(page, "RETRIEVE,NEXT", "VIEW")));
		}

		[Fact]
		public void CancelShowsTheFirstRecordInView()
		{
			Screen.Fresh("A", "B");
			// Entering UPDATE on B makes the name editable; CANCEL then returns to the first
			// record A, not to B, and the field is read-only again.
			string page = Screen.Press(Screen.Request("ZZLiveBlock=DEMO&lnk_PROJTPM_PJTP_CODE=B"), "RETRIEVE", "UPDATE");
			Assert.False(Screen.ReadOnly(page, "Txt_PROJTPM_PJTP_NAME01"));
			page = Screen.Press(page, "RETRIEVE,CANCEL", "VIEW");
			Assert.Equal("A", Screen.Code(page));
			Assert.True(Screen.ReadOnly(page, "Txt_PROJTPM_PJTP_NAME01"));
		}
	}
}
