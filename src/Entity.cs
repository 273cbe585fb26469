using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A T code of a network (table PNTCDTM, key PN_NET_CODE, PN_T_CODE).
    /// </summary>
    public class PNTCDTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_NET_CODE")]
        public string PN_NET_CODE { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_CODE")]
        public string PN_T_CODE { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_NAME01")]
        public string PN_T_NAME01 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_TRIG")]
        public string PN_T_TRIG { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_EXPIRY")]
        public int PN_T_EXPIRY { get; set; }

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "PN_T_RMKS")]
        public string PN_T_RMKS { get; set; } = "";

        #region Audit and security

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE { get; set; }

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE { get; set; }

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6 { get; set; } = "";

        [AttributeMapping(TableName = "PNTCDTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT { get; set; }

        #endregion
    }

    /// <summary>
    /// A network (table PNNCDTM, key PN_NET_CODE).
    /// </summary>
    public class PNNCDTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "PNNCDTM", ColumnName = "PN_NET_CODE")]
        public string PN_NET_CODE { get; set; } = "";

        [AttributeMapping(TableName = "PNNCDTM", ColumnName = "PN_NET_NAME01")]
        public string PN_NET_NAME01 { get; set; } = "";
    }
}
