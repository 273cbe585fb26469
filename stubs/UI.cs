// Stand-in for the absent Ixlelin framework: Ixlelin.Framework.UI (the request handler, the
// status fields, the panel store, the controls, the list and a plain HTML rendering of the
// window), written from its callers in src/ and the request protocol of shared/DESIGN.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>The page's action class as the host calls it: OnInit, Process, then Render.</summary>
    public class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            OnInit(objHttpContext);
            Process();
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objTextWriter);
            objTextWriter.Flush();
        }

        public virtual void OnInit(HttpContext objHttpContext) { }
        public virtual void Render(HtmlTextWriter objTextWriter) { }
        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnDefault() { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

        /// <summary>Runs the handler that ZZEventArgs ("action[:code]") names.</summary>
        public virtual void Process()
        {
            string[] cParts = ZZEventArgs.Split(new[] { ':' }, 2);
            string cAction = cParts[0];
            string cCode = cParts.Length > 1 ? cParts[1] : "";
            switch (cAction)
            {
                case "":
                case "RETRIEVE": OnRetrieve(cCode); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                default: OnUserDef(cAction, cCode); break;
            }
        }
    }

    /// <summary>The status fields that every page carries from one request to the next.</summary>
    public class XStatus
    {
        public static readonly string[] NAMES = { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventStatus", "ZZEventStage",
            "ZZEventOpts", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "ZZXUID_CODE", "ZZUSQL_CODE", "IsPostBack" };
        private VContexts _Values = new VContexts();

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string cName in NAMES) _Values[cName] = objHttpContext.Request[cName] ?? "";
        }

        public string this[string cName] { get { return _Values[cName]; } set { _Values[cName] = value; } }
    }

    /// <summary>Values by (screen, key), kept in table ZZPANEL per live block.</summary>
    public class WebPanels
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string cUID_CODE, string cKey]
        {
            get { string cValue; return _Values.TryGetValue(cUID_CODE + "\n" + cKey, out cValue) ? cValue : ""; }
            set { _Values[cUID_CODE + "\n" + cKey] = value ?? ""; }
        }

        public VContexts getVContexts(string cUID_CODE, string cKey) { return VContexts.Parse(this[cUID_CODE, cKey]); }

        public void setValue(string cUID_CODE, string cKey, VContexts oValue) { this[cUID_CODE, cKey] = oValue.ToString(); }

        public void Load(StreamContext oTrans, string cLiveBlock)
        {
            foreach (VContexts oRow in oTrans.Query("SELECT UID_CODE, PANEL_KEY, PANEL_VALUE FROM ZZPANEL WHERE LIVE_BLOCK = @p0", cLiveBlock))
                this[oRow["UID_CODE"], oRow["PANEL_KEY"]] = oRow["PANEL_VALUE"];
        }

        public void Store(StreamContext oTrans, string cLiveBlock)
        {
            foreach (KeyValuePair<string, string> oValue in _Values)
            {
                string[] cKey = oValue.Key.Split('\n');
                oTrans.Execute("INSERT OR REPLACE INTO ZZPANEL (LIVE_BLOCK, UID_CODE, PANEL_KEY, PANEL_VALUE) VALUES (@p0, @p1, @p2, @p3)",
                    cLiveBlock, cKey[0], cKey[1], oValue.Value);
            }
        }
    }

    public class dbTab
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }
        public void Create() { Panels = new WebPanels(); }
    }

    #region Controls

    public class AComponent
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        public string OnBlurEvents { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }

        protected virtual string InputType { get { return "text"; } }

        /// <summary>Editable when the view status is listed in STATUS_CODE, hidden when HIDDEN, else read-only.</summary>
        public virtual void Render(HtmlTextWriter objTextWriter, string cVIEW_STATUS_CODE)
        {
            string cName = HttpUtility.HtmlAttributeEncode(Name);
            if (STATUS_CODE == "HIDDEN")
            {
                objTextWriter.Write("<input type=\"hidden\" name=\"" + cName + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Text) + "\">");
                return;
            }
            bool bEditable = STATUS_CODE != "" && STATUS_CODE.Split(',').Contains(cVIEW_STATUS_CODE);
            objTextWriter.Write("<td><label for=\"" + cName + "\">" + HttpUtility.HtmlEncode(Caption) + "</label></td><td colspan=\"" + Math.Max(COLSPAN, 1) + "\">");
            string cState = bEditable ? "" : " readonly";
            if (this is WebMemoBox)
                objTextWriter.Write("<textarea class=\"" + GetType().Name + "\" id=\"" + cName + "\" name=\"" + cName + "\"" + cState + ">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
            else if (this is WebCheckBox)
                objTextWriter.Write("<input type=\"checkbox\" class=\"" + GetType().Name + "\" id=\"" + cName + "\" name=\"" + cName + "\" value=\"Y\""
                    + (Text == "Y" ? " checked" : "") + (bEditable ? "" : " disabled") + ">");
            else
                objTextWriter.Write("<input type=\"" + InputType + "\" class=\"" + GetType().Name + "\" id=\"" + cName + "\" name=\"" + cName + "\" value=\""
                    + HttpUtility.HtmlAttributeEncode(Text) + "\"" + (Length > 0 ? " maxlength=\"" + Length + "\"" : "") + cState + ">");
            objTextWriter.Write("</td>");
        }
    }

    public class WebBrowser
    {
        public string UGET_CODE { get; set; } = "";
        public string Data_Viewer { get; set; } = "";
        public string ACTIVE_FIELD { get; set; } = "";
    }

    public class WebTextBox : AComponent
    {
        public WebBrowser Browser { get; set; }
        public string UGET_CODE { get; set; } = "";
    }

    public class WebDigitBox : AComponent { protected override string InputType { get { return "number"; } } }
    public class WebFloatBox : AComponent { protected override string InputType { get { return "number\" step=\"any"; } } }
    public class WebDateBox : AComponent { protected override string InputType { get { return "date"; } } }
    public class WebCheckBox : AComponent { }
    public class WebMemoBox : AComponent { }
    public class WebHideBox : AComponent { }

    public class WebCaption : AComponent
    {
        public override void Render(HtmlTextWriter objTextWriter, string cVIEW_STATUS_CODE)
        {
            objTextWriter.Write("<td>" + HttpUtility.HtmlEncode(Caption) + "</td><td><span id=\"" + HttpUtility.HtmlAttributeEncode(Name) + "\">"
                + HttpUtility.HtmlEncode(Text) + "</span></td>");
        }
    }

    public class WebOption : AComponent
    {
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public List<KeyValuePair<string, string>> Options { get; private set; } = new List<KeyValuePair<string, string>>();

        public void Add(string cKey, string cCaption) { Options.Add(new KeyValuePair<string, string>(cKey, cCaption)); }

        /// <summary>A select of its options; with STATUS_CODE HIDDEN a hidden field with the chosen, else the first, option.</summary>
        public override void Render(HtmlTextWriter objTextWriter, string cVIEW_STATUS_CODE)
        {
            string cName = HttpUtility.HtmlAttributeEncode(Name);
            if (STATUS_CODE == "HIDDEN")
            {
                string cChosen = Text != "" || Options.Count == 0 ? Text : Options[0].Key;
                objTextWriter.Write("<input type=\"hidden\" name=\"" + cName + "\" value=\"" + HttpUtility.HtmlAttributeEncode(cChosen) + "\">");
                return;
            }
            objTextWriter.Write("<select name=\"" + cName + "\">");
            foreach (KeyValuePair<string, string> oOption in Options)
                objTextWriter.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(oOption.Key) + "\"" + (oOption.Key == Text ? " selected" : "") + ">"
                    + HttpUtility.HtmlEncode(oOption.Value) + "</option>");
            objTextWriter.Write("</select>");
        }
    }

    public class WebLookup
    {
        public const string NAME = "Txt_Quick_Lookup";
        public string Text { get; set; } = "";
        public string UGET_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebOption XWebOption { get; set; }
    }

    public class WebBTNS { }

    public class dbToolbar
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebBTNS XWebBTNS { get; private set; }
        public void Process() { XWebBTNS = new WebBTNS(); }
    }

    #endregion

    public class XForm
    {
        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public List<AComponent> Objects { get; private set; } = new List<AComponent>();
        public List<AComponent> AuthObjects { get; private set; } = new List<AComponent>();

        public void AddObject(AComponent oComponent) { Objects.Add(oComponent); }
        public void AuthObject(AComponent oComponent) { AuthObjects.Add(oComponent); }
        public void AddXDepend(List<string> lstDepends) { }
    }

    /// <summary>The list: its USQL_CODE query in pages of PageSize rows, the page kept in VIEW_STATUS.</summary>
    public class WebCellsPanel
    {
        private List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
        private int _Pages = 1;

        public string ZZMUKI_EDITION { get; set; } = "";
        public string Name { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public bool IsRender { get; set; }
        public bool WxfLook_Up { get; set; }
        public string DbName { get; set; } = "";
        public int PageSize { get; set; }
        public StreamContext Trans { get; set; }
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public Wxf Wxf { get; private set; } = new Wxf();

        public void OnInit(HttpContext objHttpContext)
        {
            VIEW_STATUS["PAGE"] = objHttpContext.Request[Name + "_PAGE"] ?? "";
        }

        public void AddSimpleWhereClause(string cTable, string cColumn, string cValue)
        {
            _Clauses.Add(q => q.AddSimpleWhereClause(cTable, cColumn, cValue));
        }

        public void AddXWhereClause(string cKind, string cColumns, string cText)
        {
            _Clauses.Add(q => q.AddXWhereClause(cKind, cColumns, cText));
        }

        public void Process()
        {
            ZZSQLStatement oStatement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
            oStatement.Process(USQL_CODE);
            ZZQLite oZZQLite = oStatement.oZZQLite;
            foreach (Action<ZZQLite> oClause in _Clauses) oClause(oZZQLite);
            oZZQLite.Make();
            List<object[]> lstRows = Trans.QueryArrays(oZZQLite.SQLStatement.Text, oZZQLite.SQLStatement.Parameters, 0);
            _Pages = Math.Max(1, (lstRows.Count + PageSize - 1) / PageSize);
            int iPage = Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), _Pages);
            VIEW_STATUS["PAGE"] = iPage.ToString();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN { Trans = Trans };
            List<AttributeMapping> lstMappings = oZZQLite.AttributeMappings;
            Wxf = new Wxf();
            Wxf.XDeclareStart();
            foreach (AttributeMapping oMapping in lstMappings) Wxf.XDeclare(oMapping);
            Wxf.XDeclareFinal();
            foreach (object[] oRow in lstRows.Skip((iPage - 1) * PageSize).Take(PageSize))
            {
                Wxf.AddNew();
                List<string> lstKeys = new List<string>();
                for (int i = 0; i < lstMappings.Count; i++)
                {
                    Wxf[lstMappings[i].Name] = oRow[i];
                    objZZCOLUMN.getDefault(lstMappings[i].TableName, lstMappings[i].ColumnName);
                    if (objZZCOLUMN.PK_COLUMN_BIT) lstKeys.Add(ZZGeneral.Base64Encoder(lstMappings[i].ColumnName + "=" + oRow[i]));
                }
                Wxf.PK_DATA = string.Join("|", lstKeys);
                Wxf.Update();
            }
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            objTextWriter.Write("<table class=\"list\"><tr><th></th>");
            foreach (AttributeMapping oMapping in Wxf.Columns) objTextWriter.Write("<th>" + HttpUtility.HtmlEncode(oMapping.Name) + "</th>");
            objTextWriter.Write("</tr>");
            foreach (VContexts oRow in Wxf.Rows)
            {
                string cPointer = oRow["PK_DATA"] == Pointer_Value ? " class=\"pointer\"" : "";
                objTextWriter.Write("<tr" + cPointer + "><td><a href=\"javascript:ZZPost('RETRIEVE:PICKUP','VIEW','" + oRow["PK_DATA"] + "')\">&gt;</a></td>");
                foreach (AttributeMapping oMapping in Wxf.Columns) objTextWriter.Write("<td>" + HttpUtility.HtmlEncode(oRow[oMapping.Name]) + "</td>");
                objTextWriter.Write("</tr>");
            }
            objTextWriter.Write("</table><input type=\"hidden\" name=\"" + Name + "_PAGE\" value=\"" + VIEW_STATUS["PAGE"] + "\"><div class=\"pages\">");
            for (int i = 1; i <= _Pages; i++)
                objTextWriter.Write(" <a href=\"javascript:ZZPage(" + i + ")\">" + (i.ToString() == VIEW_STATUS["PAGE"] ? "[" + i + "]" : i.ToString()) + "</a>");
            objTextWriter.Write("</div>");
        }
    }

    /// <summary>The screen: loads the request into its parts, and renders them as one plain HTML page.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _WebLookup;
        private XForm _XForm = new XForm();
        private List<WebCellsPanel> _WxfPanels = new List<WebCellsPanel>();

        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels oPanels) { _Panels = oPanels; }
        public void AddLookUp(WebLookup oWebLookup) { _WebLookup = oWebLookup; }
        public void AddWebForm(XForm oXForm) { _XForm = oXForm; }
        public void AddWxfPanel(WebCellsPanel oPanel) { _WxfPanels.Add(oPanel); }
        public void AddToolBar(WebBTNS oWebBTNS) { }

        public void OnInit(HttpContext objHttpContext)
        {
            _Panels.Load(Trans, ZZLiveBlock);
            foreach (AComponent oComponent in _XForm.Objects) oComponent.Text = objHttpContext.Request[oComponent.Name] ?? "";
            if (_WebLookup == null) return;
            _WebLookup.Text = objHttpContext.Request[WebLookup.NAME] ?? "";
            _WebLookup.XWebOption.Text = objHttpContext.Request[_WebLookup.XWebOption.Name] ?? "";
        }

        private static string Button(string cCaption, string cArgs, string cStatus)
        {
            return "<input type=\"button\" value=\"" + cCaption + "\" onclick=\"ZZPost('" + cArgs + "','" + cStatus + "','')\"> ";
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            _Panels.Store(Trans, ZZLiveBlock);
            WindowsStatus["IsPostBack"] = "1";
            objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title><script>"
                + "function ZZPost(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}"
                + "function ZZPage(p){var f=document.forms[0];f.elements['" + (_WxfPanels.Count > 0 ? _WxfPanels[0].Name : "") + "_PAGE'].value=p;"
                + "ZZPost('RETRIEVE',f.ZZVIEW_STATUS_CODE.value,'');}</script></head><body><form method=\"post\" action=\"" + UID_CODE + ".aspx\">");
            foreach (string cName in XStatus.NAMES)
                objTextWriter.Write("<input type=\"hidden\" name=\"" + cName + "\" value=\"" + HttpUtility.HtmlAttributeEncode(WindowsStatus[cName]) + "\">");

            objTextWriter.Write("<div class=\"toolbar\">");
            if (VIEW_STATUS_CODE == "ADDNEW" || VIEW_STATUS_CODE == "UPDATE")
                objTextWriter.Write(Button("Save", VIEW_STATUS_CODE, "VIEW") + Button("Cancel", "RETRIEVE:CANCEL", "VIEW"));
            else
                objTextWriter.Write(Button("First", "RETRIEVE:FIRST", "VIEW") + Button("Prev", "RETRIEVE:PREV", "VIEW")
                    + Button("Next", "RETRIEVE:NEXT", "VIEW") + Button("Last", "RETRIEVE:LAST", "VIEW") + Button("New", "DEFAULT", "ADDNEW")
                    + Button("Edit", "RETRIEVE", "UPDATE") + Button("Delete", "DELETE", "VIEW"));
            objTextWriter.Write("</div><ul class=\"exceptions\">");
            foreach (LogisticException oException in Exceptions)
                objTextWriter.Write("<li>" + HttpUtility.HtmlEncode(oException.Name + " " + oException.Logistic + " " + oException.Refx) + "</li>");
            objTextWriter.Write("</ul>");

            if (_WebLookup != null)
            {
                objTextWriter.Write("<div class=\"lookup\">");
                _WebLookup.XWebOption.Render(objTextWriter, VIEW_STATUS_CODE);
                objTextWriter.Write("<input type=\"text\" name=\"" + WebLookup.NAME + "\" value=\"" + HttpUtility.HtmlAttributeEncode(_WebLookup.Text) + "\"> "
                    + Button("Search", "RETRIEVE:LOOKUP", "VIEW") + "</div>");
            }

            RenderTable(objTextWriter, "form", _XForm.Objects.OrderBy(c => c.Index));
            RenderTable(objTextWriter, "footer", _XForm.AuthObjects);
            foreach (WebCellsPanel oPanel in _WxfPanels) oPanel.Render(objTextWriter);
            objTextWriter.Write("</form></body></html>");
        }

        private void RenderTable(HtmlTextWriter objTextWriter, string cClass, IEnumerable<AComponent> lstComponents)
        {
            objTextWriter.Write("<table class=\"" + cClass + "\"><tr>");
            foreach (AComponent oComponent in lstComponents)
            {
                if (oComponent.NEW_LINE && oComponent.STATUS_CODE != "HIDDEN") objTextWriter.Write("</tr><tr>");
                oComponent.Render(objTextWriter, VIEW_STATUS_CODE);
            }
            objTextWriter.Write("</tr></table>");
        }
    }
}
