-- The tables of the program. SQLite runs this file as it stands: it takes SQL Server's bracketed
-- names and type names. COLLATE RTRIM makes an nchar column compare as on SQL Server, trailing
-- blanks ignored.
CREATE TABLE [FEFactura] (
  [EmpresaId] bigint NOT NULL,
  [FEFechaAlta] date NOT NULL,
  [FECabId] bigint NOT NULL,
  [FEFacturaEsExterna] smallint NULL,
  [FECabEstadoFactura] nchar(2) COLLATE RTRIM NULL,
  [FEIDDocTipoCFE] smallint NULL,
  [FEIDDocNro] int NULL,
  [FEIDDocSerie] nchar(10) COLLATE RTRIM NULL,
  [FEFacturaEstacionTrabajo] nchar(6) COLLATE RTRIM NULL,
  [FEEMICdgDGISucur] smallint NULL,
  [FEError] nvarchar(240) NULL,
  [FECAEDnro] int NULL,
  [FECAEHnro] int NULL,
  [FECAENA] bigint NULL,
  [FECAEFA] date NULL,
  [FECAEFVD] date NULL,
  [FECabTmstFirma] datetime NULL,
  [FECabFechaResumen] date NULL,
  PRIMARY KEY ([EmpresaId], [FEFechaAlta], [FECabId])
);

CREATE TABLE [Parametros] (
  [ParametroCode] varchar(40) NOT NULL PRIMARY KEY,
  [ParametroValor] varchar(256) NULL
);

CREATE TABLE [EmpresaParametros] (
  [EmpresaId] bigint NOT NULL,
  [EmpresaParametroCode] varchar(40) NOT NULL,
  [EmpresaParametroValor] varchar(256) NULL,
  PRIMARY KEY ([EmpresaId], [EmpresaParametroCode])
);

-- The CAE ranges that prcdamecae hands numbers out of: CAEUltimoNro is the last number handed out,
-- 0 while the range is fresh.
CREATE TABLE [CAE] (
  [EmpresaId] bigint NOT NULL,
  [CAETipoCFE] smallint NOT NULL,
  [CAESerie] nchar(10) COLLATE RTRIM NOT NULL,
  [CAEDNro] int NOT NULL,
  [CAEHNro] int NOT NULL,
  [CAENA] bigint NOT NULL,
  [CAEFA] date NOT NULL,
  [CAEFVD] date NOT NULL,
  [CAECdgDGISucur] smallint NOT NULL,
  [CAEEstacionTrabajo] nchar(6) COLLATE RTRIM NOT NULL,
  [CAESCAEEspecial] smallint NOT NULL DEFAULT 0,
  [CAESCausalCAEEsp] smallint NOT NULL DEFAULT 0,
  [CAEUltimoNro] int NOT NULL DEFAULT 0,
  PRIMARY KEY ([EmpresaId], [CAETipoCFE], [CAESerie], [CAEDNro])
);
