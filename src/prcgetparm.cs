/*
 * Looks up a global parameter by its code: it reads the Parametros row with that ParametroCode and
 * returns its ParametroValor, or an empty string when none exists. prcgetparm keeps the code and
 * the result in fields and reads through a DataStoreProvider created in initialize.
 * prcgetparm__default holds the single query, binds its one parameter and copies the two columns
 * into the buffers. Every entry point calls initialize before executePrivate, since pr_default is
 * null until then.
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
	public class prcgetparm : GXProcedure
	{
		/// <summary>
		/// Standalone constructor with its own context; IsMain lets cleanup close its connections.
		/// </summary>
		public prcgetparm( )
		{
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			dsCouldAPP = context.GetDataStore("CouldAPP");dsDefault = context.GetDataStore("Default");
IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Uses the caller's context and leaves its connections open.
		/// </summary>
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsCouldAPP = context.GetDataStore("CouldAPP");dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		public void execute( string aP0_parametroCode ,
                             out string aP1_ParametroValor )
		{
			this.AV8parametroCode = aP0_parametroCode;
			this.AV9ParametroValor = "" ;
			initialize();
			executePrivate();
			aP1_ParametroValor=this.AV9ParametroValor;
		}

		/// <summary>
		/// Returns the value directly instead of through an out argument.
		/// </summary>
		public string executeUdp( string aP0_parametroCode )
		{
			this.AV8parametroCode = aP0_parametroCode;
			this.AV9ParametroValor = "" ;
			initialize();
			executePrivate();
			aP1_ParametroValor=this.AV9ParametroValor;
			return AV9ParametroValor ;
		}

		/// <summary>
		/// Returns before the queued lookup runs, so the out value comes from this instance's
		/// field.
		/// </summary>
		public void executeSubmit( string aP0_parametroCode ,
                                   out string aP1_ParametroValor )
		{
			prcgetparm objprcgetparm;
			objprcgetparm = new prcgetparm();
			objprcgetparm.AV8parametroCode = aP0_parametroCode;
			objprcgetparm.AV9ParametroValor = "" ;
			objprcgetparm.context.SetSubmitInitialConfig(context);
			objprcgetparm.initialize();
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch),objprcgetparm);
			aP1_ParametroValor=this.AV9ParametroValor;
		}

		/// <summary>
		/// Writes a failure of the queued lookup to the event log, then throws it again.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((prcgetparm)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw e;
			}
		}

		/// <summary>
		/// At most one row is read: the break after the first row ends the loop, and status 101
		/// means the cursor had none. If code "X" is absent from Parametros, AV12GXLvl1 stays 0 and
		/// the result is "".
		/// </summary>
		void executePrivate( )
		{
			AV12GXLvl1 = 0;
			/* Using cursor P000G2 */
			pr_default.execute(0, new Object[] {AV8parametroCode});
			while ( (pr_default.getStatus(0) != 101) )
			{
				A162ParametroCode = P000G2_A162ParametroCode[0];
				A163ParametroValor = P000G2_A163ParametroValor[0];
				AV12GXLvl1 = 1;
				AV9ParametroValor = A163ParametroValor;
				break;
			}
			pr_default.close(0);
			if ( AV12GXLvl1 == 0 )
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
		/// The two arrays passed to the provider are the ones getResults fills, in SELECT column
		/// order: code, then value.
		/// </summary>
		public override void initialize( )
		{
			scmdbuf = "";
			P000G2_A162ParametroCode = new string[] {""} ;
			P000G2_A163ParametroValor = new string[] {""} ;
			A162ParametroCode = "";
			A163ParametroValor = "";
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
						new Object[] {
						P000G2_A162ParametroCode, P000G2_A163ParametroValor
						}
					}
			);
            context.Gx_err = 0;
		}

		private short AV12GXLvl1 ;
		private string scmdbuf ;
		private string AV8parametroCode ;
		private string AV9ParametroValor ;
		private string A162ParametroCode ;
		private string A163ParametroValor ;
		private IGxDataStore dsCouldAPP ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		private string[] P000G2_A162ParametroCode ;
		private string[] P000G2_A163ParametroValor ;
		private string aP1_ParametroValor ;
	}

	public class prcgetparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			   new ForEachCursor(def[0])
			};
		}

		/// <summary>
		/// Built lazily once and shared across all instances.
		/// </summary>
		private static CursorDef[] def;

		private void cursorDefinitions( )
		{
		   if ( def == null )
		   {
			   Object[] prmP000G2;
			   prmP000G2 = new Object[] {
			   new Object[] {"@AV8parametroCode",SqlDbType.VarChar,40,0}
			   } ;
			   // Matches on ParametroCode, bound as VarChar up to 40 characters, and reads without
			   // shared locks because of NOLOCK.
			   def= new CursorDef[] {
					 new CursorDef("P000G2", "SELECT [ParametroCode], [ParametroValor] FROM [Parametros] WITH (NOLOCK) WHERE [ParametroCode] = @AV8parametroCode ORDER BY [ParametroCode] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP000G2,1, GxCacheFrequency.OFF ,false,true )
			 };
		   }
		}

		/// <summary>
		/// Column 1 goes to the code buffer and column 2 to the value buffer.
		/// </summary>
		public void getResults( int cursor ,
                                IFieldGetter rslt ,
                                Object[] buf )
		{
			switch ( cursor )
			{
				case 0 :
					((string[]) buf[0])[0] = rslt.getVarchar(1);
					((string[]) buf[1])[0] = rslt.getVarchar(2);
					return;
			}
		}

		/// <summary>
		/// The single parameter is the code, taken from parms[0].
		/// </summary>
		public void setParameters( int cursor ,
                                   IFieldSetter stmt ,
                                   Object[] parms )
		{
			switch ( cursor )
			{
				case 0 :
					stmt.SetParameter(1, (String)parms[0]);
					return;
			}
		}

	}

}
