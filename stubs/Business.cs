// Stand-in for the absent Ixlelin framework: Ixlelin.Framework.Business (rights, settings,
// defaults, captions, custom fields, sign-in and the list query), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
    }

    /// <summary>Sign-in stand-in: the logon of a live block from table ZZLIVE.</summary>
    public class XLiveManagement
    {
        private static XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return _Instance; }

        public string DbName { get; set; } = "";

        public VContexts this[string cLiveBlock]
        {
            get
            {
                return new StreamContext(DbName).Query("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", cLiveBlock)
                    .FirstOrDefault() ?? new VContexts();
            }
        }
    }

    public class ZZDocsPermission
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }

        public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
        {
            return Trans.Query("SELECT 1 FROM ZZRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
                cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
        }
    }

    public class ZZDataPermission
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string TABLE_NAME { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
        public VContexts ACCESS_AUTH { get; set; } = new VContexts();

        public void DataAccessRight()
        {
            ACCESS_AUTH = TableAuth();
        }

        // The codes of ZZDATA_AUTH for ZZLOGON_ID and the TABLE_NAME set now.
        VContexts TableAuth()
        {
            return Trans.Query("SELECT * FROM ZZDATA_AUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME)
                .FirstOrDefault() ?? new VContexts();
        }

        static void Limit(Condition objCondition, VContexts oAuth)
        {
            for (int i = 1; i <= 6; i++)
            {
                string cCode = oAuth.getValue("SECURITY_CODE" + i);
                if (cCode != "") objCondition.Equals("ZSECURITY_CODE" + i, cCode);
            }
        }

        public void AccessCondition(Condition objCondition) { Limit(objCondition, TableAuth()); }

        public void UpdateCondition(Condition objCondition) { Limit(objCondition, ACCESS_AUTH); }

        public void DeleteCondition(Condition objCondition) { Limit(objCondition, ACCESS_AUTH); }
    }

    public class ZZSetting
    {
        public string ZZLOGON_ID { get; set; } = "";
        public StreamContext Trans { get; set; }

        public bool getBoolean(string cSETTING_CODE, string cDefault)
        {
            VContexts oRow = Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", cSETTING_CODE).FirstOrDefault();
            return (oRow == null ? cDefault : oRow["SETTING_VALUE"]) == "YES";
        }
    }

    public class ZZDefault
    {
        public string UID_CODE { get; set; } = "";
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; } = "";

        public string getDefault(string cColumn, string cValue)
        {
            VContexts oRow = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, cColumn).FirstOrDefault();
            return oRow == null ? cValue : oRow["DEFAULT_VALUE"];
        }

        public int getDefault(string cColumn, int iValue)
        {
            int iDefault;
            return int.TryParse(getDefault(cColumn, ""), out iDefault) ? iDefault : iValue;
        }
    }

    public class ZZCaptions
    {
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            foreach (VContexts oRow in new StreamContext(DbName).Query("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                _Captions[oRow["UID_CODE"] + "/" + oRow["LABEL_ID"]] = oRow["CAPTION"];
        }

        public string Caption(string cUID_CODE, string cLABEL_ID)
        {
            string cCaption;
            return _Captions.TryGetValue(cUID_CODE + "/" + cLABEL_ID, out cCaption) ? cCaption : cLABEL_ID;
        }
    }

    /// <summary>The custom fields of a screen, from table ZZCDF in ORDINAL order.</summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS { get; set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = Trans.Query("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        public bool PK_COLUMN_BIT { get; set; }

        public void getDefault(string cTable, string cColumn)
        {
            PK_COLUMN_BIT = Trans.KeyColumns(cTable).Contains(cColumn);
        }
    }

    public class SQLStatement
    {
        public string Text { get; set; } = "";
        public List<object> Parameters { get; set; } = new List<object>();
    }

    /// <summary>A stored select with its where clauses; Make() gives the statement to run.</summary>
    public class ZZQLite
    {
        private string _SQL;
        private List<string> _Where = new List<string>();
        private List<object> _Parameters = new List<object>();

        public ZZQLite(string cSQL)
        {
            _SQL = cSQL;
            Match oMatch = Regex.Match(_SQL, @"SELECT\s+(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            AttributeMappings = oMatch.Groups[1].Value.Split(',').Select(c => c.Trim().Split('.')).Where(c => c.Length == 2)
                .Select(c => new AttributeMapping { TableName = c[0], ColumnName = c[1], Name = c[1] }).ToList();
        }

        public int Restrict { get; set; }
        public SQLStatement SQLStatement { get; private set; }

        /// <summary>The TABLE.COLUMN items of the select list.</summary>
        public List<AttributeMapping> AttributeMappings { get; private set; }

        private string Like(string cColumn, string cText)
        {
            _Parameters.Add("%" + cText + "%");
            return Condition.Column(cColumn) + " LIKE @p" + (_Parameters.Count - 1);
        }

        public void AddXWhereClause(string cKind, string cColumns, string cText)
        {
            if (cColumns == "" || cText == "") return;
            if (cKind == "ZZLOOKUP_ANY_COLUMN")
                _Where.Add("(" + string.Join(" OR ", cColumns.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(c => Like(c, cText))) + ")");
            else
                _Where.Add(Like(cColumns, cText));
        }

        public void AddSimpleWhereClause(string cTable, string cColumn, string cValue)
        {
            _Parameters.Add(cValue);
            _Where.Add(Condition.Column(cTable + "." + cColumn) + " = @p" + (_Parameters.Count - 1));
        }

        public void Make()
        {
            string cText = _SQL.Trim().TrimEnd(';');
            if (_Where.Count > 0) cText += (Regex.IsMatch(cText, @"\bWHERE\b", RegexOptions.IgnoreCase) ? " AND " : " WHERE ") + string.Join(" AND ", _Where);
            if (Restrict > 0) cText += " LIMIT " + Restrict;
            SQLStatement = new SQLStatement { Text = cText, Parameters = _Parameters };
        }
    }

    /// <summary>Reads the SQL of a code from table ZZUSQL.</summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; } = "";
        public string ZZLiveBlock { get; set; } = "";
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string cUSQL_CODE)
        {
            VContexts oRow = Trans.Query("SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", cUSQL_CODE).FirstOrDefault();
            if (oRow == null) throw new LogisticException(cUSQL_CODE, "DataNotFd", cUSQL_CODE);
            oZZQLite = new ZZQLite(oRow["SQL_TEXT"]) { Restrict = Restrict };
        }
    }

    public class QueryRows
    {
        private StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Position;

        public QueryRows(StreamContext oTrans) { _Trans = oTrans; }

        public SQLStatement CommandText { get; set; }
        public int Top { get; set; }

        public void Open()
        {
            _Rows = _Trans.QueryArrays(CommandText.Text, CommandText.Parameters, Top);
            _Position = 0;
        }

        public bool EOF { get { return _Position >= _Rows.Count; } }
        public object this[int iIndex] { get { return _Rows[_Position][iIndex]; } }
        public void MoveNext() { _Position++; }
        public void Close() { _Rows.Clear(); }
    }

    /// <summary>A grid of rows under declared columns, each row with its PK_DATA.</summary>
    public class Wxf
    {
        private VContexts _Row;

        public List<AttributeMapping> Columns { get; private set; } = new List<AttributeMapping>();
        public List<VContexts> Rows { get; private set; } = new List<VContexts>();

        public void XDeclareStart() { Columns.Clear(); Rows.Clear(); }
        public void XDeclare(AttributeMapping oMapping) { Columns.Add(oMapping); }
        public void XDeclareFinal() { }
        public void AddNew() { _Row = new VContexts(); }
        public object this[string cName] { get { return _Row[cName]; } set { _Row[cName] = Convert.ToString(value); } }
        public string PK_DATA { get { return _Row["PK_DATA"]; } set { _Row["PK_DATA"] = value; } }
        public void Update() { Rows.Add(_Row); }
    }

    #region Property holders (parts whose results the screen never uses)

    public class ZZHDKeyLib { public StreamContext Trans { get; set; } }

    public class XOption
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
    }

    public class XDepend
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public List<string> Depends { get; set; } = new List<string>();
        public void Process() { }
    }

    public class ZZBTNS
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public List<string> BTNS { get; set; }
        public void Process() { }
    }

    #endregion
}
