/* Version: 1.0.010110 */
CREATE TABLE Info (Version nvarchar(20) NOT NULL, Upgrade ntext, Time datetime)
GO
CREATE TABLE Groups (ID bigint IDENTITY(1,1) PRIMARY KEY, Name nvarchar(100) NOT NULL)
GO
CREATE TABLE Members (ID bigint IDENTITY(1,1) PRIMARY KEY, DLID nvarchar(100) NOT NULL, FullName nvarchar(200), Comments nvarchar(1000), Time datetime)
GO
CREATE TABLE Relations (ID bigint IDENTITY(1,1) PRIMARY KEY, MemberID bigint NOT NULL, GroupID bigint NOT NULL)
/* Version: 1.32.160812 */
ALTER TABLE Members ADD GroupID bigint
GO
CREATE INDEX IX_Members_DLID ON Members (DLID)
/* Version: 1.46.200913 */
CREATE TABLE AlertTypes (ID int IDENTITY(1,1) PRIMARY KEY, Name nvarchar(20) NOT NULL)
GO
CREATE TABLE Alerts (ID bigint IDENTITY(1,1) PRIMARY KEY, FirstName nvarchar(100), LastName nvarchar(100), TypeID int NOT NULL)
GO
INSERT INTO AlertTypes (Name) VALUES ('VIP')
GO
INSERT INTO AlertTypes (Name) VALUES ('Banned')
