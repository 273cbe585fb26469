// Stand-in for the absent Ixlelin framework: Dot.StreamObject, its SQLite access layer
// (StreamContext, entities, criteria and conditions, trace), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get; set; } = "";
    }

    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG;

        public static void Debug(string cFile, string cText)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + cFile + " " + cText);
        }

        public static void Error(string cFile, object oError)
        {
            Console.Error.WriteLine("ERROR " + cFile + " " + oError);
        }
    }

    public class Condition
    {
        private static readonly Regex _Identifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");
        private List<string> _Terms = new List<string>();
        private List<object> _Values = new List<object>();
        private List<Condition> _Conditions = new List<Condition>();

        /// <summary>A column name that is not a plain TABLE.COLUMN or COLUMN identifier is refused.</summary>
        public static string Column(string cColumn)
        {
            if (!_Identifier.IsMatch(cColumn)) throw new LogisticException(cColumn, "DataInvalid", cColumn);
            return cColumn;
        }

        private void Term(string cColumn, string cOperator, object oValue)
        {
            _Terms.Add(Column(cColumn) + " " + cOperator + " ");
            _Values.Add(oValue);
        }

        public void Equals(string cColumn, object oValue) { Term(cColumn, "=", oValue); }
        public void GreaterThan(string cColumn, object oValue) { Term(cColumn, ">", oValue); }
        public void LessThan(string cColumn, object oValue) { Term(cColumn, "<", oValue); }

        public void Expression(string cColumn, string cText)
        {
            if (cColumn == "") return;
            Term(cColumn, "LIKE", "%" + cText + "%");
        }

        public Condition NewCondition()
        {
            Condition objCondition = new Condition();
            _Conditions.Add(objCondition);
            return objCondition;
        }

        /// <summary>Own terms ANDed, with the child conditions ORed as one group; "" when empty.</summary>
        public string ToSql(List<object> oParameters)
        {
            List<string> lstParts = new List<string>();
            for (int i = 0; i < _Terms.Count; i++)
            {
                lstParts.Add(_Terms[i] + "@p" + oParameters.Count);
                oParameters.Add(_Values[i]);
            }
            List<string> lstGroup = _Conditions.Select(c => c.ToSql(oParameters)).Where(s => s != "").ToList();
            if (lstGroup.Count > 0) lstParts.Add("(" + string.Join(" OR ", lstGroup) + ")");
            return lstParts.Count == 0 ? "" : "(" + string.Join(" AND ", lstParts) + ")";
        }
    }

    public class CriteriaRetrieve
    {
        private List<Condition> _Conditions = new List<Condition>();
        private List<string> _OrderBy = new List<string>();

        public CriteriaRetrieve(Type oEntityType) { EntityType = oEntityType; }

        public Type EntityType { get; private set; }
        public int Top { get; set; }

        public Condition NewCondition()
        {
            Condition objCondition = new Condition();
            _Conditions.Add(objCondition);
            return objCondition;
        }

        public void OrderBy(string cColumn, bool bAsc)
        {
            _OrderBy.Add(Condition.Column(cColumn) + (bAsc ? " ASC" : " DESC"));
        }

        public string ToSql(List<object> oParameters)
        {
            string cWhere = string.Join(" AND ", _Conditions.Select(c => c.ToSql(oParameters)).Where(s => s != ""));
            return (cWhere == "" ? "" : " WHERE " + cWhere)
                + (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy))
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>SQLite access. Without a transaction each call opens and closes its own connection.</summary>
    public class StreamContext
    {
        private string _DbName;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        private Dictionary<string, List<string>> _KeyColumns = new Dictionary<string, List<string>>();

        public StreamContext(string cDbName) { _DbName = cDbName; }

        public bool Writeable
        {
            get { return _Transaction != null; }
            set
            {
                if (!value || _Transaction != null) return;
                if (_Connection == null) _Connection = Connect();
                _Transaction = _Connection.BeginTransaction();
            }
        }

        private SqliteConnection Connect()
        {
            SqliteConnection oConnection = new SqliteConnection("Data Source=" + _DbName + ";Default Timeout=10");
            oConnection.Open();
            return oConnection;
        }

        public void Commit()
        {
            if (_Transaction != null) _Transaction.Commit();
            _Transaction = null;
        }

        public void RollBack()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            RollBack();
            if (_Connection != null) _Connection.Dispose();
            _Connection = null;
        }

        #region Plain SQL

        private T Run<T>(string cSQL, IList<object> oParameters, Func<SqliteCommand, T> oWork)
        {
            SqliteConnection oConnection = _Connection ?? Connect();
            try
            {
                using (SqliteCommand oCommand = oConnection.CreateCommand())
                {
                    oCommand.CommandText = cSQL;
                    oCommand.Transaction = _Transaction;
                    for (int i = 0; i < oParameters.Count; i++)
                    {
                        object oValue = oParameters[i];
                        if (oValue is DateTime) oValue = ((DateTime)oValue) == DateTime.MinValue ? null : ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss");
                        oCommand.Parameters.AddWithValue("@p" + i, oValue ?? DBNull.Value);
                    }
                    return oWork(oCommand);
                }
            }
            finally
            {
                if (oConnection != _Connection) oConnection.Dispose();
            }
        }

        public int Execute(string cSQL, params object[] oParameters)
        {
            return Run(cSQL, oParameters, c => c.ExecuteNonQuery());
        }

        /// <summary>Rows as value arrays, at most iTop of them (0 = all).</summary>
        public List<object[]> QueryArrays(string cSQL, IList<object> oParameters, int iTop)
        {
            return Run(cSQL, oParameters, c =>
            {
                List<object[]> lstRows = new List<object[]>();
                using (SqliteDataReader oReader = c.ExecuteReader())
                {
                    while ((iTop <= 0 || lstRows.Count < iTop) && oReader.Read())
                    {
                        object[] oRow = new object[oReader.FieldCount];
                        oReader.GetValues(oRow);
                        lstRows.Add(oRow.Select(o => o is DBNull ? null : o).ToArray());
                    }
                }
                return lstRows;
            });
        }

        /// <summary>Rows as VContexts by column name, values as text.</summary>
        public List<VContexts> Query(string cSQL, params object[] oParameters)
        {
            return Run(cSQL, oParameters, c =>
            {
                List<VContexts> lstRows = new List<VContexts>();
                using (SqliteDataReader oReader = c.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        VContexts oRow = new VContexts();
                        for (int i = 0; i < oReader.FieldCount; i++) oRow[oReader.GetName(i)] = Convert.ToString(oReader.GetValue(i));
                        lstRows.Add(oRow);
                    }
                }
                return lstRows;
            });
        }

        /// <summary>The primary key columns of a table, read once per context.</summary>
        public List<string> KeyColumns(string cTable)
        {
            if (!_KeyColumns.ContainsKey(cTable))
                _KeyColumns[cTable] = Query("PRAGMA table_info(" + Condition.Column(cTable) + ")")
                    .Where(r => r.getInteger("pk") > 0).OrderBy(r => r.getInteger("pk")).Select(r => r["name"]).ToList();
            return _KeyColumns[cTable];
        }

        #endregion

        #region Entities

        private static List<KeyValuePair<PropertyInfo, AttributeMapping>> Mappings(Type oType)
        {
            return oType.GetProperties()
                .Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping))))
                .Where(m => m.Value != null).ToList();
        }

        private static string Table(List<KeyValuePair<PropertyInfo, AttributeMapping>> lstMappings) { return lstMappings[0].Value.TableName; }

        private static void Load(EntityObject oEntity, List<KeyValuePair<PropertyInfo, AttributeMapping>> lstMappings, object[] oRow)
        {
            for (int i = 0; i < lstMappings.Count; i++)
            {
                PropertyInfo oProperty = lstMappings[i].Key;
                object oValue = oRow[i];
                if (oProperty.PropertyType == typeof(DateTime))
                    oValue = oValue == null ? DateTime.MinValue : DateTime.Parse(oValue.ToString());
                else if (oProperty.PropertyType == typeof(string))
                    oValue = oValue == null ? "" : oValue.ToString();
                else
                    oValue = Convert.ChangeType(oValue ?? 0, oProperty.PropertyType);
                oProperty.SetValue(oEntity, oValue);
            }
            oEntity.Verified = true;
        }

        private string Select(List<KeyValuePair<PropertyInfo, AttributeMapping>> lstMappings)
        {
            return "SELECT " + string.Join(", ", lstMappings.Select(m => Condition.Column(m.Value.ColumnName))) + " FROM " + Condition.Column(Table(lstMappings));
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve oCriteria)
        {
            var lstMappings = Mappings(oCriteria.EntityType);
            List<object> lstParameters = new List<object>();
            string cSQL = Select(lstMappings) + oCriteria.ToSql(lstParameters);
            List<EntityObject> lstEntitys = new List<EntityObject>();
            foreach (object[] oRow in QueryArrays(cSQL, lstParameters, 0))
            {
                EntityObject oEntity = (EntityObject)Activator.CreateInstance(oCriteria.EntityType);
                Load(oEntity, lstMappings, oRow);
                lstEntitys.Add(oEntity);
            }
            return lstEntitys;
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve oCriteria) where T : EntityObject
        {
            return RetrieveEntitys(oCriteria).Cast<T>().ToList();
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve oCriteria)
        {
            return RetrieveEntitys(oCriteria).FirstOrDefault();
        }

        private string KeyWhere(EntityObject oEntity, List<KeyValuePair<PropertyInfo, AttributeMapping>> lstMappings, List<object> lstParameters)
        {
            return " WHERE " + string.Join(" AND ", KeyColumns(Table(lstMappings)).Select(k =>
            {
                lstParameters.Add(lstMappings.First(m => m.Value.ColumnName == k).Key.GetValue(oEntity));
                return k + " = @p" + (lstParameters.Count - 1);
            }));
        }

        /// <summary>Loads the entity by its primary key; Verified tells whether it was found.</summary>
        public EntityObject RetrieveEntity(EntityObject oEntity)
        {
            var lstMappings = Mappings(oEntity.GetType());
            List<object> lstParameters = new List<object>();
            string cSQL = Select(lstMappings) + KeyWhere(oEntity, lstMappings, lstParameters);
            List<object[]> lstRows = QueryArrays(cSQL, lstParameters, 1);
            if (lstRows.Count > 0) Load(oEntity, lstMappings, lstRows[0]);
            else oEntity.Verified = false;
            return oEntity;
        }

        /// <summary>Updates the row with the entity's primary key, or inserts it.</summary>
        public void SaveChanges(EntityObject oEntity)
        {
            var lstMappings = Mappings(oEntity.GetType());
            string cTable = Table(lstMappings);
            List<object> lstKeys = new List<object>();
            bool bExists = QueryArrays("SELECT 1 FROM " + cTable + KeyWhere(oEntity, lstMappings, lstKeys), lstKeys, 1).Count > 0;
            List<string> lstColumns = lstMappings.Select(m => Condition.Column(m.Value.ColumnName)).ToList();
            List<object> lstParameters = lstMappings.Select(m => m.Key.GetValue(oEntity)).ToList();
            string cSQL = bExists
                ? "UPDATE " + cTable + " SET " + string.Join(", ", lstColumns.Select((c, i) => c + " = @p" + i)) + KeyWhere(oEntity, lstMappings, lstParameters)
                : "INSERT INTO " + cTable + " (" + string.Join(", ", lstColumns) + ") VALUES (" + string.Join(", ", lstColumns.Select((c, i) => "@p" + i)) + ")";
            Execute(cSQL, lstParameters.ToArray());
            oEntity.Verified = true;
        }

        public void DeleteEntity(EntityObject oEntity)
        {
            var lstMappings = Mappings(oEntity.GetType());
            List<object> lstParameters = new List<object>();
            string cSQL = "DELETE FROM " + Table(lstMappings) + KeyWhere(oEntity, lstMappings, lstParameters);
            Execute(cSQL, lstParameters.ToArray());
        }

        #endregion
    }
}
