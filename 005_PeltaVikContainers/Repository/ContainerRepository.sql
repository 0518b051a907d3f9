-- The container repository: environments, their variables, folders, static containers with their databases, and
-- dynamic containers, kept in a SQL Server database and reached by the program only through the procedures and the
-- version function below (005's src/Repository classes).
--
-- Create a new, empty database, connect to it and run this script once (for example from a script window), then add
-- it in the Container Manager with Add Repository.
--
-- Each environment carries a row version. Every procedure that changes an environment or anything under it takes the
-- version the program last read, refuses the change when the environment has changed since (another user saved it),
-- and hands back the environment's new version.

CREATE TABLE [dbo].[Environments] (
	[ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(128) NOT NULL,
	[Description] nvarchar(1024) NOT NULL,
	[Version] rowversion NOT NULL
);

CREATE TABLE [dbo].[EnvironmentVariables] (
	[ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EnvironmentID] int NOT NULL REFERENCES [dbo].[Environments] ([ID]),
	[Name] nvarchar(128) NOT NULL,
	[Value] nvarchar(128) NOT NULL,
	[Description] nvarchar(1024) NOT NULL
);

-- A folder or container directly under its environment has no parent folder (NULL); the procedures show it as -1.
CREATE TABLE [dbo].[Folders] (
	[ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EnvironmentID] int NOT NULL REFERENCES [dbo].[Environments] ([ID]),
	[ParentFolderID] int NULL REFERENCES [dbo].[Folders] ([ID]),
	[Name] nvarchar(128) NOT NULL,
	[Description] nvarchar(1024) NOT NULL
);

-- Static and dynamic containers share one table, and so one range of IDs; a dynamic container has its query in
-- DynamicContainers, a static one has its databases in Databases.
CREATE TABLE [dbo].[Containers] (
	[ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[EnvironmentID] int NOT NULL REFERENCES [dbo].[Environments] ([ID]),
	[ParentFolderID] int NULL REFERENCES [dbo].[Folders] ([ID]),
	[Name] nvarchar(128) NOT NULL,
	[Description] nvarchar(1024) NOT NULL
);

CREATE TABLE [dbo].[DynamicContainers] (
	[ContainerID] int NOT NULL PRIMARY KEY REFERENCES [dbo].[Containers] ([ID]),
	[Query] nvarchar(2048) NOT NULL,
	[ReferenceContainerPath] nvarchar(1024) NOT NULL
);

CREATE TABLE [dbo].[Databases] (
	[ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ContainerID] int NOT NULL REFERENCES [dbo].[Containers] ([ID]),
	[ServerName] nvarchar(128) NOT NULL,
	[DatabaseName] nvarchar(128) NOT NULL,
	[Description] nvarchar(1024) NOT NULL
);
GO

-- The repository's version, which Add Repository checks.
CREATE FUNCTION [dbo].[ufnGetVersion]()
RETURNS int
AS
BEGIN
	RETURN 1;
END
GO

-- Reading the repository (ContainerDatabaseStore.InternalLoad reads the columns by position).

CREATE PROCEDURE [dbo].[uspGetEnvironments]
AS
BEGIN
	SET NOCOUNT ON;
	SELECT [ID], [Name], [Description], CAST([Version] AS bigint) AS [Version]
	FROM [dbo].[Environments] ORDER BY [ID];
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspGetEnvironmentVariables]
AS
BEGIN
	SET NOCOUNT ON;
	SELECT [ID], [EnvironmentID], [Name], [Value], [Description]
	FROM [dbo].[EnvironmentVariables] ORDER BY [ID];
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspGetFolders]
AS
BEGIN
	SET NOCOUNT ON;
	SELECT [ID], [EnvironmentID], [Name], [Description], ISNULL([ParentFolderID], -1) AS [ParentFolderID]
	FROM [dbo].[Folders] ORDER BY [ID];
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspGetStaticContainers]
AS
BEGIN
	SET NOCOUNT ON;
	SELECT c.[ID], c.[EnvironmentID], c.[Name], c.[Description], ISNULL(c.[ParentFolderID], -1) AS [ParentFolderID]
	FROM [dbo].[Containers] c
	WHERE NOT EXISTS (SELECT * FROM [dbo].[DynamicContainers] d WHERE d.[ContainerID] = c.[ID])
	ORDER BY c.[ID];
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspGetDatabases]
AS
BEGIN
	SET NOCOUNT ON;
	SELECT d.[ID], c.[EnvironmentID], d.[ContainerID], d.[ServerName], d.[DatabaseName], d.[Description]
	FROM [dbo].[Databases] d JOIN [dbo].[Containers] c ON c.[ID] = d.[ContainerID]
	ORDER BY d.[ID];
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspGetDynamicContainers]
AS
BEGIN
	SET NOCOUNT ON;
	SELECT c.[ID], c.[EnvironmentID], c.[Name], c.[Description], ISNULL(c.[ParentFolderID], -1) AS [ParentFolderID],
		d.[Query], d.[ReferenceContainerPath]
	FROM [dbo].[Containers] c JOIN [dbo].[DynamicContainers] d ON d.[ContainerID] = c.[ID]
	ORDER BY c.[ID];
	RETURN 1;
END
GO

-- Environments

CREATE PROCEDURE [dbo].[uspInsertEnvironment]
	@name nvarchar(128),
	@description nvarchar(1024),
	@environmentID int OUTPUT,
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[Environments] ([Name], [Description]) VALUES (@name, ISNULL(@description, N''));
	SET @environmentID = SCOPE_IDENTITY();
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspUpdateEnvironment]
	@environmentID int,
	@name nvarchar(128),
	@description nvarchar(1024),
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	UPDATE [dbo].[Environments] SET [Name] = @name, [Description] = ISNULL(@description, N'')
	WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspDeleteEnvironment]
	@environmentID int,
	@version bigint
AS
BEGIN
	SET NOCOUNT ON;
	IF NOT EXISTS (SELECT * FROM [dbo].[Environments] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version)
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	DELETE FROM [dbo].[Databases] WHERE [ContainerID] IN (SELECT [ID] FROM [dbo].[Containers] WHERE [EnvironmentID] = @environmentID);
	DELETE FROM [dbo].[DynamicContainers] WHERE [ContainerID] IN (SELECT [ID] FROM [dbo].[Containers] WHERE [EnvironmentID] = @environmentID);
	DELETE FROM [dbo].[Containers] WHERE [EnvironmentID] = @environmentID;
	DELETE FROM [dbo].[Folders] WHERE [EnvironmentID] = @environmentID;
	DELETE FROM [dbo].[EnvironmentVariables] WHERE [EnvironmentID] = @environmentID;
	DELETE FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

-- Everything under an environment: each change first moves the environment to a new version, provided it still has
-- the version the program sent, and hands that new version back.

CREATE PROCEDURE [dbo].[uspInsertEnvironmentVariable]
	@name nvarchar(128),
	@value nvarchar(128),
	@environmentID int,
	@version bigint OUTPUT,
	@variableID int OUTPUT,
	@description nvarchar(1024)
AS
BEGIN
	SET NOCOUNT ON;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	INSERT INTO [dbo].[EnvironmentVariables] ([EnvironmentID], [Name], [Value], [Description])
	VALUES (@environmentID, @name, ISNULL(@value, N''), ISNULL(@description, N''));
	SET @variableID = SCOPE_IDENTITY();
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspUpdateEnvironmentVariable]
	@variableID int,
	@name nvarchar(128),
	@value nvarchar(128),
	@version bigint OUTPUT,
	@description nvarchar(1024)
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[EnvironmentVariables] WHERE [ID] = @variableID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	UPDATE [dbo].[EnvironmentVariables] SET [Name] = @name, [Value] = ISNULL(@value, N''), [Description] = ISNULL(@description, N'')
	WHERE [ID] = @variableID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspDeleteEnvironmentVariable]
	@variableID int,
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[EnvironmentVariables] WHERE [ID] = @variableID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	DELETE FROM [dbo].[EnvironmentVariables] WHERE [ID] = @variableID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspInsertFolder]
	@name nvarchar(128),
	@description nvarchar(1024),
	@environmentID int,
	@parentFolderID int,
	@version bigint OUTPUT,
	@folderID int OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	INSERT INTO [dbo].[Folders] ([EnvironmentID], [ParentFolderID], [Name], [Description])
	VALUES (@environmentID, NULLIF(@parentFolderID, -1), @name, ISNULL(@description, N''));
	SET @folderID = SCOPE_IDENTITY();
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspUpdateFolder]
	@folderID int,
	@name nvarchar(128),
	@description nvarchar(1024),
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Folders] WHERE [ID] = @folderID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	UPDATE [dbo].[Folders] SET [Name] = @name, [Description] = ISNULL(@description, N'') WHERE [ID] = @folderID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

-- A folder goes with the folders, containers and databases below it.
CREATE PROCEDURE [dbo].[uspDeleteFolder]
	@folderID int,
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Folders] WHERE [ID] = @folderID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END;
	WITH [Tree] ([ID]) AS (
		SELECT [ID] FROM [dbo].[Folders] WHERE [ID] = @folderID
		UNION ALL
		SELECT f.[ID] FROM [dbo].[Folders] f JOIN [Tree] t ON f.[ParentFolderID] = t.[ID])
	DELETE FROM [dbo].[Databases] WHERE [ContainerID] IN
		(SELECT c.[ID] FROM [dbo].[Containers] c JOIN [Tree] t ON c.[ParentFolderID] = t.[ID]);
	WITH [Tree] ([ID]) AS (
		SELECT [ID] FROM [dbo].[Folders] WHERE [ID] = @folderID
		UNION ALL
		SELECT f.[ID] FROM [dbo].[Folders] f JOIN [Tree] t ON f.[ParentFolderID] = t.[ID])
	DELETE FROM [dbo].[DynamicContainers] WHERE [ContainerID] IN
		(SELECT c.[ID] FROM [dbo].[Containers] c JOIN [Tree] t ON c.[ParentFolderID] = t.[ID]);
	WITH [Tree] ([ID]) AS (
		SELECT [ID] FROM [dbo].[Folders] WHERE [ID] = @folderID
		UNION ALL
		SELECT f.[ID] FROM [dbo].[Folders] f JOIN [Tree] t ON f.[ParentFolderID] = t.[ID])
	DELETE FROM [dbo].[Containers] WHERE [ParentFolderID] IN (SELECT [ID] FROM [Tree]);
	WITH [Tree] ([ID]) AS (
		SELECT [ID] FROM [dbo].[Folders] WHERE [ID] = @folderID
		UNION ALL
		SELECT f.[ID] FROM [dbo].[Folders] f JOIN [Tree] t ON f.[ParentFolderID] = t.[ID])
	DELETE FROM [dbo].[Folders] WHERE [ID] IN (SELECT [ID] FROM [Tree]);
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspInsertStaticContainer]
	@name nvarchar(128),
	@description nvarchar(1024),
	@environmentID int,
	@parentFolderID int,
	@version bigint OUTPUT,
	@containerID int OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	INSERT INTO [dbo].[Containers] ([EnvironmentID], [ParentFolderID], [Name], [Description])
	VALUES (@environmentID, NULLIF(@parentFolderID, -1), @name, ISNULL(@description, N''));
	SET @containerID = SCOPE_IDENTITY();
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspUpdateStaticContainer]
	@containerID int,
	@name nvarchar(128),
	@description nvarchar(1024),
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Containers] WHERE [ID] = @containerID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	UPDATE [dbo].[Containers] SET [Name] = @name, [Description] = ISNULL(@description, N'') WHERE [ID] = @containerID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspDeleteStaticContainer]
	@containerID int,
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Containers] WHERE [ID] = @containerID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	DELETE FROM [dbo].[Databases] WHERE [ContainerID] = @containerID;
	DELETE FROM [dbo].[Containers] WHERE [ID] = @containerID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspInsertDatabase]
	@serverName nvarchar(128),
	@databaseName nvarchar(128),
	@description nvarchar(1024),
	@containerID int,
	@version bigint OUTPUT,
	@databaseID int OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Containers] WHERE [ID] = @containerID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	INSERT INTO [dbo].[Databases] ([ContainerID], [ServerName], [DatabaseName], [Description])
	VALUES (@containerID, @serverName, @databaseName, ISNULL(@description, N''));
	SET @databaseID = SCOPE_IDENTITY();
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspUpdateDatabase]
	@databaseID int,
	@serverName nvarchar(128),
	@databaseName nvarchar(128),
	@description nvarchar(1024),
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = c.[EnvironmentID] FROM [dbo].[Databases] d JOIN [dbo].[Containers] c ON c.[ID] = d.[ContainerID]
	WHERE d.[ID] = @databaseID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	UPDATE [dbo].[Databases] SET [ServerName] = @serverName, [DatabaseName] = @databaseName, [Description] = ISNULL(@description, N'')
	WHERE [ID] = @databaseID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspDeleteDatabase]
	@databaseID int,
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = c.[EnvironmentID] FROM [dbo].[Databases] d JOIN [dbo].[Containers] c ON c.[ID] = d.[ContainerID]
	WHERE d.[ID] = @databaseID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	DELETE FROM [dbo].[Databases] WHERE [ID] = @databaseID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspInsertDynamicContainer]
	@name nvarchar(128),
	@description nvarchar(1024),
	@query nvarchar(2048),
	@referenceContainerPath nvarchar(1024),
	@environmentID int,
	@parentFolderID int,
	@version bigint OUTPUT,
	@containerID int OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	INSERT INTO [dbo].[Containers] ([EnvironmentID], [ParentFolderID], [Name], [Description])
	VALUES (@environmentID, NULLIF(@parentFolderID, -1), @name, ISNULL(@description, N''));
	SET @containerID = SCOPE_IDENTITY();
	INSERT INTO [dbo].[DynamicContainers] ([ContainerID], [Query], [ReferenceContainerPath])
	VALUES (@containerID, ISNULL(@query, N''), ISNULL(@referenceContainerPath, N''));
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspUpdateDynamicContainer]
	@containerID int,
	@name nvarchar(128),
	@description nvarchar(1024),
	@query nvarchar(2048),
	@referenceContainerPath nvarchar(1024),
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Containers] WHERE [ID] = @containerID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	UPDATE [dbo].[Containers] SET [Name] = @name, [Description] = ISNULL(@description, N'') WHERE [ID] = @containerID;
	UPDATE [dbo].[DynamicContainers] SET [Query] = ISNULL(@query, N''), [ReferenceContainerPath] = ISNULL(@referenceContainerPath, N'')
	WHERE [ContainerID] = @containerID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO

CREATE PROCEDURE [dbo].[uspDeleteDynamicContainer]
	@containerID int,
	@version bigint OUTPUT
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @environmentID int;
	SELECT @environmentID = [EnvironmentID] FROM [dbo].[Containers] WHERE [ID] = @containerID;
	UPDATE [dbo].[Environments] SET [Name] = [Name] WHERE [ID] = @environmentID AND CAST([Version] AS bigint) = @version;
	IF @@ROWCOUNT = 0
	BEGIN
		RAISERROR(N'The environment has been changed or deleted by another user. Reload the repository and try again.', 16, 1);
		RETURN 0;
	END
	DELETE FROM [dbo].[DynamicContainers] WHERE [ContainerID] = @containerID;
	DELETE FROM [dbo].[Containers] WHERE [ID] = @containerID;
	SELECT @version = CAST([Version] AS bigint) FROM [dbo].[Environments] WHERE [ID] = @environmentID;
	RETURN 1;
END
GO
