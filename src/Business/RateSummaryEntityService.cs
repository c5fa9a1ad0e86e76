/*
 * Rebuilds one application's rate summaries from scratch. All of its reactions are loaded, and
 * those whose text parses as an invariant-culture decimal are grouped by object. The old summaries
 * are then replaced by one row per object holding the count and the average.
 */
using System.Globalization;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Communication.Entities;

namespace GALREVAN.Communication.Business;

public interface IRateSummaryEntityService
{
    Task UpdateAverageNumber(Guid applicationId);
}

// A rate is a reaction whose TheReaction is a number (a star rating); the hourly job recomputes each object's summary.
public class RateSummaryEntityService : IRateSummaryEntityService
{
    private readonly CommunicationDbContext _dbContext;

    public RateSummaryEntityService(CommunicationDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public async Task UpdateAverageNumber(Guid applicationId)
    {
        var reactions = await _dbContext.Reactions.Where(x => x.ApplicationId == applicationId)
            .Select(x => new { x.ObjectId, x.TheReaction }).ToListAsync();
        // Parsing happens in memory, so text like "like" drops out, while "4" and "5" give Count 2
        // and AverageNumber 4.5.
        var rates = reactions
            .Select(x => (x.ObjectId, IsRate: decimal.TryParse(x.TheReaction, CultureInfo.InvariantCulture, out var rate), Rate: rate))
            .Where(x => x.IsRate);

        // The removal and the new rows are saved by a single SaveChanges call below.
        _dbContext.RateSummaries.RemoveRange(_dbContext.RateSummaries.Where(x => x.ApplicationId == applicationId));
        _dbContext.RateSummaries.AddRange(rates.GroupBy(x => x.ObjectId).Select(g => new RateSummary
        {
            Id = Guid.NewGuid(),
            ApplicationId = applicationId,
            ObjectId = g.Key,
            Count = g.Count(),
            AverageNumber = g.Average(x => x.Rate)
        }));
        await _dbContext.SaveChangesAsync();
    }
}
