// Stand-in for the maker's framework (Ixlelin.Framework.Business and Ixlelin.Framework.Power):
// rights, defaults, live blocks and stored queries, read from the framework tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	/// <summary>The values of a live block (ZZLIVEBLOCK); an unknown token gives empty ones.
	/// A stand-in: no sign-in service is rebuilt.</summary>
	public class XLiveManagement
	{
		private static readonly XLiveManagement _Instance = new XLiveManagement();
		public string DbName { get; set; } = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string cLiveBlock]
		{
			get
			{
				List<Dictionary<string, object>> rows = new StreamContext(DbName).Rows(
					"SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", cLiveBlock ?? "");
				return rows.Count > 0 ? new VContexts(rows[0]) : new VContexts();
			}
		}
	}

	/// <summary>A logon's rights on a screen (ZZDOCS_RIGHT).</summary>
	public class ZZDocsPermission
	{
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }

		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
		{
			return Trans.Rows("SELECT 1 FROM ZZDOCS_RIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
				cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
		}
	}

	/// <summary>A screen's default column values (ZZDEFAULT).</summary>
	public class ZZDefault
	{
		public string UID_CODE { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
		public StreamContext Trans { get; set; }

		/// <summary>The configured default of the column, else the value given.</summary>
		public string getDefault(string cColumn, string cValue)
		{
			List<Dictionary<string, object>> rows = Trans.Rows(
				"SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, cColumn);
			return rows.Count > 0 ? Convert.ToString(rows[0]["DEFAULT_VALUE"]) : cValue;
		}
	}

	/// <summary>A stand-in: only created; no document keys are made.</summary>
	public class ZZHDKeyLib
	{
		public StreamContext Trans { get; set; }
	}

	/// <summary>Whether a column is part of its table's primary key.</summary>
	public class ZZCOLUMN
	{
		public StreamContext Trans { get; set; }
		public bool PK_COLUMN_BIT { get; private set; }

		public void getDefault(string cTable, string cColumn)
		{
			PK_COLUMN_BIT = Trans.PrimaryKeys(cTable).Contains(cColumn, StringComparer.OrdinalIgnoreCase);
		}
	}

	/// <summary>Loads a stored query (ZZUSQL) into a ZZQLite.</summary>
	public class ZZSQLStatement
	{
		public StreamContext Trans { get; set; }
		public string UID_CODE { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public int Restrict { get; set; }
		public ZZQLite oZZQLite { get; private set; }

		public void Process(string cUSQL_CODE)
		{
			List<Dictionary<string, object>> rows = Trans.Rows("SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", cUSQL_CODE);
			if (rows.Count == 0)
				throw new ArgumentException("No query " + cUSQL_CODE);
			oZZQLite = new ZZQLite(Trans, Convert.ToString(rows[0]["SQL_TEXT"]));
		}
	}

	/// <summary>A stored "SELECT ... FROM ... [WHERE ...] [ORDER BY ...]" with lookup clauses added.</summary>
	public class ZZQLite
	{
		private static readonly Regex Shape = new Regex(
			@"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+(?<from>.+?)(\s+WHERE\s+(?<where>.+?))?(\s+ORDER\s+BY\s+(?<order>.+?))?\s*;?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private readonly StreamContext _Trans;
		private readonly Match _Parts;
		private readonly List<string> _Clauses = new List<string>();
		public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
		public string SQLStatement { get; private set; } = "";

		public ZZQLite(StreamContext objTrans, string cSQL)
		{
			_Trans = objTrans;
			_Parts = Shape.Match(cSQL);
			if (!_Parts.Success)
				throw new ArgumentException("Not a query: " + cSQL);
			string table = _Parts.Groups["from"].Value.Trim().Split(' ', ',')[0];
			foreach (string column in _Parts.Groups["cols"].Value.Split(','))
			{
				string[] words = Regex.Split(column.Trim(), @"\s+(?:AS\s+)?", RegexOptions.IgnoreCase);
				string[] names = words[0].Split('.');
				AttributeMappings.Add(new AttributeMapping
				{
					TableName = names.Length > 1 ? names[0] : table,
					ColumnName = names[names.Length - 1],
					Name = words.Length > 1 ? words[words.Length - 1] : names[names.Length - 1]
				});
			}
		}

		/// <summary>Rows whose columns (";"-separated, any of them) contain the value. An empty
		/// column list or value adds nothing; a column must be one of the query's.</summary>
		public void AddXWhereClause(string cKind, string cColumns, string cValue)
		{
			if (string.IsNullOrEmpty(cColumns) || string.IsNullOrEmpty(cValue))
				return;
			List<string> alternatives = new List<string>();
			foreach (string column in cColumns.Split(';').Select(c => c.Trim()).Where(c => c != ""))
			{
				AttributeMapping mapping = AttributeMappings.FirstOrDefault(m =>
					string.Equals(m.TableName + "." + m.ColumnName, column, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(m.ColumnName, column, StringComparison.OrdinalIgnoreCase));
				if (mapping == null)
					throw new ArgumentException("Not a column of the query: " + column);
				alternatives.Add(mapping.TableName + "." + mapping.ColumnName + " LIKE '%' || " + _Trans.Bind(cValue) + " || '%'");
			}
			if (alternatives.Count > 0)
				_Clauses.Add("(" + string.Join(" OR ", alternatives) + ")");
		}

		public void Make()
		{
			List<string> where = new List<string>(_Clauses);
			if (_Parts.Groups["where"].Success)
				where.Insert(0, "(" + _Parts.Groups["where"].Value + ")");
			SQLStatement = "SELECT " + _Parts.Groups["cols"].Value + " FROM " + _Parts.Groups["from"].Value
				+ (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "")
				+ (_Parts.Groups["order"].Success ? " ORDER BY " + _Parts.Groups["order"].Value : "");
		}
	}

	/// <summary>The rows of a query, read up to Top (0 reads them all), walked with MoveNext.</summary>
	public class QueryRows
	{
		private readonly StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _At;
		public string CommandText { get; set; } = "";
		public int Top { get; set; }

		public QueryRows(StreamContext objTrans)
		{
			_Trans = objTrans;
		}

		public void Open()
		{
			_Rows = _Trans.Rows(CommandText).Select(r => r.Values.ToArray()).ToList();
			if (Top > 0 && _Rows.Count > Top)
				_Rows.RemoveRange(Top, _Rows.Count - Top);
			_At = 0;
		}

		public bool EOF
		{
			get { return _At >= _Rows.Count; }
		}

		public void MoveNext()
		{
			_At++;
		}

		public object this[int nColumn]
		{
			get { return _Rows[_At][nColumn]; }
		}

		public void Close()
		{
			_Rows.Clear();
		}
	}

	/// <summary>Rows declared from attribute mappings, each with its PK_DATA.</summary>
	public class Wxf
	{
		private Dictionary<string, object> _Row;
		public List<AttributeMapping> Columns { get; } = new List<AttributeMapping>();
		public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();
		public string PK_DATA { get; set; } = "";

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping objMapping)
		{
			Columns.Add(objMapping);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new Dictionary<string, object>();
		}

		public object this[string cName]
		{
			get { object value; return _Row != null && _Row.TryGetValue(cName, out value) ? value : null; }
			set { _Row[cName] = value; }
		}

		/// <summary>The rows of a query, each with the Base64 "column=value" pieces of its
		/// primary-key columns joined by "|" as PK_DATA.</summary>
		internal static Wxf Load(ZZQLite q, QueryRows rows, StreamContext objTrans)
		{
			Wxf wxf = new Wxf();
			wxf.Columns.AddRange(q.AttributeMappings);
			ZZCOLUMN column = new ZZCOLUMN { Trans = objTrans };
			List<bool> isKey = q.AttributeMappings.Select(m => { column.getDefault(m.TableName, m.ColumnName); return column.PK_COLUMN_BIT; }).ToList();
			for (; !rows.EOF; rows.MoveNext())
			{
				wxf.AddNew();
				List<string> keys = new List<string>();
				for (int no = 0; no < q.AttributeMappings.Count; no++)
				{
					AttributeMapping mapping = q.AttributeMappings[no];
					wxf[mapping.Name] = rows[no];
					if (isKey[no])
						keys.Add(ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + rows[no]));
				}
				wxf.PK_DATA = string.Join("|", keys);
				wxf.Update();
			}
			return wxf;
		}

		/// <summary>Adds the new row with its PK_DATA.</summary>
		public void Update()
		{
			_Row["PK_DATA"] = PK_DATA;
			Rows.Add(_Row);
		}
	}
}

namespace Ixlelin.Framework.Power
{
	using Ixlelin.Framework;

	/// <summary>A logon's security codes on a table (ZZDATA_RIGHT). The maker's row-level
	/// security is not rebuilt: the three Condition methods are stand-ins that leave it as it is.</summary>
	public class ZZDataPermission
	{
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
		public string TABLE_NAME { get; set; } = "";
		public StreamContext Trans { get; set; }
		public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

		public void DataAccessRight()
		{
			List<Dictionary<string, object>> rows = Trans.Rows(
				"SELECT * FROM ZZDATA_RIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
			ACCESS_AUTH = rows.Count > 0 ? new VContexts(rows[0]) : new VContexts();
		}

		public void AccessCondition(Condition objCondition) { }
		public void UpdateCondition(Condition objCondition) { }
		public void DeleteCondition(Condition objCondition) { }
	}
}
