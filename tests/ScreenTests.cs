/*
 * Runs the UID02212C screen in-process through Site.Page, which turns a query string into the
 * rendered HTML, and checks that HTML with Shown, Field, Tag and ListRows. Each test first calls
 * Fresh, so it starts from the SQL scripts plus its own extra rows. Requests that post an event
 * start with DEMO, which marks them as postbacks on network N1. The last two tests skip the page
 * and call UID02212CM.Search through the local Search helper, passing the network as the T1/V1
 * filter and a column and text as T2/V2.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;
using static Security.Tests.Site;

namespace Security.Tests
{
    /// <summary>The page, the list, search, pick, tab return, custom fields and UID02212CM.Search.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// Builds the key string from an entity with network N1 and the given T code, so list links
        /// and search rows can be compared with it without knowing its format.
        /// </summary>
        static string PK_DATA(string cCode) { return new UID02212CE { PN_NET_CODE = "N1", PN_T_CODE = cCode }.PK_DATA; }

        [Fact]
        public void OpensTheScreenWithTheFirstTCodeOfTheNetwork()
        {
            Fresh();
            // No IsPostBack and no lnk_ values, so this is a first request with nothing chosen,
            // and the screen is expected to show T100.
            string cPage = Page("ZZLiveBlock=DEMO");
            Assert.Equal("T100", Shown(cPage));
            Assert.Contains("Gate alarm", cPage);
        }

        [Fact]
        public void ThePageCarriesToolbarFormFooterAndStatus()
        {
            Fresh();
            string cPage = Page("ZZLiveBlock=DEMO");
            Assert.Contains("onclick=\"ZZPost('RETRIEVE:NEXT','VIEW','')\"", cPage);
            Assert.DoesNotContain("value=\"Save\"", cPage);
            // IndexOf gives each field's first position in the page, and the check below passes
            // only if the positions rise in the same order as the names in this list.
            int[] iPlaces = new[] { "PNTCDTM_PN_NET_CODE", "VARIABLE_PN_NET_NAME01", "PNTCDTM_PN_T_CODE", "PNTCDTM_PN_T_NAME01",
                "PNTCDTM_PN_T_TRIG", "PNTCDTM_PN_T_EXPIRY", "PNTCDTM_PN_T_RMKS" }.Select(n => cPage.IndexOf("name=\"Txt_" + n + "\"")).ToArray();
            Assert.Equal(iPlaces.OrderBy(i => i), iPlaces);
            Assert.Contains(">T code</label>", cPage);
            Assert.Contains("Security code 1", cPage);
            Assert.Equal("1", Field(cPage, "IsPostBack"));
            Assert.Equal("DEMO", Field(cPage, "ZZLiveBlock"));

            // The DEFAULT event with ADDNEW status swaps the navigation buttons for the add-new
            // and cancel buttons.
            cPage = Page(DEMO + "ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW");
            Assert.Contains("onclick=\"ZZPost('ADDNEW','VIEW','')\"", cPage);
            Assert.Contains("onclick=\"ZZPost('RETRIEVE:CANCEL','VIEW','')\"", cPage);
            Assert.DoesNotContain("value=\"First\"", cPage);
        }

        [Fact]
        public void TheFooterNeedsTheSecurityCodeRight()
        {
            // The extra SQL runs after the scripts, so it removes the right the scripts had
            // granted, and the footer field must then be missing.
            Fresh("DELETE FROM ZZRIGHT WHERE RIGHT_CODE = 'SECURITY_CODE';");
            Assert.DoesNotContain("Txt_PNTCDTM_USECURITY_CODE1", Page("ZZLiveBlock=DEMO"));
        }

        [Fact]
        public void LinkValuesCountOnTheFirstRequestOnly()
        {
            Fresh();
            // On a first request the lnk_ values choose the record, so T300 is shown.
            Assert.Equal("T300", Shown(Page("ZZLiveBlock=DEMO&lnk_PNTCDTM_PN_NET_CODE=N1&lnk_PNTCDTM_PN_T_CODE=T300")));
            // With IsPostBack=1 the same lnk_ value is ignored and the screen falls back to T100.
            Assert.Equal("T100", Shown(Page("ZZLiveBlock=DEMO&IsPostBack=1&lnk_PNTCDTM_PN_T_CODE=T300")));
        }

        [Fact]
        public void TheListShowsThePanelNetworkInPagesWithTheShownRowMarked()
        {
            // The recursive query adds T501 to T517, 17 rows to N1's 3, so 20 rows in all: page 1
            // shows 15 and Wxf_PAGE=2 shows the remaining 5.
            Fresh("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 17)"
                + " INSERT INTO PNTCDTM (PN_NET_CODE, PN_T_CODE) SELECT 'N1', printf('T5%02d', i) FROM n;");
            string cPage = Page("ZZLiveBlock=DEMO");
            Assert.Equal(15, ListRows(cPage).Count);
            Assert.DoesNotContain("T900", cPage);
            // Only the shown record, T100, is expected to carry the pointer class, and its PICKUP
            // link passes its PK_DATA.
            Assert.Contains("<tr class=\"pointer\"><td><a href=\"javascript:ZZPost('RETRIEVE:PICKUP','VIEW','" + PK_DATA("T100") + "')", cPage);
            Assert.Contains("javascript:ZZPage(2)", cPage);
            Assert.Equal(5, ListRows(Page("ZZLiveBlock=DEMO&Wxf_PAGE=2")).Count);
        }

        /// <summary>
        /// Cases: a named column whose T name contains Server finds T300 alone; the any-column
        /// choice finds SMOKE in T200; with no column posted, T3 shows T300 and leaves 3 rows in
        /// the list.
        /// </summary>
        [Theory]
        [InlineData("&Txt_Quick_Field=PNTCDTM.PN_T_NAME01", "Server", "T300", 1)]
        [InlineData("&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "SMOKE", "T200", 1)]
        [InlineData("", "T3", "T300", 3)]
        public void SearchFindsTheRecordAndFiltersTheList(string cField, string cText, string cShown, int iRows)
        {
            Fresh();
            string cPage = Page(DEMO + "ZZEventArgs=RETRIEVE:LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Lookup=" + cText + cField);
            Assert.Equal(cShown, Shown(cPage));
            Assert.Equal(iRows, ListRows(cPage).Count);
        }

        [Fact]
        public void WithoutTheAnyColumnSettingTheColumnIsChosen()
        {
            // With the any-column setting at NO, the quick field must be a select of real columns,
            // and the ZZLOOKUP_ANY_COLUMN choice must be absent from the page.
            Fresh("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO');");
            string cPage = Page("ZZLiveBlock=DEMO");
            Assert.StartsWith("<select", Tag(cPage, "Txt_Quick_Field"));
            Assert.Contains("<option value=\"PNTCDTM.PN_T_NAME01\">T name</option>", cPage);
            Assert.DoesNotContain("ZZLOOKUP_ANY_COLUMN", cPage);
        }

        /// <summary>
        /// In the second case no column was posted, so the restored column is expected to be
        /// ZZLOOKUP_ANY_COLUMN.
        /// </summary>
        [Theory]
        [InlineData("&Txt_Quick_Field=PNTCDTM.PN_T_NAME01", "Server", "PNTCDTM.PN_T_NAME01", 1)]
        [InlineData("", "T3", "ZZLOOKUP_ANY_COLUMN", 3)]
        public void TabReturnRestoresTheSearchAndStage(string cField, string cText, string cColumn, int iRows)
        {
            Fresh();
            Page(DEMO + "ZZEventArgs=RETRIEVE:LOOKUP&ZZEventStatus=VIEW&ZZEventStage=S1&Txt_Quick_Lookup=" + cText + cField);
            // This request carries no lookup text, column or stage, so the test passes only if the
            // screen brings back the values from the LOOKUP request above.
            string cPage = Page(DEMO + "ZZEventArgs=RETRIEVE:ACTIVETAB&ZZEventStatus=VIEW&Txt_PNTCDTM_PN_T_CODE=T300");
            Assert.Equal("T300", Shown(cPage));
            Assert.Equal(cText, Field(cPage, "Txt_Quick_Lookup"));
            Assert.Equal(cColumn, Field(cPage, "Txt_Quick_Field"));
            Assert.Equal("S1", Field(cPage, "ZZVIEW_STAGEU_CODE"));
            Assert.Equal(iRows, ListRows(cPage).Count);
        }

        [Fact]
        public void PickingAListRowShowsItsTCode()
        {
            Fresh();
            // Index 2 is the third PICKUP link in page order, which the test expects to be T300.
            string cRow = ListRows(Page("ZZLiveBlock=DEMO"))[2];
            Assert.Equal("T300", Shown(Page(DEMO + "ZZEventArgs=RETRIEVE:PICKUP&ZZEventStatus=VIEW&ZZEventOpts=" + cRow)));
        }

        [Fact]
        public void CustomFieldsTakeTheirPlaceAndTheBoxOfTheirType()
        {
            // Types D, L, N and C should give date, checkbox, float and text boxes. Ordinals
            // 108000 to 108200 are expected between expiry and remarks and 111000 after remarks.
            // DUE carries ADDNEW status and must be editable on the ADDNEW page.
            Fresh("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, STATUS_CODE, ORDINAL) VALUES"
                + " ('UID02212C', 'DUE', 'D', 'Due date', 'ADDNEW', 108000), ('UID02212C', 'DONE', 'L', 'Done', '', 108100),"
                + " ('UID02212C', 'RATE', 'N', 'Rate', '', 108200), ('UID02212C', 'NOTE', 'C', 'Note', '', 111000);");
            string cPage = Page(DEMO + "ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW");
            Assert.Contains("type=\"date\"", Tag(cPage, "Txt_CDF_DUE"));
            Assert.Contains("type=\"checkbox\"", Tag(cPage, "Txt_CDF_DONE"));
            Assert.Contains("WebFloatBox", Tag(cPage, "Txt_CDF_RATE"));
            Assert.Contains("WebTextBox", Tag(cPage, "Txt_CDF_NOTE"));
            Assert.True(Editable(cPage, "Txt_CDF_DUE"));
            Assert.Contains(">Due date</label>", cPage);
            int[] iPlaces = new[] { "PNTCDTM_PN_T_EXPIRY", "CDF_DUE", "CDF_DONE", "CDF_RATE", "PNTCDTM_PN_T_RMKS", "CDF_NOTE" }
                .Select(n => cPage.IndexOf("name=\"Txt_" + n + "\"")).ToArray();
            Assert.Equal(iPlaces.OrderBy(i => i), iPlaces);
        }

        /// <summary>
        /// Initialize is called before Search. Top caps the rows returned, and an empty column and
        /// text leave only the network filter.
        /// </summary>
        static UID02212CE Search(string cLOGON_ID, string cColumn, string cText, int iTop = 10)
        {
            UID02212CM oModel = new UID02212CM { Trans = new StreamContext(ZZGeneral.DbName()), ZZLOGON_ID = cLOGON_ID };
            oModel.Initialize();
            XEventArgs oArgs = new XEventArgs { Top = iTop };
            oArgs.Data["T1"] = "PNTCDTM.PN_NET_CODE";
            oArgs.Data["V1"] = "N1";
            oArgs.Data["T2"] = cColumn;
            oArgs.Data["V2"] = cText;
            return oModel.Search(oArgs, new UID02212CE());
        }

        [Fact]
        public void SearchReturnsTheMatchingRowsWithTheirKeys()
        {
            Fresh();
            // Only T300's T name contains an o, and its row comes back with the same PK_DATA as
            // the list link.
            UID02212CE oResult = Search("admin", "PNTCDTM.PN_T_NAME01", "o");
            Assert.Equal(new[] { "T300" }, oResult.Wxf.Rows.Select(r => r["PN_T_CODE"]));
            Assert.Equal(PK_DATA("T300"), oResult.Wxf.Rows[0]["PK_DATA"]);
            Assert.Equal(3, Search("admin", "", "").Wxf.Rows.Count);
            // Twelve more rows, X1 to X12, make 15 in N1, and Top 20 lets all 15 come back.
            Execute("INSERT INTO PNTCDTM (PN_NET_CODE, PN_T_CODE) WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 12) SELECT 'N1', 'X' || i FROM n;");
            Assert.Equal(15, Search("admin", "", "", 20).Wxf.Rows.Count);
        }

        [Fact]
        public void SearchNeedsTheAccessRight()
        {
            Fresh();
            // A logon without the access right gets exactly one exception, NotAccessRight, and no
            // rows.
            UID02212CE oResult = Search("nobody", "", "");
            Assert.Equal("NotAccessRight", oResult.Exceptions.Single().Logistic);
            Assert.Empty(oResult.Wxf.Rows);
        }
    }
}
