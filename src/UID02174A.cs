/*
 * Handles web events for one PROJTPM record, passing the data work to the model object _UID02174AM
 * and writing the results into the view object _UID02174AV. OnInit copies the view's database
 * name, event arguments, status and logon id into the base class and the model. Process then opens
 * a writeable StreamContext, gives it to the model and hands control to base.Process. Each event
 * handler calls one model method. It commits and copies the entity, event status and stage into
 * the view only when the returned exception list is empty, but it always copies that list into the
 * view. UID02174AE carries the record's columns, its status, and its security and audit fields.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
	public class UID02174AUI : BaseAction
	{
		/// <summary>
		/// Tag passed to every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02174AC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Shared by OnRetrieve and OnUserDef, so values one of them sets stay on this object for
		/// later model calls.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02174AM _UID02174AM = new UID02174AM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		/// <summary>
		/// In the shown code, only its VIEW_STATUS is set, in the ACTIVETAB branch of OnRetrieve.
		/// </summary>
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();

		private UID02174AV _UID02174AV = new UID02174AV();

		public UID02174AUI()
		{
		}

		/// <summary>
		/// cDefined_Code decides how the lookup options or the key are prepared before Retrieves.
		/// Other codes, such as "NEXT" from OnDelete, send the current entity unchanged with only
		/// UDEF_CODE set.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			// This is the view's current entity; PICKUP and ACTIVETAB overwrite its PJTP_CODE in
			// place before retrieval.
			UID02174AE objEntity = _UID02174AV.Entity;
			String cOptions = "";
			Spliter oSpliter;

			if (cDefined_Code == "LOOKUP")
			{
				// An empty ZZWebOption falls back to the PJTP_CODE column; a named column is
				// passed through; ZZLOOKUP_ANY_COLUMN is expanded into a column list.
				if (_UID02174AV.ZZWebOption != "")
				{
					if (_UID02174AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02174AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02174AV.ZZWebOption;
						// Saving lookup and column under the "UID02174A" panel lets a later
						// ACTIVETAB call restore them.
						_UID02174AV.ZZPanels["UID02174A", "lookup"] = _UID02174AV.ZZLookup;
						_UID02174AV.ZZPanels["UID02174A", "column"] = _UID02174AV.ZZWebOption;
					}
					else
					{
						// Each column gets a leading ';', so the result is
						// ";PROJTPM.PJTP_CODE;PROJTPM.PJTP_NAME01;PROJTPM.PJTP_RMKS".
						cOptions = "";
						cOptions += ";PROJTPM.PJTP_CODE";	//Kode Jenis Proyek
						cOptions += ";PROJTPM.PJTP_NAME01";	//Nama Jenis Proyek(1)
						cOptions += ";PROJTPM.PJTP_RMKS";	//Keterangan
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02174AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cOptions;
						_UID02174AV.ZZPanels["UID02174A", "lookup"] = _UID02174AV.ZZLookup;
						// The panel keeps the marker rather than the expanded list, so a restore
						// still triggers this branch on the next LOOKUP.
						_UID02174AV.ZZPanels["UID02174A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02174AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PJTP_CODE";
					_UID02174AV.ZZPanels["UID02174A", "lookup"] = _UID02174AV.ZZLookup;
					_UID02174AV.ZZPanels["UID02174A", "column"] = "PJTP_CODE";
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts is split into pairs on '|' and into key and value on '=', with
				// DecodeBase64 set; only the PJTP_CODE entry is used.
				oSpliter = new Spliter(_UID02174AV.ZZEventOpts);
				oSpliter.Separator = '|';
				oSpliter.Separatorb = '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();
				objEntity.PJTP_CODE = oSpliter["PJTP_CODE"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Restores what LOOKUP and earlier events saved in ZZPanels, including the record
				// key stored as XPJTP_CODE.
				_UID02174AV.ZZLookup = _UID02174AV.ZZPanels["UID02174A", "lookup"];
				_UID02174AV.ZZWebOption = _UID02174AV.ZZPanels["UID02174A", "column"];
				_UID02174AV.ZZEventStage = _UID02174AV.ZZPanels["UID02174A", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02174AV.ZZPanels.getVContexts("UID02174A", "view_status");
				objEntity.PJTP_CODE = _UID02174AV.ZZPanels["UID02174A", "XPJTP_CODE"];
			}

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

			// _XEventArgs carries UDEF_CODE, plus LOOKUP_DATA and LOOKUP_COLUMN_NAME when LOOKUP
			// ran.
			UID02174AE objEntity2 = _UID02174AM.Retrieves(_XEventArgs, objEntity);

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objEntity2.DATA_STATUS_CODE);

			foreach (LogisticException objLogisticException in objEntity2.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
			}

			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objEntity2.Exceptions.Count);

			ZZTrace.Debug(ZFILE_NAME, objEntity2.PJTP_CODE);
			// In both branches the returned entity replaces the view's entity only when
			// DATA_STATUS_CODE is "Verified"; otherwise the view keeps its previous entity.
			if (cDefined_Code == "LOOKUP")
			{
				if (objEntity2.DATA_STATUS_CODE == "Verified")
				{
					_UID02174AV.Entity = objEntity2;
					_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
					_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;
				}
			}
			else
			{
				if (objEntity2.DATA_STATUS_CODE == "Verified")
				{
					_UID02174AV.Entity = objEntity2;
					_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
					_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;
				}
			}
			// Always overwritten, so the view shows this retrieval's exceptions, or an empty list.
			_UID02174AV.Exceptions = objEntity2.Exceptions;
		}
		public override void OnDefault()
		{
			// The model fills defaults into the view's current entity; the commit and view update
			// follow only when no exception was returned.
			UID02174AE objEntity = _UID02174AM.Default(_UID02174AV.Entity);

			if (objEntity.Exceptions.Count == 0)
			{
				// Trans is the context Process opened, so the commit happens inside the Process
				// call.
				Trans.Commit();

				_UID02174AV.Entity = objEntity;
				_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
				_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;
			}
			_UID02174AV.Exceptions = objEntity.Exceptions;
		}
		public override void OnUpdate()
		{
			// Update follows the same commit-only-on-no-exceptions rule as OnDefault, with extra
			// trace output.
			UID02174AE objEntity = _UID02174AM.Update(_UID02174AV.Entity);

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objEntity.DATA_STATUS_CODE);

			foreach (LogisticException objLogisticException in objEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
			}

			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objEntity.Exceptions.Count);
			if (objEntity.Exceptions.Count == 0)
			{
				Trans.Commit();

				_UID02174AV.Entity = objEntity;
				_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
				_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;
			}
			_UID02174AV.Exceptions = objEntity.Exceptions;
		}
		public override void OnAddNew()
		{
			// AddNew follows the same pattern as OnUpdate.
			UID02174AE objEntity = _UID02174AM.AddNew(_UID02174AV.Entity);

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objEntity.DATA_STATUS_CODE);

			foreach (LogisticException objLogisticException in objEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objLogisticException.Name + " - " + objLogisticException.Logistic + " - " + objLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objEntity.Exceptions.Count);

			if (objEntity.Exceptions.Count == 0)
			{
				Trans.Commit();

				_UID02174AV.Entity = objEntity;
				_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
				_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;
			}
			_UID02174AV.Exceptions = objEntity.Exceptions;
		}
		public override void OnDelete()
		{
			// After a delete with no exceptions, OnRetrieve("NEXT") reloads with the deleted
			// entity's key. The view entity changes only if that retrieval returns "Verified".
			UID02174AE objEntity = _UID02174AM.Delete(_UID02174AV.Entity);

			if (objEntity.Exceptions.Count == 0)
			{
				Trans.Commit();

				OnRetrieve("NEXT");
				_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
				_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;
			}
			// This replaces the exception list that OnRetrieve set, so the view reports the
			// delete's outcome.
			_UID02174AV.Exceptions = objEntity.Exceptions;
		}
		/// <summary>
		/// Runs a user-defined action without committing. _XEventArgs carries the action, defined
		/// code, current view status and sender "UID02174A".
		/// </summary>
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02174AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02174A";

			UID02174AE objEntity = _UID02174AM.UserDefine(_XEventArgs, _UID02174AV.Entity);

			if (objEntity.Exceptions.Count == 0)
			{
				_UID02174AV.Entity = objEntity;
				_UID02174AV.ZZVIEW_STATUS_CODE = _UID02174AV.ZZEventStatus;
				_UID02174AV.ZZVIEW_STAGEU_CODE = _UID02174AV.ZZEventStage;

				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02174AV.Exceptions = objEntity.Exceptions;
		}
		/// <summary>
		/// The model must receive Trans and ZZLiveBlock before Initialize. A LogisticException is
		/// added to the view as it is; any other exception is wrapped as
		/// LogisticException("UID02174A", "Error", message). Rollback failures are logged or
		/// ignored, so the first error stays in the view. Trans is closed in every case.
		/// </summary>
		public override void Process()
		{
			try
			{
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02174AM.Trans = Trans;
				_UID02174AM.ZZLiveBlock = _UID02174AV.ZZLiveBlock;
				_UID02174AM.Initialize();

				base.Process();

				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException xe)
			{
				_UID02174AV.Exceptions.Add(xe);
				ZZTrace.Error(ZFILE_NAME, xe);
				try
				{
					Trans.RollBack();
				}
				catch (Exception xx)
				{
					ZZTrace.Error(ZFILE_NAME, xx);
				}
			}
			catch (Exception xe)
			{
				ZZTrace.Error(ZFILE_NAME, xe);
				_UID02174AV.Exceptions.Add(new LogisticException("UID02174A", "Error", xe.Message));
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
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		public override void OnInit(HttpContext objHttpContext)
		{
			// Must run before Process, because DbName, which Process uses to open the
			// StreamContext, is set here.
			_UID02174AV.OnInit(objHttpContext);
			DbName = _UID02174AV.DbName;
			ZZEventArgs = _UID02174AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02174AV.ZZVIEW_STATUS_CODE;
			_UID02174AM.ZZLOGON_ID = _UID02174AV.ZZLOGON_ID;
			_UID02174AV.setValue();
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			// Refreshes the view's values before it writes its markup.
			_UID02174AV.getValue();
			_UID02174AV.Render(objTextWriter);
		}
	}
	/// <summary>
	/// One PROJTPM row plus status, security and audit fields; every string defaults to empty.
	/// </summary>
	public class UID02174AE : EntityObject
	{
		private string _PJTP_CODE = "";
		private string _PJTP_NAME01 = "";
		private string _PJTP_RMKS = "";
		public List<LogisticException> Exceptions = new List<LogisticException>();

		/// <summary>
		/// AttributeMapping ties each property to a PROJTPM column.
		/// </summary>
		[AttributeMapping(TableName = "PROJTPM", ColumnName = "PJTP_CODE")]
		public string PJTP_CODE
		{
			get { return _PJTP_CODE; }
			set { _PJTP_CODE = value; }
		}

		[AttributeMapping(TableName = "PROJTPM", ColumnName = "PJTP_NAME01")]
		public string PJTP_NAME01
		{
			get { return _PJTP_NAME01; }
			set { _PJTP_NAME01 = value; }
		}

		[AttributeMapping(TableName = "PROJTPM", ColumnName = "PJTP_RMKS")]
		public string PJTP_RMKS
		{
			get { return _PJTP_RMKS; }
			set { _PJTP_RMKS = value; }
		}

		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven"; OnRetrieve only accepts an entity whose status is "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		public string DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}

		public string DATA_ATVT_CODE
		{
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }
		}

		private string _ATVT_CODE = "";
		private string _P_DATA = "";
		private Wxf _Wxf = new Wxf();
		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		public string P_DATA
		{
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}

		public Wxf Wxf
		{
			get { return _Wxf; }
			set { _Wxf = value; }
		}

		/// <summary>
		/// The key as Base64 of "PJTP_CODE=" plus the code. For code "A1", the text encoded is
		/// "PJTP_CODE=A1", the same key=value shape PICKUP reads.
		/// </summary>
		public string PK_DATA
		{
			get
			{
				return ZZGeneral.Base64Encoder(
					"PJTP_CODE=" + PJTP_CODE);
			}
		}

		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		/// <summary>
		/// Security right defaults to 50 while the six security codes default to empty.
		/// </summary>
		private int _USECURITY_RIGHT = 50;
		/// <summary>
		/// Audit dates and users are held as strings.
		/// </summary>
		private string _UZADD_DATE = "";
		private string _UZADD_USER = "";
		private string _UZCHG_DATE = "";
		private string _UZCHG_USER = "";
		public string USECURITY_CODE1
		{
			get { return _USECURITY_CODE1; }
			set { _USECURITY_CODE1 = value; }
		}
		public string USECURITY_CODE2
		{
			get { return _USECURITY_CODE2; }
			set { _USECURITY_CODE2 = value; }
		}
		public string USECURITY_CODE3
		{
			get { return _USECURITY_CODE3; }
			set { _USECURITY_CODE3 = value; }
		}
		public string USECURITY_CODE4
		{
			get { return _USECURITY_CODE4; }
			set { _USECURITY_CODE4 = value; }
		}
		public string USECURITY_CODE5
		{
			get { return _USECURITY_CODE5; }
			set { _USECURITY_CODE5 = value; }
		}
		public string USECURITY_CODE6
		{
			get { return _USECURITY_CODE6; }
			set { _USECURITY_CODE6 = value; }
		}
		public int USECURITY_RIGHT
		{
			get { return _USECURITY_RIGHT; }
			set { _USECURITY_RIGHT = value; }
		}
		public string UZADD_DATE
		{
			get { return _UZADD_DATE; }
			set { _UZADD_DATE = value; }
		}
		public string UZADD_USER
		{
			get { return _UZADD_USER; }
			set { _UZADD_USER = value; }
		}
		public string UZCHG_DATE
		{
			get { return _UZCHG_DATE; }
			set { _UZCHG_DATE = value; }
		}
		public string UZCHG_USER
		{
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}
	}
}
