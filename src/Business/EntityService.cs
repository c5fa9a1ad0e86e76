/*
 * Generic create, read, page, update-stamp and delete operations for any EntityBase type. Reads
 * and deletes start from Query, so rows of other applications stay invisible. GetAllAsync narrows
 * and sorts that query and hands it to PageAsync, which returns one page together with the full
 * match count. Writes use the shared DbContext and are saved immediately.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Communication.Entities;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;

namespace GALREVAN.Communication.Business;

public interface IEntityService<T> where T : EntityBase
{
    Task<T> GetAsync(Guid applicationId, Guid id);

    Task<ResponsePagination<T>> GetAllAsync(Guid applicationId, QueryModel request);

    Task<T> SaveAsync(Guid applicationId, T item, UserInfo user);

    Task<T> DeleteAsync(Guid applicationId, Guid id);

    Task<bool> DeleteManyAsync(Guid applicationId, Guid[] ids);
}

public abstract class EntityService<T> : IEntityService<T> where T : EntityBase
{
    protected readonly CommunicationDbContext _dbContext;

    protected EntityService(CommunicationDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    /// <summary>
    /// This is the starting query for every application-scoped read and delete, including those in
    /// derived services.
    /// </summary>
    protected IQueryable<T> Query(Guid applicationId) => _dbContext.Set<T>().Where(x => x.ApplicationId == applicationId);

    /// <summary>
    /// Pages are 1-based: page 2 with size 20 skips 20 rows and takes the next 20. The count runs
    /// on the same query without Skip and Take, so TotalCount covers all matches.
    /// </summary>
    protected static async Task<ResponsePagination<T>> PageAsync(IQueryable<T> query, int page, int size) => new()
    {
        Data = await query.Skip((page - 1) * size).Take(size).ToListAsync(),
        Page = page,
        Size = size,
        TotalCount = await query.CountAsync()
    };

    /// <summary>
    /// Returns null when the id is absent or belongs to another application.
    /// </summary>
    public Task<T> GetAsync(Guid applicationId, Guid id) => Query(applicationId).FirstOrDefaultAsync(x => x.Id == id);

    public Task<ResponsePagination<T>> GetAllAsync(Guid applicationId, QueryModel request)
    {
        var query = Query(applicationId);
        // A string that is not a Guid makes Guid.Parse throw a FormatException.
        if (!string.IsNullOrEmpty(request.ObjectId))
        {
            var objectId = Guid.Parse(request.ObjectId);
            query = query.Where(x => x.ObjectId == objectId);
        }

        if (!string.IsNullOrEmpty(request.ObjectIds))
        {
            // Two Guids joined by a comma give a two-element array. An empty segment or a bad id
            // throws a FormatException.
            var objectIds = request.ObjectIds.Split(',').Select(Guid.Parse).ToArray();
            query = query.Where(x => objectIds.Contains(x.ObjectId));
        }

        // Sort names an entity property, with a leading '-' meaning descending. The default is
        // newest first by CreatedDate.
        var sort = string.IsNullOrEmpty(request.Sort) ? "-CreatedDate" : request.Sort;
        var property = sort.TrimStart('-');
        query = sort.StartsWith('-')
            ? query.OrderByDescending(x => EF.Property<object>(x, property))
            : query.OrderBy(x => EF.Property<object>(x, property));

        // The defaults are page 1 and 20 items.
        return PageAsync(query, request.CurrentPage ?? 1, request.PageSize ?? 20);
    }

    /// <summary>
    /// An empty Id marks a new item: it gets a fresh Id, the caller's application, the creator and
    /// the UTC creation time, and is added. Otherwise only the modified stamps are set, and the
    /// item must already be tracked by this context for SaveChanges to store its edits.
    /// </summary>
    public async Task<T> SaveAsync(Guid applicationId, T item, UserInfo user)
    {
        if (item.Id == Guid.Empty)
        {
            item.Id = Guid.NewGuid();
            item.ApplicationId = applicationId;
            item.CreatedBy = user.Id;
            item.CreatedDate = DateTime.UtcNow;
            _dbContext.Add(item);
        }
        else
        {
            item.ModifiedBy = user.Id;
            item.ModifiedDate = DateTime.UtcNow;
        }

        await _dbContext.SaveChangesAsync();
        return item;
    }

    /// <summary>
    /// Returns the removed item, or null when nothing matched, without throwing.
    /// </summary>
    public async Task<T> DeleteAsync(Guid applicationId, Guid id)
    {
        var item = await GetAsync(applicationId, id);
        if (item != null)
        {
            _dbContext.Remove(item);
            await _dbContext.SaveChangesAsync();
        }

        return item;
    }

    public async Task<bool> DeleteManyAsync(Guid applicationId, Guid[] ids)
    {
        // Deletes in one statement without loading or tracking the rows. Ids that match nothing
        // are ignored, and the result is true however many rows were removed.
        await Query(applicationId).Where(x => ids.Contains(x.Id)).ExecuteDeleteAsync();
        return true;
    }
}
