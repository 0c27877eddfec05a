/* Version: 1.0.010110 */
CREATE TABLE Info (Version nvarchar(20) NOT NULL, Upgrade ntext, Time datetime)
GO
CREATE TABLE History (ID int IDENTITY(1,1) PRIMARY KEY, Number nvarchar(100), Time datetime NOT NULL, FullName nvarchar(200), BirthDate datetime, Age int, ExpirationDate datetime, JurisdictionCode nvarchar(10), PostalCode nvarchar(20), City nvarchar(100), Address nvarchar(200), Gender nvarchar(10), Comments nvarchar(1000), Phone nvarchar(30), Email nvarchar(100), GroupName nvarchar(100), DateAssigned datetime, GroupComment nvarchar(1000), Interest nvarchar(100), SignatureFileName nvarchar(260), PictureFileName nvarchar(260))
GO
CREATE INDEX IX_History_Number ON History (Number)
GO
CREATE INDEX IX_History_Time ON History (Time)
/* Version: 1.32.80812 */
CREATE TABLE Licenses (ID int IDENTITY(1,1) PRIMARY KEY, Number nvarchar(30) NOT NULL, JurisdictionCode nvarchar(30), Phone nvarchar(30), Email nvarchar(100), LastVisitDate datetime)
GO
CREATE INDEX IX_Licenses_Number ON Licenses (Number, JurisdictionCode)
