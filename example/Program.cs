// The library's start: boots on a database file and runs a few jobs.
using System;
using System.IO;
using ValtaTo.BusinessLayer;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;

// Deleting the file first gives every run an empty database, so the workspace names added below
// never clash with an earlier run; File.Delete does nothing when the file is missing.
var database = Path.Combine(Path.GetTempPath(), "valtato-example.db");
File.Delete(database);
Console.WriteLine("boot: " + AppSettingBL.InitializeApplication(database));
var user = new DTO_User { UserId = 1, UserName = "ada", Email = "ada@localhost", RoleId = 2 };
// The response is kept because its DashBoardId is where the report goes below; the second
// workspace's response is not needed and is dropped.
var sales = DashBoardBL.AddNewDashBoard("Sales", "Monthly sales", (int)PrivacyLock.SystemWide, user);
DashBoardBL.AddNewDashBoard("Stock", "Stock levels", (int)PrivacyLock.OnlyMe, user);
// Db.Insert appends a last_insert_rowid query, so report holds the id of the new VisualUnit row
// and can be passed straight to AddVisualUnitToDashBoard.
int report = Db.Insert("INSERT INTO VisualUnit(Name, Description, Type, Definition, OwnerId) VALUES(@p0, @p1, 'Table', 'SELECT * FROM DashBoard', 1)", "Workspaces", "All workspaces");
Console.WriteLine("add report: " + DashBoardDetailBL.AddVisualUnitToDashBoard(report, sales.DashBoardId, user).Success);
foreach (var vu in DashBoardBL.GetDashBoardVisualUnitList(sales.DashBoardId, user))
    Console.WriteLine("report on Sales: " + vu.Name);
Console.WriteLine("parameter: " + BusinessParameterBL.AddNewBusinessParameter(new DTO_BusinessParameter { Name = "Rate", DataType = "Number", Value = "1.5" }, user));
Console.WriteLine("case: " + AP_StatCaseManagerBL.AddUpdateStatCase(new DTO_AP_StatCase { Status = "New", PatientName = "Doe" }, user).CaseId);
Console.WriteLine("audit id: " + AuditBL.AddAudit(user, AuditType.SignIn, "example"));
