// Tests of each part of the business layer and of the rules and error paths it rests on.
// Cloud and mail tests need the local services that .ci/run starts (S3Url, SmtpPort below).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using ValtaTo.BusinessLayer;
using ValtaTo.BusinessLayer.ClientsideEventsPS;
using ValtaTo.BusinessLayer.Utils.FoundationsRequest;
using ValtaTo.CommonPlatform;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BusinessLayerTests
{
    static readonly DTO_User Ada = new DTO_User { UserId = 1, UserName = "ada", Email = "ada@localhost", RoleId = 2 };
    static readonly DTO_User Bob = new DTO_User { UserId = 2, UserName = "bob", Email = "bob@localhost", RoleId = 1 };
    /// <summary>
    /// The boot result is stored here and checked inside a test, so a failed boot shows as a
    /// failing test and not as an error in the type initializer.
    /// </summary>
    static readonly bool Booted;

    /// <summary>
    /// Runs once before the first test, and every test shares the database it creates; that shared
    /// state is why parallel test runs are turned off above. The file name carries a new Guid, so
    /// each run starts from an empty database.
    /// </summary>
    static BusinessLayerTests()
    {
        var db = Path.Combine(Path.GetTempPath(), "valtato-tests-" + Guid.NewGuid() + ".db");
        Booted = AppSettingBL.InitializeApplication(db);
        AppSettingBL.CheckAndUpdateAppSetting("SmtpHost", "127.0.0.1");
        // The environment variable lets the mail port be chosen from outside; 2525 is used when it
        // is unset.
        AppSettingBL.CheckAndUpdateAppSetting("SmtpPort", Environment.GetEnvironmentVariable("SMTP_PORT") ?? "2525");
        // The cloud configuration is stored as JSON text under one setting, the form CloudTransfer
        // parses back with JObject.Parse.
        AppSettingBL.CheckAndUpdateAppSetting("CloudConfiguration", new JObject { ["provider"] = "S3", ["bucket"] = "valtato", ["accessKey"] = "test", ["secretKey"] = "test",
            ["serviceUrl"] = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("S3_PORT") ?? "5055") }.ToString());
        // Seeds three users: ada with role 2, and bob and cy with role 1. Later tests depend on
        // these roles and on this count.
        Db.Execute("INSERT INTO AppUser(UserId, UserName, RoleId) VALUES(1, 'ada', 2), (2, 'bob', 1), (3, 'cy', 1)");
    }

    /// <summary>
    /// Adds a report owned by user 1 and returns its new id; the default query SELECT 1 suits tests
    /// that never run the report.
    /// </summary>
    static int Report(string name, string sql = "SELECT 1") =>
        Db.Insert("INSERT INTO VisualUnit(Name, Description, Type, Definition, OwnerId) VALUES(@p0, 'd', 'Table', @p1, 1)", name, sql);

    [Fact]
    public void BootRunsEveryInitialize()
    {
        Assert.True(Booted);
        AppSettingBL.WaitForCriticalBootStrap();
        // The WaitForCriticalBootStrap call has to come first, so these checks see the boot's work
        // finished.
        Assert.True(AP_StatCaseManagerBL.Initialize("x"));
        Assert.NotNull(DashBoardBL.Validation_err_message_hints);
        var database = Db.ConnectionString;
        // A path in a missing directory is expected to make boot return false.
        Assert.False(AppSettingBL.InitializeApplication("/nonexistent-dir/x.db"));
        // Restores the connection string after the failed boot so that later tests still reach the
        // shared database.
        Db.ConnectionString = database;
    }

    [Fact]
    public void SettingsCultureLogAndFeatures()
    {
        AppSettingBL.CheckAndUpdateAppSetting("Greeting", "hi");
        // Changes the row directly, without going through the settings class.
        Db.Execute("UPDATE AppSetting SET Value = 'changed' WHERE Name = 'Greeting'");
        // The old value is still expected here, so plain reads come from a cache; FORCE_UPDATE
        // makes the next read go back to the table.
        Assert.Equal("hi", AppSettingBL.GetAppSetting("Greeting", "none"));
        Assert.Equal("changed", AppSettingBL.GetAppSetting("Greeting", "none", AppSettingBL.FORCE_UPDATE));
        Assert.Equal("none", AppSettingBL.GetAppSetting("Missing", "none"));
        AppSettingBL.CheckAndUpdateAppSetting("Culture", "no-such-culture-xx");
        // An unknown culture name is expected to fall back to the invariant culture.
        Assert.Equal(System.Globalization.CultureInfo.InvariantCulture, AppSettingBL.SafeConfiguredCulture);
        // Clears the culture again so that later tests do not run with the bad name.
        AppSettingBL.CheckAndUpdateAppSetting("Culture", "");
        AppSettingBL.CheckAndUpdateAppSetting("EnabledFeatures", "AutoTest, bogus,StatPortal");
        // The unknown name is expected to be skipped and the spaces trimmed, with the remaining
        // features kept in their given order.
        Assert.Equal(new[] { ValtaTo.Utilities.FoundationsFeatures.AutoTest, ValtaTo.Utilities.FoundationsFeatures.StatPortal }, AppSettingBL.getEnabledFeatures());
        Assert.Equal("INFO", AppSettingBL.GetLog4netConfigurations().LogLevel);
    }

    [Fact]
    public void Workspaces()
    {
        var added = DashBoardBL.AddNewDashBoard("Team", "Shared", (int)PrivacyLock.MyUsersAndMe, Ada);
        Assert.True(added.Success);
        Assert.Equal("Team", DashBoardBL.GetDashBoard(0, added.DashBoardGuid).Name);
        // The test expects the workspace with level MyUsersAndMe to count 3 users.
        Assert.Equal(3, DashBoardBL.GetSharedUsersByRoles(added.DashBoardId, Bob));
        // Bob detaches his own copy of Ada's workspace; the copy cannot be detached again, and the
        // owner cannot detach the original.
        var detached = DashBoardBL.DetachDashBoard(added.DashBoardId, Bob);
        Assert.True(detached.Success);
        Assert.Equal(DashBoardBL.ERR_DETACHED_WORKSPACE_NOT_ALLOWED, DashBoardBL.DetachDashBoard(detached.DashBoardId, Ada).Message);
        Assert.Equal(DashBoardBL.ERR_INVALID_DETACH_REQUEST, DashBoardBL.DetachDashBoard(added.DashBoardId, Ada).Message);
        // Bob is refused when he edits Ada's workspace.
        Assert.Equal(DashBoardBL.ERR_EDITDASHBOARD_WORKSPACE_NOT_ALLOWED, DashBoardBL.EditDashBoard(new DTO_DashBoard { Id = added.DashBoardId, Name = "X", Description = "Y", PrivacyLock = PrivacyLock.OnlyMe }, Bob).Message);
        // The out argument reports the privacy level the deleted workspace had, and the single
        // result is for that workspace.
        var result = DashBoardBL.DeleteDashBoard(added.DashBoardId, DeleteMode.WorkspaceOnly, out var privacy, Ada);
        Assert.True(result.Single().Success);
        Assert.Equal(PrivacyLock.MyUsersAndMe, privacy);
        // A second delete of the same id is expected to report that the workspace was not found.
        Assert.Equal(DashBoardBL.ERR_WORKSPACE_NOT_FOUND, DashBoardBL.DeleteDashBoard(added.DashBoardId, DeleteMode.WorkspaceOnly, out _, Ada).Single().Message);
    }

    [Fact]
    public void WorkspaceValidation()
    {
        // Level 1 is OnlyMe; the second add with the same name for the same user is then refused
        // as a duplicate.
        Assert.True(DashBoardBL.AddNewDashBoard("Dup", "d", 1, Ada).Success);
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_DUPLICATE_WORKSPACE_NAME, DashBoardBL.AddNewDashBoard("Dup", "d", 1, Ada).Message);
        // A name made only of blanks counts as empty.
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_WORKSPACE_NAME_EMPTY, DashBoardBL.AddNewDashBoard(" ", "d", 1, Ada).Message);
        // Each length check uses a text one character over its limit: 101 characters for the name
        // and 501 for the description.
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_WORKSPACE_NAME_TOO_LONG, DashBoardBL.AddNewDashBoard(new string('a', DashBoardDAL.MAX_NAME_LENGTH + 1), "d", 1, Ada).Message);
        // The angle brackets make this name fail the special-character check.
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_WORKSPACE_NAME_CONTAINS_SPECIAL_CHARS, DashBoardBL.AddNewDashBoard("a<b>", "d", 1, Ada).Message);
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_WORKSPACE_DESCRIPTION_EMPTY, DashBoardBL.AddNewDashBoard("Ok", "", 1, Ada).Message);
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_WORKSPACE_DESCRIPTION_TOO_LONG, DashBoardBL.AddNewDashBoard("Ok", new string('d', DashBoardDAL.MAX_DESCRIPTION_LENGTH + 1), 1, Ada).Message);
        // The value 4 is outside the PrivacyLock values 1 to 3.
        Assert.Equal(DashBoardBL.VALIDATION_FAILED_WORKSPACE_ACCESS_LEVEL_INVALID_VAL, DashBoardBL.AddNewDashBoard("Ok", "d", 4, Ada).Message);
    }

    [Fact]
    public void ReportsOnAWorkspace()
    {
        var dash = DashBoardBL.AddNewDashBoard("Reports", "d", 3, Ada).DashBoardId;
        int first = Report("First"), second = Report("Second");
        Assert.True(DashBoardDetailBL.AddVisualUnitToDashBoard(first, dash, Ada).Success);
        Assert.True(DashBoardDetailBL.AddVisualUnitToDashBoard(second, dash, Ada).Success);
        // Adding a report that is already on the workspace is expected to fail.
        Assert.False(DashBoardDetailBL.AddVisualUnitToDashBoard(second, dash, Ada).Success);
        // Bob does not own the workspace, so he is refused.
        Assert.Equal(DashBoardBL.ERR_WORKSPACE_UNAUTHORISED_ACCESS, DashBoardDetailBL.AddVisualUnitToDashBoard(first, dash, Bob).Message);
        DashBoardBL.ReorderDashBoardVUs(new DTO_ReorderDashBoardVUs { DashBoardId = dash, VisualUnitIds = new List<int> { second, first } }, Ada);
        var units = DashBoardBL.GetDashBoardVisualUnits(dash, Ada);
        // The reorder above put Second before First, and the list follows that order.
        Assert.Equal(new[] { "Second", "First" }, units.Select(u => u.Name));
        // With the third argument set to true, the list is expected to come back without the
        // report definitions.
        Assert.Null(DashBoardBL.GetDashBoardVisualUnitList(dash, Ada, true)[0].Definition);
        // Listing the reports above is expected to mark the workspace as cached;
        // ClearDashboardCache resets the flag.
        Assert.True(DashBoardBL.GetDashBoard(dash).IsCached);
        DashBoardBL.ClearDashboardCache(dash);
        Assert.False(DashBoardBL.GetDashBoard(dash).IsCached);
        // A reorder list that leaves out one of the workspace's reports is expected to throw.
        Assert.Throws<InvalidOperationException>(() => DashBoardBL.ReorderDashBoardVUs(new DTO_ReorderDashBoardVUs { DashBoardId = dash, VisualUnitIds = new List<int> { first } }, Ada));
        Assert.True(DashBoardBL.LockAllReports(units));
        // Locking an empty report list is expected to return false.
        Assert.False(DashBoardBL.LockAllReports(new List<DTO_VisualUnit>()));
        var copies = DashBoardDetailBL.DetachVisualUnit(units, DashBoardBL.GetDashBoard(dash), Bob);
        // Bob's detach is expected to make one saved copy for each of the two reports, with user
        // id 2.
        Assert.Equal(2, copies.Count(c => c.Id > 0 && c.UserId == 2));
        Assert.True(DashBoardDetailBL.RemoveVisualUnitFromDashBoard(first, dash, Ada, true).Success);
        // Removes the second report by its id, which leaves the workspace with no reports.
        DashBoardDetailBL.DeleteDashBoardDetailList(new List<int> { second });
        Assert.Empty(DashBoardBL.GetDashBoardVisualUnitList(dash, Ada));
    }

    [Fact]
    public void BusinessParameters()
    {
        // On success the add returns the parameter's Guid; on failure it returns an error text in
        // its place.
        var guid = BusinessParameterBL.AddNewBusinessParameter(new DTO_BusinessParameter { Name = "Limit", DataType = "Number", Value = "2.5" }, Ada);
        var bp = BusinessParameterBL.GetBusinessParameter(guid, Ada).Single();
        Assert.Equal("2.5", BusinessParameterBL.ConvertBPValue(bp));
        // The value abc cannot be read as a Number, so the add is refused.
        Assert.Equal(BusinessParameterBL.ERR_UNABLE_TO_ADD_NEW_PARAMETER, BusinessParameterBL.AddNewBusinessParameter(new DTO_BusinessParameter { Name = "Bad", DataType = "Number", Value = "abc" }, Ada));
        bp.Value = "true";
        bp.DataType = "Boolean";
        // Switches the parameter to Boolean; on success the edit returns the same Guid.
        Assert.Equal(guid, BusinessParameterBL.EditBusinessParameter(bp, Ada));
        Assert.Contains(BusinessParameterBL.GetBusinessParametersList("Boolean", Ada), p => p.Guid == guid);
        // Reading back by numeric id, the Boolean value true comes out as True, the way a bool is
        // written as text.
        Assert.Equal("True", BusinessParameterBL.ConvertBPValue(BusinessParameterBL.GetBusinessParameterById(bp.Id)));
        Assert.True(BusinessParameterBL.DeleteBusinessParameter(guid, Ada).Success);
        // Once the parameter is gone, a second delete fails.
        Assert.False(BusinessParameterBL.DeleteBusinessParameter(guid, Ada).Success);
    }

    [Fact]
    public void AuditTrail()
    {
        // User 42 is not among the seeded users; the audit row keeps the name and id passed in.
        var user = new DTO_User { UserId = 42, UserName = "auditor" };
        Assert.True(AuditBL.AddAudit(user, AuditType.SignIn, "in", "s1") > 0);
        // The sign-out is matched to the sign-in through session s1, and the call returns a row id
        // above 0.
        Assert.True(AuditBL.AuditExtendSessionorSignout(new DTO_Audit { AuditType = AuditType.SignOut, SessionId = "s1" }, user) > 0);
        var rows = AuditBL.GetAuditData(new DTO_AuditFilter { UserId = 42, AuditType = AuditType.SignOut }, user);
        Assert.Equal("SignOut", rows.Single().Message);
        Assert.Equal("auditor (42)", rows.Single().UserName);
        // A FromDate one day ahead is expected to leave out every row.
        Assert.Empty(AuditBL.GetAuditData(new DTO_AuditFilter { UserId = 42, FromDate = DateTime.UtcNow.AddDays(1) }, user));
    }

    [Fact]
    public void ActivityAndMetadata()
    {
        // The activity is queued and written later, so the loop below waits up to 50 rounds of 100
        // ms, which is 5 seconds.
        AuditBL.AddActivity("127.0.0.1", 7, ActivityType.API_Access, "queued", TimeSpan.FromMilliseconds(5));
        for (int i = 0; i < 50 && Db.Scalar("SELECT 1 FROM Activity WHERE Message = 'queued'") == null; i++)
            Thread.Sleep(100);
        Assert.NotNull(Db.Scalar("SELECT 1 FROM Activity WHERE Message = 'queued'"));
        // Adds a row 40 days old, which the cleanup is expected to remove.
        Db.Execute("INSERT INTO Activity(Message, CreatedOn) VALUES('old', @p0)", DateTime.UtcNow.AddDays(-40));
        Assert.True(AuditBL.CleanupActivityLogsTable());
        Assert.Null(Db.Scalar("SELECT 1 FROM Activity WHERE Message = 'old'"));
        AuditBL.InsertMetadatadetailsForActivity();
        AuditBL.InsertMetadatadetailsForActivity();
        // COUNT returns a long, which is why 2L is compared; after two calls the test expects 2
        // sets and 6 columns with a metadata id.
        Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM MetaDataDrillThruSet"));
        Assert.Equal(6L, Db.Scalar("SELECT COUNT(*) FROM MetaDataDrillThruColumn WHERE mdtcMetaDataId > 0"));
        Assert.True(AuditBL.CreateMetaDataTableRelation(new DTO_MetaDataTableRelation { mdtrFromTable = "Activity", mdtrToTable = "AppUser" }).mdtrId > 0);
    }

    [Fact]
    public void AutomatedTestRuns()
    {
        // One report reads the three seeded users, and the other queries a missing table so that
        // it fails.
        int good = Report("Good", "SELECT * FROM AppUser"), bad = Report("Bad", "SELECT * FROM NoSuchTable");
        var request = new DTO_AutoTest { RunName = "nightly", VisualUnitIds = new List<int> { good, bad } };
        AutoTestBL.RunQATool(request, 0, 1).Wait();
        // With one report failed, the whole run is expected to end as Failed, and its id is stored
        // in GlobalRunId.
        Assert.Equal(AutoTestStatus.Failed, request.Status);
        Assert.Equal(AutoTestBL.GlobalRunId, request.RunId);
        var run = AutoTestBL.GetRunDetailsWithId(request.RunId, true);
        Assert.Equal(new[] { AutoTestStatus.Completed, AutoTestStatus.Failed }, run.ReportMappings.Select(m => m.Status));
        // The mappings follow the request order, and the good report's three rows show as 3 rows.
        Assert.Equal("3 rows", run.ReportMappings[0].Message);
        Assert.Equal("nightly", AutoTestBL.GetAllRunDetails(1).Single().RunName);
        var again = new DTO_AutoTest { RunName = "nightly" };
        AutoTestBL.RunQATool(again, 0, 1).Wait();
        // A second run with the same name is refused.
        Assert.Equal(AutoTestBL.RUN_NAME_NOT_UNIQUE, again.Message);
        var empty = new DTO_AutoTest { RunName = " " };
        // A blank run name is expected to log nothing, return 0 and set the message.
        Assert.Equal(0, AutoTestBL.LogRunDetails(1, OperationType.Insert, 0, AutoTestStatus.Running, empty));
        Assert.Equal(AutoTestBL.RUN_NAME_EMPTY, empty.Message);
        // Marks the first run as Running so that the next run is blocked.
        AutoTestBL.UpdateRunDetail(request.RunId, AutoTestStatus.Running);
        var blocked = new DTO_AutoTest { RunName = "other" };
        AutoTestBL.RunQATool(blocked, 0, 1).Wait();
        Assert.Equal(AutoTestBL.AUTOTEST_RUNNING, blocked.Message);
        // Sets the run back to Failed so that later runs are not blocked.
        AutoTestBL.UpdateRunDetail(request.RunId, AutoTestStatus.Failed);
    }

    [Fact]
    public void DimensionsAndDataMapper()
    {
        // Sets up a three-row Color table, dimension 10 with Id as its key and a pulldown query on
        // Name, and two mapper tools, one of which names a key field that does not exist.
        Db.Execute("CREATE TABLE Color(Id INTEGER PRIMARY KEY, Name TEXT, Code TEXT); INSERT INTO Color(Name, Code) VALUES('red', 'R'), ('green', 'G'), ('blue', 'B');"
            + "INSERT INTO AppDimension(Id, Guid, Name, TableName) VALUES(10, 'dim-color', 'Colors', 'Color');"
            + "INSERT INTO AppDimensionField(AppDimensionId, Name, IsPrimaryKey, PulldownSQL) VALUES(10, 'Id', 1, NULL), (10, 'Name', 0, 'SELECT Code, Name FROM Color'), (10, 'Code', 0, NULL);"
            + "INSERT INTO DataMapperTool(Name, Configuration) VALUES('recode', '{\"dimension\":\"Color\",\"keyField\":\"Name\",\"valueField\":\"Code\"}'), ('broken', '{\"dimension\":\"Color\",\"keyField\":\"Nope\"}')");
        // Page 2 with a page size of 2 holds only the third row, blue, while TotalRows still
        // counts all 3.
        var page = AppDimensionBL.GetAppDimensionValues("dim-color", Ada, 2, 2);
        Assert.Equal(3, page.TotalRows);
        Assert.Equal("blue", page.Rows.Single()["Name"]);
        Assert.Equal(AppDimensionBL.ERR_GETTING_DIMENSION_VALUES, AppDimensionBL.GetAppDimensionValues("nope", Ada, 1, 2).Message);
        // The row is added without an Id, so it gets Id 4, which the edit below uses as its key.
        Assert.True(AppDimensionBL.AddAppDimensionRow(new DTO_EditAppDimensionRow { AppDimensionGuid = "dim-color", Values = new List<KeyValueItem> { new KeyValueItem { Key = "Name", Value = "black" }, new KeyValueItem { Key = "Code", Value = "K" } } }, Ada).Success);
        Assert.True(AppDimensionBL.EditAppDimensionRow(new DTO_EditAppDimensionRow { AppDimensionGuid = "dim-color", Values = new List<KeyValueItem> { new KeyValueItem { Key = "Id", Value = "4" }, new KeyValueItem { Key = "Code", Value = "BK" } } }, Ada).Success);
        Assert.Equal("BK", AppDimensionBL.GetAppDimensionRow(new DTO_AppDimensionRow { AppDimensionGuid = "dim-color", Key = 4 }, Ada).Row.Code);
        // Bl matches part of both blue and black, so the filter returns 2 rows.
        var filtered = AppDimensionBL.FilterAppDimensionValues(new DTO_FilterAppDimensionValues { AppDimensionGuid = "dim-color", Filters = new List<KeyValueItem> { new KeyValueItem { Key = "Name", Value = "bl" } } }, Ada);
        Assert.Equal(2, filtered.TotalRows);
        // A field name holding a semicolon is expected to be rejected and not used in the query.
        Assert.Equal(AppDimensionBL.ERR_FILTERING_DIMENSION, AppDimensionBL.FilterAppDimensionValues(new DTO_FilterAppDimensionValues { AppDimensionGuid = "dim-color", Filters = new List<KeyValueItem> { new KeyValueItem { Key = "Name; DROP", Value = "x" } } }, Ada).Message);
        // The pulldown query returns one pair per Color row, so the four colours give 4 values.
        Assert.Equal(4, AppDimensionBL.GetAppDimensionFieldPulldownValues(new DTO_AppDimensionFieldPulldownValuesRequest { AppDimensionGuid = "dim-color", FieldName = "Name" }, Ada).Values.Count);
        Assert.Equal(2, AppDimensionBL.getAllDataMapperTools(Ada).Count);
        var mapped = AppDimensionBL.DataMapperAction(new DTO_keyValues { key = "recode", values = new List<KeyValueItem> { new KeyValueItem { Key = "red", Value = "RR" } } }, Ada);
        // The recode changes the Code of the red row, so one row is affected.
        Assert.Equal(1, (int)mapped.RowsAffected);
        Assert.Equal(AppDimensionBL.ERR_INVALID_DATAMAPPERTOOL_CONFIGURATION, (string)AppDimensionBL.DataMapperAction(new DTO_keyValues { key = "broken", values = new List<KeyValueItem>() }, Ada).Message);
        AppDimensionBL.DisableDimension("Colors");
        // The dimension is disabled by name and then drops out of the list.
        Assert.DoesNotContain(AppDimensionBL.GetAppDimensions(Ada), d => d.Name == "Colors");
    }

    [Fact]
    public void AdminTools()
    {
        // The tool is limited to role 2, and its script has a single @Role marker.
        int tool = Db.Insert("INSERT INTO AdminTool(Guid, Name, RoleId, Script) VALUES('tool-users', 'Users by role', 2, 'SELECT UserName FROM AppUser WHERE RoleId = @Role ORDER BY UserName')");
        Db.Execute("INSERT INTO AdminToolParameter(AdminToolId, Name, DefaultValue) VALUES(@p0, 'Role', '1')", tool);
        var got = AdminToolBL.GetAdminTool("tool-users", Ada).AdminTool;
        Assert.Equal("Role", got.Parameters.Single().Key);
        // Bob has role 1, so he can neither fetch this tool nor see it in his list.
        Assert.Equal(AdminToolBL.ERR_UNABLE_TO_GET_PARAMETER, AdminToolBL.GetAdminTool("tool-users", Bob).Message);
        Assert.Empty(AdminToolBL.GetAdminTools(Bob));
        var run = AdminToolBL.RunAdminTool(new DTO_AdminTool { Guid = "tool-users", Parameters = got.Parameters, Filter = "C" }, Ada);
        // The Role value 1 selects bob and cy, and the filter C keeps only cy; Data holds one
        // result set with that one row.
        Assert.Equal("cy", run.Data.Single().Single()["UserName"]);
        Assert.False(AdminToolBL.RunAdminTool(new DTO_AdminTool { Guid = "tool-users", Parameters = got.Parameters }, Bob).Success);
        // An empty parameter list leaves @Role with no value, so the run fails with the parameter
        // error.
        Assert.Equal(AdminToolBL.ERR_UNABLE_TO_GET_PARAMETER, AdminToolBL.RunAdminTool(new DTO_AdminTool { Guid = "tool-users", Parameters = new List<KeyValueItem>() }, Ada).Message);
    }

    [Fact]
    public void StatCases()
    {
        // Saves a PSFS form whose symptoms are given out of order; the returned row id is then
        // used to look up the case's text id.
        int rowId = AP_StatCaseManagerBL.SaveCase(new List<KeyValueItem> { new KeyValueItem { Key = "Symptoms", Value = "3,1" }, new KeyValueItem { Key = "Bp", Value = "120" } }, Ada, "PSFS");
        var source = AP_StatCaseManagerBL.GetStatCase(new DTO_AP_StatCase { Id = rowId }, Ada).CaseId;
        Assert.True(AP_StatCaseManagerBL.IsExistPSFS(source));
        var target = AP_StatCaseManagerBL.AddUpdateStatCase(new DTO_AP_StatCase { Status = "Open" }, Ada, true, true).CaseId;
        // The test expects no row in CaseOutQueue for a case added with both flags set to true.
        Assert.Null(Db.Scalar("SELECT 1 FROM CaseOutQueue WHERE CaseId = @p0", target));
        AP_StatCaseManagerBL.SaveCaseNote(new DTO_NTSPCaseNote { CaseId = source, NoteType = "Provider", Note = "seen" });
        AP_StatCaseManagerBL.SaveCaseNote(new DTO_NTSPCaseNote { CaseId = target, NoteType = "Other", Note = "x" });
        Assert.True(AP_StatCaseManagerBL.LinkCaseToParent(target, source, Ada));
        // After the link, the target's notes are expected to include its parent's note, for a
        // total of 2.
        Assert.Equal(2, AP_StatCaseManagerBL.GetCaseNotes(target, null, true).Count);
        Assert.Equal(2, AP_StatCaseManagerBL.GetProviderNotes(source, new List<string> { "Provider", "Other" }).Count);
        Assert.True(AP_StatCaseManagerBL.MergeCases(source, target, Ada));
        // After the merge, the target carries the source's symptoms, expected in sorted order as 1
        // and 3.
        Assert.Equal(new[] { 1, 3 }, AP_StatCaseManagerBL.GetCaseSymptoms(target));
        Assert.Equal("120", AP_StatCaseManagerBL.GetCaseDetails(target, "PSFS").Single(i => i.Key == "Bp").Value);
        Assert.Single(AP_StatCaseManagerBL.GetCaseNotes(target, new List<string> { "Provider" }));
        Assert.False(AP_StatCaseManagerBL.MergeCases("unknown", target, Ada));
        // Both an unknown source case and a link from a case to itself are refused.
        Assert.False(AP_StatCaseManagerBL.LinkCaseToParent(target, target, Ada));
        Assert.NotEqual(AP_StatCaseManagerBL.GenerateCaseId(), AP_StatCaseManagerBL.GenerateCaseId());
    }

    [Fact]
    public void StatCaseFormAndElements()
    {
        // Seeds one PSFS element with markup in its text and two NTSP elements.
        Db.Execute("INSERT INTO UIElement(Form, Hint, Key, Value) VALUES('PSFS', 1, 'Bp', 'Blood <pressure>'), ('NTSP', 2, 'A', 'a'), ('NTSP', 3, 'B', 'b')");
        Assert.Equal(2, AP_StatCaseManagerBL.GetNTSPUI_ElementList().ElementLists.Count);
        AP_StatCaseManagerBL.AddUpdateStatCase(new DTO_AP_StatCase { SiteCode = "S9", Status = "New" }, Ada);
        var vu = new DTO_VisualUnit { Id = 5, Name = "Cases & more", PrivacyLock = PrivacyLock.SystemWide };
        // Site S9 matches the case added just above, and one case fits in a page of 5, so there is
        // 1 page.
        var panel = AP_StatCaseManagerBL.RunStatCase_Form(vu, Ada, new RunActivePanelWithId { sitecode = "S9", pageSize = 5 });
        Assert.Equal(1, panel.totalPages);
        // Element text and the report name are expected to be HTML-encoded in the output.
        Assert.Contains("Blood &lt;pressure&gt;", panel.formAsHtml);
        Assert.Contains("Cases &amp; more", panel.actionsDisplayAsHtml);
        var html = AP_StatCaseManagerBL.GetActionsDisplaySection_ActivePanel(vu, Ada, ValtaTo.Utilities.Helper.VisualUnitViewerType.Table,
            new List<ValtaTo.Utilities.Helper.VisualUnitViewerType> { ValtaTo.Utilities.Helper.VisualUnitViewerType.Table, ValtaTo.Utilities.Helper.VisualUnitViewerType.Bar }, 3, new DTO_ChartSwitch { AllowSwitch = false }, "true", PrivacyLock.OnlyMe, "a b");
        // With switching turned off, no viewerType choice is expected, and the space in the app
        // value is written as + in the query string.
        Assert.DoesNotContain("viewerType", html);
        Assert.Contains("app=a+b", html);
        Assert.StartsWith("STAT case manager answers", new AP_StatCaseManagerBL().Ping());
    }

    [Fact]
    public void ObjectStorage()
    {
        var obj = AbstractionBL.CreateTemporaryStreamWriter(new DTO_ObjectStorageAbstraction { FileName = "notes.txt" });
        obj.Writer.Write("hello");
        // The writer is closed before the object is created, so the file holds all of its text.
        AbstractionBL.CloseTemporaryStreamWriter(obj);
        AbstractionBL.CreateObject(obj);
        obj.Content = Encoding.UTF8.GetBytes("changed");
        // UpdateObject takes no argument and is expected to save the Content changed on obj.
        AbstractionBL.UpdateObject();
        Assert.Equal("changed", Encoding.UTF8.GetString(AbstractionBL.ReadALObjectFromDBUsingFileName("notes.txt").Content));
        // The read is expected to return the same instance that was created, not a copy.
        Assert.Same(obj, AbstractionBL.ReadObject(new DTO_ObjectStorageAbstraction { Guid = obj.Guid }));
        AbstractionBL.DeleteObjectBySourceFilename("notes.txt");
        Assert.Null(AbstractionBL.ReadObject(new DTO_ObjectStorageAbstraction { Guid = obj.Guid }));
    }

    [Fact]
    public void CloudTransfer()
    {
        var config = JObject.Parse(AppSettingBL.GetAppSetting("CloudConfiguration", "{}"));
        var connector = CloudConnectorFactoryBL.getCloudConnector(config);
        var client = new Amazon.S3.AmazonS3Client("test", "test", new Amazon.S3.AmazonS3Config { ServiceURL = (string)config["serviceUrl"], ForcePathStyle = true });
        // The test creates the bucket itself through its own client, before the connector's first
        // upload.
        client.PutBucketAsync("valtato").Wait();
        AbstractionBL.UploadToCloud(new DTO_ObjectStorageAbstraction { CloudIdentifier = "docs/a.txt", Content = Encoding.UTF8.GetBytes("cloud") });
        Assert.Equal("docs/a.txt", connector.listFiles("docs/").Result.Single().Name);
        var read = new DTO_ObjectStorageAbstraction { CloudIdentifier = "docs/a.txt" };
        AbstractionBL.ReadFromCloud(read);
        Assert.Equal("cloud", Encoding.UTF8.GetString(read.Content));
        // Files to delete are grouped by folder, which gives the key docs/a.txt here.
        AbstractionBL.DeleteFromCloud(new Dictionary<string, ArrayList> { ["docs"] = new ArrayList { "a.txt" } });
        Assert.Empty(connector.listFiles("docs/").Result);
        // An unknown provider is expected to throw an ArgumentException with the factory's error
        // text.
        var ex = Assert.Throws<ArgumentException>(() => CloudConnectorFactoryBL.getCloudConnector(new JObject { ["provider"] = "ftp" }));
        Assert.Equal(CloudConnectorFactoryBL.ERR_INVALID_CLOUD_SERVICE_PROVIDER, ex.Message);
    }

    [Fact]
    public void PdfProcessing()
    {
        var file = Path.GetTempFileName();
        // Eighty lines of content are expected to fill two pages, and the issue log is expected to
        // stay empty.
        var issues = AbstractionBL.StartPDFProcessing(new RequestPdfCreate { Title = "Report", Content = string.Join("\n", Enumerable.Range(1, 80)) }, file, new StringBuilder()).Result;
        Assert.Equal("", issues.ToString());
        Assert.StartsWith("%PDF", File.ReadAllText(file));
        Assert.Contains("/Count 2", File.ReadAllText(file));
    }

    [Fact]
    public void ContactSupportAndMail()
    {
        // An empty subject is refused with this message, before any mail is sent.
        Assert.Equal("Subject cannot be empty", ContactSupportBL.AddContactSupport(new Request_ContactSupport { Email = "a@b", Subject = "", Message = "m" }).Message);
        var sent = ContactSupportBL.AddContactSupport(new Request_ContactSupport { Email = "a@b", Subject = "Help", Message = "Please" });
        Assert.True(sent.Success, sent.Message);
        // Only this one request is expected to be saved and marked as sent.
        Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM ContactSupport WHERE Sent = 1"));
        var dash = DashBoardBL.AddNewDashBoard("Mailed", "d", 1, Ada);
        DashBoardBL.SendDashboardInEmail(dash.DashBoardGuid, Ada).Wait();
        // The reminder date is a day in the past, so the next mail run picks it up and sets
        // Notified.
        BusinessParameterBL.AddNewBusinessParameter(new DTO_BusinessParameter { Name = "Due", DataType = "String", Value = "v", NotifyEmail = "ada@localhost", NotifyOn = DateTime.Now.AddDays(-1) }, Ada);
        BusinessParameterBL.SendBusinessParamEmails();
        Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM BusinessParameter WHERE Notified = 1"));
    }

    [Fact]
    public void Customers()
    {
        Db.Execute("INSERT INTO Customer(ClientGuid, Name, Active) VALUES('c-1', 'One', 1), ('c-2', 'Two', 0); INSERT INTO Listener(UserId, Name, Url) VALUES(1, 'hl7', 'tcp://localhost:2575')");
        var result = CustomerBL.ValidateClientGuids(new DTO_ValidateClientGuids { ClientGuids = new List<string> { "c-1", "c-2", "c-3" } });
        // c-2 exists but is inactive and c-3 does not exist, so only c-1 is valid.
        Assert.Equal(new[] { true, false, false }, result.Valid.Values);
        Assert.Equal("hl7", CustomerBL.GetListeners(Ada).Listeners.Single().Key);
    }

    [Fact]
    public void ClientsideEvents()
    {
        // The collector writes events on a background thread, so the loop waits up to 5 seconds
        // for the row to appear.
        ClientsideEventsCollector.Collect("click", "{\"id\":1}");
        for (int i = 0; i < 50 && Db.Scalar("SELECT 1 FROM ClientsideEvents WHERE EventType = 'click'") == null; i++)
            Thread.Sleep(100);
        Assert.Equal("{\"id\":1}", Db.Scalar("SELECT Payload FROM ClientsideEvents WHERE EventType = 'click'"));
    }
}
