/*
 * Query-string filters, sort and paging, read by EntityService.GetAllAsync.
 */
namespace GALREVAN.Communication.Business;

public class QueryModel
{
    public string ObjectId { get; set; }

    public string ObjectIds { get; set; }

    public string Sort { get; set; }

    public int? PageSize { get; set; }

    public int? CurrentPage { get; set; }
}
