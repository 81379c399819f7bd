/*
 * Maps one row of table PROJTPM onto properties. Each property carries an AttributeMapping that
 * names PROJTPM and a column spelled the same as the property, so code that reads these attributes
 * can pair each column with its property. The class adds no behaviour of its own beyond its base
 * EntityObject.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A row of table PROJTPM: the project type, its security codes and its audit stamps.
	/// </summary>
	public class PROJTPMEntity : EntityObject
	{
		/// <summary>
		/// The string properties start as "" rather than null, so a newly built entity has empty
		/// text in each of these columns until it is filled.
		/// </summary>
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "PJTP_CODE")]
		public string PJTP_CODE { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "PJTP_NAME01")]
		public string PJTP_NAME01 { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "PJTP_RMKS")]
		public string PJTP_RMKS { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";
		/// <summary>
		/// With no initializer, this starts at 0.
		/// </summary>
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
		/// <summary>
		/// This and ZCHG_DATE start at DateTime.MinValue until they are set.
		/// </summary>
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZADD_USER")]
		public string ZADD_USER { get; set; } = "";
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";
	}
}

namespace Ixlelin.Entity.PJ
{
}
