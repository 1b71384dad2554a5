using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using FieldForceServer;
using Xunit;

namespace DorreRio.Tests.Server
{
    /// <summary>
    /// The stand-in server's rules the app's jobs rest on, through its public start and plain HTTP.
    /// </summary>
    public class FieldForceServerTests
    {
        /// <summary>
        /// A non-success status throws here, so any refusal the tests expect must come back as a
        /// success status with a flag in the body. An empty body yields null rather than a parse
        /// error.
        /// </summary>
        private static async Task<JsonNode> PostAsync(HttpClient client, Uri uri, string json)
        {
            var response = await client.PostAsync(uri, new StringContent(json, Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            var text = await response.Content.ReadAsStringAsync();
            return text.Length == 0 ? null : JsonNode.Parse(text);
        }

        [Fact]
        public async Task WrongPasswordIsRefusedAndRightOneAnswersWithTheServersAddresses()
        {
            await using var host = await FieldForceServerHost.StartAsync();
            using var client = new HttpClient();
            var login = new Uri(host.BaseUri, "api/v5/api/auth");

            // A wrong password still gets a success status, and the refusal shows only in
            // IsAuthenticated.
            var refused = await PostAsync(client, login, "{\"EmailAddress\":\"tso@example.com\",\"Password\":\"wrong\"}");
            var accepted = await PostAsync(client, login, "{\"EmailAddress\":\"tso@example.com\",\"Password\":\"tso123\"}");

            Assert.False((bool)refused["IsAuthenticated"]);
            Assert.True((bool)accepted["IsAuthenticated"]);
            Assert.Equal("07", (string)accepted["LevelCode"]);
            // Login must hand back this host's own API addresses, which later calls build their
            // URIs from.
            Assert.Equal(host.ApiUri.ToString(), (string)accepted["ApplicationConfiguration"]["ApiUri"]);
            Assert.Equal(host.ApiUriVNext.ToString(), (string)accepted["ApplicationConfiguration"]["ApiUriVNext"]);
        }

        [Fact]
        public async Task PostedCallReportIsReadBackFromTheAnalyticRead()
        {
            await using var host = await FieldForceServerHost.StartAsync();
            using var client = new HttpClient();
            var guid = Guid.NewGuid().ToString();

            // SamplesDroped is sent as the string "3" and CreatedAt with a space separator. The
            // checks below expect the number 3 and the ISO form with a T.
            await PostAsync(client, new Uri(host.ApiUri, "call_reporting/save_call_reporting"),
                $"[{{\"DoctorCallReportGuid\":\"{guid}\",\"DoctorId\":\"D003\",\"ProductId\":\"P002\",\"Email\":\"tso@example.com\","
                + "\"SamplesDroped\":\"3\",\"Latitude\":\"31.52\",\"CreatedAt\":\"2024-05-06 10:00:00\"}]");
            // A LastUpdatedAt of the minimum date asks for every report, so the one just saved is
            // included.
            var reports = await PostAsync(client, new Uri(host.ApiUri, "sms_logs/doctor_call_report"),
                "{\"UserEmail\":\"tso@example.com\",\"LevelCode\":\"07\",\"LastUpdatedAt\":\"0001-01-01T00:00:00\",\"PageNumber\":1,\"PageSize\":100}");

            // JsonNode keys are case sensitive. The guid comes back camel-cased, and the doctor
            // comes back as DoctorCode rather than the posted DoctorId.
            var report = reports.AsArray().Single(r => (string)r["doctorCallReportGuid"] == guid);
            Assert.Equal("D003", (string)report["DoctorCode"]);
            Assert.Equal(3, (int)report["SamplesDroped"]);
            Assert.Equal("2024-05-06T10:00:00", (string)report["CreatedAt"]);
        }

        [Fact]
        public async Task SyncDownReturnsOnlyNewerRecordsPageByPage()
        {
            await using var host = await FieldForceServerHost.StartAsync();
            using var client = new HttpClient();
            var doctors = new Uri(host.ApiUri, "doctor/get_doctors");
            var quiz = new Uri(host.ApiUri, "quiz/get_quiz");
            string Request(DateTime since, int page, int size) =>
                $"{{\"UserEmail\":\"tso@example.com\",\"LevelCode\":\"07\",\"LastUpdatedAt\":\"{since:o}\",\"PageNumber\":{page},\"PageSize\":{size}}}";

            var pages = new List<JsonArray>();
            for (var page = 1; page <= 3; page++)
                pages.Add((await PostAsync(client, doctors, Request(DateTime.MinValue, page, 4))).AsArray());
            // This time is taken after the doctor reads, so only the quiz update that follows
            // should be newer than it.
            var since = DateTime.Now;
            Assert.Empty((await PostAsync(client, quiz, Request(since, 1, 100))).AsArray());
            await PostAsync(client, new Uri(host.ApiUri, "quiz/update_quiz"), "[{\"QuizCode\":\"Q1\",\"AttemptedOption\":\"Opt2\"}]");
            var newer = (await PostAsync(client, quiz, Request(since, 1, 100))).AsArray();

            // Pages of 4 giving 4, 4, then 0 mean exactly eight doctors. Eight distinct codes mean
            // the pages don't overlap.
            Assert.Equal(new[] { 4, 4, 0 }, pages.Select(p => p.Count));
            Assert.Equal(8, pages.SelectMany(p => p).Select(d => (string)d["DoctorCode"]).Distinct().Count());
            Assert.Equal("Opt2", (string)newer.Single()["AttemptedOption"]);
            // The quiz code key comes back camel-cased, unlike AttemptedOption.
            Assert.Equal("Q1", (string)newer.Single()["quizCode"]);
        }
    }
}
