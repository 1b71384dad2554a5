// Stand-in for the backend's REST API: the route table of every endpoint the app calls, the generic
// read/save handlers over the Store, and the special ones (login, sync, schedules, expense, KPI...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace FieldForceServer
{
    internal sealed partial class Api
    {
        public const string V1 = "api/v1/";
        public const string VNext = "api/vnext/";
        private const string Auth = "/api/v5/api/auth";

        // Kind "list": records of Set newer than the request's time, paged if it asks; "save":
        // stores the posted item(s) after Map ("From>To[:num|:str]", dotted From reads nested
        // values); Team: the field that limits a list to the requester and the field force below.
        private sealed record Route(string Verb, string Path, string Kind, string Set = null, string Map = null, string Team = null);

        private const string CallReportMap = "DoctorCallReportGuid>doctorCallReportGuid Email>UserEmailAddress DoctorId>DoctorCode "
            + "ProductId>ProductCode SamplesDroped>SamplesDroped:num Latitude>DeviceLatitude:num Longitude>DeviceLongitude:num";
        private const string LocationMap = "Location.Latitude>Latitude Location.Longitude>Longitude";

        private static readonly Route[] Routes =
        {
            new Route("POST", Auth, "login"),
            new Route("POST", Auth + "/sync", "usersync"),
            new Route("POST", Auth + "/login_log", "save", "loginlogs"),
            new Route("POST", Auth + "/password_change", "password"),
            new Route("GET", Auth + "/server_time", "time"),
            new Route("GET", "/server_time", "time"),

            new Route("POST", "/" + V1 + "doctor/get_doctors", "list", "doctors"),
            new Route("POST", "/" + V1 + "doctor/get_sa", "list", "seniors"),
            new Route("POST", "/" + V1 + "products/get_product_list", "list", "products"),
            new Route("POST", "/" + V1 + "products/get_product_list_pdf", "list", "pdfs"),
            new Route("POST", "/" + V1 + "products/get_product_list_video", "list", "videos"),
            new Route("POST", "/" + V1 + "field_force/get_field_force", "list", "fieldforce", Team: "EmailAddress"),
            new Route("POST", "/" + V1 + "field_force/get_field_force_location", "list", "fflocations"),
            new Route("POST", "/" + V1 + "location/save_locations", "save", "fflocations",
                "Email>UserEmail LevelId>LevelCode Address>Caption Latitude>DeviceLatitude:num Longitude>DeviceLongitude:num"),
            new Route("POST", "/" + V1 + "smsList/get_gimmicks", "list", "gimmicks"),
            new Route("POST", "/" + V1 + "smsList/get_remarks", "list", "remarks"),
            new Route("POST", "/" + V1 + "smsList/get_academics", "list", "academics"),
            new Route("POST", "/" + V1 + "dashboard/get_dashboard", "list", "dashboard"),
            new Route("POST", "/" + V1 + "popup/get_popup", "list", "notifications"),
            new Route("POST", "/" + V1 + "popup/save_popup", "save", "notifications"),
            new Route("POST", "/" + V1 + "call_reporting/save_call_reporting", "save", "callreports", CallReportMap),
            new Route("POST", "/" + V1 + "call_reporting/save_call_report_detailing", "save", "navigationdata"),
            new Route("POST", "/" + V1 + "sms_logs/doctor_call_report", "list", "callreports"),
            new Route("POST", "/" + V1 + "bandwidth/save_bandwidth", "save", "bandwidth"),
            new Route("POST", "/" + V1 + "productsales/get_productsales", "list", "productsales"),
            new Route("POST", "/" + V1 + "top_sale", "list", "topsales"),
            new Route("POST", "/" + V1 + "schedule/get_schedule_history", "schedules"),
            new Route("POST", "/" + V1 + "schedule/save_schedule_history", "save", "schedules"),
            new Route("POST", "/" + V1 + "schedule/get_distances", "list", "distances"),
            new Route("POST", "/" + V1 + "schedule/get_visit_types", "list", "visittypes"),
            new Route("POST", "/" + V1 + "schedule/get_schedule_contactpoint_list", "list", "contactpoints"),
            new Route("POST", "/" + V1 + "purpose_of_visits/get_purpose_of_visits", "list", "visitpurposes"),
            new Route("POST", "/" + V1 + "doctorschedule/get_doctors_schedule", "scheduledoctors"),
            new Route("POST", "/" + V1 + "doctorschedule/save_doctors_schedule", "scheduledoctorsave"),
            new Route("POST", "/" + V1 + "quiz/get_quiz", "list", "quiz"),
            new Route("POST", "/" + V1 + "quiz/update_quiz", "save", "quiz", "QuizCode>quizCode"),
            new Route("POST", "/" + V1 + "doctor_management", "management"),
            new Route("POST", "/" + V1 + "doctor_addition", "list", "doctoradditions"),
            new Route("POST", "/" + V1 + "doctor_addition/upload", "save", "doctoradditions"),
            new Route("POST", "/" + V1 + "chemist_exception/get", "list", "chemistexceptions"),
            new Route("POST", "/" + V1 + "chemist_exception/save", "save", "chemistexceptions"),
            new Route("POST", "/" + V1 + "fmcg/get", "list", "fmcg"),
            new Route("POST", "/" + V1 + "fmcg/save", "save", "fmcg"),
            new Route("POST", "/" + V1 + "media/upload", "media", "media"),

            new Route("GET", "/" + VNext + "trade/customerCallReport", "list", "tradecallreports"),
            new Route("POST", "/" + VNext + "trade/customercallreport", "save", "tradecallreports",
                "UserEmail>FieldForceEmailAddress VisitStatus>VisitStatus:str " + LocationMap),
            new Route("GET", "/" + VNext + "trade/order", "list", "tradeorders"),
            new Route("POST", "/" + VNext + "trade/order", "save", "tradeorders", "UserEmail>fieldForceEmailAddress " + LocationMap),
            new Route("GET", "/" + VNext + "trade/stockreport", "list", "stockreports"),
            new Route("POST", "/" + VNext + "trade/stockreport", "save", "stockreports",
                "UserEmail>FieldForceEmailAddress ExpiredQuantity>expiredQuantity RxStatus>rxStatus RxRemarks>rxRemarks BatchNo>batchNo "
                + "FeedBack>feedBack Image>customerStockImageReport CalculatedCreatedMobileDatetime>calculatedCreatedMobileDatetime " + LocationMap),
            new Route("GET", "/" + VNext + "trade/TPOSMPPOSMType", "list", "posmtypes"),
            new Route("POST", "/" + VNext + "trade/tposm", "save", "tposm"),
            new Route("GET", "/" + VNext + "trade/tposm", "list", "tposm"),
            new Route("POST", "/" + VNext + "trade/pposm", "save", "pposm"),
            new Route("GET", "/" + VNext + "trade/pposm", "list", "pposm"),
            new Route("POST", "/" + VNext + "trade/competitorreport", "save", "competitor"),
            new Route("GET", "/" + VNext + "trade/competitorreport", "list", "competitor"),
            new Route("POST", "/" + VNext + "trade/customersurvey", "save", "survey"),
            new Route("GET", "/" + VNext + "trade/customersurvey", "list", "survey"),
            new Route("GET", "/" + VNext + "institutecustomer", "list", "institutereports"),
            new Route("POST", "/" + VNext + "institutecustomer", "save", "institutereports",
                "UserEmail>FieldForceEmailAddress FeedBack>Feedback Image.ImageName>ImageName " + LocationMap),
            new Route("GET", "/" + VNext + "institutecustomer/departmentwithperson", "list", "departments"),
            new Route("GET", "/" + VNext + "institutecustomer/customerproject", "list", "projects"),
            new Route("GET", "/" + VNext + "customer/subcustomer", "list", "subcustomers"),
            new Route("GET", "/" + VNext + "feedBack/feedbackdetail", "list", "feedbacks"),
            new Route("GET", "/" + VNext + "feedBack/feedbackdetailValues", "list", "feedbackvalues"),
            new Route("GET", "/" + VNext + "feedBack", "feedbackvalues"),
            new Route("POST", "/" + VNext + "feedBack", "save", "coaching"),
            new Route("GET", "/" + VNext + "travellingExpense/miscellaneousHeads", "list", "expenseheads"),
            new Route("GET", "/" + VNext + "travellingexpense/monthyear", "expensemonths"),
            new Route("GET", "/" + VNext + "travellingexpense/expense", "expenses"),
            new Route("POST", "/" + VNext + "travellingexpense/expense", "expensesave"),
            new Route("GET", "/" + VNext + "travellingexpense/detail", "expensedetail"),
            new Route("GET", "/" + VNext + "travellingexpense/fare", "expensefare"),
            new Route("POST", "/" + VNext + "travellingexpense/Approval", "expenseapproval"),
            new Route("POST", "/" + VNext + "travellingexpense/ApprovalMonth", "expenseapprovalmonth"),
            new Route("DELETE", "/" + VNext + "travellingexpense/miscellaneous/*", "miscdelete"),
            new Route("GET", "/" + VNext + "travellingexpense/miscellaneous/*", "miscdelete"),
            new Route("GET", "/" + VNext + "kpi/month/*", "kpimonths"),
            new Route("GET", "/" + VNext + "kpitype", "list", "kpitypes"),
            new Route("GET", "/" + VNext + "kpi", "kpi"),
            new Route("POST", "/" + VNext + "kpi/update", "kpiupdate"),
        };

        private readonly Store _store;

        public Api(Store store)
        {
            _store = store;
        }

        public async Task<IResult> HandleAsync(HttpContext context)
        {
            var request = context.Request;
            var path = request.Path.Value.TrimEnd('/');
            var route = Routes.FirstOrDefault(r => Same(r.Verb, request.Method) && Same(r.Path, path))
                ?? Routes.FirstOrDefault(r => Same(r.Verb, request.Method) && r.Path.EndsWith("/*")
                    && path.StartsWith(r.Path.TrimEnd('*'), StringComparison.OrdinalIgnoreCase));
            if (route == null)
                return Results.NotFound();
            if (route.Kind == "media")
                return await SaveMediaAsync(request, route.Set);
            var body = await ReadAsync(request);
            var req = body as JsonObject ?? new JsonObject(Store.Options);
            var arg = route.Path.EndsWith("/*") ? Uri.UnescapeDataString(path.Substring(route.Path.Length - 1)) : null;
            return route.Kind switch
            {
                "list" => Json(List(route, req)),
                "save" => Save(route, body),
                "login" => Login(request, req),
                "usersync" => UserSync(request, req),
                "password" => ChangePassword(req),
                "time" => Json(new JsonObject { ["server_date_time"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") }),
                "schedules" => Schedules(req),
                "scheduledoctors" => ScheduleDoctors(req),
                "scheduledoctorsave" => SaveScheduleDoctors(req),
                "management" => Management(req),
                "feedbackvalues" => FeedbackValues(req),
                "expensemonths" => ExpenseMonths(req),
                "expenses" => Expenses(req),
                "expensesave" => SaveExpense(req),
                "expensedetail" => ExpenseDetail(req),
                "expensefare" => Json(Fare(Str(req, "DistanceCode"), Str(req, "VisitTypeCode"))),
                "expenseapproval" => ApproveExpense(req),
                "expenseapprovalmonth" => ApproveExpenseMonth(req),
                "miscdelete" => DeleteMiscellaneous(arg),
                "kpimonths" => KpiMonths(arg),
                "kpi" => Kpi(req),
                "kpiupdate" => UpdateKpi(req),
                _ => Results.NotFound(),
            };
        }

        // Newer than the request's time (LastUpdatedAt, SyncReq's AnyUpd or UpdatedAt), limited to
        // the team if the route says so, then page PageNumber of PageSize if asked.
        private JsonArray List(Route route, JsonObject req)
        {
            IEnumerable<JsonObject> records = _store.Query(route.Set, Since(req));
            if (route.Team != null)
            {
                var team = Team(Requester(req));
                records = records.Where(r => team.Contains(Str(r, route.Team) ?? string.Empty));
            }
            var page = Int(req, "PageNumber");
            var size = Int(req, "PageSize");
            if (page > 0 && size > 0)
                records = records.Skip((page - 1) * size).Take(size);
            return new JsonArray(records.ToArray<JsonNode>());
        }

        private IResult Save(Route route, JsonNode body)
        {
            var items = body is JsonArray array ? array.OfType<JsonObject>().ToList() : new List<JsonObject> { body as JsonObject };
            if (items.Any(i => i == null))
                return Results.BadRequest();
            foreach (var item in items)
            {
                Map(item, route.Map);
                _store.Save(route.Set, item);
            }
            return Results.Ok();
        }

        // Each file of a multipart upload, kept under its name with its type and bytes.
        private async Task<IResult> SaveMediaAsync(HttpRequest request, string set)
        {
            if (!request.HasFormContentType)
                return Results.BadRequest();
            var form = await request.ReadFormAsync();
            if (form.Files.Count == 0)
                return Results.BadRequest();
            foreach (var file in form.Files)
            {
                using var data = new MemoryStream();
                await file.CopyToAsync(data);
                _store.Save(set, new JsonObject
                {
                    ["FileName"] = file.FileName, ["ContentType"] = file.ContentType, ["Length"] = data.Length,
                    ["Data"] = Convert.ToBase64String(data.ToArray()),
                });
            }
            return Results.Ok();
        }

        private static void Map(JsonObject item, string map)
        {
            foreach (var entry in (map ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var from = entry.Split('>')[0];
                var to = entry.Split('>')[1].Split(':');
                JsonNode value = item;
                foreach (var part in from.Split('.'))
                    value = (value as JsonObject)?[part];
                if (value == null)
                    continue;
                value = value.DeepClone();
                if (!from.Contains('.'))
                    item.Remove(from);
                if (to.Length > 1 && to[1] == "num")
                    value = double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? JsonValue.Create(number) : null;
                else if (to.Length > 1 && to[1] == "str")
                    value = JsonValue.Create(value.ToString());
                item.Remove(to[0]);
                item[to[0]] = value;
            }
        }

        // The requester and everyone below them in the field-force hierarchy.
        private HashSet<string> Team(string email)
        {
            var all = _store.Query("fieldforce");
            var team = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { email ?? string.Empty };
            for (var added = true; added;)
                added = all.Where(f => team.Contains(Str(f, "ManagerEmailAddress") ?? string.Empty))
                    .Select(f => team.Add(Str(f, "EmailAddress"))).ToList().Any(a => a);
            return team;
        }

        private JsonObject FieldForce(string email) => _store.Find("fieldforce", email ?? string.Empty);

        private string ManagerLevel(string email) => Str(FieldForce(Str(FieldForce(email), "ManagerEmailAddress")), "LevelCode");

        private static string Requester(JsonObject req) =>
            Str(req, "UserEmail") ?? Str(req, "UserEmailAddress") ?? Str(req, "Email") ?? Str(req, "EmailAddress");

        private static DateTime Since(JsonObject req)
        {
            var text = Str(req, "LastUpdatedAt") ?? Str(req, "AnyUpd") ?? Str(req, "UpdatedAt");
            if (text == null || !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time) || time.Year <= 1)
                return DateTime.MinValue;
            return time.ToUniversalTime();
        }

        private static DateTime? Date(JsonObject obj, params string[] names)
        {
            var text = names.Select(n => Str(obj, n)).FirstOrDefault(t => t != null);
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
        }

        private static string Str(JsonObject obj, string name) => obj?[name] is JsonValue value ? value.ToString() : null;

        private static int Int(JsonObject obj, string name) => int.TryParse(Str(obj, name), out var number) ? number : 0;

        private static double Num(JsonObject obj, string name) =>
            double.TryParse(Str(obj, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : 0;

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static IResult Json(JsonNode node) => Results.Content(node?.ToJsonString() ?? "null", "application/json");

        // A GET's query string or a body's JSON, with case-insensitive names.
        private static async Task<JsonNode> ReadAsync(HttpRequest request)
        {
            if (request.Query.Count > 0 || !(request.ContentLength > 0 || request.Headers.ContainsKey("Transfer-Encoding")))
            {
                var query = new JsonObject(Store.Options);
                foreach (var pair in request.Query)
                    query[pair.Key] = pair.Value.ToString();
                return query;
            }
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, Store.Options);
        }
    }
}
