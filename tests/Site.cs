/*
 * Gives the tests a database rebuilt from the project's SQL and a way to run the screen
 * in-process. Fresh deletes the file at ZZGeneral.DbName and runs the three scripts, followed by
 * any extra SQL. Execute and Value each open their own connection. Page renders UID02212CUI for a
 * query string, and the other helpers read fields, tags and list keys out of that HTML with
 * regular expressions. Every test uses the same database file, which is why the assembly attribute
 * turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>A fresh database from the project's SQL and example data, and the screen as the host calls it.</summary>
    public static class Site
    {
        /// <summary>
        /// Ends with an ampersand so a test can append more pairs; IsPostBack=1 makes each request
        /// a postback on network N1.
        /// </summary>
        public const string DEMO = "ZZLiveBlock=DEMO&IsPostBack=1&Txt_PNTCDTM_PN_NET_CODE=N1&";

        public static void Fresh(string cExtraSql = "")
        {
            string cDbName = ZZGeneral.DbName();
            File.Delete(cDbName);
            string cSql = "";
            // The files are joined in this order and run with cExtraSql last as a single command,
            // so extra SQL sees the example rows.
            foreach (string cFile in new[] { "Framework.sql", "Security.sql", "example.sql" })
                cSql += File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cFile));
            Execute(cSql + cExtraSql);
        }

        public static void Execute(string cSql)
        {
            using (SqliteConnection oConnection = new SqliteConnection("Data Source=" + ZZGeneral.DbName()))
            {
                oConnection.Open();
                SqliteCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = cSql;
                oCommand.ExecuteNonQuery();
            }
        }

        public static string Value(string cSql)
        {
            using (SqliteConnection oConnection = new SqliteConnection("Data Source=" + ZZGeneral.DbName()))
            {
                oConnection.Open();
                SqliteCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = cSql;
                // Convert.ToString yields an empty string for a null or DBNull result.
                return Convert.ToString(oCommand.ExecuteScalar());
            }
        }

        public static string Page(string cQuery)
        {
            StringWriter oWriter = new StringWriter();
            HttpContext oContext = new HttpContext(new HttpRequest("UID02212C.aspx", "http://localhost/UID02212C.aspx", cQuery), new HttpResponse(oWriter));
            // Code that reads HttpContext.Current during ProcessRequest sees this request; the
            // response writes into oWriter, whose text is returned.
            HttpContext.Current = oContext;
            new UID02212CUI().ProcessRequest(oContext);
            return oWriter.ToString();
        }

        /// <summary>The value of the form field cName in the page.</summary>
        public static string Field(string cPage, string cName)
        {
            // Matches either a value attribute right after the name or the text inside a textarea,
            // then decodes HTML entities.
            Match oMatch = Regex.Match(cPage, "name=\"" + cName + "\"(?: value=\"([^\"]*)\"|[^>]*>([^<]*)</textarea)");
            Assert.True(oMatch.Success, cName + " not in page");
            return HttpUtility.HtmlDecode(oMatch.Groups[1].Success ? oMatch.Groups[1].Value : oMatch.Groups[2].Value);
        }

        /// <summary>The tag of the form field cName.</summary>
        public static string Tag(string cPage, string cName)
        {
            // Returns the first input, textarea or select tag whose attributes hold the name.
            Match oMatch = Regex.Match(cPage, "<(input|textarea|select)[^>]*name=\"" + cName + "\"[^>]*>");
            Assert.True(oMatch.Success, cName + " not in page");
            return oMatch.Value;
        }

        /// <summary>
        /// True unless the tag text contains readonly anywhere.
        /// </summary>
        public static bool Editable(string cPage, string cName) { return !Tag(cPage, cName).Contains("readonly"); }

        /// <summary>The rows of the list, and the PK_DATA of each.</summary>
        public static List<string> ListRows(string cPage)
        {
            // Takes the key argument of each PICKUP link in page order.
            return Regex.Matches(cPage, "RETRIEVE:PICKUP','VIEW','([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        public static string Shown(string cPage) { return Field(cPage, "Txt_PNTCDTM_PN_T_CODE"); }
    }
}
