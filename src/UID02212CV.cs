/*
 * Builds and drives one server-rendered record screen: a form of code, name, trigger, expiry and
 * remarks boxes, extra controls built from custom-field rows, audit captions, a quick-lookup
 * option list and a paged grid, all placed in one window. OnInit must run first: it loads the
 * request status, creates the shared StreamContext that every helper uses, builds the panel store
 * and wires each control into the form and window. setValue copies control text into the entity
 * and getValue copies the entity back into the controls. Render then builds the toolbar and
 * filters the grid by a net code read from the panel store and by the lookup text, then writes the
 * window out. The panel store and the status store carry values between this screen and the rest
 * of the request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using System.Web.SessionState;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    public class UID02212CV
    {
        /// <summary>
        /// Source name passed to every ZZTrace call in this class.
        /// </summary>
        const string   ZFILE_NAME = "UID02212CV";
        /// <summary>
        /// Handed to the grid panel as ZZMUKI_EDITION in OnInit.
        /// </summary>
        const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Created in OnInit; it holds the input boxes, custom-field controls and audit captions,
        /// and is added to the window before the window's own OnInit.
        /// </summary>
        XForm oXForm;

        /// <summary>
        /// Render hands this same list instance to the window, so exceptions added before Render
        /// reach the window.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>
        /// Created in OnInit from DbName and given to every helper that has a Trans property, so
        /// all of them share one context.
        /// </summary>
        StreamContext Trans;

        /// <summary>
        /// OnInit replaces this with the panels built by dbTab. Values are keyed by panel id and
        /// field name: getValue writes under "UID02212C" and Render reads the net code under
        /// "UID02212A".
        /// </summary>
        WebPanels objWebPanels = new WebPanels();
        XEventArgs objXEventArgs = new XEventArgs();
        /// <summary>
        /// Its AccessRight answer in OnInit decides whether the audit and security captions are
        /// placed on the form.
        /// </summary>
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();

        /// <summary>
        /// String-indexed request status. OnInit loads it from the HttpContext and reads view and
        /// event values from it; Render writes the view codes back and hands it to the window.
        /// </summary>
        XStatus _STATUS_DATA = new XStatus();
        /// <summary>
        /// Holds the search text; Render uses it together with the chosen option to add a where
        /// clause to the grid.
        /// </summary>
        WebLookup _WebLookup = new WebLookup();
        /// <summary>
        /// Option list of searchable columns; its Text is the column name (or names) the user
        /// picked.
        /// </summary>
        WebOption	_WebOption   = new WebOption();
        Window oWindow = new Window();
        WebBTNS objWebBTNS = new WebBTNS();
        /// <summary>
        /// Paged grid listing rows of query QID02212C, filtered in Render.
        /// </summary>
        WebCellsPanel _WebCellsPanel = new WebCellsPanel();

        /// <summary>
        /// The audit and security captions from here to the XUID caption are read-only display
        /// fields. Except the XUID caption, they are added to the form only when the user holds the
        /// SECURITY_CODE right.
        /// </summary>
        WebCaption objPNTCDTM_USECURITY_CODE1 = new WebCaption();
        WebCaption objPNTCDTM_USECURITY_CODE2 = new WebCaption();
        WebCaption objPNTCDTM_USECURITY_CODE3 = new WebCaption();
        WebCaption objPNTCDTM_USECURITY_CODE4 = new WebCaption();
        WebCaption objPNTCDTM_USECURITY_CODE5 = new WebCaption();
        WebCaption objPNTCDTM_USECURITY_CODE6 = new WebCaption();
        WebCaption objPNTCDTM_UZADD_DATE = new WebCaption();
        WebCaption objPNTCDTM_UZADD_USER = new WebCaption();
        WebCaption objPNTCDTM_UZCHG_DATE = new WebCaption();
        WebCaption objPNTCDTM_UZCHG_USER = new WebCaption();
        WebCaption objPNTCDTM_USECURITY_RIGHT = new WebCaption();
        WebCaption objPNTCDTM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Hidden directory box, added with STATUS_CODE "HIDDEN".
        /// </summary>
        WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        WebCaption objPNTCDTM_XUID_CODE = new WebCaption();

        /// <summary>
        /// Every custom-field control built in OnInit is kept here as well as added to the form.
        /// </summary>
        List<AComponent> _ZZCDFElect = new List<AComponent>() ;
        string _ATVT_CODE = "";
        /// <summary>
        /// OnInit assigns the same value again before anything reads it.
        /// </summary>
        string UID_CODE = "UID02212C" ;
        string _DbName    = "";
        /// <summary>
        /// Backs the DATA_STATUS_CODE property; the toolbar calls in Render use the entity's
        /// DATA_STATUS_CODE instead.
        /// </summary>
        string _DATA_STATUS_CODE = "NONE";
        string _LOGON_LANG  = "";
        string _ZZLiveBlock = "";
        string _ZZEventOpts  ="";
        string _ZZVIEW_STATUS_CODE  ="";
        string _ZZVIEW_STAGEU_CODE  ="";
        string _ZZEventStatus  ="";
        string _ZZEventStage  ="";
        string _ZZEventArgs  ="";
        string _ZZLOGON_ID  ="";
        /// <summary>
        /// OnInit gives this converter the live block and Trans before any conversion runs.
        /// </summary>
        XConvert _Convert = new XConvert();
        ZZCaptions _Captions = new ZZCaptions() ;
        /// <summary>
        /// Record shown on the screen; the Entity property can swap it for another instance.
        /// </summary>
        UID02212CE _UID02212CEntity = new UID02212CE();

        WebTextBox objPNTCDTM_PN_NET_CODE = new WebTextBox();
        /// <summary>
        /// Attached to the net code box in OnInit as its browser for UGET0169A.
        /// </summary>
        WebBrowser objPNTCDTM_PN_NET_CODEBrw = new WebBrowser();
        WebTextBox objVARIABLE_PN_NET_NAME01 = new WebTextBox();
        WebTextBox objPNTCDTM_PN_T_CODE = new WebTextBox();
        WebTextBox objPNTCDTM_PN_T_NAME01 = new WebTextBox();
        WebTextBox objPNTCDTM_PN_T_TRIG = new WebTextBox();
        WebDigitBox objPNTCDTM_PN_T_EXPIRY = new WebDigitBox();
        WebMemoBox objPNTCDTM_PN_T_RMKS    = new WebMemoBox();

        /// <summary>
        /// Copies each control's text into the entity through the converter. The two code fields
        /// can instead come from the query string, so a link can open the screen with a net code
        /// and T code already chosen.
        /// </summary>
        public void setValue()
        {
            _UID02212CEntity.PN_NET_CODE  = _Convert.ToString(objPNTCDTM_PN_NET_CODE.Text);
            // An empty IsPostBack value marks the first request. Only then can a non-empty
            // lnk_PNTCDTM_PN_NET_CODE value replace the box text; for example,
            // ?lnk_PNTCDTM_PN_NET_CODE=N1 sets PN_NET_CODE to "N1" whatever the box holds. On
            // postbacks the box text wins.
            if (_STATUS_DATA["IsPostBack"] =="")
            {
                if (ZZGeneral.XRequest("lnk_PNTCDTM_PN_NET_CODE") != "")
                {
                    _UID02212CEntity.PN_NET_CODE = ZZGeneral.XRequest("lnk_PNTCDTM_PN_NET_CODE");
                }
            }
            // The net name comes from a VARIABLE box and is copied like the table fields.
            _UID02212CEntity.PN_NET_NAME01  = _Convert.ToString(objVARIABLE_PN_NET_NAME01.Text);

            // Same rule as the net code: on the first request a non-empty lnk_PNTCDTM_PN_T_CODE
            // value overrides the box.
            _UID02212CEntity.PN_T_CODE  = _Convert.ToString(objPNTCDTM_PN_T_CODE.Text);
            if (_STATUS_DATA["IsPostBack"] =="")
            {
                if (ZZGeneral.XRequest("lnk_PNTCDTM_PN_T_CODE") != "")
                {
                    _UID02212CEntity.PN_T_CODE = ZZGeneral.XRequest("lnk_PNTCDTM_PN_T_CODE");
                }
            }
            _UID02212CEntity.PN_T_NAME01  = _Convert.ToString(objPNTCDTM_PN_T_NAME01.Text);
            _UID02212CEntity.PN_T_TRIG  = _Convert.ToString(objPNTCDTM_PN_T_TRIG.Text);
            // Expiry is the only field converted to an integer; every other field goes through
            // ToString.
            _UID02212CEntity.PN_T_EXPIRY  = _Convert.ToInt(objPNTCDTM_PN_T_EXPIRY.Text);
            _UID02212CEntity.PN_T_RMKS  = _Convert.ToString(objPNTCDTM_PN_T_RMKS.Text);
        }
        //--------------------------------------------------------------------------
        public void getValue()
        {
            // Besides filling the controls, publishes both codes in the panel store under this
            // screen's id so other panels of the request can read them.
            objWebPanels["UID02212C","XPN_NET_CODE"]   =_Convert.ToString(_UID02212CEntity.PN_NET_CODE);
            objWebPanels["UID02212C","XPN_T_CODE"]   =_Convert.ToString(_UID02212CEntity.PN_T_CODE);

            // Mirror of setValue: each editable box gets its entity field back as text, with
            // expiry converted from its integer.
            objPNTCDTM_PN_NET_CODE.Text  = _Convert.ToString(_UID02212CEntity.PN_NET_CODE);
            objVARIABLE_PN_NET_NAME01.Text  = _Convert.ToString(_UID02212CEntity.PN_NET_NAME01);
            objPNTCDTM_PN_T_CODE.Text  = _Convert.ToString(_UID02212CEntity.PN_T_CODE);

            objPNTCDTM_PN_T_NAME01.Text  = _Convert.ToString(_UID02212CEntity.PN_T_NAME01);
            objPNTCDTM_PN_T_TRIG.Text  = _Convert.ToString(_UID02212CEntity.PN_T_TRIG);

            objPNTCDTM_PN_T_EXPIRY.Text  = _Convert.ToString(_UID02212CEntity.PN_T_EXPIRY);
            objPNTCDTM_PN_T_RMKS.Text  = _Convert.ToString(_UID02212CEntity.PN_T_RMKS);

            // Audit and security captions take the entity strings as they are. The security right
            // is the one value converted with its own ToString.
            objPNTCDTM_USECURITY_CODE1.Text  = _UID02212CEntity.USECURITY_CODE1;

            objPNTCDTM_USECURITY_CODE2.Text  = _UID02212CEntity.USECURITY_CODE2;
            objPNTCDTM_USECURITY_CODE3.Text  = _UID02212CEntity.USECURITY_CODE3;
            objPNTCDTM_USECURITY_CODE4.Text  = _UID02212CEntity.USECURITY_CODE4;
            objPNTCDTM_USECURITY_CODE5.Text  = _UID02212CEntity.USECURITY_CODE5;
            objPNTCDTM_USECURITY_CODE6.Text  = _UID02212CEntity.USECURITY_CODE6;
            // USECURITY_RIGHT is not a plain string field, so it is turned to text here, unlike
            // the other captions.
            objPNTCDTM_USECURITY_RIGHT.Text  = _UID02212CEntity.USECURITY_RIGHT.ToString();
            objPNTCDTM_UZADD_DATE.Text  = _UID02212CEntity.UZADD_DATE;
            objPNTCDTM_UZADD_USER.Text  = _UID02212CEntity.UZADD_USER;
            objPNTCDTM_UZCHG_DATE.Text  = _UID02212CEntity.UZCHG_DATE;
            objPNTCDTM_UZCHG_USER.Text  = _UID02212CEntity.UZCHG_USER;
        }
        //--------------------------------------------------------------------------
        public void OnInit(HttpContext objHttpContext)
        {
            //-------------------------------------------------------------
            UID_CODE = "UID02212C";
            //-------------------------------------------------------------
            DbName  = ZZGeneral.DbName();
            // Must run before the status reads below, which all use values loaded from the
            // context.
            _STATUS_DATA.OnInit(objHttpContext);
            // Registers this screen's UID and SQL codes in the status store for the other parts of
            // the request that read it.
            _STATUS_DATA["ZZXUID_CODE"]  = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"]  = "QID02212C";
            // Copies the request's event, view, language and live-block values into this object's
            // properties; these overwrite anything set on the properties before OnInit.
            ZZEventOpts       = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG  = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE  = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE  = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // The single context for this request; it is created after DbName is known and before
            // any helper that needs it.
            Trans = new StreamContext(DbName)  ;
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            // DbName is set on the shared live manager before it is indexed by the live block to
            // read the logon id and language.
            XLiveManagement oXLiveMgmt = XLiveManagement.getInstance();
            oXLiveMgmt.DbName = DbName;
            // This logon id is later passed to AccessRight to decide whether the audit captions
            // are shown.
            ZZLOGON_ID = oXLiveMgmt[ZZLiveBlock].getValue("LOGON_ID");

            // The language from the status store wins; the live block's value is used only when
            // that one is empty.
            if (LOGON_LANG == "")
            {
                LOGON_LANG = oXLiveMgmt[ZZLiveBlock].getValue("LOGON_LANG");
            }

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            //-------------------------------------------------------------
            _Captions = new ZZCaptions();
            // DbName is set before LoadCaption, and every Caption call in this method comes after
            // LoadCaption.
            _Captions.DbName = DbName;
            //--------------------------------------------------------------------------
            _DocsPermission.Trans = Trans;
            //--------------------------------------------------------------------------
            dbTab oDbTab = new dbTab();
            // dbTab builds the panel store for this UID from Trans.
            oDbTab.UID_CODE = UID_CODE;
            oDbTab.Trans    = Trans;
            oDbTab.Create();
            // Replaces objWebPanels, so panel values set through ZZPanels before OnInit are lost.
            objWebPanels = oDbTab.Panels;
            oWindow.AddPanels(objWebPanels);
            oWindow.Trans     = Trans;
            //--------------------------------------------------------------------------
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;
            //--------------------------------------------------------------------------
            ZZSetting oZZSetting = new ZZSetting();
            // Settings are read through the shared context.
            oZZSetting.Trans = Trans;
            //--------------------------------------------------------------------------
            _Captions.LoadCaption();
            //--------------------------------------------------------------------------
            _WebOption.Name = "Txt_Quick_Field";
            // The option list starts in VIEW status. When the any-column setting is on, both
            // status codes become HIDDEN and the any-column entry is added first.
            _WebOption.STATUS_CODE ="VIEW";
            _WebOption.VIEW_STATUS_CODE ="VIEW";
            // The setting name and "YES" are passed to getBoolean; only a true result adds the
            // any-column choice.
            bool bZZLOOKUP_ANY_COLUMN  = oZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
            if (bZZLOOKUP_ANY_COLUMN)
            {
            _WebOption.Add("ZZLOOKUP_ANY_COLUMN" ,_Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
            _WebOption.STATUS_CODE ="HIDDEN";
            _WebOption.VIEW_STAGEU_CODE ="HIDDEN";
            }
            // Entries are keyed by table and column. Render joins these same five names into its
            // any-column list; expiry is not among them.
            _WebOption.Add("PNTCDTM.PN_NET_CODE" ,_Captions.Caption(UID_CODE, "lbl_PN_NET_CODE"));
            _WebOption.Add("PNTCDTM.PN_T_CODE" ,_Captions.Caption(UID_CODE, "lbl_PN_T_CODE"));
            _WebOption.Add("PNTCDTM.PN_T_NAME01" ,_Captions.Caption(UID_CODE, "lbl_PN_T_NAME01"));
            _WebOption.Add("PNTCDTM.PN_T_TRIG" ,_Captions.Caption(UID_CODE, "lbl_PN_T_TRIG"));
            _WebOption.Add("PNTCDTM.PN_T_RMKS" ,_Captions.Caption(UID_CODE, "lbl_PN_T_RMKS"));
            // The lookup runs query QDD02212C and takes the option list built above.
            _WebLookup.UGET_CODE = "QDD02212C";
            _WebLookup.Trans   = Trans;
            _WebLookup.DbName       = DbName;
            _WebLookup.XWebOption  = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            //--------------------------------------------------------------------------
            XOption oXOption = new XOption();
            oXOption.UID_CODE = UID_CODE;
            oXOption.Trans          = Trans;
            //--------------------------------------------------------------------------
            XDepend oXDepend = new XDepend();
            // Processed only after all controls are on the form, and its dependencies are attached
            // to the form.
            oXDepend.UID_CODE = UID_CODE;
            oXDepend.Trans    = Trans;
            //--------------------------------------------------------------------------
            ZZCDF oZZCDF = new ZZCDF();
            // Processed after the fixed boxes are added, and its rows become the custom-field
            // controls.
            oZZCDF.UID_CODE = UID_CODE;
            oZZCDF.Trans    = Trans;
            //--------------------------------------------------------------------------
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName   = DbName;
            //--------------------------------------------------------------------------
            objPNTCDTM_PN_NET_CODE.Name  = "Txt_PNTCDTM_PN_NET_CODE";
            objPNTCDTM_PN_NET_CODE.OnBlurEvents  = "";
            // Fixed boxes use Index values from 102000 to 110000; the hidden directory box uses
            // 102002, and custom fields take their ORDINAL.
            objPNTCDTM_PN_NET_CODE.Length  = 32;
            objPNTCDTM_PN_NET_CODE.Height  = 0;
            objPNTCDTM_PN_NET_CODE.Decimal_Point  = 0;
            // STATUS_CODE lists the statuses in which a box is editable: empty for the net code,
            // "ADDNEW" for the T code, "ADDNEW,UPDATE" for the rest.
            objPNTCDTM_PN_NET_CODE.STATUS_CODE  = "";
            objPNTCDTM_PN_NET_CODE.Compulsory  = false;
            objPNTCDTM_PN_NET_CODE.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_NET_CODE");
            objPNTCDTM_PN_NET_CODE.COLSPAN  = 4;
            objPNTCDTM_PN_NET_CODE.ROWSPAN  = 1;
            objPNTCDTM_PN_NET_CODE.Index  = 102000;
            objPNTCDTM_PN_NET_CODE.NEW_LINE  = true;
            objPNTCDTM_PN_NET_CODE.NEW_CELL  = true;
            objPNTCDTM_PN_NET_CODE.LINE_REVEAL  = false;
            oXForm.AddObject(objPNTCDTM_PN_NET_CODE);
            // Links the box to its browser; the box and the browser both use UGET0169A.
            objPNTCDTM_PN_NET_CODE.Browser = objPNTCDTM_PN_NET_CODEBrw;
            objPNTCDTM_PN_NET_CODEBrw.UGET_CODE  ="UGET0169A";
            objPNTCDTM_PN_NET_CODEBrw.Data_Viewer  ="";
            objPNTCDTM_PN_NET_CODEBrw.ACTIVE_FIELD  =".";
            objPNTCDTM_PN_NET_CODE.OnBlurEvents = "RefreshData('UGET0169A','XREF','Txt_PNTCDTM_PN_NET_CODE');";
            // This second assignment replaces the XREF call set just above, so the blur handler
            // refreshes UGET0169A in VIEW mode only.
            objPNTCDTM_PN_NET_CODE.OnBlurEvents = "RefreshData('UGET0169A','VIEW','Txt_PNTCDTM_PN_NET_CODE');";
            objPNTCDTM_PN_NET_CODE.UGET_CODE  ="UGET0169A";

            //--------------------------------------------------------------------------
            objVARIABLE_PN_NET_NAME01.Name  = "Txt_VARIABLE_PN_NET_NAME01";
            objVARIABLE_PN_NET_NAME01.OnBlurEvents  = "";
            // The net name box is 40 long and is not compulsory, with no status list.
            objVARIABLE_PN_NET_NAME01.Length  = 40;
            objVARIABLE_PN_NET_NAME01.Height  = 0;
            objVARIABLE_PN_NET_NAME01.Decimal_Point  = 0;
            objVARIABLE_PN_NET_NAME01.STATUS_CODE  = "";
            objVARIABLE_PN_NET_NAME01.Compulsory  = false;
            objVARIABLE_PN_NET_NAME01.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_NET_NAME01");
            objVARIABLE_PN_NET_NAME01.COLSPAN  = 4;
            objVARIABLE_PN_NET_NAME01.ROWSPAN  = 1;
            objVARIABLE_PN_NET_NAME01.Index  = 103000;
            objVARIABLE_PN_NET_NAME01.NEW_LINE  = true;
            objVARIABLE_PN_NET_NAME01.NEW_CELL  = true;
            objVARIABLE_PN_NET_NAME01.LINE_REVEAL  = false;
            oXForm.AddObject(objVARIABLE_PN_NET_NAME01);

            objPNTCDTM_PN_T_CODE.Name  = "Txt_PNTCDTM_PN_T_CODE";
            objPNTCDTM_PN_T_CODE.OnBlurEvents  = "";
            // The T code can be entered only in ADDNEW status and is compulsory.
            objPNTCDTM_PN_T_CODE.Length  = 32;
            objPNTCDTM_PN_T_CODE.Height  = 0;
            objPNTCDTM_PN_T_CODE.Decimal_Point  = 0;
            objPNTCDTM_PN_T_CODE.STATUS_CODE  = "ADDNEW";
            objPNTCDTM_PN_T_CODE.Compulsory  = true;
            objPNTCDTM_PN_T_CODE.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_T_CODE");
            objPNTCDTM_PN_T_CODE.COLSPAN  = 4;
            objPNTCDTM_PN_T_CODE.ROWSPAN  = 1;
            objPNTCDTM_PN_T_CODE.Index  = 104000;
            objPNTCDTM_PN_T_CODE.NEW_LINE  = true;
            objPNTCDTM_PN_T_CODE.NEW_CELL  = true;
            objPNTCDTM_PN_T_CODE.LINE_REVEAL  = false;
            oXForm.AddObject(objPNTCDTM_PN_T_CODE);
            //--------------------------------------------------------------------------
            objPNTCDTM_PN_T_NAME01.Name  = "Txt_PNTCDTM_PN_T_NAME01";
            objPNTCDTM_PN_T_NAME01.OnBlurEvents  = "";
            // The name can be entered on add and update and is compulsory; it is 50 long.
            objPNTCDTM_PN_T_NAME01.Length  = 50;
            objPNTCDTM_PN_T_NAME01.Height  = 0;
            objPNTCDTM_PN_T_NAME01.Decimal_Point  = 0;
            objPNTCDTM_PN_T_NAME01.STATUS_CODE  = "ADDNEW,UPDATE";
            objPNTCDTM_PN_T_NAME01.Compulsory  = true;
            objPNTCDTM_PN_T_NAME01.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_T_NAME01");
            objPNTCDTM_PN_T_NAME01.COLSPAN  = 4;
            objPNTCDTM_PN_T_NAME01.ROWSPAN  = 1;
            objPNTCDTM_PN_T_NAME01.Index  = 105000;
            objPNTCDTM_PN_T_NAME01.NEW_LINE  = true;
            objPNTCDTM_PN_T_NAME01.NEW_CELL  = true;
            objPNTCDTM_PN_T_NAME01.LINE_REVEAL  = false;
            oXForm.AddObject(objPNTCDTM_PN_T_NAME01);
            //--------------------------------------------------------------------------
            objPNTCDTM_PN_T_TRIG.Name  = "Txt_PNTCDTM_PN_T_TRIG";
            objPNTCDTM_PN_T_TRIG.OnBlurEvents  = "";
            // The trigger box spans one column and is 15 long.
            objPNTCDTM_PN_T_TRIG.Length  = 15;
            objPNTCDTM_PN_T_TRIG.Height  = 0;
            objPNTCDTM_PN_T_TRIG.Decimal_Point  = 0;
            objPNTCDTM_PN_T_TRIG.STATUS_CODE  = "ADDNEW,UPDATE";
            objPNTCDTM_PN_T_TRIG.Compulsory  = false;
            objPNTCDTM_PN_T_TRIG.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_T_TRIG");
            objPNTCDTM_PN_T_TRIG.COLSPAN  = 1;
            objPNTCDTM_PN_T_TRIG.ROWSPAN  = 1;
            objPNTCDTM_PN_T_TRIG.Index  = 106000;
            objPNTCDTM_PN_T_TRIG.NEW_LINE  = true;
            objPNTCDTM_PN_T_TRIG.NEW_CELL  = true;
            objPNTCDTM_PN_T_TRIG.LINE_REVEAL  = false;
            oXForm.AddObject(objPNTCDTM_PN_T_TRIG);
            //--------------------------------------------------------------------------
            objPNTCDTM_PN_T_EXPIRY.Name  = "Txt_PNTCDTM_PN_T_EXPIRY";
            objPNTCDTM_PN_T_EXPIRY.OnBlurEvents  = "";
            objPNTCDTM_PN_T_EXPIRY.Length  = 10;
            objPNTCDTM_PN_T_EXPIRY.Height  = 0;
            objPNTCDTM_PN_T_EXPIRY.Decimal_Point  = 0;
            objPNTCDTM_PN_T_EXPIRY.STATUS_CODE  = "ADDNEW,UPDATE";
            objPNTCDTM_PN_T_EXPIRY.Compulsory  = false;
            objPNTCDTM_PN_T_EXPIRY.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_T_EXPIRY");
            objPNTCDTM_PN_T_EXPIRY.COLSPAN  = 1;
            objPNTCDTM_PN_T_EXPIRY.ROWSPAN  = 1;
            objPNTCDTM_PN_T_EXPIRY.Index  = 107000;
            // Expiry is the only fixed box with NEW_LINE false; it is a digit box 10 long with no
            // decimals.
            objPNTCDTM_PN_T_EXPIRY.NEW_LINE  = false;
            objPNTCDTM_PN_T_EXPIRY.NEW_CELL  = true;
            objPNTCDTM_PN_T_EXPIRY.LINE_REVEAL  = false;
            oXForm.AddObject(objPNTCDTM_PN_T_EXPIRY);
            //--------------------------------------------------------------------------
            objPNTCDTM_PN_T_RMKS.Name  = "Txt_PNTCDTM_PN_T_RMKS";
            objPNTCDTM_PN_T_RMKS.OnBlurEvents  = "";
            // Remarks use a memo box 80 long that spans four columns.
            objPNTCDTM_PN_T_RMKS.Length  = 80;
            objPNTCDTM_PN_T_RMKS.Height  = 0;
            objPNTCDTM_PN_T_RMKS.Decimal_Point  = 0;
            objPNTCDTM_PN_T_RMKS.STATUS_CODE  = "ADDNEW,UPDATE";
            objPNTCDTM_PN_T_RMKS.Compulsory  = false;
            objPNTCDTM_PN_T_RMKS.Caption  =_Captions.Caption(UID_CODE,"lbl_PN_T_RMKS");
            objPNTCDTM_PN_T_RMKS.COLSPAN  = 4;
            objPNTCDTM_PN_T_RMKS.ROWSPAN  = 1;
            objPNTCDTM_PN_T_RMKS.Index  = 110000;
            objPNTCDTM_PN_T_RMKS.NEW_LINE  = true;
            objPNTCDTM_PN_T_RMKS.NEW_CELL  = true;
            objPNTCDTM_PN_T_RMKS.LINE_REVEAL  = false;
            oXForm.AddObject(objPNTCDTM_PN_T_RMKS);
            //--------------------------------------------------------------------------
            oZZCDF.Process();
            AComponent oAComponent;
            foreach (VContexts objXml in oZZCDF.ZZCDFS)
            {
                // A date type makes a date box, type L makes a check box, type N makes a float
                // box, and anything else falls back to a text box.
                if (objXml.getValue("CDF_TP_CODE") == "D")
                {
                    oAComponent = new WebDateBox();
                }
                else if (objXml.getValue("CDF_TP_CODE") == "L")
                {
                    oAComponent = new WebCheckBox();
                }
                else if (objXml.getValue("CDF_TP_CODE") == "N")
                {
                    oAComponent = new WebFloatBox();
                }
                else
                {
                    oAComponent = new WebTextBox();
                }
                // The control name is "Txt_CDF_" plus the row's CDF_CODE; a CDF_CODE of "A1" gives
                // "Txt_CDF_A1".
                oAComponent.Name = "Txt_CDF_" + objXml.getValue("CDF_CODE");
                oAComponent.Length = objXml.getInteger("CDF_LENGTH");
                oAComponent.Height = 1;
                oAComponent.Decimal_Point = objXml.getInteger("DECIMAL_POINT");
                oAComponent.STATUS_CODE = objXml.getValue("STATUS_CODE");
                // A column that allows nulls gives an optional control; any other column makes it
                // compulsory.
                oAComponent.Compulsory = !objXml.getBoolean("COLUMN_NULLABLE");

                // A non-empty LABEL_ID is looked up as a caption; otherwise the row's CDF_NAME01
                // is shown as it is.
                if (objXml.getValue("LABEL_ID") != "")
                {
                    oAComponent.Caption = _Captions.Caption(UID_CODE, objXml.getValue("LABEL_ID"));
                }
                else
                {
                    oAComponent.Caption = objXml.getValue("CDF_NAME01");
                }
                oAComponent.COLSPAN = 1;
                oAComponent.ROWSPAN = 1;
                // Takes its place from the row's ORDINAL rather than a fixed number.
                oAComponent.Index = objXml.getInteger("ORDINAL");
                oAComponent.NEW_LINE = true;
                oAComponent.NEW_CELL = true;
                oAComponent.LINE_REVEAL = false;
                // Kept in the list and placed on the form.
                _ZZCDFElect.Add(oAComponent);
                oXForm.AddObject(oAComponent);
            }
            //--------------------------------------------------------------------------
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                // Only inside this branch are the captions named, labelled and added with
                // AuthObject. Codes 1, 3 and 5 and the right, add date and change date start a new
                // line; their partners follow on the same line.
                objPNTCDTM_USECURITY_CODE1.NEW_LINE = true;
                objPNTCDTM_USECURITY_CODE1.Name = "Txt_PNTCDTM_USECURITY_CODE1";
                objPNTCDTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objPNTCDTM_USECURITY_CODE1);

                objPNTCDTM_USECURITY_CODE2.Name = "Txt_PNTCDTM_USECURITY_CODE2";
                objPNTCDTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objPNTCDTM_USECURITY_CODE2);

                objPNTCDTM_USECURITY_CODE3.NEW_LINE = true;
                objPNTCDTM_USECURITY_CODE3.Name = "Txt_PNTCDTM_USECURITY_CODE3";
                objPNTCDTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objPNTCDTM_USECURITY_CODE3);

                objPNTCDTM_USECURITY_CODE4.Name = "Txt_PNTCDTM_USECURITY_CODE4";
                objPNTCDTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objPNTCDTM_USECURITY_CODE4);

                objPNTCDTM_USECURITY_CODE5.NEW_LINE = true;
                objPNTCDTM_USECURITY_CODE5.Name = "Txt_PNTCDTM_USECURITY_CODE5";
                objPNTCDTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objPNTCDTM_USECURITY_CODE5);

                objPNTCDTM_USECURITY_CODE6.Name = "Txt_PNTCDTM_USECURITY_CODE6";
                objPNTCDTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objPNTCDTM_USECURITY_CODE6);

                objPNTCDTM_USECURITY_RIGHT.NEW_LINE = true;
                objPNTCDTM_USECURITY_RIGHT.Name = "Txt_PNTCDTM_USECURITY_RIGHT";
                objPNTCDTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objPNTCDTM_USECURITY_RIGHT);

                // The stage caption gets its text in Render from ZZVIEW_STAGEU_CODE.
                objPNTCDTM_USTAGE_CODE.NEW_LINE = false;
                objPNTCDTM_USTAGE_CODE.Name = "Txt_PNTCDTM_USTAGE_CODE";
                objPNTCDTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objPNTCDTM_USTAGE_CODE);

                objPNTCDTM_UZADD_DATE.NEW_LINE = true;
                objPNTCDTM_UZADD_DATE.Name = "Txt_PNTCDTM_UZADD_DATE";
                objPNTCDTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objPNTCDTM_UZADD_DATE);

                objPNTCDTM_UZADD_USER.Name = "Txt_PNTCDTM_UZADD_USER";
                objPNTCDTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objPNTCDTM_UZADD_USER);

                objPNTCDTM_UZCHG_DATE.NEW_LINE = true;
                objPNTCDTM_UZCHG_DATE.Name = "Txt_PNTCDTM_UZCHG_DATE";
                objPNTCDTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objPNTCDTM_UZCHG_DATE);

                objPNTCDTM_UZCHG_USER.Name = "Txt_PNTCDTM_UZCHG_USER";
                objPNTCDTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objPNTCDTM_UZCHG_USER);
            }
            //--------------------------------------------------------------------------
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            // Added to every form, hidden, at Index 102002, just after the net code box.
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            //--------------------------------------------------------------------------
            objPNTCDTM_XUID_CODE.NEW_LINE  = true;
            // Added with AuthObject whatever the permission result, and its text is this screen's
            // UID.
            objPNTCDTM_XUID_CODE.Name  = "Txt_PNTCDTM_XUID_CODE";
            objPNTCDTM_XUID_CODE.Caption  =_Captions.Caption(UID_CODE,"lbl_XUID_CODE");
            objPNTCDTM_XUID_CODE.Text  ="UID02212C";
            oXForm.AuthObject(objPNTCDTM_XUID_CODE);
            // Runs after every control is on the form, then the form gets the dependencies.
            oXDepend.Process();
            oXForm.AddXDepend(oXDepend.Depends);
            //--------------------------------------------------------------------------
            oWindow.AddWebForm(oXForm);
            //--------------------------------------------------------------------------
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            // The grid uses the same UID and SQL code stored in the status, starts in VIEW and
            // shows 15 rows per page.
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02212C";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            // The grid's own OnInit runs before WxfLook_Up is set and before it joins the window.
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was set to a non-empty value just above, so the grid is always added here.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }
            //--------------------------------------------------------------------------
            oWindow.DbName = DbName;
            // The window is initialised last, after its panels, lookup, form and grid are in
            // place.
            oWindow.OnInit(objHttpContext);
        }

        //--------------------------------------------------------------------------
        public void Render(HtmlTextWriter objTextWriter)
        {
            // Publishes the grid's view status and the current stage in the panel store under this
            // screen's id.
            objWebPanels.setValue("UID02212C", "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID02212C", "stage"] = ZZVIEW_STAGEU_CODE;
            dbToolbar oZZToolbar = new dbToolbar() ;
            // The toolbar is built from the "UREAD;" button set and the entity's data status; its
            // buttons become the window's toolbar.
            oZZToolbar.BTNS_CODE   = "UREAD;";
            oZZToolbar.UID_CODE    = UID_CODE;
            oZZToolbar.Trans      = Trans;
            oZZToolbar.DATA_STATUS_CODE = _UID02212CEntity.DATA_STATUS_CODE;
            oZZToolbar.Process();
            objWebBTNS = oZZToolbar.XWebBTNS;
            ZZBTNS oZZButtons = new ZZBTNS();
            // Function buttons are built from two sets and the FUNS class using the entity's data
            // status.
            oZZButtons.BTNS_CODE   = "UID02212C_FUNS;Basic_VFS";
            oZZButtons.UID_CODE    = UID_CODE;
            oZZButtons.BTN_CLASS_CODE = "FUNS";
            oZZButtons.Trans      = Trans;
            oZZButtons.DATA_STATUS_CODE = _UID02212CEntity.DATA_STATUS_CODE;
            oZZButtons.Process();
            if (oZZButtons.BTNS != null)
            {
            }
            ZZBTNS oZZPrints = new ZZBTNS();
            // Print buttons use the PRINT class and also take the current stage.
            oZZPrints.BTNS_CODE   = "ADVANCE;UID02212C";
            oZZPrints.UID_CODE    = UID_CODE;
            oZZPrints.BTN_CLASS_CODE = "PRINT";
            oZZPrints.VIEW_STAGEU_CODE  = ZZVIEW_STAGEU_CODE;
            oZZPrints.Trans      = Trans;
            oZZPrints.DATA_STATUS_CODE = _UID02212CEntity.DATA_STATUS_CODE;
            oZZPrints.Process();
            if (oZZPrints.BTNS != null)
            {
            }
            // Only the toolbar built from "UREAD;" is added to the window here.
            oWindow.AddToolBar(objWebBTNS);
            //--------------------------------------------------------------------------
            objPNTCDTM_USTAGE_CODE.Text  = ZZVIEW_STAGEU_CODE;
            _STATUS_DATA["ZZVIEW_STATUS_CODE"]  = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"]  = ZZVIEW_STAGEU_CODE;
            //--------------------------------------------------------------------------
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            //--------------------------------------------------------------------------
            _WebCellsPanel.Trans      = Trans;
            // The grid gets the current view codes and event arguments, and its pointer is the
            // entity's primary key data.
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            _WebCellsPanel.Pointer_Value = _UID02212CEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // Limits the grid to rows whose PNTCDTM.PN_NET_CODE equals the net code another
                // panel stored under "UID02212A".
                _WebCellsPanel.AddSimpleWhereClause("PNTCDTM", "PN_NET_CODE", objWebPanels["UID02212A", "XPN_NET_CODE"]);
                // The lookup filter applies only when both an option and a search text are given.
                if (_WebOption.Text != "" &&  _WebLookup.Text != "" )
                {
                    // Gives
                    // ";PNTCDTM.PN_NET_CODE;PNTCDTM.PN_T_CODE;PNTCDTM.PN_T_NAME01;PNTCDTM.PN_T_TRIG;PNTCDTM.PN_T_RMKS",
                    // with a leading semicolon.
                    string sOption = "" ;
                    sOption += ";PNTCDTM.PN_NET_CODE" ;
                    sOption += ";PNTCDTM.PN_T_CODE" ;
                    sOption += ";PNTCDTM.PN_T_NAME01" ;
                    sOption += ";PNTCDTM.PN_T_TRIG" ;
                    sOption += ";PNTCDTM.PN_T_RMKS" ;
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // Option text containing ";" is passed on as an any-column list. Exactly
                    // "ZZLOOKUP_ANY_COLUMN" expands to the five columns above. Any other text is
                    // one column, so "PNTCDTM.PN_T_CODE" with search "X" gives AddXWhereClause("",
                    // "PNTCDTM.PN_T_CODE", "X").
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", sOption, _WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }

            }
            // Runs after every where clause is added, so the fetched rows reflect both filters.
            _WebCellsPanel.Process();
            //--------------------------------------------------------------------------
            oWindow.WindowsStatus   = _STATUS_DATA;
            oWindow.UID_CODE   = "UID02212C" ;
            oWindow.Template   = "" ;
            oWindow.Trans     = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);

        }
        //--------------------------------------------------------------------------
        public UID02212CE Entity
        {
            // setValue writes into, and getValue and Render read from, whichever entity is
            // current.
            set{_UID02212CEntity = value;}
            get{return _UID02212CEntity;}
        }
//--------------------------------------------------------------------------
        public string ZZLookup
        {
            // Search text that Render turns into a where clause on the grid.
            set{ _WebLookup.Text = value;}
            get{ return _WebLookup.Text ;}
        }
        public string ZZWebOption
        {
            // Column choice that Render checks for ";" or the any-column name.
            set{ _WebOption.Text = value;}
            get{ return _WebOption.Text ;}
        }
//--------------------------------------------------------------------------
        public WebPanels ZZPanels
        {
            // OnInit replaces this store, so a store set here only survives when set after OnInit.
            set{objWebPanels = value;}
            get{return objWebPanels;}
        }
//--------------------------------------------------------------------------
        public string DbName
        {
            // OnInit overwrites this with ZZGeneral.DbName().
            set{_DbName = value;}
            get{return _DbName;}
        }
//--------------------------------------------------------------------------
        public string ZZLiveBlock
        {
            // OnInit overwrites this from the status store; the live manager and converter are
            // then indexed by it.
            set{ _ZZLiveBlock = value;}
            get{ return _ZZLiveBlock ;}
        }
//--------------------------------------------------------------------------
        public string ZZLOGON_ID
        {
            // OnInit fills this from the live block.
            set{ _ZZLOGON_ID = value;}
            get{ return _ZZLOGON_ID ;}
        }
//--------------------------------------------------------------------------
        public string ZZEventOpts
        {
            // OnInit loads this from the status store.
            set{ _ZZEventOpts = value;}
            get{ return _ZZEventOpts ;}
        }
//--------------------------------------------------------------------------
        public string ZZVIEW_STATUS_CODE
        {
            // Render hands this to the window and the grid and writes it back to the status store.
            set{ _ZZVIEW_STATUS_CODE = value;}
            get{ return _ZZVIEW_STATUS_CODE ;}
        }
//--------------------------------------------------------------------------
        public string ZZVIEW_STAGEU_CODE
        {
            // Render shows this as the stage caption and passes it to the print buttons, window,
            // grid and status store.
            set{ _ZZVIEW_STAGEU_CODE = value;}
            get{ return _ZZVIEW_STAGEU_CODE ;}
        }
//--------------------------------------------------------------------------
        public string ZZEventStatus
        {
            // Loaded from the status store in OnInit.
            set{ _ZZEventStatus = value;}
            get{ return _ZZEventStatus ;}
        }
//--------------------------------------------------------------------------
        public string ZZEventStage
        {
            // Loaded from the status store in OnInit.
            set{ _ZZEventStage = value;}
            get{ return _ZZEventStage ;}
        }
//--------------------------------------------------------------------------
        public string ZZEventArgs
        {
            // Loaded in OnInit and passed to the grid in Render.
            set{ _ZZEventArgs = value;}
            get{ return _ZZEventArgs ;}
        }
//--------------------------------------------------------------------------
        public string LOGON_LANG
        {
            // Filled in OnInit from the status store or, if that is empty, from the live block;
            // the window gets it.
            set{ _LOGON_LANG = value;}
            get{ return _LOGON_LANG ;}
        }
//--------------------------------------------------------------------------
        public string ATVT_CODE
        {
            set{ _ATVT_CODE = value;}
            get{ return _ATVT_CODE ;}
        }
//--------------------------------------------------------------------------
        public string DATA_STATUS_CODE
        {
            // Backs _DATA_STATUS_CODE, which starts as "NONE".
            set{ _DATA_STATUS_CODE = value;}
            get{ return _DATA_STATUS_CODE ;}
        }
    }
}
