/*
 * Rating count and average for one object, rebuilt by RateSummaryEntityService.
 */
namespace GALREVAN.Communication.Entities;

public class RateSummary
{
    public Guid Id { get; set; }

    public Guid ApplicationId { get; set; }

    public Guid ObjectId { get; set; }

    public int Count { get; set; }

    public decimal AverageNumber { get; set; }
}
