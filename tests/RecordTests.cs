/*
 * Drives the record page end to end with xUnit. Each test calls Fresh, passing extra SQL when it
 * needs other data, then requests a query string through Page. It checks the returned markup with
 * Shown, Field and Editable, and the stored rows with Value. Requests name an event in ZZEventArgs
 * and the mode to move to on success in ZZEventStatus. When saving, they also give the mode the
 * form was in as ZZVIEW_STATUS_CODE. Expected values follow from the T codes T100, T200 and T300
 * that Fresh leaves in network N1.
 */
using Xunit;
using static Security.Tests.Site;

namespace Security.Tests
{
    /// <summary>Browse, new, add, edit, delete, user action and the rights behind them.</summary>
    public class RecordTests
    {
        /// <summary>
        /// Shared prefix for saving a new record: the ADDNEW event posted from a form already in
        /// ADDNEW mode, returning to VIEW on success. Callers append the Txt_ field values, so it
        /// ends in &amp;.
        /// </summary>
        const string ADD = DEMO + "ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&";

        /// <summary>
        /// Each row browses from cFrom and expects cShown. The order is T100, T200, T300, so NEXT
        /// from T100 gives T200 and CANCEL from T300 lands on the first record, T100. A bare
        /// RETRIEVE re-reads the posted T200.
        /// </summary>
        [Theory]
        [InlineData("RETRIEVE:FIRST", "", "T100")]
        [InlineData("RETRIEVE:LAST", "", "T300")]
        [InlineData("RETRIEVE:NEXT", "T100", "T200")]
        [InlineData("RETRIEVE:PREV", "T300", "T200")]
        [InlineData("RETRIEVE:CANCEL", "T300", "T100")]
        [InlineData("RETRIEVE", "T200", "T200")]
        public void BrowsesTheTCodesOfThePanelNetwork(string cArgs, string cFrom, string cShown)
        {
            Fresh();
            Assert.Equal(cShown, Shown(Page(DEMO + "ZZEventStatus=VIEW&ZZEventArgs=" + cArgs + "&Txt_PNTCDTM_PN_T_CODE=" + cFrom)));
        }

        /// <summary>
        /// T300 is the last record and T100 the first, so moving past either end reports DataEOF or
        /// DataBOF and leaves the posted key shown rather than clearing it.
        /// </summary>
        [Theory]
        [InlineData("RETRIEVE:NEXT", "T300", "DataEOF")]
        [InlineData("RETRIEVE:PREV", "T100", "DataBOF")]
        public void BrowsingPastAnEndKeepsTheRecord(string cArgs, string cFrom, string cException)
        {
            Fresh();
            string cPage = Page(DEMO + "ZZEventArgs=" + cArgs + "&Txt_PNTCDTM_PN_T_CODE=" + cFrom);
            Assert.Contains(cException, cPage);
            Assert.Equal(cFrom, Shown(cPage));
        }

        [Fact]
        public void ANetworkWithoutTCodesIsBlank()
        {
            // Pointing ZZPANEL at N3, a network with no T codes, makes even RETRIEVE:FIRST find
            // nothing, which the page reports as DataBlank.
            Fresh("UPDATE ZZPANEL SET PANEL_VALUE = 'N3';");
            Assert.Contains("DataBlank", Page("ZZLiveBlock=DEMO&ZZEventArgs=RETRIEVE:FIRST"));
        }

        [Fact]
        public void OrderByAscNoReversesTheOrder()
        {
            // With ZZOrderByAsc set to NO the order runs T300, T200, T100, so FIRST lands on T300
            // and NEXT from T300 on T200.
            Fresh("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO');");
            Assert.Equal("T300", Shown(Page(DEMO + "ZZEventArgs=RETRIEVE:FIRST")));
            Assert.Equal("T200", Shown(Page(DEMO + "ZZEventArgs=RETRIEVE:NEXT&Txt_PNTCDTM_PN_T_CODE=T300")));
        }

        [Fact]
        public void NewFillsTheDefaultsAndOpensTheFormForInput()
        {
            // Defaults are keyed by program UID02212C and field name. The DEFAULT event with
            // status ADDNEW copies them into the form and shows the name of network N1. Every T
            // code field is left editable while PN_NET_CODE stays read-only.
            Fresh("INSERT INTO ZZDEFAULT VALUES ('UID02212C', 'PN_T_TRIG', 'DOOR'), ('UID02212C', 'PN_T_EXPIRY', '45');");
            string cPage = Page(DEMO + "ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW");
            Assert.Equal("DOOR", Field(cPage, "Txt_PNTCDTM_PN_T_TRIG"));
            Assert.Equal("45", Field(cPage, "Txt_PNTCDTM_PN_T_EXPIRY"));
            Assert.Equal("North network", Field(cPage, "Txt_VARIABLE_PN_NET_NAME01"));
            Assert.Equal("ADDNEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
            foreach (string cName in new[] { "PN_T_CODE", "PN_T_NAME01", "PN_T_TRIG", "PN_T_EXPIRY", "PN_T_RMKS" })
                Assert.True(Editable(cPage, "Txt_PNTCDTM_" + cName), cName);
            Assert.False(Editable(cPage, "Txt_PNTCDTM_PN_NET_CODE"));
        }

        [Fact]
        public void AddStoresTheTCodeWithAuditAndSecurityStamps()
        {
            // This ZZDATA_AUTH row gives admin security code A and right 7 on PNTCDTM. The
            // expected row carries both, along with network N1 (which is not posted), ZADD_USER
            // admin and a set ZADD_DATE, rendered as 1 by the IS NOT NULL test.
            Fresh("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('admin', 'PNTCDTM', 'A', 7);");
            string cPage = Page(ADD + "Txt_PNTCDTM_PN_T_CODE=T400&Txt_PNTCDTM_PN_T_NAME01=Pump&Txt_PNTCDTM_PN_T_TRIG=FLOW&Txt_PNTCDTM_PN_T_EXPIRY=12&Txt_PNTCDTM_PN_T_RMKS=Basement");
            Assert.Equal("T400", Shown(cPage));
            Assert.Equal("VIEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("N1|Pump|FLOW|12|Basement|admin|A|7|1",
                Value("SELECT PN_NET_CODE || '|' || PN_T_NAME01 || '|' || PN_T_TRIG || '|' || PN_T_EXPIRY || '|' || PN_T_RMKS || '|' || ZADD_USER"
                    + " || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT || '|' || (ZADD_DATE IS NOT NULL) FROM PNTCDTM WHERE PN_T_CODE = 'T400'"));
        }

        /// <summary>
        /// Each row posts one fault: no code, no name, an unknown network N9, or the existing T100.
        /// The page must name the field and reason, echo the posted values and stay in ADDNEW mode.
        /// The table must keep its four rows (one more than the three browsed) with T100 unchanged.
        /// </summary>
        [Theory]
        [InlineData("N1", "", "Pump", "PN_T_CODE DataMiss")]
        [InlineData("N1", "T400", "", "PN_T_NAME01 DataMiss")]
        [InlineData("N9", "T400", "Pump", "PN_NET_CODE DataNotFd N9")]
        [InlineData("N1", "T100", "Pump", "PN_T_CODE DataExist T100")]
        public void AddRefusesBadInputAndKeepsIt(string cNet, string cCode, string cName, string cException)
        {
            Fresh();
            // Unlike the ADD prefix, this request posts PN_NET_CODE itself, so the N9 row reaches
            // the network check with the value given here.
            string cPage = Page("ZZLiveBlock=DEMO&IsPostBack=1&ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PNTCDTM_PN_NET_CODE=" + cNet
                + "&Txt_PNTCDTM_PN_T_CODE=" + cCode + "&Txt_PNTCDTM_PN_T_NAME01=" + cName);
            Assert.Contains(cException, cPage);
            Assert.Equal(cCode, Shown(cPage));
            Assert.Equal(cName, Field(cPage, "Txt_PNTCDTM_PN_T_NAME01"));
            Assert.Equal("ADDNEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("4", Value("SELECT COUNT(*) FROM PNTCDTM"));
            Assert.Equal("Gate alarm", Value("SELECT PN_T_NAME01 FROM PNTCDTM WHERE PN_T_CODE = 'T100'"));
        }

        [Fact]
        public void EditOpensTheFormAndSaveStoresTheChange()
        {
            Fresh();
            // Step one: RETRIEVE with status UPDATE reads T200 into the form for editing, with the
            // key field locked and the other fields open.
            string cPage = Page(DEMO + "ZZEventArgs=RETRIEVE&ZZEventStatus=UPDATE&Txt_PNTCDTM_PN_T_CODE=T200");
            Assert.Equal("T200", Shown(cPage));
            Assert.False(Editable(cPage, "Txt_PNTCDTM_PN_T_CODE"));
            Assert.True(Editable(cPage, "Txt_PNTCDTM_PN_T_NAME01"));

            // Step two: the UPDATE event from a form in UPDATE mode saves the posted values and
            // returns to VIEW. The check expects ZCHG_USER admin and a set ZCHG_DATE.
            cPage = Page(DEMO + "ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_PNTCDTM_PN_T_CODE=T200"
                + "&Txt_PNTCDTM_PN_T_NAME01=Fire board&Txt_PNTCDTM_PN_T_TRIG=HEAT&Txt_PNTCDTM_PN_T_EXPIRY=5&Txt_PNTCDTM_PN_T_RMKS=Lobby");
            Assert.Equal("VIEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("Fire board|HEAT|5|Lobby|admin|1", Value("SELECT PN_T_NAME01 || '|' || PN_T_TRIG || '|' || PN_T_EXPIRY || '|' || PN_T_RMKS"
                + " || '|' || ZCHG_USER || '|' || (ZCHG_DATE IS NOT NULL) FROM PNTCDTM WHERE PN_T_CODE = 'T200'"));
        }

        /// <summary>
        /// An empty name on T200 and a save to the absent T999 both fail. The form stays in UPDATE
        /// mode and T200 keeps its name, Fire panel.
        /// </summary>
        [Theory]
        [InlineData("T200", "", "PN_T_NAME01 DataMiss")]
        [InlineData("T999", "Ghost", "PN_T_CODE DataNotFd")]
        public void SaveRefusesBadInput(string cCode, string cName, string cException)
        {
            Fresh();
            string cPage = Page(DEMO + "ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_PNTCDTM_PN_T_CODE=" + cCode
                + "&Txt_PNTCDTM_PN_T_NAME01=" + cName);
            Assert.Contains(cException, cPage);
            Assert.Equal("UPDATE", Field(cPage, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("Fire panel", Value("SELECT PN_T_NAME01 FROM PNTCDTM WHERE PN_T_CODE = 'T200'"));
        }

        [Fact]
        public void DeleteRemovesTheTCodeAndShowsTheNext()
        {
            Fresh();
            // Deleting T100, the first record, leaves the page on the next one, T200.
            string cPage = Page(DEMO + "ZZEventArgs=DELETE&ZZEventStatus=VIEW&Txt_PNTCDTM_PN_T_CODE=T100");
            Assert.Equal("T200", Shown(cPage));
            Assert.Equal("0", Value("SELECT COUNT(*) FROM PNTCDTM WHERE PN_T_CODE = 'T100'"));
        }

        [Fact]
        public void AUserActionKeepsTheRecordShown()
        {
            Fresh();
            // FUNS:X is a user action: the page echoes the posted key and name and renders an
            // empty exceptions list, so nothing was reported.
            string cPage = Page(DEMO + "ZZEventArgs=FUNS:X&ZZEventStatus=VIEW&Txt_PNTCDTM_PN_T_CODE=T200&Txt_PNTCDTM_PN_T_NAME01=Fire panel");
            Assert.Equal("T200", Shown(cPage));
            Assert.Equal("Fire panel", Field(cPage, "Txt_PNTCDTM_PN_T_NAME01"));
            Assert.Contains("<ul class=\"exceptions\"></ul>", cPage);
        }

        [Theory]
        [InlineData("ACCESS", "RETRIEVE:FIRST", "UID02212C NotAccessRight")]
        [InlineData("ADDNEW", "ADDNEW", "UID02212C NotAddnewRight")]
        [InlineData("UPDATE", "UPDATE", "UID02212C NotUpdateRight")]
        [InlineData("DELETE", "DELETE", "UID02212C NotDeleteRight")]
        public void EachActionNeedsItsRight(string cRight, string cArgs, string cException)
        {
            // Removing one ZZRIGHT code takes away the right behind one event: ACCESS for
            // browsing, then ADDNEW, UPDATE and DELETE. The message names program UID02212C, and
            // the posted change to T100's name must not reach the table.
            Fresh("DELETE FROM ZZRIGHT WHERE RIGHT_CODE = '" + cRight + "';");
            string cPage = Page(DEMO + "ZZEventArgs=" + cArgs + "&Txt_PNTCDTM_PN_T_CODE=T100&Txt_PNTCDTM_PN_T_NAME01=Changed");
            Assert.Contains(cException, cPage);
            Assert.Equal("Gate alarm", Value("SELECT PN_T_NAME01 FROM PNTCDTM WHERE PN_T_CODE = 'T100'"));
        }

        [Fact]
        public void AnUnknownLiveBlockHasNoRights()
        {
            Fresh();
            // A live block with no rights is refused access under the same program code and shows
            // no key.
            string cPage = Page("ZZLiveBlock=NOBODY");
            Assert.Contains("UID02212C NotAccessRight", cPage);
            Assert.Equal("", Shown(cPage));
        }

        [Fact]
        public void DataAuthLimitsWhatAUserReadsEditsAndDeletes()
        {
            // Admin is granted security code A with no SECURITY_RIGHT given, and only T200 carries
            // that code, so T100 is hidden. FIRST skips to T200, and updating or deleting T100
            // reports DataNotFd as if the row were absent. T200 can still be saved.
            Fresh("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('admin', 'PNTCDTM', 'A');"
                + "UPDATE PNTCDTM SET ZSECURITY_CODE1 = 'A' WHERE PN_T_CODE = 'T200';");
            Assert.Equal("T200", Shown(Page(DEMO + "ZZEventArgs=RETRIEVE:FIRST")));
            Assert.Contains("PN_T_CODE DataNotFd", Page(DEMO + "ZZEventArgs=UPDATE&Txt_PNTCDTM_PN_T_CODE=T100&Txt_PNTCDTM_PN_T_NAME01=Changed"));
            Assert.Contains("PN_T_CODE DataNotFd", Page(DEMO + "ZZEventArgs=DELETE&Txt_PNTCDTM_PN_T_CODE=T100"));
            Assert.Equal("Gate alarm", Value("SELECT PN_T_NAME01 FROM PNTCDTM WHERE PN_T_CODE = 'T100'"));
            Page(DEMO + "ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_PNTCDTM_PN_T_CODE=T200&Txt_PNTCDTM_PN_T_NAME01=Changed");
            Assert.Equal("Changed", Value("SELECT PN_T_NAME01 FROM PNTCDTM WHERE PN_T_CODE = 'T200'"));
        }

        [Fact]
        public void AnErrorInsideProcessRollsTheTransactionBack()
        {
            // The network view fails once T400 exists: after AddNew has stored it, before the request ends.
            Fresh("ALTER TABLE PNNCDTM RENAME TO PNNCDTM_DATA; CREATE VIEW PNNCDTM AS SELECT * FROM PNNCDTM_DATA"
                + " WHERE CASE WHEN EXISTS (SELECT 1 FROM PNTCDTM WHERE PN_T_CODE = 'T400') THEN abs(-9223372036854775807 - 1) ELSE 1 END;");
            // Fresh wraps the renamed table in a view whose filter evaluates abs of the lowest
            // 64-bit integer once a T400 row exists. That overflows and raises an SQL error after
            // AddNew has written T400, and the count of 0 shows the insert was rolled back.
            Page(ADD + "Txt_PNTCDTM_PN_T_CODE=T400&Txt_PNTCDTM_PN_T_NAME01=Pump");
            Assert.Equal("0", Value("SELECT COUNT(*) FROM PNTCDTM WHERE PN_T_CODE = 'T400'"));
        }

        [Fact]
        public void ALogisticExceptionInsideProcessIsShown()
        {
            Fresh();
            // %20 decodes to spaces, so the quick-lookup field is PN_T_CODE OR 1, an expression
            // rather than a field name. The page reports it as DataInvalid and still shows T200.
            string cPage = Page(DEMO + "ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Field=PN_T_CODE%20OR%201&Txt_PNTCDTM_PN_T_CODE=T200");
            Assert.Contains("PN_T_CODE OR 1 DataInvalid", cPage);
            Assert.Equal("T200", Shown(cPage));
        }
    }
}
