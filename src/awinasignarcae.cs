/*
 * Hands a company id, a registration date and a header id to prcasignarcaecfe, either from the
 * command line or from other code. Main and executeCmdLine turn string arguments into those three
 * values. execute and executeUdp make the call on the current thread, while executeSubmit queues
 * it on a fresh instance in the thread pool. Every path stores the inputs in the AV fields, calls
 * initialize to reset the error code, then calls executePrivate, which makes the call and runs
 * cleanup.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;
using System;
using System.Collections;
using System.Threading;
using GeneXus.Data.NTier;
namespace GeneXus.Programs {
	public class awinasignarcae : GXProcedure
	{
		/// <summary>
		/// Entry point for running as a standalone program: it returns 0 when the call completes
		/// and 1 after any exception has been logged and printed.
		/// </summary>
		public static int Main( string[] args )
		{
			try
			{
				ArrayList newargs = new ArrayList();
				// An argument such as \config:app.config sets the configuration file name to
				// app.config, the text after the eight-character prefix, and is dropped from the
				// list so the remaining arguments keep positions 0, 1 and 2.
				foreach(string arg in args)
				{
					if ( arg.StartsWith("\\config:") )
					GeneXus.Configuration.Config.ConfigFileName = arg.Substring(8);
					else
					 newargs.Add(arg);
				};
				args = (string[]) newargs.ToArray(typeof(string));
				long aP0_EmpresaId;
				System.DateTime aP1_FEFechaAlta;
				long aP2_FECabId;
				aP1_FEFechaAlta = System.DateTime.MinValue;
				GxContext context = new GxContext( );
				// Missing arguments fall back to 0 or DateTime.MinValue. Numbers are parsed with
				// '.' as the decimal separator, and the cast to long drops any fraction, so "12.7"
				// gives 12.
				if ( 0 < args.Length )
				{
					aP0_EmpresaId = (long)(NumberUtil.Val( args[0], "."));
				}
				else
				{
					aP0_EmpresaId = 0;
				}
				if ( 1 < args.Length )
				{
					aP1_FEFechaAlta = context.localUtil.CToD( args[1], 2);
				}
				else
				{
					aP1_FEFechaAlta = System.DateTime.MinValue;
				}
				if ( 2 < args.Length )
				{
					aP2_FECabId = (long)(NumberUtil.Val( args[2], "."));
				}
				else
				{
					aP2_FECabId = 0;
				}
				GeneXus.Programs.awinasignarcae pgm = new GeneXus.Programs.awinasignarcae ();
				pgm.execute(ref aP0_EmpresaId, ref aP1_FEFechaAlta, ref aP2_FECabId );
				return 0;
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				Console.WriteLine(e.ToString());
				return 1;
			}
		}

		/// <summary>
		/// Parses the arguments the same way as Main, but without the \config: filtering and using
		/// this instance's context, so a constructor must have set context first.
		/// </summary>
		public void executeCmdLine( string [] args)
		{
			long aP0_EmpresaId;
			System.DateTime aP1_FEFechaAlta;
			long aP2_FECabId;
			aP1_FEFechaAlta = System.DateTime.MinValue;
			if ( 0 < args.Length )
			{
				aP0_EmpresaId = (long)(NumberUtil.Val( args[0], "."));
			}
			else
			{
				aP0_EmpresaId = 0;
			}
			if ( 1 < args.Length )
			{
				aP1_FEFechaAlta = context.localUtil.CToD( args[1], 2);
			}
			else
			{
				aP1_FEFechaAlta = DateTime.MinValue;
			}
			if ( 2 < args.Length )
			{
				aP2_FECabId = (long)(NumberUtil.Val( args[2], "."));
			}
			else
			{
				aP2_FECabId = 0;
			}
			execute(ref aP0_EmpresaId, ref aP1_FEFechaAlta, ref aP2_FECabId );
		}

		/// <summary>
		/// Standalone constructor that owns a new context with its data stores loaded; IsMain makes
		/// cleanup close those connections.
		/// </summary>
		public awinasignarcae( )
		{
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Shares the caller's context, and IsMain false leaves its connections open for the
		/// caller.
		/// </summary>
		public awinasignarcae( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void release( )
		{
		}

		/// <summary>
		/// The ref arguments are copied back after the run, but executePrivate passes the fields by
		/// value and never changes them, so callers get their own values back.
		/// </summary>
		public void execute( ref long aP0_EmpresaId ,
                             ref DateTime aP1_FEFechaAlta ,
                             ref long aP2_FECabId )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9FEFechaAlta = aP1_FEFechaAlta;
			this.AV10FECabId = aP2_FECabId;
			initialize();
			executePrivate();
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_FEFechaAlta=this.AV9FEFechaAlta;
			aP2_FECabId=this.AV10FECabId;
		}

		public long executeUdp( ref long aP0_EmpresaId ,
                                ref DateTime aP1_FEFechaAlta )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9FEFechaAlta = aP1_FEFechaAlta;
			this.AV10FECabId = aP2_FECabId;
			initialize();
			executePrivate();
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_FEFechaAlta=this.AV9FEFechaAlta;
			aP2_FECabId=this.AV10FECabId;
			return AV10FECabId ;
		}

		/// <summary>
		/// Runs asynchronously on a new instance that has its own context, takes the caller's
		/// submit settings and is initialized here; executePrivate runs later on a thread-pool
		/// thread, and this method returns without waiting.
		/// </summary>
		public void executeSubmit( ref long aP0_EmpresaId ,
                                   ref DateTime aP1_FEFechaAlta ,
                                   ref long aP2_FECabId )
		{
			awinasignarcae objawinasignarcae;
			objawinasignarcae = new awinasignarcae();
			objawinasignarcae.AV8EmpresaId = aP0_EmpresaId;
			objawinasignarcae.AV9FEFechaAlta = aP1_FEFechaAlta;
			objawinasignarcae.AV10FECabId = aP2_FECabId;
			objawinasignarcae.context.SetSubmitInitialConfig(context);
			objawinasignarcae.initialize();
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch),objawinasignarcae);
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_FEFechaAlta=this.AV9FEFechaAlta;
			aP2_FECabId=this.AV10FECabId;
		}

		/// <summary>
		/// Thread-pool callback that writes any failure to the event log and the console instead of
		/// letting it propagate.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((awinasignarcae)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				Console.WriteLine(e.ToString());
			}
		}

		/// <summary>
		/// cleanup runs only when the call returns normally; an exception skips it.
		/// </summary>
		void executePrivate( )
		{
			new GeneXus.Programs.prcasignarcaecfe(context ).execute( AV8EmpresaId, AV9FEFechaAlta, AV10FECabId) ;
			cleanup();
		}

		/// <summary>
		/// Closes connections only for IsMain so that a shared context stays usable by its owner;
		/// exitApplication runs in both cases.
		/// </summary>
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

		public override void initialize( )
		{
            context.Gx_err = 0;
		}

		private long AV8EmpresaId ;
		private long AV10FECabId ;
		private DateTime AV9FEFechaAlta ;
		private long aP0_EmpresaId ;
		private DateTime aP1_FEFechaAlta ;
		private long aP2_FECabId ;
	}

}
