/*
 * Turns Entity Framework change-tracker entries into field-level audit records, and stores or
 * reads them in the DataChangeLog set. LogUpdateAsync and LogDeleteAsync build the records from a
 * tracker before its changes are saved. Each record gets the current user, the given table name
 * and a fresh id. AddAsync then adds the records to a caller-supplied context and saves it, while
 * Get and GetAll read them back through contexts made by the factory. The three write-side methods
 * check the DataChangeLogEnabled setting and skip their work when it is off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Bellavex.Restaurant.Entity;
using Bellavex.Restoran.Contracts;
using Bellavex.Restoran.Contracts.Configuration;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Data
{
    public class DataChangeLogger
    {
        private readonly DbContextFactory _factory;
        private readonly ICurrentUser _currentUser;
        private readonly IGuidGenerator _guidGenerator;
        private readonly AppSettingsConfig _appSettingsConfig;

        public DataChangeLogger(DbContextFactory factory, ICurrentUser currentUser, IGuidGenerator guidGenerator,
            AppSettingsConfig appSettingsConfig)
        {
            _factory = factory;
            _currentUser = currentUser;
            _guidGenerator = guidGenerator;
            _appSettingsConfig = appSettingsConfig;
        }

        /// <summary>
        /// Builds one entry per changed column of each Modified entity, skipping UpdateDate and
        /// CreateDate, and returns null rather than an empty list when logging is disabled. Old and
        /// new values are compared as strings. For example, Price going from 10 to 12 with Name
        /// unchanged yields one entry with Field "Price", OldValue "10" and NewValue "12", and two
        /// nulls count as equal.
        /// </summary>
        public List<DataChangeLogEntry> LogUpdateAsync(ChangeTracker entityEntries, string tableName)
        {
            if (!_appSettingsConfig.DataChangeLogEnabled)
                return null;
            var list = new List<DataChangeLogEntry>();
            // ToList takes a snapshot of the tracked entries before the per-entry queries run.
            foreach (var change in entityEntries.Entries().Where(e => e.State == EntityState.Modified).ToList())
            {
                var logDetails = change.OriginalValues.Properties
                    .Where(prop => prop.Name != "UpdateDate" && prop.Name != "CreateDate")
                    .Select(prop => new {prop, oldValue = change.OriginalValues[prop]?.ToString()})
                    .Select(b => new {b, newValue = change.CurrentValues[b.prop]?.ToString()}).Where(b => b.b.oldValue != b.newValue)
                    .Select(b => new DataChangeLogEntry
                        { 
                            Field = b.b.prop.Name,
                            CreateDate = DateTime.Now,
                            NewValue = b.newValue,
                            OldValue = b.b.oldValue, 
                            RecordTable = tableName,
                            Operation = "Update",
                            RecordId = change.Property("Id")?.CurrentValue?.ToString(),
                            UserId = _currentUser.Id,
                            UserFullName = _currentUser.FullName,
                        });
                list.AddRange(logDetails);
            }

            // Ids are assigned only after all entries are built, one generator call per entry.
            list.ForEach(r =>
            {
                r.Id = _guidGenerator.Create();
            });
            return list;
        }
        /// <summary>
        /// Logs only Deleted entities that have a property named "Deleted", and only when its
        /// original and current values differ as strings. Entities without that property produce no
        /// entry, and the method returns null when logging is disabled.
        /// </summary>
        public List<DataChangeLogEntry> LogDeleteAsync(ChangeTracker entityEntries, string tableName)
        {
            if (!_appSettingsConfig.DataChangeLogEnabled)
                return null;
            
            var list = entityEntries.Entries()
                .Where(e => e.State == EntityState.Deleted).ToList().Select(change => new {change, prop = change.OriginalValues.Properties.FirstOrDefault(x => x.Name == "Deleted")})
                .Where(b => b.prop != null)
                .Select(b => new {b,oldValue = b.change.OriginalValues[b.prop]?.ToString()})
                .Select(b => new {b,newValue = b.b.change.CurrentValues[b.b.prop]?.ToString()}).Where(b =>
                    b.b.oldValue != b.newValue)
                .Select(b => new DataChangeLogEntry
                {
                    Field = b.b.b.prop.Name,
                    CreateDate = DateTime.Now,
                    NewValue = b.newValue,
                    OldValue = b.b.oldValue,
                    RecordTable = tableName,
                    Operation = "Delete",
                    RecordId = b.b.b.change.Property("Id").CurrentValue.ToString(),
                    UserId = _currentUser.Id,
                    UserFullName = _currentUser.FullName,
                }).ToList();
            list.ForEach(r => r.Id = _guidGenerator.Create());
            return list;
        }
        /// <summary>
        /// Saves through the caller's context, so any other pending changes in it are written too.
        /// Returns true when logging is disabled or there is nothing to add, and otherwise whether
        /// the save wrote at least one row.
        /// </summary>
        public async Task<bool> AddAsync(List<DataChangeLogEntry> record, PrisarelContext context)
        {
            if (!_appSettingsConfig.DataChangeLogEnabled)
                return true;
            if (!record.HasItems()) return true;

            await context.DataChangeLog.AddRangeAsync(record);
            return await context.SaveChangesAsync() > 0;
        }

        public async Task<List<DataChangeLogEntry>> Get(string recordTable, string recordId)
        {

            // Each read opens its own context from the factory and disposes it once the query
            // finishes.
            await using var context = _factory.CreateDbContext();
            return await context.DataChangeLog.Where(x => x.RecordId == recordId && x.RecordTable == recordTable).ToListAsync();
        }        
        public async Task<List<DataChangeLogEntry>> GetAll(string recordTable)
        {
            await using var context = _factory.CreateDbContext();
            return await context.DataChangeLog.Where(x => x.RecordTable == recordTable).ToListAsync();
        }
    }
}
