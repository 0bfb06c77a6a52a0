-- Esquema de la base RalsaNoDB (SQL Server): tablas, datos de las tablas de referencia y procedimientos.

CREATE TABLE [dbo].[Ciudad] (
    [IdCiudad] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [NombreCiudad] nvarchar(100) NULL,
    [CodigoPostal] int NULL
);
GO

CREATE TABLE [dbo].[EstadosAviso] (
    [IdEstado] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Descripcion] nvarchar(50) NULL
);
GO

CREATE TABLE [dbo].[Moneda] (
    [IdMoneda] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Descripcion] nvarchar(50) NULL
);
GO

CREATE TABLE [dbo].[Orientacion] (
    [IdOrientacion] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Descripcion] nvarchar(50) NULL
);
GO

CREATE TABLE [dbo].[TipoAmbiente] (
    [IdTipoAmbiente] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Descripcion] nvarchar(50) NULL
);
GO

CREATE TABLE [dbo].[TipoAviso] (
    [IdTipoAviso] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Descripcion] nvarchar(50) NULL
);
GO

CREATE TABLE [dbo].[TipoPropiedad] (
    [IdTipoPropiedad] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Descripcion] nvarchar(50) NULL
);
GO

CREATE TABLE [dbo].[Servicios] (
    [IdServicio] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Agua] bit NOT NULL,
    [Gas] bit NOT NULL,
    [Cloaca] bit NOT NULL,
    [AireAcondicionado] bit NOT NULL,
    [ServicioSeguridad] bit NOT NULL,
    [Telefono] bit NOT NULL,
    [Internet] bit NOT NULL,
    [Luz] bit NOT NULL,
    [PorteroElectrico] bit NOT NULL,
    [TV] bit NOT NULL,
    [Termotanque] bit NOT NULL,
    [CalderaIndividual] bit NOT NULL,
    [CalderaCentral] bit NOT NULL
);
GO

CREATE TABLE [dbo].[Propiedades] (
    [IdPropiedad] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IdServicio] int NOT NULL REFERENCES [dbo].[Servicios] ([IdServicio]),
    [Titulo] nvarchar(50) NULL,
    [Precio] decimal(18, 2) NOT NULL,
    [Comentarios] nvarchar(max) NULL,
    [EsDestacado] bit NULL,
    [FechaIngreso] datetime NULL,
    [FechaActualizacion] datetime NULL,
    [IdEstadoAviso] int NOT NULL,
    [IdTipoAviso] int NOT NULL,
    [IdMoneda] int NULL,
    [MontoExpensas] decimal(18, 2) NULL,
    [MetrosTotales] decimal(18, 2) NULL,
    [MetrosCubiertos] decimal(18, 2) NULL,
    [CantidadAmbientes] int NULL,
    [CantidadDormitorios] int NULL,
    [CantidadSanitarios] int NULL,
    [CantidadPisos] int NULL,
    [CantidadPorPiso] int NULL,
    [Antiguedad] int NULL,
    [CantidadAscensores] int NULL,
    [CantidadCocheras] int NULL,
    [AptoProfesional] bit NULL,
    [Balcon] bit NULL,
    [Calle] nvarchar(100) NULL,
    [Numero] int NULL,
    [EntreCalles] nvarchar(200) NULL,
    [Piso] int NULL,
    [Departamento] nvarchar(10) NULL,
    [IdOrientacion] int NULL,
    [IdCiudad] int NULL REFERENCES [dbo].[Ciudad] ([IdCiudad]),
    [LatitudLongitud] nvarchar(100) NULL,
    [IdMonedaExpensas] int NULL,
    [CodigoPropiedad] nvarchar(50) NULL,
    [URLVideo] nvarchar(500) NULL,
    [IdTipoPropiedad] int NULL
);
GO

CREATE TABLE [dbo].[Dimensiones] (
    [IdDimension] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IdPropiedad] int NOT NULL REFERENCES [dbo].[Propiedades] ([IdPropiedad]),
    [Descripcion] nvarchar(100) NULL,
    [IdTipoAmbiente] int NOT NULL REFERENCES [dbo].[TipoAmbiente] ([IdTipoAmbiente]),
    [Largo] decimal(18, 2) NULL,
    [Ancho] decimal(18, 2) NULL,
    [Alto] decimal(18, 2) NULL
);
GO

CREATE TABLE [dbo].[Imagenes] (
    [IdImagen] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IdPropiedad] int NOT NULL REFERENCES [dbo].[Propiedades] ([IdPropiedad]),
    [ServerPath] nvarchar(500) NULL,
    [EsPrincipal] bit NULL
);
GO

-- Datos de referencia. Los ids 0 de Ciudad y TipoAviso (eTipoAviso.TODOS) significan "sin filtro" en la búsqueda.

INSERT INTO [dbo].[EstadosAviso] ([Descripcion]) VALUES
    (N'ACTIVO'),
    (N'SUSPENDIDO'),
    (N'BAJA');

SET IDENTITY_INSERT [dbo].[TipoAviso] ON;
INSERT INTO [dbo].[TipoAviso] ([IdTipoAviso], [Descripcion]) VALUES
    (0, N'TODOS'),
    (1, N'VENTA'),
    (2, N'ALQUILER');
SET IDENTITY_INSERT [dbo].[TipoAviso] OFF;

INSERT INTO [dbo].[Moneda] ([Descripcion]) VALUES
    (N'Peso'),
    (N'Dólar'),
    (N'Euro');

SET IDENTITY_INSERT [dbo].[Ciudad] ON;
INSERT INTO [dbo].[Ciudad] ([IdCiudad], [NombreCiudad], [CodigoPostal]) VALUES
    (0, N'Todos los barrios', NULL),
    (1, N'Palermo', 1425),
    (2, N'Belgrano', 1428),
    (3, N'Caballito', 1405),
    (4, N'Recoleta', 1113);
SET IDENTITY_INSERT [dbo].[Ciudad] OFF;

INSERT INTO [dbo].[Orientacion] ([Descripcion]) VALUES
    (N'Norte'),
    (N'Sur'),
    (N'Este'),
    (N'Oeste');

INSERT INTO [dbo].[TipoAmbiente] ([Descripcion]) VALUES
    (N'Living'),
    (N'Comedor'),
    (N'Cocina'),
    (N'Dormitorio'),
    (N'Baño');

INSERT INTO [dbo].[TipoPropiedad] ([Descripcion]) VALUES
    (N'Casa'),
    (N'Departamento'),
    (N'PH'),
    (N'Local'),
    (N'Terreno');

GO

CREATE PROCEDURE [dbo].[InsertDimension]
    @IdPropiedad int,
    @Descripcion nvarchar(100) = NULL,
    @IdTipoAmbiente int,
    @Largo decimal(18, 2) = NULL,
    @Ancho decimal(18, 2) = NULL,
    @Alto decimal(18, 2) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [dbo].[Dimensiones] ([IdPropiedad], [Descripcion], [IdTipoAmbiente], [Largo], [Ancho], [Alto])
        VALUES (@IdPropiedad, @Descripcion, @IdTipoAmbiente, @Largo, @Ancho, @Alto);
END
GO
CREATE PROCEDURE [dbo].[RemoveDimensionsByID]
    @IdPropiedad int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [dbo].[Dimensiones] WHERE [IdPropiedad] = @IdPropiedad;
END
GO
CREATE PROCEDURE [dbo].[InsertServicio]
    @Agua bit,
    @Gas bit,
    @Cloaca bit,
    @AireAcondicionado bit,
    @ServicioSeguridad bit,
    @Telefono bit,
    @Internet bit,
    @Luz bit,
    @PorteroElectrico bit,
    @TV bit,
    @Termotanque bit,
    @CalderaIndividual bit,
    @CalderaCentral bit,
    @IdServicio int
AS
BEGIN
    SET NOCOUNT ON;
    -- Actualiza la fila de @IdServicio; si no existe, inserta una nueva.
    UPDATE [dbo].[Servicios] SET [Agua] = @Agua, [Gas] = @Gas, [Cloaca] = @Cloaca, [AireAcondicionado] = @AireAcondicionado, [ServicioSeguridad] = @ServicioSeguridad, [Telefono] = @Telefono, [Internet] = @Internet, [Luz] = @Luz, [PorteroElectrico] = @PorteroElectrico, [TV] = @TV, [Termotanque] = @Termotanque, [CalderaIndividual] = @CalderaIndividual, [CalderaCentral] = @CalderaCentral
        WHERE [IdServicio] = @IdServicio;
    INSERT INTO [dbo].[Servicios] ([Agua], [Gas], [Cloaca], [AireAcondicionado], [ServicioSeguridad], [Telefono], [Internet], [Luz], [PorteroElectrico], [TV], [Termotanque], [CalderaIndividual], [CalderaCentral])
        SELECT @Agua, @Gas, @Cloaca, @AireAcondicionado, @ServicioSeguridad, @Telefono, @Internet, @Luz, @PorteroElectrico, @TV, @Termotanque, @CalderaIndividual, @CalderaCentral
        WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Servicios] WHERE [IdServicio] = @IdServicio);
END
GO
CREATE PROCEDURE [dbo].[InsertImage]
    @IdPropiedad int,
    @ServerPath nvarchar(500) = NULL,
    @EsPrincipal bit = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [dbo].[Imagenes] ([IdPropiedad], [ServerPath], [EsPrincipal])
        VALUES (@IdPropiedad, @ServerPath, @EsPrincipal);
END
GO
CREATE PROCEDURE [dbo].[RemoveImagesByID]
    @IdPropiedad int
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM [dbo].[Imagenes] WHERE [IdPropiedad] = @IdPropiedad;
END
GO
