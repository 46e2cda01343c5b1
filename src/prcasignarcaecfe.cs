/*
 * Assigns identification and range data to one FEFactura row, located by company, creation date
 * and header id. executePrivate reads that row under an update lock and, when the USARCAEEXTERNO
 * parameter is "S", asks prcdamecae for a series, number and range values. On success it stores
 * them; on failure it stores an error text and state "ER". It then writes the row back and commits
 * in cleanup. The class keeps the column values in A-prefixed fields, their null flags in
 * n-prefixed fields and the cursor's one-element buffers in P00A52 arrays.
 * prcasignarcaecfe__default holds the SQL, result mapping and parameter binding for the read and
 * update cursors.
 */
using System ;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs
{
   /// <summary>
   /// Procedure object holding its inputs in fields. Call execute or executeSubmit once per
   /// instance, because each run ends in cleanup, which commits and exits.
   /// </summary>
   public class prcasignarcaecfe : GXProcedure
   {
      /// <summary>
      /// Standalone constructor that builds its own context and loads its data stores. IsMain is
      /// true, so cleanup also closes the connections.
      /// </summary>
      public prcasignarcaecfe( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores(context);
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// Constructor for calls from inside another procedure: it reuses the caller's context and
      /// its open connections. IsMain is false, so cleanup commits but leaves the connections for
      /// the caller.
      /// </summary>
      public prcasignarcaecfe( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsCouldAPP = context.GetDataStore("CouldAPP");
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      /// <summary>
      /// Synchronous entry point. The three arguments are the full key of the FEFactura row to
      /// process, and nothing is returned; the outcome is only visible in the updated row.
      /// </summary>
      public void execute( long aP0_EmpresaId ,
                           DateTime aP1_FEFechaAlta ,
                           long aP2_FECabId )
      {
         this.AV11EmpresaId = aP0_EmpresaId;
         this.AV15FEFechaAlta = aP1_FEFechaAlta;
         this.AV12FECabId = aP2_FECabId;
         // initialize must run before executePrivate, because it creates pr_default and the result
         // buffers that the read cursor fills.
         initialize();
         executePrivate();
      }

      /// <summary>
      /// Asynchronous entry point. It runs the work on a fresh instance so this object's fields and
      /// cursors are not shared with the background run.
      /// </summary>
      public void executeSubmit( long aP0_EmpresaId ,
                                 DateTime aP1_FEFechaAlta ,
                                 long aP2_FECabId )
      {
         prcasignarcaecfe objprcasignarcaecfe;
         // The parameterless constructor is used, so the worker has its own context and IsMain
         // true, and it closes its own connections when done.
         objprcasignarcaecfe = new prcasignarcaecfe();
         objprcasignarcaecfe.AV11EmpresaId = aP0_EmpresaId;
         objprcasignarcaecfe.AV15FEFechaAlta = aP1_FEFechaAlta;
         objprcasignarcaecfe.AV12FECabId = aP2_FECabId;
         // Copies the caller context's submit configuration into the new instance's context before
         // the work is queued.
         objprcasignarcaecfe.context.SetSubmitInitialConfig(context);
         objprcasignarcaecfe.initialize();
         // Returns as soon as the work is queued; the caller gets no completion signal or error
         // back.
         System.Threading.ThreadPool.QueueUserWorkItem( new System.Threading.WaitCallback( executePrivateCatch ), objprcasignarcaecfe);
      }

      /// <summary>
      /// Thread-pool callback. stateInfo is the instance built in executeSubmit, not this object.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prcasignarcaecfe)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            // The exception is written to the event log under "Design" before it is rethrown on
            // the worker thread.
            GXUtil.SaveToEventLog("Design", e);
            throw e ;
         }
      }

      /// <summary>
      /// Opens the keyed read cursor, handles at most one row, writes it back with the update
      /// cursor, then calls cleanup to commit. If no row matches the key, nothing is updated and
      /// cleanup still runs.
      /// </summary>
      void executePrivate( )
      {
         /* Using cursor P00A52 */
         pr_default.execute(0, new Object[] {AV11EmpresaId, AV15FEFechaAlta, AV12FECabId});
         // Status 101 from the provider ends the loop. When the key matches no row, the body never
         // runs.
         while ( (pr_default.getStatus(0) != 101) )
         {
            // Copies the fetched row from the one-element buffers into the working fields. The
            // update binds these fields, so any field left untouched below is written back with
            // the value just read.
            A310FEFacturaEsExterna = P00A52_A310FEFacturaEsExterna[0];
            n310FEFacturaEsExterna = P00A52_n310FEFacturaEsExterna[0];
            A103FECabEstadoFactura = P00A52_A103FECabEstadoFactura[0];
            n103FECabEstadoFactura = P00A52_n103FECabEstadoFactura[0];
            A3FECabId = P00A52_A3FECabId[0];
            A2FEFechaAlta = P00A52_A2FEFechaAlta[0];
            A1EmpresaId = P00A52_A1EmpresaId[0];
            A4FEIDDocTipoCFE = P00A52_A4FEIDDocTipoCFE[0];
            n4FEIDDocTipoCFE = P00A52_n4FEIDDocTipoCFE[0];
            A6FEIDDocNro = P00A52_A6FEIDDocNro[0];
            n6FEIDDocNro = P00A52_n6FEIDDocNro[0];
            A5FEIDDocSerie = P00A52_A5FEIDDocSerie[0];
            n5FEIDDocSerie = P00A52_n5FEIDDocSerie[0];
            A542FEFacturaEstacionTrabajo = P00A52_A542FEFacturaEstacionTrabajo[0];
            n542FEFacturaEstacionTrabajo = P00A52_n542FEFacturaEstacionTrabajo[0];
            A21FEEMICdgDGISucur = P00A52_A21FEEMICdgDGISucur[0];
            n21FEEMICdgDGISucur = P00A52_n21FEEMICdgDGISucur[0];
            A154FEError = P00A52_A154FEError[0];
            n154FEError = P00A52_n154FEError[0];
            A105FECAEDnro = P00A52_A105FECAEDnro[0];
            n105FECAEDnro = P00A52_n105FECAEDnro[0];
            A106FECAEHnro = P00A52_A106FECAEHnro[0];
            n106FECAEHnro = P00A52_n106FECAEHnro[0];
            A107FECAENA = P00A52_A107FECAENA[0];
            n107FECAENA = P00A52_n107FECAENA[0];
            A108FECAEFA = P00A52_A108FECAEFA[0];
            n108FECAEFA = P00A52_n108FECAEFA[0];
            A109FECAEFVD = P00A52_A109FECAEFVD[0];
            n109FECAEFVD = P00A52_n109FECAEFVD[0];
            A102FECabTmstFirma = P00A52_A102FECabTmstFirma[0];
            n102FECabTmstFirma = P00A52_n102FECabTmstFirma[0];
            A104FECabFechaResumen = P00A52_A104FECabFechaResumen[0];
            n104FECabFechaResumen = P00A52_n104FECabFechaResumen[0];
            // Server time is read through the context, then cut down to a date so that only year,
            // month and day reach prcdamecae.
            AV14FechaHoraActual = DateTimeUtil.ServerNow( context, "DEFAULT");
            AV13fechaActual = context.localUtil.YMDToD( DateTimeUtil.Year( AV14FechaHoraActual), DateTimeUtil.Month( AV14FechaHoraActual), DateTimeUtil.Day( AV14FechaHoraActual));
            // The parameter is read on each run, so changing it takes effect on the next call.
            // Surrounding spaces are trimmed before the comparison.
            new prcgetparm(context ).execute( "USARCAEEXTERNO", out  GXt_char1) ;
            AV17USARCAEEXTERNO = StringUtil.Trim( GXt_char1);
            if ( StringUtil.StrCmp(AV17USARCAEEXTERNO, "S") == 0 )
            {
               // Only document types below 200 request data. For example, type 101 proceeds and
               // type 201 skips straight to the update.
               if ( A4FEIDDocTipoCFE < 200 )
               {
                  // Runs only while the row has no identification yet: the series must be blank
                  // after RTrim and the number must be 0. A row with series "A" and number 0 is
                  // left alone.
                  if ( String.IsNullOrEmpty(StringUtil.RTrim( A5FEIDDocSerie)) && ( A6FEIDDocNro == 0 ) )
                  {
                     // Passes the row's company, document type, branch code and workstation, the
                     // literal 0 as the third argument, and today's date with the time reset. All
                     // range values, the series, the number and the success flag come back through
                     // out parameters.
                     new prcdamecae(context ).execute(  A1EmpresaId,  A4FEIDDocTipoCFE,  0,  DateTimeUtil.ResetTime( AV13fechaActual ),  A21FEEMICdgDGISucur,  A542FEFacturaEstacionTrabajo, out  AV22CAEFA, out  AV8CAEFVD, out  AV19CAEDNro, out  AV20CAEHNro, out  AV21CAENA, out  AV18FEIDDocSerie, out  GXt_int4, ref  AV24CAESCausalCAEEsp, out  AV9FEIDDocNro, out  AV10CAEOK) ;
                     // Convert.ToInt16 throws OverflowException if the returned int lies outside
                     // -32768..32767.
                     AV23CAESCAEEspecial = Convert.ToInt16(GXt_int4);
                     // Series and number are stored on both the success and failure branches, and
                     // their null flags are cleared so the update writes real values.
                     A5FEIDDocSerie = AV18FEIDDocSerie;
                     n5FEIDDocSerie = false;
                     A6FEIDDocNro = AV9FEIDDocNro;
                     n6FEIDDocNro = false;
                     // AV10CAEOK is what prcdamecae returned: false when no range serves the invoice.
                     if ( AV10CAEOK )
                     {
                        // On success the error text is emptied. The null flag for FEError ends as
                        // true after the next two lines, so the update writes NULL to that column.
                        A154FEError = "";
                        n154FEError = false;
                        n154FEError = true;
                        // Each range value from prcdamecae is copied with its null flag cleared,
                        // so all five range columns are written as non-null.
                        A105FECAEDnro = AV19CAEDNro;
                        n105FECAEDnro = false;
                        A106FECAEHnro = AV20CAEHNro;
                        n106FECAEHnro = false;
                        A107FECAENA = AV21CAENA;
                        n107FECAENA = false;
                        A108FECAEFA = AV22CAEFA;
                        n108FECAEFA = false;
                        A109FECAEFVD = AV8CAEFVD;
                        n109FECAEFVD = false;
                     }
                     else
                     {
                        // On failure the row gets this error text and state "ER". The signature
                        // timestamp and summary date end with their null flags true, so both
                        // columns are written as NULL; the range columns keep the values that were
                        // read.
                        A154FEError = "No existe CAE disponible";
                        n154FEError = false;
                        A102FECabTmstFirma = DateTime.MinValue;
                        n102FECabTmstFirma = false;
                        n102FECabTmstFirma = true;
                        A103FECabEstadoFactura = "ER";
                        n103FECabEstadoFactura = false;
                        A104FECabFechaResumen = DateTime.MinValue;
                        n104FECabFechaResumen = false;
                        n104FECabFechaResumen = true;
                     }
                  }
               }
            }
            /* Using cursor P00A53 */
            pr_default.execute(1, new Object[] {n103FECabEstadoFactura, A103FECabEstadoFactura, n6FEIDDocNro, A6FEIDDocNro, n5FEIDDocSerie, A5FEIDDocSerie, n154FEError, A154FEError, n105FECAEDnro, A105FECAEDnro, n106FECAEHnro, A106FECAEHnro, n107FECAENA, A107FECAENA, n108FECAEFA, A108FECAEFA, n109FECAEFVD, A109FECAEFVD, n102FECabTmstFirma, A102FECabTmstFirma, n104FECabFechaResumen, A104FECabFechaResumen, A1EmpresaId, A2FEFechaAlta, A3FECabId});
            // The update above writes all eleven fields from the A/n pairs on every path. When the
            // setting is off or no code is requested, that rewrites the values just read.
            pr_default.close(1);
            // Marks FEFactura as changed in the Default store's smart cache so that cached queries
            // on that table are not served stale.
            dsDefault.SmartCacheProvider.SetUpdated("FEFactura");
            // Only the first row is processed. The key matches at most one row and the SELECT has
            // TOP 1.
            break;
            /* Exiting from a For First loop. */
         }
         // Closing the read cursor before cleanup lets the commit finish the statement. The row
         // lock taken by the read lasts until that commit.
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         // Commits the update under the name prcAsignarCAECFE, which also releases the UPDLOCK
         // taken by the read cursor.
         context.CommitDataStores( "prcAsignarCAECFE");
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Allocates each P00A52 buffer as a one-element array with a neutral default, then resets
      /// the working strings and dates. It must run before executePrivate.
      /// </summary>
      public override void initialize( )
      {
         scmdbuf = "";
         P00A52_A310FEFacturaEsExterna = new short[1] ;
         P00A52_n310FEFacturaEsExterna = new bool[] {false} ;
         P00A52_A103FECabEstadoFactura = new string[] {""} ;
         P00A52_n103FECabEstadoFactura = new bool[] {false} ;
         P00A52_A3FECabId = new long[1] ;
         P00A52_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         P00A52_A1EmpresaId = new long[1] ;
         P00A52_A4FEIDDocTipoCFE = new short[1] ;
         P00A52_n4FEIDDocTipoCFE = new bool[] {false} ;
         P00A52_A6FEIDDocNro = new int[1] ;
         P00A52_n6FEIDDocNro = new bool[] {false} ;
         P00A52_A5FEIDDocSerie = new string[] {""} ;
         P00A52_n5FEIDDocSerie = new bool[] {false} ;
         P00A52_A542FEFacturaEstacionTrabajo = new string[] {""} ;
         P00A52_n542FEFacturaEstacionTrabajo = new bool[] {false} ;
         P00A52_A21FEEMICdgDGISucur = new short[1] ;
         P00A52_n21FEEMICdgDGISucur = new bool[] {false} ;
         P00A52_A154FEError = new string[] {""} ;
         P00A52_n154FEError = new bool[] {false} ;
         P00A52_A105FECAEDnro = new int[1] ;
         P00A52_n105FECAEDnro = new bool[] {false} ;
         P00A52_A106FECAEHnro = new int[1] ;
         P00A52_n106FECAEHnro = new bool[] {false} ;
         P00A52_A107FECAENA = new long[1] ;
         P00A52_n107FECAENA = new bool[] {false} ;
         P00A52_A108FECAEFA = new DateTime[] {DateTime.MinValue} ;
         P00A52_n108FECAEFA = new bool[] {false} ;
         P00A52_A109FECAEFVD = new DateTime[] {DateTime.MinValue} ;
         P00A52_n109FECAEFVD = new bool[] {false} ;
         P00A52_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
         P00A52_n102FECabTmstFirma = new bool[] {false} ;
         P00A52_A104FECabFechaResumen = new DateTime[] {DateTime.MinValue} ;
         P00A52_n104FECabFechaResumen = new bool[] {false} ;
         A103FECabEstadoFactura = "";
         A2FEFechaAlta = DateTime.MinValue;
         A5FEIDDocSerie = "";
         A542FEFacturaEstacionTrabajo = "";
         A154FEError = "";
         A108FECAEFA = DateTime.MinValue;
         A109FECAEFVD = DateTime.MinValue;
         A102FECabTmstFirma = DateTime.MinValue;
         A104FECabFechaResumen = DateTime.MinValue;
         AV14FechaHoraActual = DateTime.MinValue;
         AV13fechaActual = DateTime.MinValue;
         AV17USARCAEEXTERNO = "";
         GXt_char1 = "";
         AV22CAEFA = DateTime.MinValue;
         AV8CAEFVD = DateTime.MinValue;
         AV18FEIDDocSerie = "";
         // The first Object[] lists the read cursor's buffers in the exact order getResults writes
         // buf[0]..buf[32]. Reordering either side puts values in the wrong fields or fails the
         // casts. The empty second array is for the update cursor, which returns no rows.
         pr_default = new DataStoreProvider(context, new GeneXus.Programs.prcasignarcaecfe__default(),
            new Object[][] {
                new Object[] {
               P00A52_A310FEFacturaEsExterna, P00A52_n310FEFacturaEsExterna, P00A52_A103FECabEstadoFactura, P00A52_n103FECabEstadoFactura, P00A52_A3FECabId, P00A52_A2FEFechaAlta, P00A52_A1EmpresaId, P00A52_A4FEIDDocTipoCFE, P00A52_n4FEIDDocTipoCFE, P00A52_A6FEIDDocNro,
               P00A52_n6FEIDDocNro, P00A52_A5FEIDDocSerie, P00A52_n5FEIDDocSerie, P00A52_A542FEFacturaEstacionTrabajo, P00A52_n542FEFacturaEstacionTrabajo, P00A52_A21FEEMICdgDGISucur, P00A52_n21FEEMICdgDGISucur, P00A52_A154FEError, P00A52_n154FEError, P00A52_A105FECAEDnro,
               P00A52_n105FECAEDnro, P00A52_A106FECAEHnro, P00A52_n106FECAEHnro, P00A52_A107FECAENA, P00A52_n107FECAENA, P00A52_A108FECAEFA, P00A52_n108FECAEFA, P00A52_A109FECAEFVD, P00A52_n109FECAEFVD, P00A52_A102FECabTmstFirma,
               P00A52_n102FECabTmstFirma, P00A52_A104FECabFechaResumen, P00A52_n104FECabFechaResumen
               }
               , new Object[] {
               }
            }
         );
         // Clears the context error code so a previous failure does not carry into this run.
         context.Gx_err = 0;
      }

      /// <summary>
      /// Working copies of FEFactura columns (A prefix) and local variables (AV prefix).
      /// AV11EmpresaId, AV15FEFechaAlta and AV12FECabId hold the key passed in.
      /// </summary>
      private short A310FEFacturaEsExterna ;
      private short A4FEIDDocTipoCFE ;
      private short A21FEEMICdgDGISucur ;
      private short AV23CAESCAEEspecial ;
      private short AV24CAESCausalCAEEsp ;
      private int A6FEIDDocNro ;
      private int A105FECAEDnro ;
      private int A106FECAEHnro ;
      private int AV19CAEDNro ;
      private int AV20CAEHNro ;
      private int GXt_int4 ;
      private int AV9FEIDDocNro ;
      private long AV11EmpresaId ;
      private long AV12FECabId ;
      private long A3FECabId ;
      private long A1EmpresaId ;
      private long A107FECAENA ;
      private long AV21CAENA ;
      private string scmdbuf ;
      private string A103FECabEstadoFactura ;
      private string GXt_char1 ;
      private DateTime A102FECabTmstFirma ;
      private DateTime AV14FechaHoraActual ;
      private DateTime AV15FEFechaAlta ;
      private DateTime A2FEFechaAlta ;
      private DateTime A108FECAEFA ;
      private DateTime A109FECAEFVD ;
      private DateTime A104FECabFechaResumen ;
      private DateTime AV13fechaActual ;
      private DateTime AV22CAEFA ;
      private DateTime AV8CAEFVD ;
      /// <summary>
      /// Null flags paired with the A fields. true means the column is or will be NULL; the update
      /// binds NULL instead of the value when the flag is set.
      /// </summary>
      private bool n310FEFacturaEsExterna ;
      private bool n103FECabEstadoFactura ;
      private bool n4FEIDDocTipoCFE ;
      private bool n6FEIDDocNro ;
      private bool n5FEIDDocSerie ;
      private bool n542FEFacturaEstacionTrabajo ;
      private bool n21FEEMICdgDGISucur ;
      private bool n154FEError ;
      private bool n105FECAEDnro ;
      private bool n106FECAEHnro ;
      private bool n107FECAENA ;
      private bool n108FECAEFA ;
      private bool n109FECAEFVD ;
      private bool n102FECabTmstFirma ;
      private bool n104FECabFechaResumen ;
      private bool AV10CAEOK ;
      private string A5FEIDDocSerie ;
      private string A542FEFacturaEstacionTrabajo ;
      private string A154FEError ;
      private string AV17USARCAEEXTERNO ;
      private string AV18FEIDDocSerie ;
      private IGxDataStore dsCouldAPP ;
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      /// <summary>
      /// One-element result buffers. The read cursor writes each fetched column into element 0, and
      /// executePrivate copies them into the A and n fields.
      /// </summary>
      private short[] P00A52_A310FEFacturaEsExterna ;
      private bool[] P00A52_n310FEFacturaEsExterna ;
      private string[] P00A52_A103FECabEstadoFactura ;
      private bool[] P00A52_n103FECabEstadoFactura ;
      private long[] P00A52_A3FECabId ;
      private DateTime[] P00A52_A2FEFechaAlta ;
      private long[] P00A52_A1EmpresaId ;
      private short[] P00A52_A4FEIDDocTipoCFE ;
      private bool[] P00A52_n4FEIDDocTipoCFE ;
      private int[] P00A52_A6FEIDDocNro ;
      private bool[] P00A52_n6FEIDDocNro ;
      private string[] P00A52_A5FEIDDocSerie ;
      private bool[] P00A52_n5FEIDDocSerie ;
      private string[] P00A52_A542FEFacturaEstacionTrabajo ;
      private bool[] P00A52_n542FEFacturaEstacionTrabajo ;
      private short[] P00A52_A21FEEMICdgDGISucur ;
      private bool[] P00A52_n21FEEMICdgDGISucur ;
      private string[] P00A52_A154FEError ;
      private bool[] P00A52_n154FEError ;
      private int[] P00A52_A105FECAEDnro ;
      private bool[] P00A52_n105FECAEDnro ;
      private int[] P00A52_A106FECAEHnro ;
      private bool[] P00A52_n106FECAEHnro ;
      private long[] P00A52_A107FECAENA ;
      private bool[] P00A52_n107FECAENA ;
      private DateTime[] P00A52_A108FECAEFA ;
      private bool[] P00A52_n108FECAEFA ;
      private DateTime[] P00A52_A109FECAEFVD ;
      private bool[] P00A52_n109FECAEFVD ;
      private DateTime[] P00A52_A102FECabTmstFirma ;
      private bool[] P00A52_n102FECabTmstFirma ;
      private DateTime[] P00A52_A104FECabFechaResumen ;
      private bool[] P00A52_n104FECabFechaResumen ;
   }

   /// <summary>
   /// SQL and binding helper for pr_default. Cursor 0 is the locked keyed SELECT and cursor 1 is
   /// the keyed UPDATE, matching the indexes passed to pr_default.execute.
   /// </summary>
   public class prcasignarcaecfe__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         // Array position is the cursor number: a ForEachCursor for reads at 0 and an UpdateCursor
         // at 1.
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new UpdateCursor(def[1])
       };
     }

     /// <summary>
     /// Static, so the definitions are built on the first getCursors call and then shared by every
     /// instance.
     /// </summary>
     private static CursorDef[] def;
     private void cursorDefinitions( )
     {
       if ( def == null )
       {
        Object[] prmP00A52;
        // Parameter definitions for the SELECT in placeholder order: company, creation date and
        // time, header id.
        prmP00A52 = new Object[] {
        new ParDef("@AV11EmpresaId",GXType.Int64,12,0) ,
        new ParDef("@AV15FEFechaAlta",GXType.DateTime,8,5) ,
        new ParDef("@AV12FECabId",GXType.Int64,12,0)
        };
        Object[] prmP00A53;
        // Parameter types and sizes for the UPDATE in SET-clause order, then the three key
        // columns. For example, the state fits NChar 2 such as "ER", the series NChar 10, and the
        // error text NVarChar 240.
        prmP00A53 = new Object[] {
        new ParDef("@FECabEstadoFactura",GXType.NChar,2,0) ,
        new ParDef("@FEIDDocNro",GXType.Int32,8,0) ,
        new ParDef("@FEIDDocSerie",GXType.NChar,10,0) ,
        new ParDef("@FEError",GXType.NVarChar,240,0) ,
        new ParDef("@FECAEDnro",GXType.Int32,8,0) ,
        new ParDef("@FECAEHnro",GXType.Int32,8,0) ,
        new ParDef("@FECAENA",GXType.Int64,10,0) ,
        new ParDef("@FECAEFA",GXType.Date,8,0) ,
        new ParDef("@FECAEFVD",GXType.Date,8,0) ,
        new ParDef("@FECabTmstFirma",GXType.DateTime,8,5) ,
        new ParDef("@FECabFechaResumen",GXType.Date,8,0) ,
        new ParDef("@EmpresaId",GXType.Int64,12,0) ,
        new ParDef("@FEFechaAlta",GXType.Date,8,0) ,
        new ParDef("@FECabId",GXType.Int64,12,0)
        };
        // The SELECT takes UPDLOCK so that no other transaction can take the same row for update
        // between this read and the UPDATE. The UPDATE targets the same three-column key.
        def= new CursorDef[] {
            new CursorDef("P00A52", "SELECT TOP 1 [FEFacturaEsExterna], [FECabEstadoFactura], [FECabId], [FEFechaAlta], [EmpresaId], [FEIDDocTipoCFE], [FEIDDocNro], [FEIDDocSerie], [FEFacturaEstacionTrabajo], [FEEMICdgDGISucur], [FEError], [FECAEDnro], [FECAEHnro], [FECAENA], [FECAEFA], [FECAEFVD], [FECabTmstFirma], [FECabFechaResumen] FROM [FEFactura] WITH (UPDLOCK) WHERE ([EmpresaId] = @AV11EmpresaId) AND ([FEFechaAlta] = @AV15FEFechaAlta) AND ([FECabId] = @AV12FECabId) ORDER BY [EmpresaId], [FEFechaAlta], [FECabId] ",true, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00A52,1, GxCacheFrequency.OFF ,false,false )
           ,new CursorDef("P00A53", "UPDATE [FEFactura] SET [FECabEstadoFactura]=@FECabEstadoFactura, [FEIDDocNro]=@FEIDDocNro, [FEIDDocSerie]=@FEIDDocSerie, [FEError]=@FEError, [FECAEDnro]=@FECAEDnro, [FECAEHnro]=@FECAEHnro, [FECAENA]=@FECAENA, [FECAEFA]=@FECAEFA, [FECAEFVD]=@FECAEFVD, [FECabTmstFirma]=@FECabTmstFirma, [FECabFechaResumen]=@FECabFechaResumen  WHERE [EmpresaId] = @EmpresaId AND [FEFechaAlta] = @FEFechaAlta AND [FECabId] = @FECabId", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK)
       };
       }
     }

     public void getResults( int cursor ,
                             IFieldGetter rslt ,
                             Object[] buf )
     {
           switch ( cursor )
           {
                 // Columns are read by 1-based position in the SELECT list. Each nullable column
                 // also sets its wasNull flag, while the key columns FECabId, FEFechaAlta and
                 // EmpresaId have none. Fixed-width strings are read with their column lengths: 2
                 // for the state, 10 for the series and 6 for the workstation.
                 case 0 :
                    ((short[]) buf[0])[0] = rslt.getShort(1);
                    ((bool[]) buf[1])[0] = rslt.wasNull(1);
                    ((string[]) buf[2])[0] = rslt.getString(2, 2);
                    ((bool[]) buf[3])[0] = rslt.wasNull(2);
                    ((long[]) buf[4])[0] = rslt.getLong(3);
                    ((DateTime[]) buf[5])[0] = rslt.getGXDate(4);
                    ((long[]) buf[6])[0] = rslt.getLong(5);
                    ((short[]) buf[7])[0] = rslt.getShort(6);
                    ((bool[]) buf[8])[0] = rslt.wasNull(6);
                    ((int[]) buf[9])[0] = rslt.getInt(7);
                    ((bool[]) buf[10])[0] = rslt.wasNull(7);
                    ((string[]) buf[11])[0] = rslt.getString(8, 10);
                    ((bool[]) buf[12])[0] = rslt.wasNull(8);
                    ((string[]) buf[13])[0] = rslt.getString(9, 6);
                    ((bool[]) buf[14])[0] = rslt.wasNull(9);
                    ((short[]) buf[15])[0] = rslt.getShort(10);
                    ((bool[]) buf[16])[0] = rslt.wasNull(10);
                    ((string[]) buf[17])[0] = rslt.getVarchar(11);
                    ((bool[]) buf[18])[0] = rslt.wasNull(11);
                    ((int[]) buf[19])[0] = rslt.getInt(12);
                    ((bool[]) buf[20])[0] = rslt.wasNull(12);
                    ((int[]) buf[21])[0] = rslt.getInt(13);
                    ((bool[]) buf[22])[0] = rslt.wasNull(13);
                    ((long[]) buf[23])[0] = rslt.getLong(14);
                    ((bool[]) buf[24])[0] = rslt.wasNull(14);
                    ((DateTime[]) buf[25])[0] = rslt.getGXDate(15);
                    ((bool[]) buf[26])[0] = rslt.wasNull(15);
                    ((DateTime[]) buf[27])[0] = rslt.getGXDate(16);
                    ((bool[]) buf[28])[0] = rslt.wasNull(16);
                    ((DateTime[]) buf[29])[0] = rslt.getGXDateTime(17);
                    ((bool[]) buf[30])[0] = rslt.wasNull(17);
                    ((DateTime[]) buf[31])[0] = rslt.getGXDate(18);
                    ((bool[]) buf[32])[0] = rslt.wasNull(18);
                    // Cursor 1 is an UPDATE with no result set, so only case 0 is handled.
                    break;
           }
     }

     /// <summary>
     /// The parms array holds eleven null-flag/value pairs (entries 0..21) followed by the key at
     /// 22..24. Each pair binds NULL when its flag is set, and the key binds parameters 12..14.
     /// </summary>
     public void setParameters( int cursor ,
                                IFieldSetter stmt ,
                                Object[] parms )
     {
           switch ( cursor )
           {
                 case 0 :
                    // Binds the three key values in the order of the SELECT's WHERE placeholders.
                    // The creation date is bound as a datetime to match its ParDef.
                    stmt.SetParameter(1, (long)parms[0]);
                    stmt.SetParameterDatetime(2, (DateTime)parms[1]);
                    stmt.SetParameter(3, (long)parms[2]);
                    return;
                 case 1 :
                    if ( (bool)parms[0] ) { stmt.SetParameterNull(1); } else { stmt.SetParameter(1, (string)parms[1]); }
                    if ( (bool)parms[2] ) { stmt.SetParameterNull(2); } else { stmt.SetParameter(2, (int)parms[3]); }
                    if ( (bool)parms[4] ) { stmt.SetParameterNull(3); } else { stmt.SetParameter(3, (string)parms[5]); }
                    if ( (bool)parms[6] ) { stmt.SetParameterNull(4); } else { stmt.SetParameter(4, (string)parms[7]); }
                    if ( (bool)parms[8] ) { stmt.SetParameterNull(5); } else { stmt.SetParameter(5, (int)parms[9]); }
                    if ( (bool)parms[10] ) { stmt.SetParameterNull(6); } else { stmt.SetParameter(6, (int)parms[11]); }
                    if ( (bool)parms[12] ) { stmt.SetParameterNull(7); } else { stmt.SetParameter(7, (long)parms[13]); }
                    if ( (bool)parms[14] ) { stmt.SetParameterNull(8); } else { stmt.SetParameterDatetime(8, (DateTime)parms[15]); }
                    if ( (bool)parms[16] ) { stmt.SetParameterNull(9); } else { stmt.SetParameterDatetime(9, (DateTime)parms[17]); }
                    if ( (bool)parms[18] ) { stmt.SetParameterNull(10); } else { stmt.SetParameterDatetime(10, (DateTime)parms[19]); }
                    if ( (bool)parms[20] ) { stmt.SetParameterNull(11); } else { stmt.SetParameterDatetime(11, (DateTime)parms[21]); }
                    stmt.SetParameter(12, (long)parms[22]);
                    stmt.SetParameterDatetime(13, (DateTime)parms[23]);
                    stmt.SetParameter(14, (long)parms[24]);
                    return;
           }
     }

  }

}
