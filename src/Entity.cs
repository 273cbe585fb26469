/*
 * Two plain row classes, one per table, each derived from EntityObject. Each public property is
 * tagged with AttributeMapping naming its table and a column spelled exactly like the property.
 * Every property is a bare get/set over a private field with a non-null starting value: "" for
 * text, 0 for numbers and DateTime.MinValue for dates, so a new object reads as an empty row.
 * Nothing here reads or writes a database; the classes only carry values between their callers.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A T code of a network (table PNTCDTM, key PN_NET_CODE, PN_T_CODE).
    /// </summary>
    public class PNTCDTMEntity : EntityObject
    {
        /// <summary>
        /// Both key columns start as "", not null. The setter stores any value as given, with no
        /// trimming, length check or null check, so a key that is never assigned stays the empty
        /// string, and an assigned null stays null.
        /// </summary>
        private string _PN_NET_CODE = "";
        /// <summary>
        /// Every AttributeMapping in this class names table PNTCDTM and a ColumnName identical to
        /// its property name. A property added here keeps that pattern only if both are written out
        /// the same way.
        /// </summary>
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_NET_CODE")]
        public string PN_NET_CODE
        {
            get { return _PN_NET_CODE; }
            set { _PN_NET_CODE = value; }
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

        /// <summary>
        /// PN_T_EXPIRY is the only number among the non-audit columns and starts at 0. No range is
        /// enforced, so zero or a negative value is kept exactly as set.
        /// </summary>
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

        #region Audit and security

        /// <summary>
        /// The add and change dates start at DateTime.MinValue, the earliest DateTime, rather than
        /// the current time. Nothing in this class stamps them or the user fields, so they stay at
        /// MinValue and "" until set from outside.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }

        private string _ZADD_USER = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }

        private DateTime _ZCHG_DATE = DateTime.MinValue;
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }

        private string _ZCHG_USER = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }

        /// <summary>
        /// The six ZSECURITY_CODE strings and ZSECURITY_RIGHT are plain stored values here; the
        /// class runs no check with them, and each starts empty or 0 like the other columns.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }

        private string _ZSECURITY_CODE2 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }

        private string _ZSECURITY_CODE3 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }

        private string _ZSECURITY_CODE4 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }

        private string _ZSECURITY_CODE5 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }

        private string _ZSECURITY_CODE6 = "";
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }

        private int _ZSECURITY_RIGHT = 0;
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }

        #endregion
    }

    /// <summary>
    /// A network (table PNNCDTM, key PN_NET_CODE).
    /// </summary>
    public class PNNCDTMEntity : EntityObject
    {
        /// <summary>
        /// The network row has only its code and one name column, with no audit or security
        /// columns. Its PN_NET_CODE column has the same name as PN_NET_CODE in PNTCDTM, and here it
        /// is tagged with table PNNCDTM instead.
        /// </summary>
        private string _PN_NET_CODE = "";
        [AttributeMapping(TableName = "PNNCDTM", ColumnName = "PN_NET_CODE")]
        public string PN_NET_CODE
        {
            get { return _PN_NET_CODE; }
            set { _PN_NET_CODE = value; }
        }

        private string _PN_NET_NAME01 = "";
        [AttributeMapping(TableName = "PNNCDTM", ColumnName = "PN_NET_NAME01")]
        public string PN_NET_NAME01
        {
            get { return _PN_NET_NAME01; }
            set { _PN_NET_NAME01 = value; }
        }
    }
}
