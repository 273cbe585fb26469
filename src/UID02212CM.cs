/*
 * Business logic for a maintenance screen over PNTCDTM records keyed by PN_NET_CODE and PN_T_CODE,
 * with each net code checked against PNNCDTM, where its PN_NET_NAME01 is also read. Initialize
 * must run first: it hands the inherited ZZLiveBlock, Trans and ZZLOGON_ID to the helper objects
 * and loads data access rights. Each operation except Verify, Default and UserDefine first checks
 * a screen-level right through _DocsPermission. It then builds a CriteriaRetrieve whose condition
 * _DataPermission narrows to permitted rows. Errors go into the entity's Exceptions list as
 * LogisticException rather than being thrown, and AddNew and Update stop when that list is
 * non-empty after Verify.
 */
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixlelin.UserPanel
{
    public class UID02212CM : BLogic
    {
        /// <summary>
        /// Tag passed as the source name to every ZZTrace.Debug call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02212CM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Working query fields shared by Verify, Default, Retrieves, AddNew, Update and Delete;
        /// each of these replaces them on every use, so no value carries meaning from one call to
        /// the next.
        /// </summary>
        CriteriaRetrieve objRetrieveEntity;
        List<EntityObject> objEntityContainer;
        Condition objCondition;

        /// <summary>
        /// Supplies field defaults for Default(); the constructor sets its UID_CODE and Initialize
        /// gives it the transaction and logon.
        /// </summary>
        ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Adds row-level permission terms to conditions; TABLE_NAME selects whose rules apply, and
        /// it keeps whatever table the last method assigned.
        /// </summary>
        ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Answers the screen-level rights checked under the names ACCESS, ADDNEW, UPDATE and
        /// DELETE.
        /// </summary>
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Read in Retrieves for the ZZOrderByAsc setting that decides the sort direction for
        /// navigation.
        /// </summary>
        ZZSetting _Setting = new ZZSetting();
        /// <summary>
        /// Turns stored dates into the strings placed in the UZADD_DATE and UZCHG_DATE display
        /// fields.
        /// </summary>
        XConvert _Convert = new XConvert();

        public UID02212CM()
        {
            // The screen code under which objDefault looks up default values.
            objDefault.UID_CODE = "UID02212C";
        }

        /// <summary>
        /// The inherited ZZLiveBlock, Trans and ZZLOGON_ID must already be set when this runs,
        /// because their current values are copied into each helper here.
        /// </summary>
        public void Initialize()
        {
            this.objDefault.ZZLiveBlock = ZZLiveBlock;
            this.objDefault.Trans = Trans;
            this.objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            // Data rights are loaded first for PNTCDTM; AddNew sets the table and reloads them
            // before it reads security codes.
            _DataPermission.TABLE_NAME = "PNTCDTM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;
        }

        /// <summary>
        /// 資料驗證
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02212CE Verify(UID02212CE _Entity)
        {
            // Trimming happens before the emptiness checks, so a code made only of spaces counts
            // as missing; both codes must be non-null, because Trim on null throws.
            _Entity.PN_NET_CODE = _Entity.PN_NET_CODE.Trim();
            _Entity.PN_T_CODE = _Entity.PN_T_CODE.Trim();

            // The checks do not return early, so one call can add several DataMiss errors to the
            // list.
            if (Util.IsNullOrEmpty(_Entity.PN_T_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.PN_T_NAME01))
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_NAME01", "DataMiss", ""));
            }

            // Retrieve Data...
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                // The net code is looked up only when one is given, so an empty net code passes
                // Verify; Top is 1 because only the first match is read.
                objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();

                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);

                // TABLE_NAME is switched so the net table's permission rules filter this lookup,
                // and it stays PNNCDTM after Verify returns.
                _DataPermission.TABLE_NAME = "PNNCDTM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);

                // A row that is missing and a row that loads but is not Verified both give
                // DataNotFd, with the entered code as the detail.
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("PN_NET_CODE", "DataNotFd", _Entity.PN_NET_CODE));
                }
                else
                {
                    PNNCDTMEntity objEntity = (PNNCDTMEntity)objEntityContainer[0];

                    if (objEntity.Verified)
                    {
                        // The entity receives the net code exactly as it is stored in PNNCDTM.
                        _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("PN_NET_CODE", "DataNotFd", _Entity.PN_NET_CODE));
                    }
                }
            }

            return _Entity;
        }

        /// <summary>
        /// Verify changes and returns the same entity it receives, so the new list holds the
        /// caller's own objects, in input order.
        /// </summary>
        public List<UID02212CE> Verify(List<UID02212CE> _Entitys)
        {
            List<UID02212CE> _EntityList = new List<UID02212CE>();

            foreach (UID02212CE _Entity in _Entitys)
            {
                _EntityList.Add(this.Verify(_Entity));
            }

            return _EntityList;
        }

        /// <summary>
        /// 資料預設值
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02212CE Default(UID02212CE _Entity)
        {
            // Each field is passed with its current value to objDefault for this screen code;
            // PN_NET_CODE is not defaulted, so it must already be set for the net lookup below.
            _Entity.PN_NET_NAME01 = objDefault.getDefault("PN_NET_NAME01", _Entity.PN_NET_NAME01);
            _Entity.PN_T_CODE = objDefault.getDefault("PN_T_CODE", _Entity.PN_T_CODE);
            _Entity.PN_T_NAME01 = objDefault.getDefault("PN_T_NAME01", _Entity.PN_T_NAME01);
            _Entity.PN_T_TRIG = objDefault.getDefault("PN_T_TRIG", _Entity.PN_T_TRIG);
            _Entity.PN_T_EXPIRY = objDefault.getDefault("PN_T_EXPIRY", _Entity.PN_T_EXPIRY);
            _Entity.PN_T_RMKS = objDefault.getDefault("PN_T_RMKS", _Entity.PN_T_RMKS);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);

            // Retrieve Data...
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                // The same lookup as in Verify, except that a missing or unverified net row adds
                // no error and leaves the fields unchanged; a verified row replaces the defaulted
                // PN_NET_NAME01.
                objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();

                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);

                _DataPermission.TABLE_NAME = "PNNCDTM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);

                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);

                if (objEntityContainer.Count > 0)
                {
                    PNNCDTMEntity objEntity = (PNNCDTMEntity)objEntityContainer[0];

                    if (objEntity.Verified)
                    {
                        _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                        _Entity.PN_NET_NAME01 = objEntity.PN_NET_NAME01;
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }

            return _Entity;
        }

        /// <summary>
        /// Like the Verify list overload, this returns the caller's own entities after each one is
        /// changed in place.
        /// </summary>
        public List<UID02212CE> Default(List<UID02212CE> _Entitys)
        {
            List<UID02212CE> _EntityList = new List<UID02212CE>();

            foreach (UID02212CE _Entity in _Entitys)
            {
                _EntityList.Add(this.Default(_Entity));
            }

            return _EntityList;
        }

        public UID02212CE Search(XEventArgs objEventArgs, UID02212CE _Entity)
        {
            // Without ACCESS right the entity comes back with only the added error and no Wxf.
            if (!_DocsPermission.AccessRight("UID02212C", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212C", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement _ZZSQLStatement = new ZZSQLStatement();
            _ZZSQLStatement.Trans = Trans;
            _ZZSQLStatement.UID_CODE = "UID02212C";
            _ZZSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
            // The limit is one row past the requested Top; for example Top 50 asks for at most 51
            // rows.
            _ZZSQLStatement.Restrict = objEventArgs.Top + 1;
            // Loads the stored statement QID02212C for this screen into oZZQLite, which the
            // filters below are added to.
            _ZZSQLStatement.Process("QID02212C");

            ZZQLite _ZZQLite = _ZZSQLStatement.oZZQLite;
            // Up to three filter pairs from the event data are added: T1 with V1, T2 with V2 and
            // T3 with V3.
            _ZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            _ZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            _ZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            _ZZQLite.Make();

            QueryRows _QueryRows = new QueryRows(Trans);
            _QueryRows.CommandText = _ZZQLite.SQLStatement;
            _QueryRows.Top = objEventArgs.Top + 1;
            _QueryRows.Open();

            // The result structure declares one column for each attribute mapping, in mapping
            // order, which the fill loop below relies on.
            Wxf _Wxf = new Wxf();
            _Wxf.XDeclareStart();
            foreach (AttributeMapping _AttributeMapping in _ZZQLite.AttributeMappings)
            {
                _Wxf.XDeclare(_AttributeMapping);
            }
            _Wxf.XDeclareFinal();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
            objZZCOLUMN.Trans = Trans;

            String _PK_DATA;

            #region Build Data WXF
            while (!_QueryRows.EOF)
            {
                _PK_DATA = "";
                _Wxf.AddNew();

                // The index i assumes the query's columns come back in the same order as
                // AttributeMappings, so column i belongs to the mapping at position i.
                Int32 i = 0;
                foreach (AttributeMapping _AttributeMapping in _ZZQLite.AttributeMappings)
                {
                    Object _Data = _QueryRows[i];
                    _Wxf[_AttributeMapping.Name] = _Data;

                    // Loads metadata for this table and column; PK_COLUMN_BIT then says whether
                    // the column is part of the key.
                    objZZCOLUMN.getDefault(_AttributeMapping.TableName, _AttributeMapping.ColumnName);

                    if (objZZCOLUMN.PK_COLUMN_BIT)
                    {
                        if (_PK_DATA != "") _PK_DATA += "|";
                        // Each key part is encoded as "COLUMN=value" in Base64, and the parts are
                        // joined with "|"; two key columns give
                        // encode("PN_NET_CODE=N1")|encode("PN_T_CODE=T1").
                        _PK_DATA += ZZGeneral.Base64Encoder(_AttributeMapping.ColumnName + "=" + _Data);
                    }

                    i++;
                }

                _Wxf.PK_DATA = _PK_DATA;
                _Wxf.Update();
                _QueryRows.MoveNext();
            }
            #endregion
            // The reader is closed only after every row has been copied into the Wxf.
            _QueryRows.Close();
            _Entity.Wxf = _Wxf;

            return _Entity;
        }

        public UID02212CE Retrieves(XEventArgs objEventArgs, UID02212CE _Entity)
        {
            // Without ACCESS right the entity is returned unchanged except for the added error.
            if (!_DocsPermission.AccessRight("UID02212C", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212C", "NotAccessRight", ""));
                return _Entity;
            }

            CriteriaRetrieve _CriteriaRetrieve = new CriteriaRetrieve(typeof(PNTCDTMEntity));
            // Unlike Search, this asks for exactly Top rows, and only the first returned row is
            // used below.
            _CriteriaRetrieve.Top = objEventArgs.Top;
            objCondition = _CriteriaRetrieve.NewCondition();

            // The second argument is the setting used when ZZOrderByAsc is not configured.
            Boolean ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    // FIRST sorts in the configured direction; LAST sorts in reverse so that its
                    // first row is the last one in that order.
                    _CriteriaRetrieve.OrderBy("PN_T_CODE", ZZOrderByAsc);
                    break;
                case "LAST":
                    _CriteriaRetrieve.OrderBy("PN_T_CODE", !ZZOrderByAsc);
                    break;
                case "NEXT":
                    // NEXT anchors on P_DATA when it is filled and on the current PN_T_CODE
                    // otherwise; the filter is strict, so with codes A, B, C in ascending order
                    // and B current, the filter is greater than B and C comes first.
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc)
                            objCondition.GreaterThan("PN_T_CODE", _Entity.PN_T_CODE);
                        else
                            objCondition.LessThan("PN_T_CODE", _Entity.PN_T_CODE);
                    }
                    else
                    {
                        if (ZZOrderByAsc)
                            objCondition.GreaterThan("PN_T_CODE", _Entity.P_DATA);
                        else
                            objCondition.LessThan("PN_T_CODE", _Entity.P_DATA);
                    }
                    _CriteriaRetrieve.OrderBy("PN_T_CODE", ZZOrderByAsc);
                    break;
                case "PREV":
                    // PREV reverses both the filter and the sort so that the nearest earlier code
                    // comes first; with ascending codes A, B, C and B current, it takes codes less
                    // than B sorted descending, which gives A.
                    if (ZZOrderByAsc)
                    {
                        objCondition.LessThan("PN_T_CODE", _Entity.PN_T_CODE);
                        _CriteriaRetrieve.OrderBy("PN_T_CODE", !ZZOrderByAsc);
                    }
                    else
                    {
                        objCondition.GreaterThan("PN_T_CODE", _Entity.PN_T_CODE);
                        _CriteriaRetrieve.OrderBy("PN_T_CODE", !ZZOrderByAsc);
                    }
                    break;
                case "CANCEL":
                    // CANCEL adds no code filter and takes the first row in sort order, which the
                    // net code filter below may still narrow.
                    _CriteriaRetrieve.OrderBy("PN_T_CODE", ZZOrderByAsc);
                    break;
                case "LOOKUP":
                    Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    String ZZColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    String ZZColDATA = objEventArgs.Data["LOOKUP_DATA"];

                    // A trailing ";" is added before the split, so "A;B" gives the three entries
                    // "A", "B" and an empty name, and the loop runs for each of them.
                    ZZColumnName += ";";
                    String[] ColumnNames = ZZColumnName.Split(';');

                    for (Int32 i = 0; i < ColumnNames.Length; i++)
                    {
                        String fieldName = ColumnNames[i];

                        Condition objConditionTemp;

                        // When the event data holds more than one entry, each field's expression
                        // goes into a nested condition from NewCondition; otherwise it is added
                        // directly to the main condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            objConditionTemp = objCondition.NewCondition();
                            objConditionTemp.Expression(fieldName, ZZColDATA);
                        }
                        else
                            objCondition.Expression(fieldName, ZZColDATA);
                    }
                    _CriteriaRetrieve.OrderBy("PN_T_CODE", ZZOrderByAsc);
                    break;
                case "ACTIVETAB":
                    // ACTIVETAB filters on the exact code only when one is set; with an empty code
                    // it behaves like FIRST.
                    if (_Entity.PN_T_CODE != "") objCondition.Equals("PN_T_CODE", _Entity.PN_T_CODE);
                    _CriteriaRetrieve.OrderBy("PN_T_CODE", ZZOrderByAsc);
                    break;
                default:
                    // For any other command, each key field that is not empty becomes an exact
                    // match filter.
                    if (_Entity.PN_NET_CODE != "") objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
                    if (_Entity.PN_T_CODE != "") objCondition.Equals("PN_T_CODE", _Entity.PN_T_CODE);

                    _CriteriaRetrieve.OrderBy("PN_T_CODE", ZZOrderByAsc);
                    break;
            }

            // Permission terms are added after the command's own filter, so every command sees
            // only rows the user may access.
            _DataPermission.AccessCondition(objCondition);

            // Whatever the command, a non-empty net code limits the search to that net.
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
            }

            List<PNTCDTMEntity> _EntityList = this.Trans.RetrieveEntitys<PNTCDTMEntity>(_CriteriaRetrieve);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...[" + _EntityList.Count);

            // An empty result gives DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST or
            // LAST, and the entity keeps its previous values.
            if (_EntityList.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (_EntityList.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (_EntityList.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else
            {
                // An empty result for LOOKUP, ACTIVETAB or any other command adds no error; of
                // these, only CANCEL changes anything, marking the entity Verified.
                if (_EntityList.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
                {
                }
                else if (_EntityList.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
                {
                }
                else if (_EntityList.Count == 0)
                {
                    if (objEventArgs.UDEF_CODE == "CANCEL") _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    // The sort chosen above makes the first row the one wanted, such as the
                    // immediate neighbour for NEXT or PREV.
                    PNTCDTMEntity _objEntity = _EntityList[0];

                    // This sets a flag on the ZZTrace type itself, so it also applies outside this
                    // call.
                    ZZTrace.IXLELIN_DEBUG_LOG = true;
                    
                    _Entity.PN_NET_CODE = _objEntity.PN_NET_CODE;
                    _Entity.PN_T_CODE = _objEntity.PN_T_CODE;
                    _Entity.PN_T_NAME01 = _objEntity.PN_T_NAME01;
                    _Entity.PN_T_TRIG = _objEntity.PN_T_TRIG;
                    _Entity.PN_T_EXPIRY = _objEntity.PN_T_EXPIRY;
                    _Entity.PN_T_RMKS = _objEntity.PN_T_RMKS;
                    // Dates become display strings, while the users and the six security codes are
                    // copied as they are.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(_objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = _objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = _objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _objEntity.ZSECURITY_CODE6;
                    
                    Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);

                    // Retrieve Data...
                    if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
                    {
                        // Refreshes the net name from PNNCDTM when a verified row exists;
                        // otherwise the values copied above stay as they are.
                        objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                        objRetrieveEntity.Top = 1;
                        objCondition = objRetrieveEntity.NewCondition();

                        objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);

                        _DataPermission.TABLE_NAME = "PNNCDTM";
                        _DataPermission.AccessCondition(objCondition);

                        objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);

                        Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);

                        if (objEntityContainer.Count > 0)
                        {
                            PNNCDTMEntity objEntity = (PNNCDTMEntity)objEntityContainer[0];

                            if (objEntity.Verified)
                            {
                                _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                                _Entity.PN_NET_NAME01 = objEntity.PN_NET_NAME01;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }

                    // Set only when a record was found and copied into the entity.
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            return _Entity;
        }

        public UID02212CE AddNew(UID02212CE _Entity)
        {
            // Each exit before SaveChanges leaves the database unchanged and returns the entity
            // with the error added.
            if (!_DocsPermission.AccessRight("UID02212C", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212C", "NotAddnewRight", ""));
                return _Entity;
            }

            // ATVT_CODE is set before Verify runs, so Verify sees the entity marked ADDNEW.
            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            // Any exception stops the add, including one already on the entity before this call.
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            PNTCDTMEntity _objEntity = new PNTCDTMEntity();
            ZZHDKeyLib _keyLib = new ZZHDKeyLib();
            _keyLib.Trans = this.Trans;

            _objEntity.PN_NET_CODE = _Entity.PN_NET_CODE;
            _objEntity.PN_T_CODE = _Entity.PN_T_CODE;
            // Loads by the two key fields; Verified true means a row with this key already exists,
            // so the add is refused with DataExist.
            this.Trans.RetrieveEntity(_objEntity);
            if (_objEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataExist", _Entity.PN_T_CODE));
                return _Entity;
            }

            // The add date and user are set; ZCHG_DATE and ZCHG_USER are left as the new entity
            // has them.
            _objEntity.ZADD_DATE = DateTime.Now;
            _objEntity.ZADD_USER = ZZLOGON_ID;

            // Verify may have switched TABLE_NAME to PNNCDTM, so it is reset and rights are
            // reloaded before the security codes are read for the new row.
            _DataPermission.TABLE_NAME = "PNTCDTM";
            _DataPermission.DataAccessRight();

            // The new row takes the six security codes and the right level from the current user's
            // access rights on PNTCDTM.
            _objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            _objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            _objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            _objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            _objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            _objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            _objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            // The display fields are filled from the entity before saving, so they show the stamps
            // it is about to store.
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(_objEntity.ZADD_DATE);
            _Entity.UZADD_USER = _objEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_objEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = _objEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = _objEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = _objEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = _objEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = _objEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = _objEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = _objEntity.ZSECURITY_CODE6;

            _objEntity.PN_NET_CODE = _Entity.PN_NET_CODE;
            _objEntity.PN_T_CODE = _Entity.PN_T_CODE;
            _objEntity.PN_T_NAME01 = _Entity.PN_T_NAME01;
            _objEntity.PN_T_TRIG = _Entity.PN_T_TRIG;
            _objEntity.PN_T_EXPIRY = _Entity.PN_T_EXPIRY;
            _objEntity.PN_T_RMKS = _Entity.PN_T_RMKS;

            // Persists the new row; the lookup that follows only fills display fields and does not
            // save again.
            this.Trans.SaveChanges(_objEntity);

            // Retrieve Data...
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);

            // Retrieve Data...
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();

                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);

                _DataPermission.TABLE_NAME = "PNNCDTM";
                _DataPermission.AccessCondition(objCondition);

                objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);

                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);

                if (objEntityContainer.Count > 0)
                {
                    PNNCDTMEntity objEntity = (PNNCDTMEntity)objEntityContainer[0];

                    if (objEntity.Verified)
                    {
                        _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                        _Entity.PN_NET_NAME01 = objEntity.PN_NET_NAME01;
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }

            // Reached only after a successful save.
            _Entity.DATA_STATUS_CODE = "Verified";

            return _Entity;
        }

        public UID02212CE Update(UID02212CE _Entity)
        {
            // Each exit before SaveChanges leaves the stored row unchanged.
            if (!_DocsPermission.AccessRight("UID02212C", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212C", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";

            // These checks compare with "" before Verify trims the codes, and errors from both
            // sets of checks collect together before the single check below.
            if (_Entity.PN_NET_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_NET_CODE", "DataMiss", ""));
            }

            if (_Entity.PN_T_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataMiss", ""));
            }

            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            // No Top is set; the two key fields are meant to identify one row.
            objRetrieveEntity = new CriteriaRetrieve(typeof(PNTCDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();

            objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
            objCondition.Equals("PN_T_CODE", _Entity.PN_T_CODE);

            // Update Data Permission...
            _DataPermission.UpdateCondition(objCondition);

            EntityObject _objEntityObject = this.Trans.RetrieveEntity(objRetrieveEntity);
            // A null result and a row that is not Verified both end in DataNotFd, and nothing is
            // saved.
            if (_objEntityObject != null)
            {
                PNTCDTMEntity _objEntity = (PNTCDTMEntity)_objEntityObject;
                if (_objEntityObject.Verified)
                {
                    // Only the change stamps are set here; the add stamps and security codes keep
                    // their stored values.
                    _objEntity.ZCHG_DATE = DateTime.Now;
                    _objEntity.ZCHG_USER = ZZLOGON_ID;

                    _objEntity.PN_NET_CODE = _Entity.PN_NET_CODE;
                    _objEntity.PN_T_CODE = _Entity.PN_T_CODE;
                    _objEntity.PN_T_NAME01 = _Entity.PN_T_NAME01;
                    _objEntity.PN_T_TRIG = _Entity.PN_T_TRIG;
                    _objEntity.PN_T_EXPIRY = _Entity.PN_T_EXPIRY;
                    _objEntity.PN_T_RMKS = _Entity.PN_T_RMKS;

                    // Saves before the net lookup and display refresh, so those steps do not
                    // change what was written.
                    this.Trans.SaveChanges(_objEntity);

                    // Retrieve Data...
                    Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);

                    // Retrieve Data...
                    if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
                    {
                        objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                        objRetrieveEntity.Top = 1;
                        objCondition = objRetrieveEntity.NewCondition();

                        objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);

                        _DataPermission.TABLE_NAME = "PNNCDTM";
                        _DataPermission.AccessCondition(objCondition);

                        objEntityContainer = this.Trans.RetrieveEntitys(objRetrieveEntity);

                        Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);

                        if (objEntityContainer.Count > 0)
                        {
                            PNNCDTMEntity objEntity = (PNNCDTMEntity)objEntityContainer[0];

                            if (objEntity.Verified)
                            {
                                _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                                _Entity.PN_NET_NAME01 = objEntity.PN_NET_NAME01;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }

                    // Display fields are refreshed from the saved row, so UZCHG_DATE shows the
                    // time just stamped.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(_objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = _objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = _objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _objEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }

        public UID02212CE Delete(UID02212CE _Entity)
        {
            // Without DELETE right nothing is removed.
            if (!_DocsPermission.AccessRight("UID02212C", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212C", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";

            // Unlike Update, Delete returns at the first missing key, so only one DataMiss is
            // reported.
            if (_Entity.PN_NET_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_NET_CODE", "DataMiss", ""));
                return _Entity;
            }

            if (_Entity.PN_T_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataMiss", ""));
                return _Entity;
            }

            // Delete does not call Verify; the key fields are used exactly as given, without
            // trimming.
            objRetrieveEntity = new CriteriaRetrieve(typeof(PNTCDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();

            objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
            objCondition.Equals("PN_T_CODE", _Entity.PN_T_CODE);

            // Delete Data Permission...
            _DataPermission.DeleteCondition(objCondition);

            EntityObject _objEntity = this.Trans.RetrieveEntity(objRetrieveEntity);
            if (_objEntity != null)
            {
                // Only a loaded, Verified row is deleted; a successful delete returns the entity
                // with no exception added and DATA_STATUS_CODE unchanged.
                if (_objEntity.Verified)
                {
                    this.Trans.DeleteEntity(_objEntity);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                // This has the same result as the unverified branch above: DataNotFd and nothing
                // deleted.
                _Entity.Exceptions.Add(new LogisticException("PN_T_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }

        /// <summary>
        /// UserDefine 自定義指令
        /// </summary>
        /// <param name="cMethod"></param>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02212CE UserDefine(XEventArgs cMethod, UID02212CE _Entity)
        {
            // No custom commands are handled; the entity comes back unchanged whatever cMethod
            // holds.
            return _Entity;
        }
    }
}
