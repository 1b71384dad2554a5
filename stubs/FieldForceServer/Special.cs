// Stand-in for the backend's business rules behind the endpoints whose answer is not a plain list:
// login and user sync, password change, schedules, doctor management, coaching, expense and KPI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace FieldForceServer
{
    internal sealed partial class Api
    {
        // A wrong email or password is answered 200 with IsAuthenticated false, as the app reads it.
        private IResult Login(HttpRequest http, JsonObject req)
        {
            var email = Str(req, "EmailAddress");
            var user = _store.Find("users", email ?? string.Empty);
            if (user == null || Str(user, "Password") != Str(req, "Password"))
                return Json(new JsonObject { ["IsAuthenticated"] = false, ["Message"] = "Invalid Username or Password", ["EmailAddress"] = email });
            var log = new JsonObject(Store.Options)
            {
                ["loginLogUuid"] = Guid.NewGuid().ToString(), ["emailAddress"] = Str(user, "EmailAddress"),
                ["createdAtMobileTime"] = Store.Iso(DateTime.Now), ["applicationDetails"] = req["ApplicationDetails"]?.DeepClone(),
            };
            _store.Save("loginlogs", log);
            return Json(UserAnswer(http, user, Str(log, "loginLogUuid")));
        }

        private IResult UserSync(HttpRequest http, JsonObject req)
        {
            var user = _store.Find("users", Str(req, "EmailAddress") ?? string.Empty);
            return user == null ? Results.NotFound() : Json(UserAnswer(http, user, null));
        }

        // The user's record with the configuration, whose base addresses point back at this server.
        private JsonObject UserAnswer(HttpRequest http, JsonObject user, string loginLogUuid)
        {
            var settings = _store.Object("configuration");
            var configuration = (JsonObject)settings["ApplicationConfiguration"];
            configuration["ApiUri"] = $"{http.Scheme}://{http.Host}/{V1}";
            configuration["ApiUriVNext"] = $"{http.Scheme}://{http.Host}/{VNext}";
            user["IsAuthenticated"] = true;
            user["LoginLogUuid"] = loginLogUuid;
            user["ApplicationConfiguration"] = configuration.DeepClone();
            user["ApplicationNamingScheme"] = settings["ApplicationNamingScheme"]?.DeepClone();
            return user;
        }

        private IResult ChangePassword(JsonObject req)
        {
            var user = _store.Find("users", Str(req, "emailAddress") ?? string.Empty);
            if (user == null || Str(user, "Password") != Str(req, "oldPassword") || string.IsNullOrEmpty(Str(req, "newPassword")))
                return Results.BadRequest();
            _store.Save("users", new JsonObject { ["EmailAddress"] = Str(user, "EmailAddress"), ["Password"] = Str(req, "newPassword") });
            return Results.Ok();
        }

        private IResult Schedules(JsonObject req)
        {
            var lockDays = _store.Object("configuration")["ApplicationConfiguration"]?["ScheduleLockedDays"]?.DeepClone();
            return Json(new JsonObject
            {
                ["ScheduleHistory"] = Numbered(List(new Route("POST", null, "list", "schedules", Team: "Email"), req), "SchDate", false),
                ["ScheduleLockDays"] = lockDays ?? 0,
            });
        }

        // Deleted Guids go with the first page; an empty page is answered null, which ends the app's
        // paging loop.
        private IResult ScheduleDoctors(JsonObject req)
        {
            var doctors = Numbered(List(new Route("POST", null, "list", "scheduledoctors", Team: "userEmail"), req), "ScheduleDate", true);
            var deleted = Int(req, "PageNumber") > 1 ? new List<string>() : _store.RemovedKeys("scheduledoctors", Since(req));
            if (doctors.Count == 0 && deleted.Count == 0)
                return Json(null);
            return Json(new JsonObject
            {
                ["DeletedGuids"] = new JsonArray(deleted.Select(d => (JsonNode)d).ToArray()),
                ["Doctors"] = doctors,
            });
        }

        // Each entry's ScheduleNo is that of its date, as the app counts it: Mon 1 ... Sun 7, plus 7 per
        // earlier week of the month; a day's schedule and its doctors meet on it. Doctors read it as text.
        private static JsonArray Numbered(JsonArray entries, string dateField, bool asText)
        {
            foreach (var entry in entries.OfType<JsonObject>())
                if (Date(entry, dateField) is DateTime date)
                {
                    var number = ((int)date.DayOfWeek + 6) % 7 + 1 + (date.Day - 1) / 7 * 7;
                    entry["ScheduleNo"] = asText ? number.ToString(CultureInfo.InvariantCulture) : number;
                }
            return entries;
        }

        private IResult SaveScheduleDoctors(JsonObject req)
        {
            const string map = "scheduleLogId>scheduleDoctorCode fieldForceEmailAddress>userEmail levelCode>LevelCode "
                + "scheduleDate>ScheduleDate scheduleNo>ScheduleNo doctorId>DoctorCode morningEveningChange>MorningEveningChange "
                + "morningLatitude>MorningLatitude:num morningLongitude>MorningLongitude:num eveningLatitude>EveningLatitude:num "
                + "eveningLongitude>EveningLongitude:num";
            foreach (var guid in (req["deletedGuids"] as JsonArray ?? new JsonArray()).Select(g => g?.ToString()))
                _store.Remove("scheduledoctors", guid);
            return Save(new Route("POST", null, "save", "scheduledoctors", map), req["doctors"] ?? new JsonArray());
        }

        private IResult Management(JsonObject req)
        {
            var management = _store.Object("doctormanagement");
            management["email_address"] = Str(req, "Email");
            return Json(management);
        }

        // The values of the coaching feedback given to a field-force member, named after the list values.
        private IResult FeedbackValues(JsonObject req)
        {
            var names = _store.Query("feedbackvalues").ToDictionary(v => Str(v, "id") ?? string.Empty, v => Str(v, "name"));
            var values = _store.Query("coaching")
                .Where(c => Same(Str(c, "FieldForceEmail"), Str(req, "FieldForceEmailAddress")))
                .SelectMany(c => (c["FeedbackValues"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                .Select(v => (JsonNode)new JsonObject
                {
                    ["guid"] = Str(v, "guid"), ["feedbackId"] = Int(v, "feedbackId"), ["FeedbackValue"] = Int(v, "FeedbackValue"),
                    ["feedbackValueName"] = names.GetValueOrDefault(Str(v, "FeedbackValue") ?? string.Empty),
                });
            return Json(new JsonArray(values.ToArray()));
        }

        private List<JsonObject> ExpensesOf(string email) =>
            _store.Query("expenses").Where(e => Same(Str(e, "FieldForceEmailAddress"), email)).ToList();

        private IResult ExpenseMonths(JsonObject req)
        {
            var months = _store.Query("expensemonths").Select(m => Date(m, "expenseMonthYear"))
                .Concat(ExpensesOf(Str(req, "FieldForceEmailAddress")).Select(e => Date(e, "ExpenseDate")))
                .Where(d => d != null).Select(d => new DateTime(d.Value.Year, d.Value.Month, 1)).Distinct().OrderByDescending(d => d);
            return Json(new JsonArray(months.Select(m => (JsonNode)new JsonObject { ["expenseMonthYear"] = Store.Iso(m) }).ToArray()));
        }

        private IResult Expenses(JsonObject req)
        {
            var month = Date(req, "expenseMonthYear", "ExpenseDate") ?? DateTime.Today;
            var items = ExpensesOf(Str(req, "FieldForceEmailAddress"))
                .Where(e => Date(e, "ExpenseDate") is DateTime d && d.Year == month.Year && d.Month == month.Month)
                .OrderBy(e => Date(e, "ExpenseDate"));
            return Json(new JsonArray(items.ToArray<JsonNode>()));
        }

        // A saved expense gives its own amounts; otherwise the day's schedule gives the area and the
        // visit type and the rates give the amounts. Editable unless it waits at another level.
        private IResult ExpenseDetail(JsonObject req)
        {
            var date = Date(req, "ExpenseDate") ?? DateTime.Today;
            var email = Str(req, "FieldForceEmailAddress");
            var rates = _store.Object("expenserates");
            var expense = ExpensesOf(email).FirstOrDefault(e => Date(e, "ExpenseDate")?.Date == date.Date);
            JsonObject detail;
            if (expense != null)
            {
                detail = new JsonObject
                {
                    ["DistanceCode"] = Str(expense, "DistanceCode"), ["VisitTypeCode"] = Str(expense, "VisitTypeCode"),
                    ["KilometerAmount"] = Num(expense, "KilometerAmount"), ["DailyAllowanceAmount"] = Num(expense, "DailyAllowanceAmount"),
                    ["NightStayAmount"] = Num(expense, "NightStayAmount"), ["exStationAmount"] = Num(expense, "exStationAmount"),
                    ["Remarks"] = Str(expense, "remarks"),
                };
            }
            else
            {
                var schedule = _store.Query("schedules").FirstOrDefault(s => Same(Str(s, "Email"), email) && Date(s, "SchDate")?.Date == date.Date);
                detail = Fare(Str(schedule, "DistanceId"), Str(schedule, "BrickType"));
                detail["DistanceCode"] = Str(schedule, "DistanceId");
                detail["VisitTypeCode"] = Str(schedule, "BrickType");
            }
            var next = Str(expense, "NextApprovalLevelCode");
            detail["CanEdit"] = next == null ? expense == null : next == Str(req, "UserLevelCode");
            detail["IntimationText"] = detail["CanEdit"].GetValue<bool>() ? null : Str(rates, "LockedText");
            detail["AllowManual"] = rates["AllowManual"]?.GetValue<bool>() ?? false;
            return Json(detail);
        }

        // Kilometres of the area times the rate, allowances of the visit type.
        private JsonObject Fare(string distanceCode, string visitTypeCode)
        {
            var rates = _store.Object("expenserates");
            var distance = _store.Query("distances").FirstOrDefault(d => Same(Str(d, "DistanceCode"), distanceCode));
            var visit = rates["VisitTypes"]?[visitTypeCode ?? string.Empty] as JsonObject;
            return new JsonObject
            {
                ["KilometerAmount"] = Num(distance, "Kilometers") * Num(rates, "KilometerRate"),
                ["DailyAllowanceAmount"] = Num(visit, "DailyAllowanceAmount"),
                ["NightStayAmount"] = Num(visit, "NightStayAmount"),
                ["exStationAmount"] = Num(visit, "ExternalStationAmount"),
            };
        }

        // The owner sends for approval (IsApproved true: waits at the manager's level) or keeps a
        // draft; an approver approves (done) or rejects (back to the owner).
        private IResult SaveExpense(JsonObject req)
        {
            var guid = Str(req, "TravellingExpenseGuid");
            var existing = _store.Find("expenses", guid ?? string.Empty);
            var owner = Str(existing, "FieldForceEmailAddress") ?? Str(req, "UserEmailAddress");
            var heads = _store.Query("expenseheads");
            var miscellaneous = (req["miscellaneousRequest"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(m =>
            {
                var head = heads.FirstOrDefault(h => Same(Str(h, "MiscellaneousItemGuid"), Str(m, "MiscellaneousItemGuid")));
                return new JsonObject
                {
                    ["MiscellaneousGuid"] = Str(m, "MiscellaneousGuid"), ["MiscellaneousItemGuid"] = Str(m, "MiscellaneousItemGuid"),
                    ["Name"] = Str(head, "MiscellaneousTitle"), ["Remarks"] = Str(m, "Remarks"), ["amount"] = Num(m, "Amount"),
                    ["IsRepeated"] = Int(head, "IsRepeated"), ["ImageName"] = Str(m, "ImageName"),
                };
            }).ToList();
            var expense = new JsonObject(Store.Options)
            {
                ["TravellingExpenseGuid"] = guid, ["FieldForceEmailAddress"] = owner, ["ExpenseDate"] = Str(req, "ExpenseDate"),
                ["DistanceCode"] = Str(req, "DistanceCode"), ["distanceKm"] = Num(req, "Kilometer"), ["VisitTypeCode"] = Str(req, "VisitTypeCode"),
                ["remarks"] = Str(req, "Remarks"), ["KilometerAmount"] = Num(req, "KilometerAmount"),
                ["DailyAllowanceAmount"] = Num(req, "DailyAllowanceAmount"), ["NightStayAmount"] = Num(req, "NightStayAmount"),
                ["exStationAmount"] = Num(req, "exStationAmount"), ["MiscellaneousAmount"] = miscellaneous.Sum(m => Num(m, "amount")),
                ["MiscellaneousExpense"] = new JsonArray(miscellaneous.ToArray<JsonNode>()),
                ["NextApprovalLevelCode"] = Same(owner, Str(req, "UserEmailAddress"))
                    ? (Str(req, "IsApproved") == "true" ? ManagerLevel(owner) : Str(FieldForce(owner), "LevelCode"))
                    : NextLevel(existing, Str(req, "IsApproved")),
            };
            _store.Save("expenses", expense);
            return Results.Ok();
        }

        private string NextLevel(JsonObject expense, string approved) => approved switch
        {
            "true" or "1" => null,
            "false" or "0" => Str(FieldForce(Str(expense, "FieldForceEmailAddress")), "LevelCode"),
            _ => Str(expense, "NextApprovalLevelCode"),
        };

        private IResult ApproveExpense(JsonObject req)
        {
            var expense = _store.Find("expenses", Str(req, "TravellingExpenseGuid") ?? string.Empty);
            if (expense == null)
                return Results.NotFound();
            _store.Save("expenses", new JsonObject
            {
                ["TravellingExpenseGuid"] = Str(expense, "TravellingExpenseGuid"), ["ApprovalRemarks"] = Str(req, "Remarks"),
                ["NextApprovalLevelCode"] = NextLevel(expense, Str(req, "IsApproved")),
            });
            return Results.Ok();
        }

        private IResult ApproveExpenseMonth(JsonObject req)
        {
            var month = Date(req, "ExpenseMonthYear") ?? DateTime.Today;
            foreach (var expense in ExpensesOf(Str(req, "FieldForceEmailAddress")).Where(e => Date(e, "ExpenseDate") is DateTime d
                && d.Year == month.Year && d.Month == month.Month && Str(e, "NextApprovalLevelCode") == Str(req, "UserLevelCode")))
                _store.Save("expenses", new JsonObject { ["TravellingExpenseGuid"] = Str(expense, "TravellingExpenseGuid"), ["NextApprovalLevelCode"] = null });
            return Results.Ok();
        }

        private IResult DeleteMiscellaneous(string guid)
        {
            foreach (var expense in _store.Query("expenses"))
            {
                var items = (expense["MiscellaneousExpense"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
                var kept = items.Where(m => !Same(Str(m, "MiscellaneousGuid"), guid)).Select(m => m.DeepClone()).ToArray();
                if (kept.Length == items.Count)
                    continue;
                _store.Save("expenses", new JsonObject
                {
                    ["TravellingExpenseGuid"] = Str(expense, "TravellingExpenseGuid"), ["MiscellaneousExpense"] = new JsonArray(kept),
                    ["MiscellaneousAmount"] = kept.Sum(m => Num((JsonObject)m, "amount")),
                });
                return Results.Ok();
            }
            return Results.NotFound();
        }

        private IResult KpiMonths(string email)
        {
            var months = _store.Query("kpimonths").Select(m => Date(m, "YearMonth"))
                .Concat(_store.Query("kpis").Where(k => Same(Str(k, "FieldForceEmailAddress"), email)).Select(k => Date(k, "YearMonth")))
                .Where(d => d != null).Distinct().OrderByDescending(d => d);
            return Json(new JsonArray(months.Select(m => (JsonNode)new JsonObject { ["YearMonth"] = Store.Iso(m.Value) }).ToArray()));
        }

        // The member's KPI sheet of the month; the first read builds it from the KPI types.
        private IResult Kpi(JsonObject req)
        {
            var email = Str(req, "FieldForceEmailAddress");
            var date = Date(req, "KpiDate") ?? DateTime.Today;
            var month = Store.Iso(new DateTime(date.Year, date.Month, 1));
            var sheet = _store.Query("kpis").FirstOrDefault(k => Same(Str(k, "FieldForceEmailAddress"), email) && Str(k, "YearMonth") == month);
            if (sheet == null)
            {
                var details = _store.Query("kpitypes").SelectMany(t => (t["kpiSubType"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    .Select(s => (JsonNode)new JsonObject
                    {
                        ["kpiDetailGuid"] = Guid.NewGuid().ToString(), ["kpiSubTypeGuid"] = Str(s, "kpiSubTypeGuid"),
                        ["source"] = Int(s, "source"), ["Weightage"] = Num(s, "Weightage"), ["selfAsessment"] = 0.0, ["managerAsessment"] = null,
                    });
                sheet = new JsonObject(Store.Options)
                {
                    ["kpiGuid"] = Guid.NewGuid().ToString(), ["FieldForceEmailAddress"] = email, ["YearMonth"] = month,
                    ["approvalLevelCode"] = null, ["IsApproved"] = null, ["kpiDetail"] = new JsonArray(details.ToArray()),
                };
                _store.Save("kpis", sheet);
            }
            return Json(sheet);
        }

        private IResult UpdateKpi(JsonObject req)
        {
            var sheet = _store.Find("kpis", Str(req, "kpiGuid") ?? string.Empty);
            if (sheet == null)
                return Results.NotFound();
            var values = (req["kpiDetail"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            foreach (var detail in (sheet["kpiDetail"] as JsonArray).OfType<JsonObject>())
            {
                var value = values.FirstOrDefault(v => Same(Str(v, "kpiDetailGuid"), Str(detail, "kpiDetailGuid")));
                if (value == null)
                    continue;
                detail["selfAsessment"] = Num(value, "selfAsessment");
                if (Str(value, "managerAsessment") != null)
                    detail["managerAsessment"] = Num(value, "managerAsessment");
                detail["Remarks"] = Str(value, "Remarks");
            }
            if (Str(req, "IsApproved") != null)
            {
                sheet["IsApproved"] = Str(req, "IsApproved") == "true";
                sheet["approvalLevelCode"] = Str(req["User"] as JsonObject, "UserLevelCode");
            }
            sheet["Remarks"] = Str(req, "Remarks");
            _store.Save("kpis", sheet);
            return Results.Ok();
        }
    }
}
