/*
 * Data moves through the code in one pass. execute copies its arguments into fields and calls
 * initialize, which builds the one-element P00B12 buffers and a DataStoreProvider over
 * prcdamecae__default. executePrivate then opens cursor 0, the locked select. If that select
 * yields a row, it works out the next number, writes it back with cursor 1, and copies the row
 * into the output fields, which execute hands back to the caller. The two classes share data only
 * through those buffers: getResults writes each column into index 0, and executePrivate reads it
 * from there. Cursor indexes 0 and 1 must agree across getCursors, setParameters, getResults and
 * the execute calls.
 */
using System ;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs
{
   /// <summary>
   /// This procedure hands out the next number of a CAE range of the company, document type,
   /// branch, workstation and special-CAE kind given, valid on the date given and with numbers
   /// left. The range is read under an update lock and keeps the number handed out; the caller's
   /// commit makes both final. CAEOK is false when no range qualifies.
   /// </summary>
   public class prcdamecae : GXProcedure
   {
      public prcdamecae( IGxContext context )
      {
         // The context is kept before anything else, because initialize hands it to the
         // DataStoreProvider and the constructor reads the Default data store from it.
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      /// <summary>
      /// CAEOK tells the caller whether the other outputs hold a range's values. When no row
      /// qualifies, the dates come back as DateTime.MinValue and the series as empty, because
      /// initialize sets them that way.
      /// </summary>
      public void execute( long aP0_EmpresaId ,
                           short aP1_CAETipoCFE ,
                           short aP2_CAESCAEEspecial ,
                           DateTime aP3_Fecha ,
                           short aP4_CAECdgDGISucur ,
                           string aP5_CAEEstacionTrabajo ,
                           out DateTime aP6_CAEFA ,
                           out DateTime aP7_CAEFVD ,
                           out int aP8_CAEDNro ,
                           out int aP9_CAEHNro ,
                           out long aP10_CAENA ,
                           out string aP11_CAESerie ,
                           out int aP12_CAESCAEEspecial ,
                           ref short aP13_CAESCausalCAEEsp ,
                           out int aP14_CAENro ,
                           out bool aP15_CAEOK )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9CAETipoCFE = aP1_CAETipoCFE;
         this.AV10CAESCAEEspecial = aP2_CAESCAEEspecial;
         this.AV11Fecha = aP3_Fecha;
         this.AV12CAECdgDGISucur = aP4_CAECdgDGISucur;
         this.AV13CAEEstacionTrabajo = aP5_CAEEstacionTrabajo;
         // The ref argument is copied in first. If no range qualifies, the caller's causal value
         // is then handed back as it was.
         this.AV21CAESCausalCAEEsp = aP13_CAESCausalCAEEsp;
         // initialize has to run before executePrivate, because it creates pr_default and the
         // buffers that the cursors fill.
         initialize();
         executePrivate();
         aP6_CAEFA=this.AV14CAEFA;
         aP7_CAEFVD=this.AV15CAEFVD;
         aP8_CAEDNro=this.AV16CAEDNro;
         aP9_CAEHNro=this.AV17CAEHNro;
         aP10_CAENA=this.AV18CAENA;
         aP11_CAESerie=this.AV19CAESerie;
         aP12_CAESCAEEspecial=this.AV20CAESCAEEspecial;
         aP13_CAESCausalCAEEsp=this.AV21CAESCausalCAEEsp;
         aP14_CAENro=this.AV22CAENro;
         aP15_CAEOK=this.AV23CAEOK;
      }

      void executePrivate( )
      {
         /* Using cursor P00B12 */
         pr_default.execute(0, new Object[] {AV8EmpresaId, AV9CAETipoCFE, AV12CAECdgDGISucur, AV13CAEEstacionTrabajo, AV10CAESCAEEspecial, AV11Fecha, AV11Fecha});
         // Status 101 means the select found no row. The body runs at most once, because it ends
         // in a break after one number is handed out.
         while ( (pr_default.getStatus(0) != 101) )
         {
            A24CAESerie = P00B12_A24CAESerie[0];
            A25CAEDNro = P00B12_A25CAEDNro[0];
            A26CAEHNro = P00B12_A26CAEHNro[0];
            A27CAEUltimoNro = P00B12_A27CAEUltimoNro[0];
            A28CAENA = P00B12_A28CAENA[0];
            A29CAEFA = P00B12_A29CAEFA[0];
            A30CAEFVD = P00B12_A30CAEFVD[0];
            A31CAESCAEEspecial = P00B12_A31CAESCAEEspecial[0];
            A32CAESCausalCAEEsp = P00B12_A32CAESCausalCAEEsp[0];
            // A fresh range starts at its from-number; the select takes only ranges whose last
            // number is below the to-number.
            if ( A27CAEUltimoNro < A25CAEDNro )
            {
               // For example, a range from 100000 to 199999 whose last number is still 0 hands out
               // 100000.
               AV22CAENro = A25CAEDNro;
            }
            else
            {
               // After that, a last number of 100000 gives 100001. A last number of 199998 passes
               // the select and gives 199999; from then on the last number equals the to-number,
               // and the select skips the range.
               AV22CAENro = A27CAEUltimoNro+1;
            }
            // The new value goes into A27CAEUltimoNro because the update takes its first parameter
            // from that field.
            A27CAEUltimoNro = AV22CAENro;
            /* Using cursor P00B13 */
            pr_default.execute(1, new Object[] {A27CAEUltimoNro, AV8EmpresaId, AV9CAETipoCFE, A24CAESerie, A25CAEDNro});
            pr_default.close(1);
            // This marks the CAE table as changed in the data store's smart cache.
            dsDefault.SmartCacheProvider.SetUpdated("CAE");
            AV14CAEFA = A29CAEFA;
            AV15CAEFVD = A30CAEFVD;
            AV16CAEDNro = A25CAEDNro;
            AV17CAEHNro = A26CAEHNro;
            AV18CAENA = A28CAENA;
            AV19CAESerie = A24CAESerie;
            // A31CAESCAEEspecial is a short here; it widens into the int output.
            AV20CAESCAEEspecial = A31CAESCAEEspecial;
            AV21CAESCausalCAEEsp = A32CAESCausalCAEEsp;
            AV23CAEOK = true;
            break;
         }
         // The select cursor is closed on both paths, whether or not a row was found.
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      /// <summary>
      /// The P00B12 arrays are passed by reference as cursor 0's buffers, in the column order that
      /// getResults writes. Cursor 1 gets an empty buffer because the update reads no rows.
      /// </summary>
      public override void initialize( )
      {
         P00B12_A24CAESerie = new string[] {""} ;
         P00B12_A25CAEDNro = new int[1] ;
         P00B12_A26CAEHNro = new int[1] ;
         P00B12_A27CAEUltimoNro = new int[1] ;
         P00B12_A28CAENA = new long[1] ;
         P00B12_A29CAEFA = new DateTime[] {DateTime.MinValue} ;
         P00B12_A30CAEFVD = new DateTime[] {DateTime.MinValue} ;
         P00B12_A31CAESCAEEspecial = new short[1] ;
         P00B12_A32CAESCausalCAEEsp = new short[1] ;
         AV14CAEFA = DateTime.MinValue;
         AV15CAEFVD = DateTime.MinValue;
         AV19CAESerie = "";
         AV23CAEOK = false;
         pr_default = new DataStoreProvider(context, new GeneXus.Programs.prcdamecae__default(),
            new Object[][] {
                new Object[] {
               P00B12_A24CAESerie, P00B12_A25CAEDNro, P00B12_A26CAEHNro, P00B12_A27CAEUltimoNro, P00B12_A28CAENA, P00B12_A29CAEFA, P00B12_A30CAEFVD, P00B12_A31CAESCAEEspecial, P00B12_A32CAESCausalCAEEsp
               }
               , new Object[] {
               }
            }
         );
         // The error code is reset before each run.
         context.Gx_err = 0;
      }

      private short AV9CAETipoCFE ;
      private short AV10CAESCAEEspecial ;
      private short AV12CAECdgDGISucur ;
      private short AV21CAESCausalCAEEsp ;
      private short A31CAESCAEEspecial ;
      private short A32CAESCausalCAEEsp ;
      private int AV16CAEDNro ;
      private int AV17CAEHNro ;
      private int AV20CAESCAEEspecial ;
      private int AV22CAENro ;
      private int A25CAEDNro ;
      private int A26CAEHNro ;
      private int A27CAEUltimoNro ;
      private long AV8EmpresaId ;
      private long AV18CAENA ;
      private long A28CAENA ;
      private DateTime AV11Fecha ;
      private DateTime AV14CAEFA ;
      private DateTime AV15CAEFVD ;
      private DateTime A29CAEFA ;
      private DateTime A30CAEFVD ;
      private bool AV23CAEOK ;
      private string AV13CAEEstacionTrabajo ;
      private string AV19CAESerie ;
      private string A24CAESerie ;
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      private string[] P00B12_A24CAESerie ;
      private int[] P00B12_A25CAEDNro ;
      private int[] P00B12_A26CAEHNro ;
      private int[] P00B12_A27CAEUltimoNro ;
      private long[] P00B12_A28CAENA ;
      private DateTime[] P00B12_A29CAEFA ;
      private DateTime[] P00B12_A30CAEFVD ;
      private short[] P00B12_A31CAESCAEEspecial ;
      private short[] P00B12_A32CAESCausalCAEEsp ;
   }

   /// <summary>
   /// This class holds the SQL of both cursors. It binds their parameters by position and copies
   /// the select's columns into the caller's buffers.
   /// </summary>
   public class prcdamecae__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         // Array position 0 is the select and position 1 the update. These are the indexes that
         // executePrivate passes to pr_default.
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new UpdateCursor(def[1])
       };
     }

     /// <summary>
     /// def is static, so the definitions are built once and shared by every instance; the null
     /// test keeps later calls from rebuilding them.
     /// </summary>
     private static CursorDef[] def;
     /// <summary>
     /// A range qualifies when the date lies between CAEFA and CAEFVD inclusive and it still has a
     /// number left. For example, a range valid until 2001-01-01 fails on 2026-12-13. Of the ranges
     /// that qualify, the lowest series and then the lowest from-number wins.
     /// </summary>
     private void cursorDefinitions( )
     {
       if ( def == null )
       {
        Object[] prmP00B12;
        // The date is passed twice, as @AV11Fecha and @AV11Fecha1, because it bounds two columns.
        // The order of these definitions matches the positions 1 to 7 that setParameters binds.
        prmP00B12 = new Object[] {
        new ParDef("@AV8EmpresaId",GXType.Int64,12,0) ,
        new ParDef("@AV9CAETipoCFE",GXType.Int16,4,0) ,
        new ParDef("@AV12CAECdgDGISucur",GXType.Int16,4,0) ,
        new ParDef("@AV13CAEEstacionTrabajo",GXType.NChar,6,0) ,
        new ParDef("@AV10CAESCAEEspecial",GXType.Int16,4,0) ,
        new ParDef("@AV11Fecha",GXType.Date,8,0) ,
        new ParDef("@AV11Fecha1",GXType.Date,8,0)
        };
        // UPDLOCK holds the range from this read until the caller's commit, so two runs cannot
        // hand out the same number.
        def= new CursorDef[] {
            new CursorDef("P00B12", "SELECT TOP 1 [CAESerie], [CAEDNro], [CAEHNro], [CAEUltimoNro], [CAENA], [CAEFA], [CAEFVD], [CAESCAEEspecial], [CAESCausalCAEEsp] FROM [CAE] WITH (UPDLOCK) WHERE ([EmpresaId] = @AV8EmpresaId) AND ([CAETipoCFE] = @AV9CAETipoCFE) AND ([CAECdgDGISucur] = @AV12CAECdgDGISucur) AND ([CAEEstacionTrabajo] = @AV13CAEEstacionTrabajo) AND ([CAESCAEEspecial] = @AV10CAESCAEEspecial) AND ([CAEFA] <= @AV11Fecha) AND ([CAEFVD] >= @AV11Fecha1) AND ([CAEUltimoNro] < [CAEHNro]) AND ([CAEDNro] <= [CAEHNro]) ORDER BY [EmpresaId], [CAETipoCFE], [CAESerie], [CAEDNro] ",true, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00B12,1, GxCacheFrequency.OFF ,false,false )
           ,new CursorDef("P00B13", "UPDATE [CAE] SET [CAEUltimoNro]=@CAEUltimoNro  WHERE [EmpresaId] = @EmpresaId AND [CAETipoCFE] = @CAETipoCFE AND [CAESerie] = @CAESerie AND [CAEDNro] = @CAEDNro", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK)
       };
       }
     }

     public void getResults( int cursor ,
                             IFieldGetter rslt ,
                             Object[] buf )
     {
           switch ( cursor )
           {
                 // Column 1 is the series, padded with blanks to 10 characters, so callers compare
                 // it after trimming.
                 case 0 :
                    ((string[]) buf[0])[0] = rslt.getString(1, 10);
                    ((int[]) buf[1])[0] = rslt.getInt(2);
                    ((int[]) buf[2])[0] = rslt.getInt(3);
                    ((int[]) buf[3])[0] = rslt.getInt(4);
                    ((long[]) buf[4])[0] = rslt.getLong(5);
                    ((DateTime[]) buf[5])[0] = rslt.getGXDate(6);
                    ((DateTime[]) buf[6])[0] = rslt.getGXDate(7);
                    ((short[]) buf[7])[0] = rslt.getShort(8);
                    ((short[]) buf[8])[0] = rslt.getShort(9);
                    return;
           }
     }

     public void setParameters( int cursor ,
                                IFieldSetter stmt ,
                                Object[] parms )
     {
           switch ( cursor )
           {
                 case 0 :
                    stmt.SetParameter(1, (long)parms[0]);
                    stmt.SetParameter(2, (short)parms[1]);
                    stmt.SetParameter(3, (short)parms[2]);
                    stmt.SetParameter(4, (string)parms[3]);
                    stmt.SetParameter(5, (short)parms[4]);
                    stmt.SetParameterDatetime(6, (DateTime)parms[5]);
                    stmt.SetParameterDatetime(7, (DateTime)parms[6]);
                    return;
                 // The positions follow the argument array of the update call: the new last number
                 // first, then the four key columns.
                 case 1 :
                    stmt.SetParameter(1, (int)parms[0]);
                    stmt.SetParameter(2, (long)parms[1]);
                    stmt.SetParameter(3, (short)parms[2]);
                    stmt.SetParameter(4, (string)parms[3]);
                    stmt.SetParameter(5, (int)parms[4]);
                    return;
           }
     }

  }

}
