-- The change-history repository: each package run (a deployment) with the package it ran and the results it gathered,
-- and each script's run on each database (a deployment detail), kept in a SQL Server database and reached by the
-- program only through the procedures and the version function below (010's src/Repository classes).
--
-- Create a new, empty database, connect to it and run this script once (for example from a script window), then name
-- its server and database in Tools > Options > Packages > Change History.
--
-- The procedures return 1 when they have done their work. The package and the results are kept either as text or,
-- where the program compresses them (Options > Packages > Change History), as gzip data in the Zip columns.

CREATE TABLE [dbo].[PackageDeployments] (
	[DeploymentID] varchar(64) NOT NULL PRIMARY KEY,
	[PackageName] nvarchar(256) NULL,
	[PackageVer] nvarchar(32) NULL,
	[PackageFileName] nvarchar(1024) NULL,
	[EnvironmentName] nvarchar(128) NULL,
	[DeployedByWinUserName] nvarchar(128) NULL,
	[DeployedByWinDomainName] nvarchar(128) NULL,
	[DeployedFromMachineName] nvarchar(128) NULL,
	[DeployedFromIPAddress] nvarchar(64) NULL,
	[DeployedByCpaExec] bit NULL,
	[TimeZoneName] nvarchar(256) NULL,
	[TimeZoneOffset] int NULL,
	[DeploymentStartTime] datetime NULL,
	[DeploymentEndTime] datetime NULL,
	[HadErrors] bit NULL,
	[WasCancelled] bit NULL,
	[EnvironmentVariables] nvarchar(max) NULL,
	[CombinePackageStream] nvarchar(max) NULL,
	[CombinePackageZipStream] varbinary(max) NULL,
	[CombineResultsStream] nvarchar(max) NULL,
	[CombineResultsZipStream] varbinary(max) NULL
);

CREATE TABLE [dbo].[PackageDeploymentDetails] (
	[DeploymentDetailID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[DeploymentID] varchar(64) NOT NULL REFERENCES [dbo].[PackageDeployments] ([DeploymentID]),
	[ServerName] nvarchar(128) NULL,
	[DatabaseName] nvarchar(128) NULL,
	[AuthenticationType] varchar(8) NULL,
	[UserOrLoginName] nvarchar(128) NULL,
	[ScriptName] nvarchar(256) NULL,
	[ScriptRelativePath] nvarchar(256) NULL,
	[ObjectName] nvarchar(256) NULL,
	[ObjectType] nvarchar(64) NULL,
	[ObjectVer] nvarchar(32) NULL,
	[DeploymentStartTime] datetime NULL,
	[DeploymentEndTime] datetime NULL,
	[HadErrors] bit NULL,
	[WasCancelled] bit NULL,
	[OriginalScript] nvarchar(max) NULL,
	[PostVariableScript] nvarchar(max) NULL,
	[VariableReplacements] nvarchar(max) NULL,
	[OutputMessages] nvarchar(max) NULL
);
GO

-- The version of this schema; the program accepts 3.
CREATE FUNCTION [dbo].[ufnGetVersion]()
RETURNS int
AS
BEGIN
	RETURN 3;
END
GO

-- 1 when the connected login may record runs (execute the procedures that write), else 0.
CREATE PROCEDURE [dbo].[uspCheckCHUserPermissions]
AS
SET NOCOUNT ON;
IF HAS_PERMS_BY_NAME('dbo.uspInsertPackageDeployment', 'OBJECT', 'EXECUTE') = 1
	AND HAS_PERMS_BY_NAME('dbo.uspUpdatePackageDeployment', 'OBJECT', 'EXECUTE') = 1
	AND HAS_PERMS_BY_NAME('dbo.uspInsertPackageDeploymentDetail', 'OBJECT', 'EXECUTE') = 1
	AND HAS_PERMS_BY_NAME('dbo.uspUpdatePackageDeploymentDetail', 'OBJECT', 'EXECUTE') = 1
	RETURN 1;
RETURN 0;
GO

CREATE PROCEDURE [dbo].[uspCheckDeploymentExists]
	@deploymentID varchar(64),
	@deploymentExists bit = NULL OUTPUT,
	@detailsExists bit = NULL OUTPUT
AS
SET NOCOUNT ON;
SET @deploymentExists = CASE WHEN EXISTS (SELECT * FROM [dbo].[PackageDeployments] WHERE [DeploymentID] = @deploymentID) THEN 1 ELSE 0 END;
SET @detailsExists = CASE WHEN EXISTS (SELECT * FROM [dbo].[PackageDeploymentDetails] WHERE [DeploymentID] = @deploymentID) THEN 1 ELSE 0 END;
RETURN 1;
GO

-- The start of a run.
CREATE PROCEDURE [dbo].[uspInsertPackageDeployment]
	@deploymentID varchar(64),
	@packageName nvarchar(256) = NULL,
	@packageVer nvarchar(32) = NULL,
	@packageFileName nvarchar(1024) = NULL,
	@environmentName nvarchar(128) = NULL,
	@deployedByWinUserName nvarchar(128) = NULL,
	@deployedByWinDomainName nvarchar(128) = NULL,
	@deployedFromMachineName nvarchar(128) = NULL,
	@deployedFromIPAddress nvarchar(64) = NULL,
	@deployedByCpaExec bit = NULL,
	@timeZoneName nvarchar(256) = NULL,
	@timeZoneOffset int = NULL,
	@deploymentStartTime datetime = NULL
AS
SET NOCOUNT ON;
INSERT INTO [dbo].[PackageDeployments] ([DeploymentID], [PackageName], [PackageVer], [PackageFileName], [EnvironmentName],
	[DeployedByWinUserName], [DeployedByWinDomainName], [DeployedFromMachineName], [DeployedFromIPAddress], [DeployedByCpaExec],
	[TimeZoneName], [TimeZoneOffset], [DeploymentStartTime])
VALUES (@deploymentID, @packageName, @packageVer, @packageFileName, @environmentName,
	@deployedByWinUserName, @deployedByWinDomainName, @deployedFromMachineName, @deployedFromIPAddress, @deployedByCpaExec,
	@timeZoneName, @timeZoneOffset, @deploymentStartTime);
RETURN 1;
GO

-- The end of a run: its outcome, the package it ran and the results it gathered.
CREATE PROCEDURE [dbo].[uspUpdatePackageDeployment]
	@deploymentID varchar(64),
	@deploymentEndTime datetime = NULL,
	@hadErrors bit = NULL,
	@wasCancelled bit = NULL,
	@environmentVariables ntext = NULL,
	@combineResultsStream ntext = NULL,
	@combineResultsZipStream varbinary(max) = NULL,
	@combinePackageStream ntext = NULL,
	@combinePackageZipStream varbinary(max) = NULL
AS
SET NOCOUNT ON;
UPDATE [dbo].[PackageDeployments]
SET [DeploymentEndTime] = @deploymentEndTime, [HadErrors] = @hadErrors, [WasCancelled] = @wasCancelled,
	[EnvironmentVariables] = @environmentVariables,
	[CombineResultsStream] = @combineResultsStream, [CombineResultsZipStream] = @combineResultsZipStream,
	[CombinePackageStream] = @combinePackageStream, [CombinePackageZipStream] = @combinePackageZipStream
WHERE [DeploymentID] = @deploymentID;
IF @@ROWCOUNT = 0
	RETURN 0;
RETURN 1;
GO

-- The start of a script's run on one database; hands back the detail's ID.
CREATE PROCEDURE [dbo].[uspInsertPackageDeploymentDetail]
	@deploymentID varchar(64),
	@serverName nvarchar(128) = NULL,
	@databaseName nvarchar(128) = NULL,
	@authenticationType varchar(8) = NULL,
	@userOrLoginName nvarchar(128) = NULL,
	@scriptName nvarchar(256) = NULL,
	@scriptRelativePath nvarchar(256) = NULL,
	@objectName nvarchar(256) = NULL,
	@objectType nvarchar(64) = NULL,
	@objectVer nvarchar(32) = NULL,
	@deploymentStartTime datetime = NULL,
	@originalScript ntext = NULL,
	@deploymentDetailID int = NULL OUTPUT
AS
SET NOCOUNT ON;
INSERT INTO [dbo].[PackageDeploymentDetails] ([DeploymentID], [ServerName], [DatabaseName], [AuthenticationType], [UserOrLoginName],
	[ScriptName], [ScriptRelativePath], [ObjectName], [ObjectType], [ObjectVer], [DeploymentStartTime], [OriginalScript])
VALUES (@deploymentID, @serverName, @databaseName, @authenticationType, @userOrLoginName,
	@scriptName, @scriptRelativePath, @objectName, @objectType, @objectVer, @deploymentStartTime, @originalScript);
SET @deploymentDetailID = SCOPE_IDENTITY();
RETURN 1;
GO

-- The end of a script's run on one database.
CREATE PROCEDURE [dbo].[uspUpdatePackageDeploymentDetail]
	@deploymentDetailID int,
	@postVariableScript ntext = NULL,
	@variableReplacements ntext = NULL,
	@deploymentEndTime datetime = NULL,
	@hadErrors bit = NULL,
	@wasCancelled bit = NULL,
	@outputMessages ntext = NULL
AS
SET NOCOUNT ON;
UPDATE [dbo].[PackageDeploymentDetails]
SET [PostVariableScript] = @postVariableScript, [VariableReplacements] = @variableReplacements, [DeploymentEndTime] = @deploymentEndTime,
	[HadErrors] = @hadErrors, [WasCancelled] = @wasCancelled, [OutputMessages] = @outputMessages
WHERE [DeploymentDetailID] = @deploymentDetailID;
IF @@ROWCOUNT = 0
	RETURN 0;
RETURN 1;
GO

-- The Change History window's list: the newest @topCount deployments (all where NULL) started between @startDate and
-- @endDate that match every filter given (the like filters carry their own %), and, where @getDetails is 1, a second
-- result with their details that match the database filters. The program finds the deployment of each detail by the
-- "Deployment ID" column of both results, and opens a detail's scripts from "Script Text" and "Script Text After
-- Variables" (the names of the ChangeHistory.DeploymentID, .ScriptText and .ScriptTextAfterVariableReplacement
-- settings).
CREATE PROCEDURE [dbo].[uspGetPackageDeployments]
	@topCount int = NULL,
	@startDate datetime = NULL,
	@endDate datetime = NULL,
	@sqlString nvarchar(256) = NULL,
	@serverName nvarchar(128) = NULL,
	@dbName nvarchar(128) = NULL,
	@environmentName nvarchar(128) = NULL,
	@sqlLoginName nvarchar(128) = NULL,
	@winUserName nvarchar(128) = NULL,
	@packageName nvarchar(256) = NULL,
	@packageFileName nvarchar(256) = NULL,
	@environmentVariableName nvarchar(256) = NULL,
	@machineName nvarchar(128) = NULL,
	@ipAddress nvarchar(64) = NULL,
	@clientWinUserName nvarchar(128) = NULL,
	@deploymentID nvarchar(64) = NULL,
	@getDetails int = 0
AS
SET NOCOUNT ON;
IF @topCount IS NULL
	SET @topCount = 2147483647;

SELECT TOP (@topCount) d.[DeploymentID] AS [Deployment ID], d.[PackageName] AS [Package Name], d.[PackageVer] AS [Package Version],
	d.[PackageFileName] AS [Package File Name], d.[EnvironmentName] AS [Environment Name],
	d.[DeploymentStartTime] AS [Start Time], d.[DeploymentEndTime] AS [End Time], d.[HadErrors] AS [Had Errors], d.[WasCancelled] AS [Was Cancelled],
	d.[DeployedByWinUserName] AS [Deployed By], d.[DeployedByWinDomainName] AS [Domain], d.[DeployedFromMachineName] AS [Machine Name],
	d.[DeployedFromIPAddress] AS [IP Address], d.[DeployedByCpaExec] AS [Deployed By cpaexec], d.[TimeZoneName] AS [Time Zone],
	d.[TimeZoneOffset] AS [Time Zone Offset], d.[EnvironmentVariables] AS [Environment Variables]
FROM [dbo].[PackageDeployments] d
WHERE (@startDate IS NULL OR d.[DeploymentStartTime] >= @startDate)
	AND (@endDate IS NULL OR d.[DeploymentStartTime] <= @endDate)
	AND (@deploymentID IS NULL OR d.[DeploymentID] = @deploymentID)
	AND (@environmentName IS NULL OR d.[EnvironmentName] LIKE @environmentName)
	AND (@environmentVariableName IS NULL OR d.[EnvironmentVariables] LIKE @environmentVariableName)
	AND (@packageName IS NULL OR d.[PackageName] LIKE @packageName)
	AND (@packageFileName IS NULL OR d.[PackageFileName] LIKE @packageFileName)
	AND (@machineName IS NULL OR d.[DeployedFromMachineName] LIKE @machineName)
	AND (@ipAddress IS NULL OR d.[DeployedFromIPAddress] LIKE @ipAddress)
	AND (@clientWinUserName IS NULL OR d.[DeployedByWinUserName] LIKE @clientWinUserName)
	AND ((@sqlString IS NULL AND @serverName IS NULL AND @dbName IS NULL AND @sqlLoginName IS NULL AND @winUserName IS NULL)
		OR EXISTS (SELECT * FROM [dbo].[PackageDeploymentDetails] x WHERE x.[DeploymentID] = d.[DeploymentID]
			AND (@sqlString IS NULL OR x.[OriginalScript] LIKE @sqlString OR x.[PostVariableScript] LIKE @sqlString)
			AND (@serverName IS NULL OR x.[ServerName] LIKE @serverName)
			AND (@dbName IS NULL OR x.[DatabaseName] LIKE @dbName)
			AND (@sqlLoginName IS NULL OR (x.[AuthenticationType] = 'SQL' AND x.[UserOrLoginName] LIKE @sqlLoginName))
			AND (@winUserName IS NULL OR (x.[AuthenticationType] = 'Windows' AND x.[UserOrLoginName] LIKE @winUserName))))
ORDER BY d.[DeploymentStartTime] DESC;

IF @getDetails = 1
	SELECT x.[DeploymentID] AS [Deployment ID], x.[DeploymentDetailID] AS [Detail ID], x.[ServerName] AS [Server Name],
		x.[DatabaseName] AS [Database Name], x.[AuthenticationType] AS [Authentication], x.[UserOrLoginName] AS [User or Login Name],
		x.[ScriptName] AS [Script Name], x.[ScriptRelativePath] AS [Script Path],
		x.[DeploymentStartTime] AS [Start Time], x.[DeploymentEndTime] AS [End Time], x.[HadErrors] AS [Had Errors], x.[WasCancelled] AS [Was Cancelled],
		x.[OriginalScript] AS [Script Text], x.[PostVariableScript] AS [Script Text After Variables],
		x.[VariableReplacements] AS [Variables], x.[OutputMessages] AS [Messages]
	FROM [dbo].[PackageDeploymentDetails] x
	WHERE x.[DeploymentID] IN (SELECT TOP (@topCount) d.[DeploymentID]
			FROM [dbo].[PackageDeployments] d
			WHERE (@startDate IS NULL OR d.[DeploymentStartTime] >= @startDate)
				AND (@endDate IS NULL OR d.[DeploymentStartTime] <= @endDate)
				AND (@deploymentID IS NULL OR d.[DeploymentID] = @deploymentID)
				AND (@environmentName IS NULL OR d.[EnvironmentName] LIKE @environmentName)
				AND (@environmentVariableName IS NULL OR d.[EnvironmentVariables] LIKE @environmentVariableName)
				AND (@packageName IS NULL OR d.[PackageName] LIKE @packageName)
				AND (@packageFileName IS NULL OR d.[PackageFileName] LIKE @packageFileName)
				AND (@machineName IS NULL OR d.[DeployedFromMachineName] LIKE @machineName)
				AND (@ipAddress IS NULL OR d.[DeployedFromIPAddress] LIKE @ipAddress)
				AND (@clientWinUserName IS NULL OR d.[DeployedByWinUserName] LIKE @clientWinUserName)
				AND ((@sqlString IS NULL AND @serverName IS NULL AND @dbName IS NULL AND @sqlLoginName IS NULL AND @winUserName IS NULL)
					OR EXISTS (SELECT * FROM [dbo].[PackageDeploymentDetails] y WHERE y.[DeploymentID] = d.[DeploymentID]
						AND (@sqlString IS NULL OR y.[OriginalScript] LIKE @sqlString OR y.[PostVariableScript] LIKE @sqlString)
						AND (@serverName IS NULL OR y.[ServerName] LIKE @serverName)
						AND (@dbName IS NULL OR y.[DatabaseName] LIKE @dbName)
						AND (@sqlLoginName IS NULL OR (y.[AuthenticationType] = 'SQL' AND y.[UserOrLoginName] LIKE @sqlLoginName))
						AND (@winUserName IS NULL OR (y.[AuthenticationType] = 'Windows' AND y.[UserOrLoginName] LIKE @winUserName))))
			ORDER BY d.[DeploymentStartTime] DESC)
		AND (@sqlString IS NULL OR x.[OriginalScript] LIKE @sqlString OR x.[PostVariableScript] LIKE @sqlString)
		AND (@serverName IS NULL OR x.[ServerName] LIKE @serverName)
		AND (@dbName IS NULL OR x.[DatabaseName] LIKE @dbName)
		AND (@sqlLoginName IS NULL OR (x.[AuthenticationType] = 'SQL' AND x.[UserOrLoginName] LIKE @sqlLoginName))
		AND (@winUserName IS NULL OR (x.[AuthenticationType] = 'Windows' AND x.[UserOrLoginName] LIKE @winUserName))
	ORDER BY x.[DeploymentStartTime] DESC, x.[DeploymentDetailID];
RETURN 1;
GO

-- The package a deployment ran, as text or as gzip data.
CREATE PROCEDURE [dbo].[uspGetPackageByDeploymentID]
	@deploymentID varchar(64)
AS
SET NOCOUNT ON;
SELECT [DeploymentID], [CombinePackageStream], [CombinePackageZipStream]
FROM [dbo].[PackageDeployments]
WHERE [DeploymentID] = @deploymentID;
RETURN 1;
GO

-- The results (a .cre file) a deployment gathered, as text or as gzip data.
CREATE PROCEDURE [dbo].[uspGetCreByDeploymentID]
	@deploymentID varchar(64)
AS
SET NOCOUNT ON;
SELECT [DeploymentID], [CombineResultsStream], [CombineResultsZipStream]
FROM [dbo].[PackageDeployments]
WHERE [DeploymentID] = @deploymentID;
RETURN 1;
GO
