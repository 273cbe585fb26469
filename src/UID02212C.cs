/*
 * Handles one web panel's events for a record identified by PN_NET_CODE and PN_T_CODE. The handler
 * class sends each event (retrieve, default, update, add new, delete, user-defined) to the
 * business object _UID02212CM, passing the entity held by the view _UID02212CV. It then copies the
 * returned entity, status codes and exceptions back onto the view. Process opens a writable
 * StreamContext on the DbName that OnInit copies from the view, shares it with the business
 * object, and rolls it back on failure. The entity class carries the mapped columns, the event
 * status fields and a composite key string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    #region User Interface (Data Container)

    /// <summary>
    /// Write handlers replace the view's entity only when the business call returns no exceptions,
    /// and retrieval only when the status is "Verified". Every handler assigns the returned
    /// exceptions to the view, so the page always shows the latest call's result.
    /// </summary>
    public class UID02212CUI : BaseAction
    {
        private const string ZFILE_NAME = "UID02212CC";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// One instance is shared by OnRetrieve and OnUserDef, which fill its codes and Data
        /// entries before passing it to the business object.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        private UID02212CM _UID02212CM = new UID02212CM();
        private WebLookup objWebLookup = new WebLookup();
        private WebOption objWebOption = new WebOption();
        /// <summary>
        /// Only its VIEW_STATUS is touched, on the ACTIVETAB path of OnRetrieve.
        /// </summary>
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        private ZZCaptions _Captions = new ZZCaptions();
        private UID02212CV _UID02212CV = new UID02212CV();

        public UID02212CUI() { }

        /// <summary>
        /// Branches on the defined code to prepare lookup arguments, pick up key values or restore
        /// saved panel state. It then calls Retrieves with the view's entity. Codes other than
        /// LOOKUP, PICKUP and ACTIVETAB, such as "NEXT" from OnDelete, skip straight to the common
        /// step.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
			_XEventArgs.UDEF_CODE = cDefined_Code;
  			UID02212CE pEntity = _UID02212CV.Entity;
			if ( cDefined_Code == "LOOKUP")
			{
                        // With an empty option, the lookup searches PN_T_CODE, but the empty
                        // option itself is what gets saved as the panel's column.
                        if (_UID02212CV.ZZWebOption != "")
                        {
                            // A specific column name is passed through unchanged and saved under
                            // "lookup"/"column", so ACTIVETAB can restore it later.
                            if (_UID02212CV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                            {
                                              _XEventArgs.Data["LOOKUP_DATA"] = _UID02212CV.ZZLookup;
											  _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02212CV.ZZWebOption;
											  _UID02212CV.ZZPanels["UID02212C", "lookup"] = _UID02212CV.ZZLookup;
											  _UID02212CV.ZZPanels["UID02212C", "column"] =_UID02212CV.ZZWebOption;
                            }
                            else
                            {
                                              // The "any column" marker becomes a list where each
                                              // name is prefixed with ';', e.g.
                                              // ";PNTCDTM.PN_NET_CODE;PNTCDTM.PN_T_CODE;…", built
                                              // from five names. Panel state keeps the marker
                                              // rather than the list.
                                              String zcColumn = "";
                                              zcColumn += ";PNTCDTM.PN_NET_CODE";
                                              zcColumn += ";PNTCDTM.PN_T_CODE";
                                              zcColumn += ";PNTCDTM.PN_T_NAME01";
                                              zcColumn += ";PNTCDTM.PN_T_TRIG";
                                              zcColumn += ";PNTCDTM.PN_T_RMKS";

                                              _XEventArgs.Data["LOOKUP_DATA"] = _UID02212CV.ZZLookup;
											  _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = zcColumn;
											  _UID02212CV.ZZPanels["UID02212C", "lookup"] = _UID02212CV.ZZLookup;
											  _UID02212CV.ZZPanels["UID02212C", "column"] = "ZZLOOKUP_ANY_COLUMN";
                            }
                        }
                        else
                        {
                                _XEventArgs.Data["LOOKUP_DATA"] = _UID02212CV.ZZLookup;
                                _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PN_T_CODE";
								_UID02212CV.ZZPanels["UID02212C", "lookup"] = _UID02212CV.ZZLookup;
								_UID02212CV.ZZPanels["UID02212C", "column"] = _UID02212CV.ZZWebOption;
                        }
			}
			else if (cDefined_Code == "PICKUP")
			{
                        // ZZEventOpts is split with the same layout PK_DATA produces: Base64 parts
                        // joined by '|', each decoding to "NAME=value".
                        Spliter zPick = new Spliter(_UID02212CV.ZZEventOpts);
                        zPick.Separator = '|';
                        zPick.Separatorb = '=';
                        zPick.DecodeBase64 = true;
                        zPick.Split();

                        pEntity.PN_NET_CODE = zPick["PN_NET_CODE"];

                        pEntity.PN_T_CODE = zPick["PN_T_CODE"];
            }
			else if (cDefined_Code == "ACTIVETAB")
			{ 
			            // Restores the lookup text, column, stage and view status saved under
			            // panel "UID02212C" for this tab.
			            _UID02212CV.ZZLookup = _UID02212CV.ZZPanels["UID02212C", "lookup"];
						_UID02212CV.ZZWebOption = _UID02212CV.ZZPanels["UID02212C", "column"];
						_UID02212CV.ZZEventStage = _UID02212CV.ZZPanels["UID02212C", "stage"];
						oWebWxfPanel.VIEW_STATUS = _UID02212CV.ZZPanels.getVContexts("UID02212C", "view_status");
                        pEntity.PN_NET_CODE = _UID02212CV.ZZPanels["UID02212A", "XPN_NET_CODE"];
                     
			}

			// Runs after every branch, so a PN_NET_CODE set by PICKUP or ACTIVETAB is overwritten
			// by the value stored under panel "UID02212A".
			pEntity.PN_NET_CODE = _UID02212CV.ZZPanels["UID02212A", "XPN_NET_CODE"];

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
  			UID02212CE retEntity = _UID02212CM.Retrieves(_XEventArgs, pEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + retEntity.DATA_STATUS_CODE);
            foreach (LogisticException l in retEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + l.Name + " - " + l.Logistic + " - " + l.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + retEntity.Exceptions.Count);
            ZZTrace.Debug(ZFILE_NAME, retEntity.PN_NET_CODE);
            ZZTrace.Debug(ZFILE_NAME, retEntity.PN_T_CODE);

			// Both branches apply the same rule. Only a "Verified" result replaces the view's
			// entity and status/stage codes; otherwise the previous entity stays on screen.
			if ( cDefined_Code == "LOOKUP")
			{
				if ( retEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02212CV.Entity = retEntity;
					_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
					_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
				}
			}
			else
			{
				if ( retEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02212CV.Entity = retEntity;
					_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
					_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
				}
            }
			// Assigned on every path, so messages from an earlier call don't linger.
			_UID02212CV.Exceptions = retEntity.Exceptions;
        }

        /// <summary>
        /// Commits on the context opened by Process before the view takes the defaulted entity; a
        /// result with exceptions is neither committed nor shown.
        /// </summary>
        public override void OnDefault()
        {
        	UID02212CE retEntity = _UID02212CM.Default(_UID02212CV.Entity);
            if (retEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02212CV.Entity = retEntity;
				_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
				_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
            }
			_UID02212CV.Exceptions = retEntity.Exceptions;
        }

        /// <summary>
        /// Same commit-then-show rule as OnDefault, with trace output of the result status and each
        /// exception.
        /// </summary>
        public override void OnUpdate()
        {
        	UID02212CE retEntity = _UID02212CM.Update(_UID02212CV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + retEntity.DATA_STATUS_CODE);
            foreach (LogisticException l in retEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + l.Name + " - " + l.Logistic + " - " + l.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + retEntity.Exceptions.Count);

            if (retEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02212CV.Entity = retEntity;
				_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
				_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
            }
			_UID02212CV.Exceptions = retEntity.Exceptions;
        }

        /// <summary>
        /// Same pattern as OnUpdate, but the business object inserts instead of updating.
        /// </summary>
        public override void OnAddNew()
        {
        	UID02212CE retEntity = _UID02212CM.AddNew(_UID02212CV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + retEntity.DATA_STATUS_CODE);
            foreach (LogisticException l in retEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + l.Name + " - " + l.Logistic + " - " + l.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + retEntity.Exceptions.Count);

            if (retEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02212CV.Entity = retEntity;
				_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
				_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
            }
			_UID02212CV.Exceptions = retEntity.Exceptions;
		}

        /// <summary>
        /// After a clean delete and commit, OnRetrieve("NEXT") reloads using the view's entity and
        /// the UID02212A net code. That call sets the view's exceptions, which the delete result's
        /// list then replaces.
        /// </summary>
        public override void OnDelete()
        {
        	UID02212CE retEntity = _UID02212CM.Delete(_UID02212CV.Entity);
            if (retEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
				// "NEXT" matches none of OnRetrieve's branches, so only the common net-code step
				// and Retrieves apply.
				OnRetrieve("NEXT");
				_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
				_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
            }
			_UID02212CV.Exceptions = retEntity.Exceptions;
        }

        /// <summary>
        /// Passes the action, defined code, current view status and sender "UID02212C" to
        /// UserDefine. Unlike the other write handlers, it does not call Trans.Commit.
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
			_XEventArgs.UDEF_CODE = cDefined_Code;
        	_XEventArgs.Events = cAction_Code;
        	_XEventArgs.STATUS_CODE = _UID02212CV.ZZVIEW_STATUS_CODE;
        	_XEventArgs.Sender = "UID02212C";

        	UID02212CE retEntity = _UID02212CM.UserDefine(_XEventArgs, _UID02212CV.Entity);
			if (retEntity.Exceptions.Count == 0)
			{
                _UID02212CV.Entity = retEntity;
				_UID02212CV.ZZVIEW_STATUS_CODE = _UID02212CV.ZZEventStatus;
				_UID02212CV.ZZVIEW_STAGEU_CODE = _UID02212CV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02212CV.Exceptions = retEntity.Exceptions;
        }

        /// <summary>
        /// Sets up the transaction and the business object, then runs base.Process inside the try,
        /// so anything it throws reaches the catch blocks. Trans must be assigned before
        /// base.Process, because the handlers commit through it.
        /// </summary>
        public override void Process()
		{
			try 
			{
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02212CM.Trans = Trans;

                // Copies the view's ZZLiveBlock before Initialize is called on the business
                // object.
                _UID02212CM.ZZLiveBlock = _UID02212CV.ZZLiveBlock;

				_UID02212CM.Initialize();
				base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch(LogisticException _LogEx)
			{
				// A LogisticException is added to the view's exceptions so the user sees it. A
				// failed rollback is only logged.
				_UID02212CV.Exceptions.Add(_LogEx);
                ZZTrace.Error(ZFILE_NAME, _LogEx);
				try
				{
					Trans.RollBack();
				}
				catch(Exception _Exception)
				{
                    ZZTrace.Error(ZFILE_NAME, _Exception);
				}
			}
            catch (Exception _Exception)
            {
                // Other exceptions are logged but not added to the view's list, and a failing
                // rollback here is swallowed.
                ZZTrace.Error(ZFILE_NAME, _Exception);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs on every path, so the context opened at the start of the try is closed
                // whether the handlers succeed or fail.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

        /// <summary>
        /// The view reads the request first. DbName, event args, view status and logon id are then
        /// copied from it, and setValue runs last.
        /// </summary>
        public override void OnInit(HttpContext objHttpContext)
        {
            _UID02212CV.OnInit(objHttpContext);
            DbName = _UID02212CV.DbName;
            ZZEventArgs = _UID02212CV.ZZEventArgs;
            ZZVIEW_STATUS_CODE = _UID02212CV.ZZVIEW_STATUS_CODE;
			_UID02212CM.ZZLOGON_ID = _UID02212CV.ZZLOGON_ID;
			_UID02212CV.setValue();
        }

        /// <summary>
        /// getValue runs before the view writes its markup.
        /// </summary>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            _UID02212CV.getValue();
            _UID02212CV.Render(objTextWriter);
        }
    }

    #endregion

    /// <summary>
    /// Holds one record: the AttributeMapping attributes tie each property to a table and column,
    /// along with status and footer fields. Strings default to "" and numbers to their shown
    /// defaults, so unset values are empty rather than null.
    /// </summary>
    public class UID02212CE : EntityObject
    {
        private string _PN_NET_CODE = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_NET_CODE")]
        public string PN_NET_CODE
        {
            get { return _PN_NET_CODE; }
            set { _PN_NET_CODE = value; }
        }

        private string _PN_NET_NAME01 = "";
        /// <summary>
        /// Unlike the other mapped fields, this one names table "VARIABLE" instead of PNTCDTM.
        /// </summary>
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "PN_NET_NAME01")]
        public string PN_NET_NAME01
        {
            get { return _PN_NET_NAME01; }
            set { _PN_NET_NAME01 = value; }
        }

        private string _PN_T_CODE = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_CODE")]
        public string PN_T_CODE
        {
            get { return _PN_T_CODE; }
            set { _PN_T_CODE = value; }
        }

        private string _PN_T_NAME01 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_NAME01")]
        public string PN_T_NAME01
        {
            get { return _PN_T_NAME01; }
            set { _PN_T_NAME01 = value; }
        }

        private string _PN_T_TRIG = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_TRIG")]
        public string PN_T_TRIG
        {
            get { return _PN_T_TRIG; }
            set { _PN_T_TRIG = value; }
        }

        private int _PN_T_EXPIRY = 0;
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_EXPIRY")]
        public int PN_T_EXPIRY
        {
            get { return _PN_T_EXPIRY; }
            set { _PN_T_EXPIRY = value; }
        }

        private string _PN_T_RMKS = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_RMKS")]
        public string PN_T_RMKS
        {
            get { return _PN_T_RMKS; }
            set { _PN_T_RMKS = value; }
        }

     
       #region Event Status

        /// <summary>
        /// A public field rather than a property. Handlers treat Count == 0 as success.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _DATA_ATVT_CODE = "";
        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        /// <summary>
        /// Starts as "Unproven"; OnRetrieve accepts a result only when the business object sets
        /// this to "Verified".
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        private string _ATVT_CODE = "";
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        private string _P_DATA = "";
        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        private Wxf _Wxf = new Wxf();
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

            #endregion

        /// <summary>
        /// Encodes each key pair separately and joins the parts with '|'. For example, PN_NET_CODE
        /// "N1" and PN_T_CODE "T1" give Base64("PN_NET_CODE=N1") + "|" + Base64("PN_T_CODE=T1"),
        /// which the PICKUP path of OnRetrieve splits and decodes.
        /// </summary>
        public string PK_DATA
        {
           get { return ZZGeneral.Base64Encoder("PN_NET_CODE=" + PN_NET_CODE )
                     +"|"+ZZGeneral.Base64Encoder("PN_T_CODE=" + PN_T_CODE);}
        }


        #region Footer
       private string _USECURITY_CODE1 = "";
       public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        private string _USECURITY_CODE2 = "";
        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        private string _USECURITY_CODE3 = "";
        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        private string _USECURITY_CODE4 = "";
        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        private string _USECURITY_CODE5 = "";
        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        private string _USECURITY_CODE6 = "";
        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        /// <summary>
        /// Defaults to 50, unlike the other footer fields, which default to "".
        /// </summary>
        private int _USECURITY_RIGHT = 50;
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        private string _UZADD_DATE = "";
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        private string _UZADD_USER = "";
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        private string _UZCHG_DATE = "";
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        private string _UZCHG_USER = "";
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }

        #endregion

    }
}
