/*
 * Owns the local SQLite connection and brings its schema up to date. InitializeAsync runs four
 * steps in a fixed order: open the connection at the given path with a .db3 extension, make sure
 * the version-tracking table holds a row, run each numbered update step above the stored version,
 * then create tables for the entity classes found by reflection. The order matters because update
 * steps drop tables that the last step recreates from current entity definitions. The connection
 * lives in one field exposed as DbContext, which the update steps also use. Table-creation errors
 * are reported and swallowed, while update-step exceptions surface as DatebaseUpdateException.
 */
using DorreRio.Attributes;
using DorreRio.Constants;
using DorreRio.Contracts.Data;
using DorreRio.Entities;
using DorreRio.Exceptions;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace DorreRio.Services.Data
{
    public class DatabaseService : IDatabaseService
    {
        private readonly ILoggerService _loggerService;
        /// <summary>
        /// This is null until OpenConnectionAsync runs, and the versioning, update and table
        /// methods use it without a null check, so InitializeAsync has to come first.
        /// </summary>
        private SQLiteAsyncConnection _dbContext;
        /// <summary>
        /// The setter lets a caller replace the connection. The update steps read this property, so
        /// they run on whatever connection it holds at that moment.
        /// </summary>
        public SQLiteAsyncConnection DbContext { get { return _dbContext; } set { _dbContext = value; } }
        /// <summary>
        /// Holds the file name only, with the .db3 extension already applied, e.g. "app.db3" for a
        /// path "/data/app.sqlite".
        /// </summary>
        public string DatabaseName { get; private set; }
        public DatabaseService(ILoggerService loggerService)
        {
            _loggerService = loggerService;
        }

        public async Task InitializeAsync(string databasePath)
        {
            // A null or empty path is rejected before any connection is touched.
            if (string.IsNullOrEmpty(databasePath))
            {
                throw new InvalidDatabasePathException();
            }

            await OpenConnectionAsync(databasePath);
            await InitializeDbVersioningAsync();
            // If a step returns false, the remaining steps are skipped and the stored version
            // stays at the last finished target. Table creation below still runs, and the next
            // call retries from that version.
            await UpdateDbVersionAsync();
            // This runs last so that tables dropped by update steps are recreated, empty, from the
            // current entity definitions.
            await InitializeTablesAsync();
        }

        private async Task<bool> InitializeTablesAsync()
        {
            Type type = null;
            try
            {
                // Scans the "DorreRio" assembly. Only concrete classes whose namespace holds
                // "DorreRio", with no case check, that carry [Table] and lack [IgnoreTableCreation]
                // become tables.
                var executingAssembly = Assembly.Load(new AssemblyName("DorreRio"));
                // The attribute lookups pass inherit true, so a class that only inherits [Table]
                // from a base class also becomes a table.
                var tableClassesInfo = executingAssembly.DefinedTypes
                                                        .ToList()
                                                        .Where((TypeInfo d) => d.Namespace != null)
                                                        .Where(i => i.Namespace.Contains("DorreRio", StringComparison.OrdinalIgnoreCase))
                                                        .Where(m => m.IsClass)
                                                        .Where(m => m.IsAbstract == false)
                                                        .Where(m => m.GetCustomAttribute<TableAttribute>(true) != null)
                                                        .Where(m => m.GetCustomAttribute<IgnoreTableCreationAttribute>(true) == null);

                if (tableClassesInfo == null) return true;
                var tables = tableClassesInfo.ToArray();
                // One call creates every collected table. With sqlite-net, a table that already
                // exists is kept and only gains columns for new properties.
                await _dbContext.CreateTablesAsync(CreateFlags.None, tables);
                return true;
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "ClassType", type?.Name ?? "Unknown" } };
                // Track the error with App Center
                Crashes.TrackError(ex, properties);
                // The exception is swallowed after being reported, so InitializeAsync finishes
                // normally and only the false result below marks the failure.
                _loggerService.LogError(ex);
            }

            return false;
        }

        private async Task OpenConnectionAsync(string databasePath)
        {
            if (string.IsNullOrEmpty(databasePath))
            {
                throw new ArgumentNullException(nameof(databasePath));
            }
            // Opening again closes the previous connection first, so reopening does not leave the
            // old one open.
            if (_dbContext != null)
            {
                await CloseConnectionAsync();
            }

            // This replaces or adds the extension: "/data/app.sqlite" and "/data/app" both become
            // "/data/app.db3".
            databasePath = Path.ChangeExtension(databasePath, "db3");
            DatabaseName = Path.GetFileName(databasePath);
            // Create makes the file when it is missing. The false argument stores DateTime values
            // as text rather than ticks, which is the same kind of value the DATE() expressions in
            // update step 27 write.
            DbContext = new SQLiteAsyncConnection(databasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        }

        public async Task CloseConnectionAsync()
        {
            if (_dbContext == null) return;
            // Closes through the async wrapper, then disposes the underlying connection. The field
            // keeps referring to it until OpenConnectionAsync assigns a new one.
            await _dbContext.CloseAsync();
            _dbContext.GetConnection().Dispose();
        }

        private async Task __DropAllTablesAsync()
        {
            foreach (var table in _dbContext.TableMappings)
            {
                await _dbContext.DropTableAsync(table);
            }
        }

        /// <summary>
        /// Creates the tracking table if it is absent and seeds one row at version 0, so a fresh
        /// database runs every update step.
        /// </summary>
        private async Task InitializeDbVersioningAsync()
        {
            await _dbContext.CreateTableAsync<DbVersionTackingEntity>();
            // Only inserts when no row exists, so within this class the table holds a single row.
            var dbTracking = await _dbContext.Table<DbVersionTackingEntity>().FirstOrDefaultAsync();
            if (dbTracking == null)
            {
                await _dbContext.InsertAsync(new DbVersionTackingEntity { DbVersion = 0 });
            }
        }

        private async Task<bool> UpdateDbVersionAsync()
        {
            int dbVersion = 0;
            try
            {
                var dbVersionEntity = await _dbContext.Table<DbVersionTackingEntity>().FirstOrDefaultAsync();
                // Fallback for when no row is read: the new entity starts at version 0 with id 1,
                // the key that UpdateAsync below will target.
                if (dbVersionEntity == null)
                {
                    dbVersionEntity = new DbVersionTackingEntity { DbVersionTackingId = 1 };
                }
                dbVersion = dbVersionEntity.DbVersion;
                // Example: a stored 0 gives steps 26 and 27 in that order, a stored 26 gives only
                // 27, and a stored 27 gives none and returns true below.
                var dbUpdateInstructions = GetDbUpdateInstructions(dbVersionEntity.DbVersion);

                if (dbUpdateInstructions == null || !dbUpdateInstructions.Any()) return true;
                foreach (var instruction in dbUpdateInstructions)
                {
                    // Steps run one at a time in list order, and each is awaited before the next
                    // starts.
                    bool success = await instruction.UpdateInstruction();
                    if (!success) return false;
                    // The version is saved after each step rather than once at the end, so a later
                    // failure resumes from the next unfinished step.
                    dbVersionEntity.DbVersion = instruction.DbVersionTarget;
                    await _dbContext.UpdateAsync(dbVersionEntity);
                }

                return true;
            }
            catch (Exception e)
            {
                // dbVersion holds the version read before any step ran, so a failure in step 27 on
                // a fresh database still reports 0.
                throw new DatebaseUpdateException($"Unable to update {dbVersion}", e);
            }
        }

        /// <summary>
        /// Builds the full step list on each call and keeps the steps whose target is above
        /// currentDbVersion. Each step captures that starting value, not the version saved as steps
        /// finish.
        /// </summary>
        private IEnumerable<DbUpdateInstruction> GetDbUpdateInstructions(int currentDbVersion)
        {
            var updateInstructions = new List<DbUpdateInstruction>()
            {
                new DbUpdateInstruction
                {
                    // Target 26 drops a fixed set of tables by name. IF EXISTS keeps missing
                    // tables from failing the step, so it also works on a fresh database, and
                    // InitializeTablesAsync later recreates those still backed by entity classes.
                    DbVersionTarget = 26,
                    UpdateInstruction = async () =>
                    {
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Academics");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS user_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS call_report_location_configuration");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS configuration_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS application_naming_scheme");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS top_brand_customer_sale_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS TsoAnalysis");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS login_logs");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS application_details");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS server_time");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_management_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_specialty_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_qualification_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_designation_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_style_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_class_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_weightage_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_shedule_days_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_city_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_practice_type_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_addition_renamed_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_addition_schedule_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctor_addition_schedule_pic_tbl");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS chemist_exception");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS exception_note");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS fmcg_detail");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ScheduleDoctor");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS visit_purpose");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ScheduleEntity");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Academics");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS BandwidthStats");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Distance");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS FieldForce");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS PdfList");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ProductSale");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Gimmick");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Quiz");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS VisitType");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS NavigationData");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS GeoLocation");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS FFLocation");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS SeniorAccompanied");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Remarks");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctors");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS AppNotification");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ProductSamplings");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS VideoList");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS products");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS SynchronizationServiceDateTime");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ScheduleApproveDetail");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ScheduleDetailEvening");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ScheduleDetailMorning");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS ContactPoint");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS AnalyticDoctorCallReport");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS MiscellaneousHead");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS CallReportFeedback");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS CallReportFeedbackListValue");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS TPOSMPPOSMType");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS AnalyticCustomerCallReport");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS AnalyticStockReport");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS AnalyticTradeOrder");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS AnalyticTradeOrder");
                        // Returns true only after every statement has run. An exception from any
                        // of them propagates to UpdateDbVersionAsync, which wraps it.
                        return true;
                    }
                },
                new DbUpdateInstruction
                {
                    DbVersionTarget = 27,
                    UpdateInstruction = async () =>
                    {
                        // Only existing installs need this. Moving every sync marker back 365 days
                        // makes the next sync download those sets again in full. When step 26 ran
                        // in this pass it has just dropped the table, so the UPDATE would fail.
                        if (currentDbVersion >= 26)
                        {
                            //Force sync
                            await DbContext.ExecuteAsync(string.Concat("Update SynchronizationServiceDateTime set ",
                                                                        "  Doctors =  DATE('now','-365 day')  ",
                                                                        ",Remarks =  DATE('now','-365 day')  ",
                                                                        ",UserSync =  DATE('now','-365 day')  ",
                                                                        ",SeniorAccompanied =  DATE('now','-365 day')  ",
                                                                        ",Gimmick =  DATE('now','-365 day')  ",
                                                                        ",Academic =  DATE('now','-365 day')  ",
                                                                        ",VisitType =  DATE('now','-365 day')  ",
                                                                        ",MiscellaneousHead =  DATE('now','-365 day')  ",
                                                                        ",Doctors =  DATE('now','-365 day')  "));
                        }

                        // These drops run on every path through step 27, so the tables come back
                        // empty through InitializeTablesAsync.
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Distance ");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Remarks");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS SeniorAccompanied");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Gimmick");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS Academics");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS VisitType");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS MiscellaneousHead");
                        await DbContext.ExecuteAsync("DROP TABLE IF EXISTS doctors");

                        return true;
                    }
                }
            };

            // Strict less-than skips a step whose target equals the stored version. ToList fixes
            // the set before any step runs.
            return updateInstructions.Where(i => currentDbVersion < i.DbVersionTarget).ToList();
        }

    }
}
