/*
 * MongoDB repository behind HolidayCalendarPlaceholderManager. It works on the raw collection from
 * GetCollectionAsync rather than the base repository's insert and update helpers. Inserts and
 * full-document replaces return the same entity object that was passed in. Listing is limited to
 * the current tenant, and publishing sets a single field in place.
 */
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories.MongoDB;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB.DbContext;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB.Repositories;

public class HolidayCalendarPlaceholderRepository(IMongoDbContextProvider<ZWMongoDbContext> dbContextProvider) :
    MongoDbRepository<ZWMongoDbContext, HolidayCalendarPlaceholderEntity, Guid>(dbContextProvider),
    IHolidayCalendarPlaceholderRepository
{
    /// <summary>
    /// Inserts directly, so the id set by the manager is kept and the caller gets back the same
    /// object.
    /// </summary>
    public async Task<HolidayCalendarPlaceholderEntity> CreateAsync(HolidayCalendarPlaceholderEntity entity)
    {
        var collection = await GetCollectionAsync();
        await collection.InsertOneAsync(entity);

        return entity;
    }

    public async Task<HolidayCalendarPlaceholderEntity> UpdateAsync(HolidayCalendarPlaceholderEntity entity)
    {
        var collection = await GetCollectionAsync();

        var filter = Builders<HolidayCalendarPlaceholderEntity>.Filter.Eq(h => h.Id, entity.Id);
        // The whole stored document is replaced with the entity, so every field must already be
        // set on the object passed in.
        var updateResult = await collection.ReplaceOneAsync(filter, entity);

        // Throws when the write is not acknowledged or nothing changed. This covers an unknown id,
        // and also a replace whose content matches what is stored, since ModifiedCount is 0 then
        // too.
        if (!updateResult.IsAcknowledged || updateResult.ModifiedCount <= 0)
        {
            throw new ApplicationException();
        }

        return entity;
    }

    public async Task<List<HolidayCalendarPlaceholderEntity>> GetUnpublishedCalendarAsync()
    {
        var collection = await GetCollectionAsync();

        // TenantId must equal CurrentTenant.Id, so with no current tenant only calendars with a
        // null TenantId match; published calendars are left out.
        var filter = Builders<HolidayCalendarPlaceholderEntity>.Filter.And(
        [
            Builders<HolidayCalendarPlaceholderEntity>.Filter.Eq(b => b.TenantId, CurrentTenant.Id),
            Builders<HolidayCalendarPlaceholderEntity>.Filter.Eq(b => b.IsPublished, false)
        ]);

        return await collection.Find(filter).ToListAsync();
    }

    public async Task<bool> UpdateCalendarAsPublishedAsync(Guid calendarId)
    {
        var collection = await GetCollectionAsync();
        var filter = Builders<HolidayCalendarPlaceholderEntity>.Filter.Eq(h => h.Id, calendarId);

        // Only IsPublished is written, so every other stored field, audit fields included, stays
        // as it was.
        UpdateResult updateResult = await collection.UpdateOneAsync(filter, Builders<HolidayCalendarPlaceholderEntity>.Update.Set(u => u.IsPublished, true));

        // False if the write is unacknowledged, no calendar has the id, or it was already
        // published, because setting true on true modifies nothing.
        return updateResult.IsAcknowledged && updateResult.ModifiedCount > 0;
    }
}
