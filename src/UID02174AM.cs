/*
 * Maintains records of the PROJTPM table, keyed by PJTP_CODE, for the UID02174A screen. Initialize
 * must run first, because it copies the base class's ZZLiveBlock, Trans and ZZLOGON_ID into the
 * permission, default, setting and conversion helpers. Each public operation except Default,
 * Verify and UserDefine first checks a document right through _DocsPermission. Failures are
 * reported by adding LogisticException entries to the entity's Exceptions. Search fills a grid
 * through a named SQL statement, and Retrieves steps through records one at a time. AddNew, Update
 * and Delete validate the entity and then read or write through Trans. The fields objCondition and
 * objRetrieveEntity are reassigned by each call that uses them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Dot.StreamObject; 
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Power;
using Ixlelin.Framework.Exceptions;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;
 
namespace Ixlelin.UserPanel
{ 
	public class UID02174AM:BLogic
	{
		private const string ZFILE_NAME = "UID02174AM";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Rebuilt by Update and Delete on every call, so no value carries over between operations.
		/// </summary>
		private CriteriaRetrieve  objRetrieveEntity ;
		private List<EntityObject> objEntityContainer ;
		/// <summary>
		/// Shared by Retrieves, Update and Delete, and each of them replaces it with a fresh
		/// condition before use.
		/// </summary>
		private Condition objCondition;
		/// <summary>
		/// Keyed to the screen code set in the constructor, and used by Default to supply field
		/// defaults.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// Bound to PROJTPM in Initialize, and supplies both the row-level filters and the security
		/// codes stamped on new rows.
		/// </summary>
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();

		public UID02174AM()
		{
			objDefault.UID_CODE = "UID02174A";
		}

		/// <summary>
		/// Must be called before any other operation, because the helpers receive their transaction
		/// and live-block context only here.
		/// </summary>
		public void Initialize()
		{
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;	
			objDefault.ZZLOGON_ID=ZZLOGON_ID;
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			_DataPermission.TABLE_NAME = "PROJTPM" ;
			_DataPermission.ZZLOGON_ID = ZZLOGON_ID;
			// Loads the user's data access for PROJTPM once here. AddNew reloads it before reading
			// ACCESS_AUTH.
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;

			_Setting.ZZLOGON_ID = ZZLOGON_ID;	
			_Setting.Trans = Trans;		
		}

		/// <summary>
		/// Trims PJTP_CODE in place before testing it, so a code of only spaces counts as missing.
		/// PJTP_CODE must not be null, since Trim runs first. Both checks always run, so a missing
		/// code and a missing name are reported together.
		/// </summary>
		public UID02174AE Verify(UID02174AE _Entity)
		{
			_Entity.PJTP_CODE = _Entity.PJTP_CODE.Trim();
			if( Util.IsNullOrEmpty(_Entity.PJTP_CODE) )
			{
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataMiss","")  );
			}
			if( Util.IsNullOrEmpty(_Entity.PJTP_NAME01) )
			{
				_Entity.Exceptions.Add(new LogisticException("PJTP_NAME01","DataMiss","")  );
			}
			return _Entity;
		}

		/// <summary>
		/// Each single Verify mutates and returns the same instance, so the returned list holds the
		/// caller's own entities, already modified.
		/// </summary>
		public List<UID02174AE> Verify(List<UID02174AE> _Entitys)
		{
			List<UID02174AE> _Entitys1 = new List<UID02174AE>();
			foreach( UID02174AE _Entity in _Entitys )
			{
				_Entitys1.Add(Verify(_Entity) );
			}
			return _Entitys1;
		}
	  
		/// <summary>
		/// Each field is replaced by objDefault.getDefault, which is given the field name and the
		/// current value.
		/// </summary>
		public UID02174AE Default( UID02174AE _Entity)
		{
			_Entity.PJTP_CODE = objDefault.getDefault("PJTP_CODE",_Entity.PJTP_CODE);
			_Entity.PJTP_NAME01 = objDefault.getDefault("PJTP_NAME01",_Entity.PJTP_NAME01);
			_Entity.PJTP_RMKS = objDefault.getDefault("PJTP_RMKS",_Entity.PJTP_RMKS);
			
			return _Entity;
		}
		public List<UID02174AE> Default( List<UID02174AE> _Entitys)
		{
			List<UID02174AE> _Entitys1 = new List<UID02174AE>();
			foreach( UID02174AE _Entity in _Entitys )
			{
				_Entitys1.Add(Default(_Entity) );
			}
			return _Entitys1;
		}
		
		/// <summary>
		/// Returns early with NotAccessRight and no grid when the user lacks ACCESS on the screen.
		/// </summary>
		public UID02174AE Search(XEventArgs objEventArgs,UID02174AE _Entity)
		{
		
			if(!_DocsPermission.AccessRight("UID02174A",ZZLOGON_ID,"ACCESS"))
			{				
				_Entity.Exceptions.Add(new LogisticException("UID02174A","NotAccessRight",""));
				return _Entity;
			}			
			ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
			objZZSQLStatement.Trans = Trans;	
			objZZSQLStatement.UID_CODE = "UID02174A";	
			objZZSQLStatement.ZZLiveBlock = ZZLiveBlock;	
			// Restrict is set one above the requested Top while rows.Top keeps Top itself; a Top
			// of 50 gives a Restrict of 51.
			objZZSQLStatement.Restrict = objEventArgs.Top+1 ;
			objZZSQLStatement.Process("QID02174A");	 
			ZZQLite q = objZZSQLStatement.oZZQLite;
			// Appends the three caller-supplied filter pairs T1/V1, T2/V2 and T3/V3 from the event
			// data to the named query.
			q.AddXWhereClause( "" ,objEventArgs.Data["T1"],objEventArgs.Data["V1"]);
			q.AddXWhereClause( "" ,objEventArgs.Data["T2"],objEventArgs.Data["V2"]);
			q.AddXWhereClause( "" ,objEventArgs.Data["T3"],objEventArgs.Data["V3"]);
			q.Make();
	
					

			QueryRows rows = new QueryRows(Trans);
			rows.CommandText = q.SQLStatement ;
			rows.Top = objEventArgs.Top ;
			rows.Open();
			// Columns are declared in the order of q.AttributeMappings, which lets rows[no] below
			// be matched to a mapping by position.
			Wxf _wxf = new Wxf();
			_wxf.XDeclareStart();
			foreach( AttributeMapping _AttributeMapping in q.AttributeMappings ) {
				_wxf.XDeclare(_AttributeMapping);
			}	
			_wxf.XDeclareFinal();
			
			ZZCOLUMN _ZZCOLUMN = new ZZCOLUMN();
			_ZZCOLUMN.Trans = Trans;
			string P_DATA ; 
			// The loop's step clause runs after each row body: it stores the row's key string in
			// PK_DATA, commits the row with Update, and then advances the cursor.
			for( ;!rows.EOF;  _wxf.PK_DATA = P_DATA ,_wxf.Update(), rows.MoveNext() ) {
				 P_DATA = "";
			
				_wxf.AddNew();
				int no =0;	
				foreach( AttributeMapping _AttributeMapping in q.AttributeMappings ) {
					object value = rows[no];
					_wxf[_AttributeMapping.Name] = value;
					// Loads the column's metadata, so that PK_COLUMN_BIT tells whether this column
					// is part of the table key.
					_ZZCOLUMN.getDefault(_AttributeMapping.TableName ,_AttributeMapping.ColumnName);
					if( _ZZCOLUMN.PK_COLUMN_BIT )
					{
						// Each key column adds a Base64 string of "Column=value", and the strings
						// are joined with "|". A row with two key columns gives "x|y", where x and
						// y are the two encoded pairs.
						if( P_DATA != "" ) P_DATA = P_DATA + "|";
						P_DATA = P_DATA + ZZGeneral.Base64Encoder(_AttributeMapping.ColumnName + "=" + value);
					}	
					no++ ;		
				}			
			}					
			rows.Close();
			_Entity.Wxf = _wxf;
			return _Entity;
		}	

		/// <summary>
		/// Finds at most one PROJTPM record for the navigation mode in UDEF_CODE. It copies only
		/// the first returned entity back into the entity.
		/// </summary>
		public UID02174AE Retrieves(XEventArgs objEventArgs,UID02174AE _Entity)
		{
		
			if(!_DocsPermission.AccessRight("UID02174A",ZZLOGON_ID,"ACCESS"))
			{				
				_Entity.Exceptions.Add(new LogisticException("UID02174A","NotAccessRight",""));
				return _Entity;
			}
			List<UID02174AE> _UID02174AEs = new List<UID02174AE>();
			CriteriaRetrieve vCriteriaRetrieve = new CriteriaRetrieve(typeof(PROJTPMEntity));
			vCriteriaRetrieve.Top = objEventArgs.Top;
			objCondition =  vCriteriaRetrieve.NewCondition();	
			
			// With ascending order, FIRST sorts ascending and LAST sorts descending, so the first
			// row returned is the last code. A NO setting swaps both directions.
			bool _OrderByAsc = _Setting.getBoolean("ZZOrderByAsc","YES");//show data with asc or desc	
			switch( objEventArgs.UDEF_CODE ) 
			{
				case "FIRST":
					vCriteriaRetrieve.OrderBy("PJTP_CODE",_OrderByAsc);
					break;	
				case "LAST":
					vCriteriaRetrieve.OrderBy("PJTP_CODE",!_OrderByAsc);		
					break;
				// The bound is P_DATA when it is non-empty and PJTP_CODE otherwise. The comparison
				// is strict, so the current record is excluded. With codes A, B, C in ascending
				// order and current B, the condition is greater than B, sorted ascending, which
				// yields C.
				case "NEXT":
					if( _Entity.P_DATA == "" )
						if( _OrderByAsc )
						   objCondition.GreaterThan ("PJTP_CODE",_Entity.PJTP_CODE); 
					   else
					   	   objCondition.LessThan ("PJTP_CODE",_Entity.PJTP_CODE);
					else
						if( _OrderByAsc )
						   objCondition.GreaterThan ("PJTP_CODE",_Entity.P_DATA); 
					   else
					   	   objCondition.LessThan ("PJTP_CODE",_Entity.P_DATA);
					vCriteriaRetrieve.OrderBy("PJTP_CODE",_OrderByAsc);		
					break;
				// The comparison is the opposite of NEXT and the order is reversed, so the nearest
				// earlier code comes first. With A, B, C ascending and current C, the condition is
				// less than C, sorted descending, which yields B.
				case "PREV":
					if( _OrderByAsc )
					   objCondition.LessThan ("PJTP_CODE",_Entity.PJTP_CODE);
					else
					   objCondition.GreaterThan ("PJTP_CODE",_Entity.PJTP_CODE);
					
					vCriteriaRetrieve.OrderBy("PJTP_CODE",!_OrderByAsc);		
					break;
				case "CANCEL":
					vCriteriaRetrieve.OrderBy("PJTP_CODE",_OrderByAsc);		
					break;
				case "LOOKUP":
				    ZZTrace.Debug( ZFILE_NAME,"...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"] ) ;
					ZZTrace.Debug( ZFILE_NAME,"...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"] ) ;
					string LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];		
					// The appended separator means that "A;B" becomes "A;B;" and splits into "A",
					// "B" and an empty final element. Every element, the empty one included, is
					// passed to Expression.
					LOOKUP_COLUMN_NAME +=";" ;
					string[] LOOKUP_COLUMN_NAMES = LOOKUP_COLUMN_NAME.Split(";".ToCharArray() );	
					for(int i=0;i< LOOKUP_COLUMN_NAMES.Length ; i++) {
						string _LOOKUP_COLUMN_NAME = LOOKUP_COLUMN_NAMES[i] ;
						// When the event data holds more than one entry, each column's expression
						// goes into its own sub-condition. Otherwise the expressions are added
						// directly to objCondition.
						if( objEventArgs.Data.Count > 1  ) {
							Condition _objCondition = objCondition.NewCondition();
							_objCondition.Expression(_LOOKUP_COLUMN_NAME ,LOOKUP_DATA);
						} else {
							objCondition.Expression(_LOOKUP_COLUMN_NAME ,LOOKUP_DATA);	
						}
					}
					vCriteriaRetrieve.OrderBy("PJTP_CODE",_OrderByAsc);					
					break;	
				case "ACTIVETAB":
				    // An empty code adds no filter, so the first record in sort order is returned.
				    if( _Entity.PJTP_CODE != "" ) 
			        	objCondition.Equals ("PJTP_CODE",_Entity.PJTP_CODE);
		        	vCriteriaRetrieve.OrderBy("PJTP_CODE",_OrderByAsc);		
					break;
				default:	
				    // Same rule as ACTIVETAB: filter on an exact code match only when one is
				    // given.
				    if( _Entity.PJTP_CODE != "" ) 
				    	objCondition.Equals ("PJTP_CODE",_Entity.PJTP_CODE);
			    	vCriteriaRetrieve.OrderBy("PJTP_CODE",_OrderByAsc);		
					break;	
		    }
            // Applied after the mode-specific conditions, so the user's data-access filter narrows
            // every mode.
            _DataPermission.AccessCondition(objCondition);
			List<PROJTPMEntity> _PROJTPMEntitys = Trans.RetrieveEntitys<PROJTPMEntity>( vCriteriaRetrieve );
			ZZTrace.Debug(ZFILE_NAME,"...123456...[" + _PROJTPMEntitys.Count );
			// An empty result maps to an error by mode: NEXT gives DataEOF, PREV gives DataBOF,
			// and FIRST or LAST gives DataBlank. LOOKUP and ACTIVETAB return the entity untouched.
			// Of the remaining modes, only CANCEL marks the entity Verified.
			if(_PROJTPMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT"  )
			{
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataEOF","DataEOF"  ));
				return _Entity;	
			}else if(_PROJTPMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV"  ){
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataBOF","DataBOF"   ));	
				return _Entity;	
			}else if(_PROJTPMEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST" ) ){
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataBlank" ,"DataBlank" ));	
				return _Entity;
			}else if(_PROJTPMEntitys.Count == 0 && objEventArgs.UDEF_CODE =="LOOKUP"  ){	
			}else if(_PROJTPMEntitys.Count == 0 && objEventArgs.UDEF_CODE =="ACTIVETAB"  ){				
			}else if(_PROJTPMEntitys.Count == 0 ){		
				if( objEventArgs.UDEF_CODE =="CANCEL" )
				{
			   		_Entity.DATA_STATUS_CODE = "Verified";
				}	//process cancel	
			}else{	
		  		// Copies the business, audit and security fields, formatting the audit dates
		  		// through _Convert, and then marks the entity Verified.
		  		PROJTPMEntity _PROJTPMEntity = _PROJTPMEntitys[0];
			    ZZTrace.IXLELIN_DEBUG_LOG = true ;
				_Entity.PJTP_CODE = _PROJTPMEntity.PJTP_CODE ;
				_Entity.PJTP_NAME01 = _PROJTPMEntity.PJTP_NAME01 ;
				_Entity.PJTP_RMKS = _PROJTPMEntity.PJTP_RMKS ;
				
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(_PROJTPMEntity.ZADD_DATE) ;
				_Entity.UZADD_USER = _PROJTPMEntity.ZADD_USER ;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(_PROJTPMEntity.ZCHG_DATE) ;
				_Entity.UZCHG_USER = _PROJTPMEntity.ZCHG_USER ;
				_Entity.USECURITY_CODE1 = _PROJTPMEntity.ZSECURITY_CODE1 ;
				_Entity.USECURITY_CODE2 = _PROJTPMEntity.ZSECURITY_CODE2 ;
				_Entity.USECURITY_CODE3 = _PROJTPMEntity.ZSECURITY_CODE3 ;
				_Entity.USECURITY_CODE4 = _PROJTPMEntity.ZSECURITY_CODE4 ;
				_Entity.USECURITY_CODE5 = _PROJTPMEntity.ZSECURITY_CODE5 ;
				_Entity.USECURITY_CODE6 = _PROJTPMEntity.ZSECURITY_CODE6 ;
				_Entity.USECURITY_RIGHT = _PROJTPMEntity.ZSECURITY_RIGHT ;
					
				_Entity.DATA_STATUS_CODE = "Verified";
			}
			return _Entity;
		}


		public UID02174AE AddNew(UID02174AE _Entity)
		{			
			// The ADDNEW right is checked before Verify, so a user without the right gets no
			// validation errors.
			if(!_DocsPermission.AccessRight("UID02174A",ZZLOGON_ID,"ADDNEW"))
			{			
				_Entity.Exceptions.Add(new LogisticException("UID02174A","NotAddnewRight",""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "ADDNEW" ;
			_Entity = Verify(_Entity);
			if( _Entity.Exceptions.Count>0)
			{
				return _Entity;
			}
			
			PROJTPMEntity _PROJTPMEntity = new PROJTPMEntity(); 
			ZZHDKeyLib zDocTypeKey = new ZZHDKeyLib();
			zDocTypeKey.Trans = Trans;			
			_PROJTPMEntity.PJTP_CODE = _Entity.PJTP_CODE;
		    // Loads by key into the new object. A Verified result means the code already exists,
		    // and DataExist carries the code as its data.
		    Trans.RetrieveEntity(_PROJTPMEntity);
			if(_PROJTPMEntity.Verified){
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataExist",_Entity.PJTP_CODE ));	
				return _Entity;
			}else{							
				_PROJTPMEntity.ZADD_DATE = DateTime.Now;
				_PROJTPMEntity.ZADD_USER = this.ZZLOGON_ID;	
				// Refreshes data access so that the six security codes and the right stamped on
				// the new row reflect the user's current authorisation. These values are echoed
				// back to the entity before the save.
				_DataPermission.TABLE_NAME = "PROJTPM" ;
				_DataPermission.DataAccessRight();
				_PROJTPMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
				_PROJTPMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
				_PROJTPMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
				_PROJTPMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
				_PROJTPMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
				_PROJTPMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
				_PROJTPMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
				
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(_PROJTPMEntity.ZADD_DATE) ;
				_Entity.UZADD_USER = _PROJTPMEntity.ZADD_USER ;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(_PROJTPMEntity.ZCHG_DATE) ;
				_Entity.UZCHG_USER = _PROJTPMEntity.ZCHG_USER ;
				_Entity.USECURITY_CODE1 = _PROJTPMEntity.ZSECURITY_CODE1 ;
				_Entity.USECURITY_CODE2 = _PROJTPMEntity.ZSECURITY_CODE2 ;
				_Entity.USECURITY_CODE3 = _PROJTPMEntity.ZSECURITY_CODE3 ;
				_Entity.USECURITY_CODE4 = _PROJTPMEntity.ZSECURITY_CODE4 ;
				_Entity.USECURITY_CODE5 = _PROJTPMEntity.ZSECURITY_CODE5 ;
				_Entity.USECURITY_CODE6 = _PROJTPMEntity.ZSECURITY_CODE6 ;
				_Entity.USECURITY_RIGHT = _PROJTPMEntity.ZSECURITY_RIGHT ;
				
				_PROJTPMEntity.PJTP_CODE = _Entity.PJTP_CODE ;
				_PROJTPMEntity.PJTP_NAME01 = _Entity.PJTP_NAME01 ;
				_PROJTPMEntity.PJTP_RMKS = _Entity.PJTP_RMKS ;
				
				// DATA_STATUS_CODE becomes Verified only after SaveChanges returns.
				Trans.SaveChanges( _PROJTPMEntity);

				_Entity.DATA_STATUS_CODE = "Verified";
				return _Entity;
			}	
		}


		public UID02174AE Update(UID02174AE _Entity)
		{
			// Needs the UPDATE right; the caller's entity is returned unchanged apart from the
			// added error.
			if(!_DocsPermission.AccessRight("UID02174A",ZZLOGON_ID,"UPDATE"))
			{				
				_Entity.Exceptions.Add(new LogisticException("UID02174A","NotUpdateRight",""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "UPDATE" ;
			if( _Entity.PJTP_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataMiss","" ));
			}

			// Any error from the empty-code check or from Verify stops the method before the
			// database is read.
			_Entity = Verify(_Entity);
			if( _Entity.Exceptions.Count>0)
			{
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(PROJTPMEntity));
			objCondition =  objRetrieveEntity.NewCondition();
			objCondition.Equals("PJTP_CODE",_Entity.PJTP_CODE);
			// Restricts the keyed lookup to rows the user may update. Both a null result and an
			// unverified one produce DataNotFd.
			_DataPermission.UpdateCondition(objCondition);
			EntityObject entityObject = Trans.RetrieveEntity (objRetrieveEntity );
			if(entityObject != null)
			{
				PROJTPMEntity dataEntity = (PROJTPMEntity)entityObject ;
				if( dataEntity.Verified ) {
					// Only the change-audit fields and the business fields are written, so
					// ZADD_DATE and ZADD_USER keep their stored values. The entity is then
					// refreshed from the saved row.
					dataEntity.ZCHG_DATE = DateTime.Now;
					dataEntity.ZCHG_USER = this.ZZLOGON_ID;				
					dataEntity.PJTP_CODE = _Entity.PJTP_CODE ;
					dataEntity.PJTP_NAME01 = _Entity.PJTP_NAME01 ;
					dataEntity.PJTP_RMKS = _Entity.PJTP_RMKS ;
					Trans.SaveChanges( dataEntity);
				
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(dataEntity.ZADD_DATE) ;
					_Entity.UZADD_USER = dataEntity.ZADD_USER ;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(dataEntity.ZCHG_DATE) ;
					_Entity.UZCHG_USER = dataEntity.ZCHG_USER ;
					_Entity.USECURITY_CODE1 = dataEntity.ZSECURITY_CODE1 ;
					_Entity.USECURITY_CODE2 = dataEntity.ZSECURITY_CODE2 ;
					_Entity.USECURITY_CODE3 = dataEntity.ZSECURITY_CODE3 ;
					_Entity.USECURITY_CODE4 = dataEntity.ZSECURITY_CODE4 ;
					_Entity.USECURITY_CODE5 = dataEntity.ZSECURITY_CODE5 ;
					_Entity.USECURITY_CODE6 = dataEntity.ZSECURITY_CODE6 ;
					_Entity.USECURITY_RIGHT = dataEntity.ZSECURITY_RIGHT ;
			
					_Entity.DATA_STATUS_CODE = "Verified";
				}else{					_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataNotFd","" ));
				}
			}else {
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataNotFd","" ));
			}		
			return _Entity;
		}
			
		/// <summary>
		/// Needs the DELETE right. Unlike Update, Delete runs no Verify, and only an empty code is
		/// rejected before the lookup.
		/// </summary>
		public UID02174AE Delete(UID02174AE _Entity)
		{	
			if(!_DocsPermission.AccessRight("UID02174A",ZZLOGON_ID,"DELETE"))
			{				
				_Entity.Exceptions.Add(new LogisticException("UID02174A","NotDeleteRight",""));
				return _Entity;
			}
						
			_Entity.ATVT_CODE = "DELETE" ;
			if( _Entity.PJTP_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataMiss","" ));
				return _Entity;
			}
			
			objRetrieveEntity = new CriteriaRetrieve(typeof(PROJTPMEntity));
			objCondition =  objRetrieveEntity.NewCondition();
			objCondition.Equals("PJTP_CODE",_Entity.PJTP_CODE);
			// The lookup is narrowed by the user's delete permission, and the row is deleted only
			// when the result is Verified; otherwise DataNotFd is added.
			_DataPermission.DeleteCondition(objCondition);		
			EntityObject entityObject = Trans.RetrieveEntity (objRetrieveEntity );
			if(entityObject != null)
			{					
				if( entityObject.Verified )
				{
					Trans.DeleteEntity( entityObject );
				}else{					
					_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataNotFd","" ));
					return _Entity;
				}
			}else {
				_Entity.Exceptions.Add(new LogisticException("PJTP_CODE","DataNotFd","" ));
			}			
			return _Entity;
		}			
		
		/// <summary>
		/// Returns the entity unchanged, doing no work for any event.
		/// </summary>
		public UID02174AE UserDefine(XEventArgs objEventArgs,UID02174AE _Entity)
		{
			return _Entity;
		}
	}    
} 
