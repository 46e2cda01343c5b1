/*
 * ParameterTests read stored settings through two lookup procedures. AsignarCaeTests run
 * awinasignarcae.Main against seeded CAE and FEFactura rows and then inspect both tables. Each
 * test builds its own TestDatabase and points the static Config.ConfigFileName at that database's
 * settings before any program runs.
 */
using GeneXus.Configuration;
using GeneXus.Programs;
using Xunit;

public class ParameterTests
{
    [Fact]
    public void PrcgetparmGivesTheStoredValueAndEmptyForAnAbsentCode()
    {
        using var db = new TestDatabase();
        db.Execute("INSERT INTO Parametros VALUES ('USARCAEEXTERNO', 'S')");
        Config.ConfigFileName = db.Settings;
        new prcgetparm().execute("USARCAEEXTERNO", out string stored);
        new prcgetparm().execute("OTRO", out string absent);
        Assert.Equal(("S", ""), (stored, absent));
    }

    [Fact]
    public void PrcgetempresaparmGivesTheCompanysValueAndEmptyForAnAbsentCode()
    {
        using var db = new TestDatabase();
        // Two companies store the same code, so the result can only be 2200 if the company is
        // filtered on.
        db.Execute("INSERT INTO EmpresaParametros VALUES (1, 'RUT', '2100'), (2, 'RUT', '2200')");
        Config.ConfigFileName = db.Settings;
        new prcgetempresaparm().execute(2, "RUT", out string stored);
        new prcgetempresaparm().execute(1, "OTRO", out string absent);
        Assert.Equal(("2200", ""), (stored, absent));
    }
}

public class AsignarCaeTests
{
    const string UseExternalCae = "INSERT INTO Parametros VALUES ('USARCAEEXTERNO', 'S');";
    const string Range = "INSERT INTO CAE (EmpresaId, CAETipoCFE, CAESerie, CAEDNro, CAEHNro, CAENA, CAEFA, CAEFVD, CAECdgDGISucur, CAEEstacionTrabajo, CAEUltimoNro) VALUES ";
    /// <summary>
    /// The last number 0 is below the from-number, so the first invoice gets 100000.
    /// </summary>
    const string ValidRange = Range + "(1, 101, 'A', 100000, 199999, 90110012345, '2000-01-01', '2999-12-31', 2, 'CAJA1', 0);";
    // Invoices 5 and 6 of company 1, type 101, branch 2 and workstation CAJA1, with neither series nor number.
    const string Invoices = "INSERT INTO FEFactura VALUES (1, '2026-12-13', 5, 0, 'FI', 101, 0, NULL, 'CAJA1', 2, 'viejo', NULL, NULL, NULL, NULL, NULL, '2026-12-13 10:20:30', '2026-12-14'), " +
        "(1, '2026-12-13', 6, 0, 'FI', 101, 0, NULL, 'CAJA1', 2, 'viejo', NULL, NULL, NULL, NULL, NULL, '2026-12-13 10:20:30', '2026-12-14');";

    /// <summary>
    /// Main receives the company, the date, the invoice number and the settings path, and its
    /// return value is the exit code.
    /// </summary>
    static int Run(TestDatabase db, string date, string invoice) =>
        awinasignarcae.Main(new[] { "1", date, invoice, "\\config:" + db.Settings });

    [Fact]
    public void TwoInvoicesGetConsecutiveNumbersOfOneRange()
    {
        using var db = new TestDatabase();
        db.Execute(UseExternalCae + ValidRange + Invoices);
        Assert.Equal(0, Run(db, "2026/12/13", "5"));
        Assert.Equal(0, Run(db, "2026/12/13", "6"));
        // The first invoice gets the range's first number, the range's data is copied into it, and
        // FEError stays NULL.
        Assert.Equal(new object[] { "A", 100000L, 100000L, 199999L, 90110012345L, "2000-01-01", "2999-12-31", DBNull.Value },
            db.Row("SELECT RTRIM(FEIDDocSerie), FEIDDocNro, FECAEDnro, FECAEHnro, FECAENA, FECAEFA, FECAEFVD, FEError FROM FEFactura WHERE FECabId = 5"));
        // The second number is 100001, and the range records 100001 as its last number.
        Assert.Equal(new object[] { 100001L, 100001L }, db.Row("SELECT FEIDDocNro, (SELECT CAEUltimoNro FROM CAE) FROM FEFactura WHERE FECabId = 6"));
    }

    /// <summary>
    /// The first range's last number equals its to-number, so it is used up. The second range ends
    /// in 2001, so it has expired by the 2026 date.
    /// </summary>
    [Theory]
    [InlineData(Range + "(1, 101, 'A', 100, 199, 90110012345, '2000-01-01', '2999-12-31', 2, 'CAJA1', 199);")]
    [InlineData(Range + "(1, 101, 'A', 100, 199, 90110012345, '2000-01-01', '2001-01-01', 2, 'CAJA1', 0);")]
    public void AUsedUpOrExpiredRangeGivesNoCae(string range)
    {
        using var db = new TestDatabase();
        db.Execute(UseExternalCae + range + Invoices);
        // This date is written with dashes; the other tests use slashes. Main still returns 0 when
        // no CAE qualifies.
        Assert.Equal(0, Run(db, "2026-12-13", "5"));
        Assert.Equal(new object[] { "No existe CAE disponible", "ER", DBNull.Value, DBNull.Value },
            db.Row("SELECT FEError, FECabEstadoFactura, FECabTmstFirma, FECabFechaResumen FROM FEFactura WHERE FECabId = 5"));
    }

    /// <summary>
    /// The three cases are: no USARCAEEXTERNO row, an invoice that already has series B and number
    /// 7, and document type 211.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData(UseExternalCae + "UPDATE FEFactura SET FEIDDocSerie = 'B         ', FEIDDocNro = 7;")]
    [InlineData(UseExternalCae + "UPDATE FEFactura SET FEIDDocTipoCFE = 211;")]
    public void WithoutTheSettingOrACodeRequestTheRowIsWrittenBackAsRead(string invoiceNeedsNoCode)
    {
        using var db = new TestDatabase();
        db.Execute(ValidRange + Invoices + invoiceNeedsNoCode);
        // The whole row is compared, so a write to any column would fail the test.
        object[] before = db.Row("SELECT * FROM FEFactura WHERE FECabId = 5");
        Assert.Equal(0, Run(db, "2026/12/13", "5"));
        Assert.Equal(before, db.Row("SELECT * FROM FEFactura WHERE FECabId = 5"));
        // The range's last number stays 0, showing that no number was handed out.
        Assert.Equal(0L, db.Row("SELECT CAEUltimoNro FROM CAE")[0]);
    }
}
