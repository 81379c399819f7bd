// Stand-in for the maker's framework (Dot.StreamObject): a small ORM over SQLite, written from
// what the screen calls. Entities map their properties with AttributeMapping; primary keys come
// from the database (pragma_table_info). Every value goes to SQLite as a parameter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class AttributeMapping : Attribute
	{
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name { get; set; } = "";
	}

	public class EntityObject
	{
		/// <summary>True once the entity was read from (or written to) the database.</summary>
		public bool Verified { get; set; }
	}

	/// <summary>One connection; a writeable context keeps one transaction open until Commit,
	/// RollBack or Close. A read-only context opens a connection for each call.</summary>
	public class StreamContext
	{
		private readonly string _Path;
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		private int _BindCount;
		internal readonly Dictionary<string, object> Binds = new Dictionary<string, object>();

		public bool Writeable { get; set; }

		public StreamContext(string cDbName)
		{
			_Path = Path.IsPathRooted(cDbName) ? cDbName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cDbName);
		}

		/// <summary>Keeps a value for a later command of this context; returns its parameter name.</summary>
		internal string Bind(object value)
		{
			string name = "@zb" + (++_BindCount) + "z";
			Binds[name] = value;
			return name;
		}

		private SqliteConnection Open()
		{
			SqliteConnection conn = new SqliteConnection("Data Source=" + _Path + ";Version=3;");
			conn.Open();
			return conn;
		}

		private T Run<T>(string sql, object[] args, Func<SqliteCommand, T> work)
		{
			SqliteConnection conn = _Connection;
			if (Writeable && conn == null)
				conn = _Connection = Open();
			else if (!Writeable)
				conn = Open();
			try
			{
				if (Writeable && _Transaction == null)
					_Transaction = conn.BeginTransaction();
				using (SqliteCommand cmd = conn.CreateCommand())
				{
					cmd.CommandText = sql;
					cmd.Transaction = _Transaction;
					for (int i = 0; i < args.Length; i++)
						cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
					foreach (KeyValuePair<string, object> bind in Binds)
						if (sql.Contains(bind.Key))
							cmd.Parameters.AddWithValue(bind.Key, bind.Value ?? DBNull.Value);
					return work(cmd);
				}
			}
			finally
			{
				if (!Writeable)
					conn.Dispose();
			}
		}

		/// <summary>Runs a statement; values are named @p0, @p1 ... in the text.</summary>
		public int Execute(string sql, params object[] args)
		{
			return Run(sql, args, cmd => cmd.ExecuteNonQuery());
		}

		/// <summary>Reads the rows of a query, each as column name to value.</summary>
		public List<Dictionary<string, object>> Rows(string sql, params object[] args)
		{
			return Run(sql, args, cmd =>
			{
				List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
				using (SqliteDataReader reader = cmd.ExecuteReader())
					while (reader.Read())
					{
						Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
						for (int i = 0; i < reader.FieldCount; i++)
							row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
						rows.Add(row);
					}
				return rows;
			});
		}

		/// <summary>The primary-key columns of a table, from the database itself.</summary>
		public List<string> PrimaryKeys(string cTable)
		{
			return Rows("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", cTable)
				.Select(r => (string)r["name"]).ToList();
		}

		public void Commit()
		{
			if (_Transaction != null)
				_Transaction.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			if (_Transaction != null)
				_Transaction.Rollback();
			_Transaction = null;
		}

		/// <summary>Rolls back what was not committed and closes the connection.</summary>
		public void Close()
		{
			RollBack();
			if (_Connection != null)
				_Connection.Dispose();
			_Connection = null;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject, new()
		{
			return Retrieve(objCriteria, objCriteria.Top).Cast<T>().ToList();
		}

		/// <summary>The first entity that meets the criteria, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			return Retrieve(objCriteria, 1).FirstOrDefault();
		}

		/// <summary>The entities that meet the criteria, in its order, at most nTop (0 reads them all).</summary>
		private List<EntityObject> Retrieve(CriteriaRetrieve objCriteria, int nTop)
		{
			EntityMap map = objCriteria.Map;
			List<object> args = new List<object>();
			StringBuilder sql = new StringBuilder("SELECT " + string.Join(", ", map.Columns.Keys) + " FROM " + map.Table);
			string where = objCriteria.Root.ToSql(args);
			if (where != "")
				sql.Append(" WHERE ").Append(where);
			if (objCriteria.Orders.Count > 0)
				sql.Append(" ORDER BY ").Append(string.Join(", ", objCriteria.Orders));
			if (nTop > 0)
				sql.Append(" LIMIT ").Append(nTop);
			List<EntityObject> result = new List<EntityObject>();
			foreach (Dictionary<string, object> row in Rows(sql.ToString(), args.ToArray()))
			{
				EntityObject entity = (EntityObject)Activator.CreateInstance(objCriteria.EntityType);
				map.Load(entity, row);
				result.Add(entity);
			}
			return result;
		}

		/// <summary>Fills the entity from the row with its primary key; Verified tells if there was one.</summary>
		public void RetrieveEntity(EntityObject objEntity)
		{
			EntityMap map = EntityMap.Of(objEntity.GetType());
			List<object> args = new List<object>();
			List<Dictionary<string, object>> rows = Rows("SELECT " + string.Join(", ", map.Columns.Keys) + " FROM " + map.Table
				+ " WHERE " + map.KeyWhere(this, objEntity, args), args.ToArray());
			objEntity.Verified = rows.Count > 0;
			if (objEntity.Verified)
				map.Load(objEntity, rows[0]);
		}

		/// <summary>Inserts a new entity, or updates one that was read from the database.</summary>
		public void SaveChanges(EntityObject objEntity)
		{
			EntityMap map = EntityMap.Of(objEntity.GetType());
			List<object> args = new List<object>();
			List<string> names = map.Columns.Keys.ToList();
			foreach (string column in names)
				args.Add(EntityMap.ToDb(map.Columns[column].GetValue(objEntity)));
			if (objEntity.Verified)
			{
				string set = string.Join(", ", names.Select((c, i) => c + " = @p" + i));
				Execute("UPDATE " + map.Table + " SET " + set + " WHERE " + map.KeyWhere(this, objEntity, args), args.ToArray());
			}
			else
			{
				Execute("INSERT INTO " + map.Table + " (" + string.Join(", ", names) + ") VALUES ("
					+ string.Join(", ", names.Select((c, i) => "@p" + i)) + ")", args.ToArray());
				objEntity.Verified = true;
			}
		}

		public void DeleteEntity(EntityObject objEntity)
		{
			EntityMap map = EntityMap.Of(objEntity.GetType());
			List<object> args = new List<object>();
			Execute("DELETE FROM " + map.Table + " WHERE " + map.KeyWhere(this, objEntity, args), args.ToArray());
			objEntity.Verified = false;
		}
	}

	/// <summary>The mapped columns of an entity type.</summary>
	internal class EntityMap
	{
		public string Table = "";
		public readonly Dictionary<string, PropertyInfo> Columns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

		public static EntityMap Of(Type type)
		{
			EntityMap map = new EntityMap();
			foreach (PropertyInfo property in type.GetProperties())
				foreach (AttributeMapping mapping in property.GetCustomAttributes(typeof(AttributeMapping), true))
				{
					map.Table = mapping.TableName;
					map.Columns[mapping.ColumnName] = property;
				}
			return map;
		}

		/// <summary>A mapped column's name, given with or without the table prefix.</summary>
		public string Column(string cName)
		{
			string name = cName.Trim();
			if (name.StartsWith(Table + ".", StringComparison.OrdinalIgnoreCase))
				name = name.Substring(Table.Length + 1);
			if (!Columns.ContainsKey(name))
				throw new ArgumentException("Not a mapped column of " + Table + ": " + cName);
			return name;
		}

		public string KeyWhere(StreamContext trans, EntityObject entity, List<object> args)
		{
			List<string> parts = new List<string>();
			foreach (string key in trans.PrimaryKeys(Table))
			{
				parts.Add(key + " = @p" + args.Count);
				args.Add(ToDb(Columns[key].GetValue(entity)));
			}
			return string.Join(" AND ", parts);
		}

		public void Load(EntityObject entity, Dictionary<string, object> row)
		{
			foreach (KeyValuePair<string, PropertyInfo> column in Columns)
			{
				object value = row[column.Key];
				Type type = column.Value.PropertyType;
				if (type == typeof(DateTime))
					value = value == null ? DateTime.MinValue : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
				else if (type == typeof(string))
					value = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
				else
					value = Convert.ChangeType(value ?? 0, type, CultureInfo.InvariantCulture);
				column.Value.SetValue(entity, value);
			}
			entity.Verified = true;
		}

		public static object ToDb(object value)
		{
			if (value is DateTime)
				return (DateTime)value == DateTime.MinValue ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return value;
		}
	}

	public class CriteriaRetrieve
	{
		internal readonly Type EntityType;
		internal readonly EntityMap Map;
		internal readonly Condition Root;
		internal readonly List<string> Orders = new List<string>();

		/// <summary>Most rows to read; 0 reads them all.</summary>
		public int Top { get; set; }

		public CriteriaRetrieve(Type objType)
		{
			EntityType = objType;
			Map = EntityMap.Of(objType);
			Root = new Condition(Map);
		}

		public Condition NewCondition()
		{
			return Root;
		}

		public void OrderBy(string cColumn, bool bAscending)
		{
			Orders.Add(Map.Column(cColumn) + (bAscending ? " ASC" : " DESC"));
		}
	}

	/// <summary>Terms of one condition all hold; its child conditions are alternatives (OR).</summary>
	public class Condition
	{
		private readonly EntityMap _Map;
		private readonly List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
		private readonly List<Condition> _Children = new List<Condition>();

		internal Condition(EntityMap map)
		{
			_Map = map;
		}

		private void Add(string cColumn, string cFormat, object value)
		{
			_Terms.Add(new KeyValuePair<string, object>(string.Format(cFormat, _Map.Column(cColumn), "{0}"), value));
		}

		public void Equals(string cColumn, string cValue)
		{
			Add(cColumn, "{0} = {1}", cValue);
		}

		public void GreaterThan(string cColumn, string cValue)
		{
			Add(cColumn, "{0} > {1}", cValue);
		}

		public void LessThan(string cColumn, string cValue)
		{
			Add(cColumn, "{0} < {1}", cValue);
		}

		/// <summary>The column contains the text. An empty column name adds nothing.</summary>
		public void Expression(string cColumn, string cValue)
		{
			if (cColumn.Trim() != "")
				Add(cColumn, "{0} LIKE '%' || {1} || '%'", cValue);
		}

		public Condition NewCondition()
		{
			Condition child = new Condition(_Map);
			_Children.Add(child);
			return child;
		}

		internal string ToSql(List<object> args)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, object> term in _Terms)
			{
				parts.Add(string.Format(term.Key, "@p" + args.Count));
				args.Add(term.Value);
			}
			List<string> alternatives = _Children.Select(c => c.ToSql(args)).Where(s => s != "").ToList();
			if (alternatives.Count > 0)
				parts.Add("(" + string.Join(" OR ", alternatives) + ")");
			return string.Join(" AND ", parts.Select(p => "(" + p + ")"));
		}
	}
}
