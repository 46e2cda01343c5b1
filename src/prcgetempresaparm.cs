/*
 * Looks up one company-level parameter: given a company id and a parameter code, it reads the
 * matching EmpresaParametros row and returns its EmpresaParametroValor, or an empty string when no
 * row matches. prcgetempresaparm keeps the inputs and the result in fields and reads through a
 * DataStoreProvider built in initialize. prcgetempresaparm__default supplies the SQL, the
 * parameter binding and the copying of columns into the single-element buffers. execute,
 * executeUdp and executeSubmit all call initialize before executePrivate, because the provider and
 * its buffers are created there.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;
using System;
using System.Data;
using System.Threading;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
namespace GeneXus.Programs {
	public class prcgetempresaparm : GXProcedure
	{
		public prcgetempresaparm( )
		{
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			dsCouldAPP = context.GetDataStore("CouldAPP");dsDefault = context.GetDataStore("Default");
IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		public prcgetempresaparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsCouldAPP = context.GetDataStore("CouldAPP");dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// The result comes back through the out argument; AV9ParametroValor starts empty, so a
		/// missing row yields "".
		/// </summary>
		public void execute( long aP0_empresaId ,
                             string aP1_parametroCode ,
                             out string aP2_ParametroValor )
		{
			this.AV10empresaId = aP0_empresaId;
			this.AV8parametroCode = aP1_parametroCode;
			this.AV9ParametroValor = "" ;
			initialize();
			executePrivate();
			aP2_ParametroValor=this.AV9ParametroValor;
		}

		/// <summary>
		/// Performs the same lookup as execute but returns the value directly.
		/// </summary>
		public string executeUdp( long aP0_empresaId ,
                                  string aP1_parametroCode )
		{
			this.AV10empresaId = aP0_empresaId;
			this.AV8parametroCode = aP1_parametroCode;
			this.AV9ParametroValor = "" ;
			initialize();
			executePrivate();
			aP2_ParametroValor=this.AV9ParametroValor;
			return AV9ParametroValor ;
		}

		/// <summary>
		/// Queues the lookup on a new instance in the thread pool and returns at once, so the out
		/// argument is set from this instance's AV9ParametroValor without waiting for the queued
		/// lookup.
		/// </summary>
		public void executeSubmit( long aP0_empresaId ,
                                   string aP1_parametroCode ,
                                   out string aP2_ParametroValor )
		{
			prcgetempresaparm objprcgetempresaparm;
			objprcgetempresaparm = new prcgetempresaparm();
			objprcgetempresaparm.AV10empresaId = aP0_empresaId;
			objprcgetempresaparm.AV8parametroCode = aP1_parametroCode;
			objprcgetempresaparm.AV9ParametroValor = "" ;
			objprcgetempresaparm.context.SetSubmitInitialConfig(context);
			objprcgetempresaparm.initialize();
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch),objprcgetempresaparm);
			aP2_ParametroValor=this.AV9ParametroValor;
		}

		/// <summary>
		/// Writes a failure of the queued lookup to the event log, then throws it again.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((prcgetempresaparm)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw e;
			}
		}

		/// <summary>
		/// Opens cursor 0 with the company id and the code, in the order setParameters binds them.
		/// Status 101 ends the loop; otherwise the first row is copied and the break stops there,
		/// so at most one row is read. AV13GXLvl2 records whether a row was seen: for company 5 and
		/// a code with no row it stays 0, and the result is reset to "".
		/// </summary>
		void executePrivate( )
		{
			AV13GXLvl2 = 0;
			/* Using cursor P005I2 */
			pr_default.execute(0, new Object[] {AV10empresaId, AV8parametroCode});
			while ( (pr_default.getStatus(0) != 101) )
			{
				A410EmpresaParametroCode = P005I2_A410EmpresaParametroCode[0];
				A1EmpresaId = P005I2_A1EmpresaId[0];
				A411EmpresaParametroValor = P005I2_A411EmpresaParametroValor[0];
				AV13GXLvl2 = 1;
				AV9ParametroValor = A411EmpresaParametroValor;
				break;
			}
			pr_default.close(0);
			if ( AV13GXLvl2 == 0 )
			{
				AV9ParametroValor = "";
			}
			cleanup();
		}

		public void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors()
		{
		}

		/// <summary>
		/// Builds the provider with one buffer set for its single cursor. getResults writes into
		/// these same arrays by position, so the order here (code, id, value) must match buf[0],
		/// buf[1] and buf[2] there.
		/// </summary>
		public override void initialize( )
		{
			scmdbuf = "";
			P005I2_A410EmpresaParametroCode = new string[] {""} ;
			P005I2_A1EmpresaId = new long[1] ;
			P005I2_A411EmpresaParametroValor = new string[] {""} ;
			A410EmpresaParametroCode = "";
			A411EmpresaParametroValor = "";
			pr_default = new DataStoreProvider(context, new prcgetempresaparm__default(),
				new Object[][] {
						new Object[] {
						P005I2_A410EmpresaParametroCode, P005I2_A1EmpresaId, P005I2_A411EmpresaParametroValor
						}
					}
			);
            context.Gx_err = 0;
		}

		private short AV13GXLvl2 ;
		private long AV10empresaId ;
		private long A1EmpresaId ;
		private string scmdbuf ;
		private string AV8parametroCode ;
		private string AV9ParametroValor ;
		private string A410EmpresaParametroCode ;
		private string A411EmpresaParametroValor ;
		private IGxDataStore dsCouldAPP ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		private string[] P005I2_A410EmpresaParametroCode ;
		private long[] P005I2_A1EmpresaId ;
		private string[] P005I2_A411EmpresaParametroValor ;
		private string aP2_ParametroValor ;
	}

	/// <summary>
	/// Holds the definition of the single cursor that prcgetempresaparm reads through.
	/// </summary>
	public class prcgetempresaparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			   new ForEachCursor(def[0])
			};
		}

		/// <summary>
		/// Static, so the definitions are built once on first use and shared by all instances.
		/// </summary>
		private static CursorDef[] def;

		private void cursorDefinitions( )
		{
		   if ( def == null )
		   {
			   Object[] prmP005I2;
			   prmP005I2 = new Object[] {
			   new Object[] {"@AV10empresaId",SqlDbType.Decimal,18,0} ,
			   new Object[] {"@AV8parametroCode",SqlDbType.VarChar,40,0}
			   } ;
			   // The id is bound as Decimal(18,0) and the code as VarChar up to 40 characters.
			   // NOLOCK reads without taking shared locks, so uncommitted rows may be returned.
			   def= new CursorDef[] {
					 new CursorDef("P005I2", "SELECT [EmpresaParametroCode], [EmpresaId], [EmpresaParametroValor] FROM [EmpresaParametros] WITH (NOLOCK) WHERE [EmpresaId] = @AV10empresaId and [EmpresaParametroCode] = @AV8parametroCode ORDER BY [EmpresaId], [EmpresaParametroCode] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP005I2,1, GxCacheFrequency.OFF ,false,true )
			 };
		   }
		}

		/// <summary>
		/// Column numbers are 1-based and follow the SELECT list: 1 is the code, 2 the id and 3 the
		/// value.
		/// </summary>
		public void getResults( int cursor ,
                                IFieldGetter rslt ,
                                Object[] buf )
		{
			switch ( cursor )
			{
				case 0 :
					((string[]) buf[0])[0] = rslt.getVarchar(1);
					((long[]) buf[1])[0] = rslt.getLong(2);
					((string[]) buf[2])[0] = rslt.getVarchar(3);
					return;
			}
		}

		/// <summary>
		/// parms[0] is the company id and parms[1] the code, bound in the order declared in
		/// prmP005I2.
		/// </summary>
		public void setParameters( int cursor ,
                                   IFieldSetter stmt ,
                                   Object[] parms )
		{
			switch ( cursor )
			{
				case 0 :
					stmt.SetParameter(1, (long)parms[0]);
					stmt.SetParameter(2, (String)parms[1]);
					return;
			}
		}

	}

}
