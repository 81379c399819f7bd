/*
 * Builds and draws a maintenance page for project type records. OnInit reads request status values
 * and the logon user from the session block, then opens one StreamContext that is shared by the
 * converter, permission check, panels, lookup, form, grid and window. It sets up the quick-lookup
 * option list, places the three editable fields and any defined custom fields on an XForm, and
 * adds security and audit captions when the user holds the access right. It then attaches a paged
 * grid and initializes the window. setValue copies control text into the entity and getValue
 * copies the entity back to the controls. Render relies on the objects OnInit created: it builds
 * the button sets, pushes view status and stage into the status bag, window and grid, turns the
 * lookup choice into a grid filter, and renders the window.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Entity.PJ;
/// <summary>
/// UID02174AV - 專案類型維護作業.
/// </summary>
namespace Ixlelin.UserPanel
{
    public class UID02174AV
    {
        #region Define variable
        /// <summary>
        /// Source tag passed to ZZTrace so that trace lines from this page can be told apart.
        /// </summary>
        private const string ZFILE_NAME = "UID02174AV";
        /// <summary>
        /// Handed to the grid panel as its ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Created in OnInit; it holds the editable fields, custom-field controls and captions, and
        /// is handed to the window with AddWebForm.
        /// </summary>
        private XForm oXForm = null;

        private String _ATVT_CODE = "";
        /// <summary>
        /// Key used for captions, panels, permissions, buttons and the grid; OnInit sets it again,
        /// so assigning it before OnInit has no lasting effect.
        /// </summary>
        private String UID_CODE = "UID02174A";
        private String _DbName = "";
        /// <summary>
        /// Exposed only through the DATA_STATUS_CODE property; Render takes the toolbar and button
        /// data status from the entity instead.
        /// </summary>
        private String _DATA_STATUS_CODE = "NONE";
        /// <summary>
        /// Null until OnInit creates it from DbName; every later call that takes Trans shares this
        /// one instance.
        /// </summary>
        private StreamContext Trans = null;
        private String _LOGON_LANG = "";

        /// <summary>
        /// These values are filled from the status bag in OnInit; ZZLiveBlock selects the session
        /// block that supplies the logon id and the fallback language.
        /// </summary>
        private String _ZZLiveBlock = "";
        private String _ZZEventOpts = "";
        private String _ZZVIEW_STATUS_CODE = "";
        private String _ZZVIEW_STAGEU_CODE = "";
        private String _ZZEventStatus = "";
        private String _ZZEventStage = "";
        private String _ZZEventArgs = "";
        private String _ZZLOGON_ID = "";
        
        /// <summary>
        /// Replaced in OnInit by the panels that dbTab builds, so values written into this initial
        /// instance before OnInit are dropped.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        /// <summary>
        /// Gets the live block and Trans in OnInit; setValue and getValue use it for every field
        /// conversion.
        /// </summary>
        private XConvert _Convert = new XConvert();
        private XEventArgs objXEventArgs = new XEventArgs();
        /// <summary>
        /// Its AccessRight result in OnInit decides whether the security and audit captions are put
        /// on the form at all.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

        /// <summary>
        /// Request status bag: OnInit fills it and reads from it, Render writes the view status and
        /// stage back, then hands the whole bag to the window.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private ZZCaptions _Captions = new ZZCaptions();
        /// <summary>
        /// The lookup text and the option chosen in _WebOption are read together in Render; a
        /// filter is added only when both are non-empty.
        /// </summary>
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        
        //===================================================
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        
        //WebCellsPanel
        //UID02174A_M01=各明細檔資訊控制代碼
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// setValue fills it from the controls and getValue reads it back; Render also takes
        /// DATA_STATUS_CODE and PK_DATA from it.
        /// </summary>
        private UID02174AE _UID02174AEntity = new UID02174AE();
        
        #endregion
        #region Declare WebForm
        //表單頁籤
        private WebTextBox objPROJTPM_PJTP_CODE = new WebTextBox();
        /// <summary>
        /// Name is editable when adding or updating, while the code box above is editable only when
        /// adding (see the STATUS_CODE values in OnInit).
        /// </summary>
        private WebTextBox objPROJTPM_PJTP_NAME01 = new WebTextBox();
        private WebMemoBox objPROJTPM_PJTP_RMKS = new WebMemoBox();

        /// <summary>
        /// Read-only captions: getValue fills them from the entity, but they reach the form only
        /// when the user has the SECURITY_CODE access right.
        /// </summary>
        private WebCaption objPROJTPM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objPROJTPM_USECURITY_CODE2 = new WebCaption();

        private WebCaption objPROJTPM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objPROJTPM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objPROJTPM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objPROJTPM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objPROJTPM_UZADD_DATE = new WebCaption();
        private WebCaption objPROJTPM_UZADD_USER = new WebCaption();
        private WebCaption objPROJTPM_UZCHG_DATE = new WebCaption();
        private WebCaption objPROJTPM_UZCHG_USER = new WebCaption();
        private WebCaption objPROJTPM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objPROJTPM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Hidden box added to the form whatever the permission result.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();

        /// <summary>
        /// Its text is fixed to the page code in OnInit.
        /// </summary>
        private WebCaption objPROJTPM_XUID_CODE = new WebCaption();
		#endregion
		#region Declare DEF_CDF
		/// <summary>
		/// Keeps every custom-field control created in OnInit; each one is also added to the form.
		/// </summary>
		private List<AComponent> _ZZCDFControls = new List<AComponent>();
		#endregion
		#region Declare XDepend
		#endregion
        /// <summary>
        /// Passed to the window in Render.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        #region comm property.
        public UID02174AE Entity
        {
            get { return _UID02174AEntity; }
            set { _UID02174AEntity = value; }
        }
        /// <summary>
        /// The text typed into the lookup box; Render builds a grid filter from it.
        /// </summary>
        public string ZZLookup
        {
            get { return _WebLookup.Text; }
            set { _WebLookup.Text = value; }
        }
        public String ZZWebOption
        {
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }
        }
        /// <summary>
        /// OnInit overwrites this with the panels from dbTab, so a value set earlier does not
        /// survive initialization.
        /// </summary>
        public WebPanels ZZPanels
        {
            get { return objWebPanels; }
            set { objWebPanels = value; }
        }
        public String DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }
        public String ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }
        public String ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }
        public String ZZEventOpts
        {
            get { return _ZZEventOpts; }
            set { _ZZEventOpts = value; }
        }
        public String ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }
        public String ZZVIEW_STAGEU_CODE
        {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }
        public String ZZEventStatus
        {
            get { return _ZZEventStatus; }
            set { _ZZEventStatus = value; }
        }
        public String ZZEventStage
        {
            get { return _ZZEventStage; }
            set { _ZZEventStage = value; }
        }
        public String ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }
        public String LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }
        public String ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        /// <summary>
        /// Render does not read this property; it uses the entity's DATA_STATUS_CODE instead.
        /// </summary>
        public String DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }


        /// <summary>
        /// 將TEXT資料放到Entity
        /// </summary>
        public void setValue()
        {
            // The code first comes from the text box. On a first request (IsPostBack empty), a
            // non-empty lnk_PROJTPM_PJTP_CODE request value replaces it; for example,
            // lnk_PROJTPM_PJTP_CODE=P01 gives PJTP_CODE "P01" whatever the box holds.
            _UID02174AEntity.PJTP_CODE = _Convert.ToString(objPROJTPM_PJTP_CODE.Text);
            if (this._STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_PROJTPM_PJTP_CODE") != "")
                {
                    _UID02174AEntity.PJTP_CODE = ZZGeneral.XRequest("lnk_PROJTPM_PJTP_CODE");
                }
            }

            // Only code, name and remarks travel from controls to entity; the security and audit
            // fields go the other way only, in getValue.
            _UID02174AEntity.PJTP_NAME01 = _Convert.ToString(objPROJTPM_PJTP_NAME01.Text);
            _UID02174AEntity.PJTP_RMKS = _Convert.ToString(objPROJTPM_PJTP_RMKS.Text);
        }
        /// <summary>
        /// 將Entity資料放到WebPanels
        /// </summary>
        public void getValue()
        {            
            // Besides filling the code box, the current code is stored in the panels under
            // UID02174A/XPJTP_CODE.
            objWebPanels["UID02174A", "XPJTP_CODE"] = _Convert.ToString(_UID02174AEntity.PJTP_CODE);
            objPROJTPM_PJTP_CODE.Text = _Convert.ToString(_UID02174AEntity.PJTP_CODE);
            objPROJTPM_PJTP_NAME01.Text = _Convert.ToString(_UID02174AEntity.PJTP_NAME01);
            objPROJTPM_PJTP_RMKS.Text = _Convert.ToString(_UID02174AEntity.PJTP_RMKS);
            objPROJTPM_USECURITY_CODE1.Text = _UID02174AEntity.USECURITY_CODE1;
            objPROJTPM_USECURITY_CODE2.Text = _UID02174AEntity.USECURITY_CODE2;
            objPROJTPM_USECURITY_CODE3.Text = _UID02174AEntity.USECURITY_CODE3;
            objPROJTPM_USECURITY_CODE4.Text = _UID02174AEntity.USECURITY_CODE4;
            objPROJTPM_USECURITY_CODE5.Text = _UID02174AEntity.USECURITY_CODE5;
            objPROJTPM_USECURITY_CODE6.Text = _UID02174AEntity.USECURITY_CODE6;
            // USECURITY_RIGHT is converted with ToString, unlike the neighbouring string fields,
            // which are assigned as they are.
            objPROJTPM_USECURITY_RIGHT.Text = _UID02174AEntity.USECURITY_RIGHT.ToString();
            objPROJTPM_UZADD_DATE.Text = _UID02174AEntity.UZADD_DATE;
            objPROJTPM_UZADD_USER.Text = _UID02174AEntity.UZADD_USER;
            objPROJTPM_UZCHG_DATE.Text = _UID02174AEntity.UZCHG_DATE;
            objPROJTPM_UZCHG_USER.Text = _UID02174AEntity.UZCHG_USER;
        }
        #endregion

        //Constructor.
        public UID02174AV()
        {

        }
        
        #region Panel Object Event Collect.

        /// <summary>
        /// OnInit.
        /// </summary>
        /// <param name="objHttpContext"></param>
        public void OnInit(HttpContext objHttpContext)
        {
            // Reset here so the captions, panels, grid and window all use the same page code.
            UID_CODE = "UID02174A";            
            DbName = ZZGeneral.DbName();
            //-----------------------------------------------------------
            //--內部參數
            _STATUS_DATA.OnInit(objHttpContext);
            //XUID_CODE.UID_CODE
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            // Same query code as the grid's USQL_CODE set later in this method.
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02174A";
            
            // Copies the request status values into the properties; later steps read these
            // properties rather than the bag.
            ZZEventOpts = this._STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = this._STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // Trans must exist before the converter, permission, tab, window, lookup and grid
            // receive it below.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);

            //-----------------------------------------------------------
            XLiveManagement objLiveManager = XLiveManagement.getInstance();
            objLiveManager.DbName = DbName;
            // The logon id always comes from the session block; the language is taken from there
            // only when the status bag supplied none.
            ZZLOGON_ID = objLiveManager[ZZLiveBlock].getValue("LOGON_ID");
            if (LOGON_LANG == "")
            {
                LOGON_LANG = objLiveManager[ZZLiveBlock].getValue("LOGON_LANG");
            }

            // The converter needs the live block and Trans before setValue or getValue use it.
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            //-----------------------------------------------------------
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;
			// dbTab builds this page's panels, which replace objWebPanels and are registered with
			// the window.
			dbTab objTab = new dbTab();
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            objTab.Create();
            objWebPanels = objTab.Panels;
            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;
            //主檔相關參數

            ZZSetting objSetting = new ZZSetting();
            objSetting.Trans = Trans;
            
            // Captions are loaded here, before any Caption call that follows.
            _Captions.LoadCaption();

			#region lookup setting.
			
			//lookup keys...
            _WebOption.Name = "Txt_Quick_Field";
            //--只顯示模糊比對下拉選單.
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            
            // Setting ZZLOOKUP_ANY_COLUMN defaults to YES. When true, an any-column entry is added
            // ahead of the column entries and the option list's status and stage become HIDDEN;
            // otherwise it stays VIEW.
            bool bol_AnyColumn = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (bol_AnyColumn)
            {
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }

            //Key Column List.
			_WebOption.Add("PROJTPM.PJTP_CODE", _Captions.Caption(UID_CODE, "lbl_PJTP_CODE"));
			// Each key is a table.column name; when one is chosen, Render passes it straight to
			// the grid as the column to filter.
			_WebOption.Add("PROJTPM.PJTP_NAME01", _Captions.Caption(UID_CODE, "lbl_PJTP_NAME01"));
			_WebOption.Add("PROJTPM.PJTP_RMKS", _Captions.Caption(UID_CODE, "lbl_PJTP_RMKS"));
			

            //Lookup options.
            _WebLookup.UGET_CODE = "QDD02174A";
            // The lookup uses its own fetch code, QDD02174A, and the option list above.
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;

            oWindow.AddLookUp(_WebLookup);
            
            //Condition Operation.
            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
			#endregion
			#region Define XDepend.
			//Depend Condition.
			XDepend objXDepend = new XDepend();
			// Configured here but processed only after all controls are on the form, when its
			// Depends are attached.
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans = Trans;
			#endregion
			#region Define ZZCDF.
			ZZCDF objZZCDF = new ZZCDF();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans = Trans;
			#endregion
            #region XForm Object.
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
			
            //---01.專案類型碼
            objPROJTPM_PJTP_CODE.Name = "Txt_PROJTPM_PJTP_CODE";
            objPROJTPM_PJTP_CODE.OnBlurEvents = "";
            
            //----------------
            objPROJTPM_PJTP_CODE.Length = 8;
            // Code field: up to 8 characters, editable only in ADDNEW, compulsory. The hidden
            // directory box later gets Index 102002, next to this field's 102000.
            objPROJTPM_PJTP_CODE.Height = 0;
            objPROJTPM_PJTP_CODE.Decimal_Point = 0;
            objPROJTPM_PJTP_CODE.STATUS_CODE = "ADDNEW";
            objPROJTPM_PJTP_CODE.Compulsory = true;
            objPROJTPM_PJTP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_PJTP_CODE");


            objPROJTPM_PJTP_CODE.COLSPAN = 1;
            objPROJTPM_PJTP_CODE.ROWSPAN = 1;
            objPROJTPM_PJTP_CODE.Index = 102000;
            objPROJTPM_PJTP_CODE.NEW_LINE = true;
            objPROJTPM_PJTP_CODE.NEW_CELL = true;			
            objPROJTPM_PJTP_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objPROJTPM_PJTP_CODE);
            //PROJTPM.PJTP_NAME01
            //---02.專案類型名稱
            objPROJTPM_PJTP_NAME01.Name = "Txt_PROJTPM_PJTP_NAME01";
            objPROJTPM_PJTP_NAME01.OnBlurEvents = "";
            
            //----------------
            objPROJTPM_PJTP_NAME01.Length = 40;
            objPROJTPM_PJTP_NAME01.Height = 0;
            objPROJTPM_PJTP_NAME01.Decimal_Point = 0;
            // STATUS_CODE takes a comma-separated list of modes, so name and remarks are editable
            // both when adding and when updating.
            objPROJTPM_PJTP_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objPROJTPM_PJTP_NAME01.Compulsory = true;
            objPROJTPM_PJTP_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_PJTP_NAME01");


            objPROJTPM_PJTP_NAME01.COLSPAN = 1;
            objPROJTPM_PJTP_NAME01.ROWSPAN = 1;
            objPROJTPM_PJTP_NAME01.Index = 103000;
            objPROJTPM_PJTP_NAME01.NEW_LINE = true;
            objPROJTPM_PJTP_NAME01.NEW_CELL = true;			
            objPROJTPM_PJTP_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objPROJTPM_PJTP_NAME01);
            //PROJTPM.PJTP_RMKS
            //---03.專案類型說明
            objPROJTPM_PJTP_RMKS.Name = "Txt_PROJTPM_PJTP_RMKS";
            objPROJTPM_PJTP_RMKS.OnBlurEvents = "";
            
            //----------------
            objPROJTPM_PJTP_RMKS.Length = 60;
            objPROJTPM_PJTP_RMKS.Height = 0;
            objPROJTPM_PJTP_RMKS.Decimal_Point = 0;
            objPROJTPM_PJTP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
            objPROJTPM_PJTP_RMKS.Compulsory = false;
            objPROJTPM_PJTP_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_PJTP_RMKS");


            objPROJTPM_PJTP_RMKS.COLSPAN = 1;
            objPROJTPM_PJTP_RMKS.ROWSPAN = 1;
            objPROJTPM_PJTP_RMKS.Index = 107000;
            objPROJTPM_PJTP_RMKS.NEW_LINE = true;
            objPROJTPM_PJTP_RMKS.NEW_CELL = true;			
            objPROJTPM_PJTP_RMKS.LINE_REVEAL = false;
            oXForm.AddObject(objPROJTPM_PJTP_RMKS);

            // Process loads the custom-field definitions that the loop below turns into controls.
            objZZCDF.Process();
			AComponent objCDFControl;
            foreach (VContexts objConxt in objZZCDF.ZZCDFS)
            {
                // The control type follows CDF_TP_CODE: D gives a date box, L a check box, N a
                // float box, and any other value, including empty, a text box.
                if (objConxt.getValue("CDF_TP_CODE") == "D")
                {
                    objCDFControl = new WebDateBox();
                }
                else if (objConxt.getValue("CDF_TP_CODE") == "L")
                {
                    objCDFControl = new WebCheckBox();
                }
                else if (objConxt.getValue("CDF_TP_CODE") == "N")
                {
                    objCDFControl = new WebFloatBox();
                }
                else
                {
                    objCDFControl = new WebTextBox();
                }

                // The name is built from the custom-field code, so CDF_CODE "A1" gives
                // "Txt_CDF_A1".
                objCDFControl.Name = "Txt_CDF_" + objConxt.getValue("CDF_CODE");
                objCDFControl.Length = objConxt.getInteger("CDF_LENGTH");
                objCDFControl.Height = 1;
                objCDFControl.Decimal_Point = objConxt.getInteger("DECIMAL_POINT");
                objCDFControl.STATUS_CODE = objConxt.getValue("STATUS_CODE");
                // A column marked nullable becomes optional; any other column becomes compulsory.
                objCDFControl.Compulsory = !objConxt.getBoolean("COLUMN_NULLABLE");
                
                // An empty LABEL_ID falls back to the stored CDF_NAME01; otherwise the caption is
                // looked up under that label for this page.
                if (objConxt.getValue("LABEL_ID") == "")
                {
                    objCDFControl.Caption = objConxt.getValue("CDF_NAME01");
                }
                else
                {
                    objCDFControl.Caption = _Captions.Caption(UID_CODE, objConxt.getValue("LABEL_ID"));
                }

                objCDFControl.COLSPAN = 1;
                objCDFControl.ROWSPAN = 1;
                // Custom fields take their Index from the definition's ORDINAL instead of a fixed
                // value.
                objCDFControl.Index = objConxt.getInteger("ORDINAL");
                objCDFControl.NEW_LINE = true;
                objCDFControl.NEW_CELL = true;
                objCDFControl.LINE_REVEAL = false;
                // Each created control is also kept in _ZZCDFControls, apart from the form.
                _ZZCDFControls.Add(objCDFControl);
                oXForm.AddObject(objCDFControl);
            }

            // Every security and audit caption in this block is added only when this check passes;
            // without it, none of them are placed on the form.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                //PROJTPM.USECURITY_CODE1
                objPROJTPM_USECURITY_CODE1.NEW_LINE = true;
                //---117.鎖定職別
                objPROJTPM_USECURITY_CODE1.Name = "Txt_PROJTPM_USECURITY_CODE1";
                objPROJTPM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                // These captions are added with AuthObject, not AddObject as the editable fields
                // are.
                oXForm.AuthObject(objPROJTPM_USECURITY_CODE1);

                //PROJTPM.USECURITY_CODE2
                //---116.鎖定人
                objPROJTPM_USECURITY_CODE2.Name = "Txt_PROJTPM_USECURITY_CODE2";
                objPROJTPM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objPROJTPM_USECURITY_CODE2);

                //----C02.開放人員
                objPROJTPM_USECURITY_CODE3.NEW_LINE = true;
                //---119.開放人員
                objPROJTPM_USECURITY_CODE3.Name = "Txt_PROJTPM_USECURITY_CODE3";
                objPROJTPM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objPROJTPM_USECURITY_CODE3);

                //C02.開放人員職別
                //---120.開放人員職別
                objPROJTPM_USECURITY_CODE4.Name = "Txt_PROJTPM_USECURITY_CODE4";
                objPROJTPM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objPROJTPM_USECURITY_CODE4);

                //C02.開放人員
                objPROJTPM_USECURITY_CODE5.NEW_LINE = true;
                //---121.開放人員
                objPROJTPM_USECURITY_CODE5.Name = "Txt_PROJTPM_USECURITY_CODE5";
                objPROJTPM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objPROJTPM_USECURITY_CODE5);

                //C02.開放人員職別
                //---122.開放人員職別
                objPROJTPM_USECURITY_CODE6.Name = "Txt_PROJTPM_USECURITY_CODE6";
                objPROJTPM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objPROJTPM_USECURITY_CODE6);

                //C03.開放內容
                objPROJTPM_USECURITY_RIGHT.NEW_LINE = true;
                //---118.鎖定權限
                objPROJTPM_USECURITY_RIGHT.Name = "Txt_PROJTPM_USECURITY_RIGHT";
                objPROJTPM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objPROJTPM_USECURITY_RIGHT);

                //C03.開放內容
                //---123.作業階段
                objPROJTPM_USTAGE_CODE.NEW_LINE = false;
                // Unlike the first caption of each pair, NEW_LINE is set to false here.
                objPROJTPM_USTAGE_CODE.Name = "Txt_PROJTPM_USTAGE_CODE";
                objPROJTPM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objPROJTPM_USTAGE_CODE);

                //C04.建檔日期
                //---112.建檔日期
                objPROJTPM_UZADD_DATE.NEW_LINE = true;
                objPROJTPM_UZADD_DATE.Name = "Txt_PROJTPM_UZADD_DATE";
                objPROJTPM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objPROJTPM_UZADD_DATE);

                //C04.建檔人員
                //---113.建檔人員
                objPROJTPM_UZADD_USER.Name = "Txt_PROJTPM_UZADD_USER";
                objPROJTPM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objPROJTPM_UZADD_USER);

                //C05.最後修改日
                objPROJTPM_UZCHG_DATE.NEW_LINE = true;
                objPROJTPM_UZCHG_DATE.Name = "Txt_PROJTPM_UZCHG_DATE";
                objPROJTPM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objPROJTPM_UZCHG_DATE);

                //C05.最後修改人
                //---114.最後修改人
                objPROJTPM_UZCHG_USER.Name = "Txt_PROJTPM_UZCHG_USER";
                objPROJTPM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objPROJTPM_UZCHG_USER);
            }

            // Added outside the permission block, so this hidden box is always on the form.
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            //PROJTPM.XUID_CODE
            objPROJTPM_XUID_CODE.NEW_LINE = true;
            //---08.作業代號
            objPROJTPM_XUID_CODE.Name = "Txt_PROJTPM_XUID_CODE";
            objPROJTPM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // The page code is written as fixed text here, not taken from the entity.
            objPROJTPM_XUID_CODE.Text = "UID02174A";
            oXForm.AuthObject(objPROJTPM_XUID_CODE);
            //Dependency
			objXDepend.Process();
            // Dependencies are attached after every control, including custom fields, has been
            // added.
            oXForm.AddXDepend(objXDepend.Depends);
            //Create XForm
            oWindow.AddWebForm(oXForm);

            #endregion
		#region WxfGrid.Setting.
        // Grid setup: 15 rows per page, in VIEW status, using the same query code as ZZUSQL_CODE.
        // Its own OnInit runs before lookup is switched on.
        _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
        _WebCellsPanel.Name = "Wxf";
        _WebCellsPanel.UID_CODE = UID_CODE;
        _WebCellsPanel.USQL_CODE = "QID02174A";
        _WebCellsPanel.STATUS_CODE = "VIEW";
        _WebCellsPanel.IsRender = true;
        _WebCellsPanel.DbName = DbName;
        _WebCellsPanel.PageSize = 15;
        _WebCellsPanel.OnInit(objHttpContext);
		_WebCellsPanel.WxfLook_Up = true;
        // Checked after the grid's OnInit, so the grid is added only if its query code is still
        // non-empty.
        if (_WebCellsPanel.USQL_CODE != "")
        {
            oWindow.AddWxfPanel(_WebCellsPanel);
        }
		#endregion

        // The window is initialized last, after the panels, lookup, form and grid have been added
        // to it.
        oWindow.DbName = DbName;
        oWindow.OnInit(objHttpContext);
        }

        /// <summary>
        /// Render.
        /// </summary>
        /// <param name="objTextWriter"></param>
        public void Render(HtmlTextWriter objTextWriter)
        {
            //--指定彈性外觀的值
            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
            // The grid's view status and the current stage are written into the panels before
            // anything is drawn.
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;
            
            //--工具選單.
            dbToolbar objToolbar = new dbToolbar();
            // Button sets take the entity's DATA_STATUS_CODE, so the buttons reflect the loaded
            // record's state rather than the page property.
            objToolbar.BTNS_CODE = "BASIC;";
            objToolbar.UID_CODE = UID_CODE;
            objToolbar.Trans = Trans;
            objToolbar.DATA_STATUS_CODE = _UID02174AEntity.DATA_STATUS_CODE;
            objToolbar.Process();
            objWebBTNS = objToolbar.XWebBTNS;

            //其他按鈕列.
            ZZBTNS objFunctionBTNS = new ZZBTNS();
            // Function buttons combine the page's own set with Basic_VFS under the FUNS class.
            objFunctionBTNS.BTNS_CODE = "UID02174A_FUNS;Basic_VFS";
            objFunctionBTNS.UID_CODE = UID_CODE;
            objFunctionBTNS.BTN_CLASS_CODE = "FUNS";
            objFunctionBTNS.Trans = Trans;
            objFunctionBTNS.DATA_STATUS_CODE = _UID02174AEntity.DATA_STATUS_CODE; 
            objFunctionBTNS.Process();
            if (objFunctionBTNS.BTNS != null)
            {                
            }
            //列印記錄列出.
            ZZBTNS objPrintBTNS = new ZZBTNS();
            // Print buttons also take the view stage, which the other two button sets do not.
            objPrintBTNS.BTNS_CODE = "ADVANCE;UID02174A";
            objPrintBTNS.UID_CODE = UID_CODE;
            objPrintBTNS.BTN_CLASS_CODE = "PRINT";
            objPrintBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objPrintBTNS.Trans = Trans;
            objPrintBTNS.DATA_STATUS_CODE = _UID02174AEntity.DATA_STATUS_CODE; 
            objPrintBTNS.Process();   
            if (objPrintBTNS.BTNS != null)
            {
            }

            //Panels Setting=======================================================

            oWindow.AddToolBar(objWebBTNS);

            // The stage caption shows the current view stage, not an entity value.
            objPROJTPM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

            // Written back so that the status bag handed to the window carries the current view
            // status and stage.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            //表單：_XFORM.VIEW_STATUS_CODE
            _WebCellsPanel.Trans = Trans;
            // The grid is given the same view status and stage as the window.
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

            _WebCellsPanel.ZZEventArgs = ZZEventArgs;

            // The entity's PK_DATA becomes the grid pointer.
            _WebCellsPanel.Pointer_Value = _UID02174AEntity.PK_DATA;

			//Process===================================
			#region Loop lookup setting.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // A filter needs both a chosen option and non-empty lookup text; if either is
                // empty the grid runs unfiltered.
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // This builds ";PROJTPM.PJTP_CODE;PROJTPM.PJTP_NAME01;PROJTPM.PJTP_RMKS", the
                    // column list used when any column may match.
                    String other_condition = "";
                    other_condition += ";PROJTPM.PJTP_CODE";
					other_condition += ";PROJTPM.PJTP_NAME01";
					other_condition += ";PROJTPM.PJTP_RMKS";
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					
					//---查詢選單；PROGRAM_NAME$程式名稱;X
					if (_WebOption.Text.IndexOf(";") < 0)
					{
						// An option without ';' is one key. ZZLOOKUP_ANY_COLUMN searches the three
						// columns above; any other key, for example "PROJTPM.PJTP_NAME01", filters
						// that single column by the lookup text.
						if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
						{
							_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", other_condition, _WebLookup.Text);
						}
						else
						{
							_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
						}
					}
					else
					{
						// An option containing ';' is itself used as the column list in any-column
						// mode.
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					}
                }
            }
			#endregion
			// Runs only after the filter clauses are added, so the grid query includes them.
			_WebCellsPanel.Process();

            // The window receives the status bag, exceptions and Trans just before it renders,
            // with an empty template.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = "UID02174A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = this.Exceptions;
            oWindow.Render(objTextWriter);
        }
        #endregion
    }
}
