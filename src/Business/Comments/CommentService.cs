/*
 * Comment handling on top of the generic entity service: changing a comment's status and listing
 * the newest comments in one status. Both go through the base Query or GetAsync, which filter by
 * application id, so a comment of another application is treated as absent.
 */
using GALREVAN.Communication.Entities;
using GALREVAN.Communication.Entities.Enums;
using GALREVAN.Framework.ApiUtils.Responses;

namespace GALREVAN.Communication.Business.Comments;

public interface ICommentService : IEntityService<Comment>
{
    Task<Comment> UpdateStatusAsync(Guid applicationId, Guid id, CommentStatusEnums status);

    Task<ResponsePagination<Comment>> GetLatestCommentsAsync(Guid applicationId, DateTime? date, CommentStatusEnums status, int page, int size);
}

public class CommentService : EntityService<Comment>, ICommentService
{
    public CommentService(CommunicationDbContext dbContext) : base(dbContext)
    {
    }

    public async Task<Comment> UpdateStatusAsync(Guid applicationId, Guid id, CommentStatusEnums status)
    {
        // A missing comment, or one of another application, becomes an ArgumentException with
        // "CommentNotFound". Otherwise the new status is set on the tracked entity and saved at
        // once.
        var comment = await GetAsync(applicationId, id) ?? throw new ArgumentException("CommentNotFound");
        comment.StatusObj = status;
        await _dbContext.SaveChangesAsync();
        return comment;
    }

    /// <summary>
    /// A null date sets no lower bound. TotalCount counts every matching comment, not just the ones
    /// on this page.
    /// </summary>
    public Task<ResponsePagination<Comment>> GetLatestCommentsAsync(Guid applicationId, DateTime? date, CommentStatusEnums status, int page, int size) =>
        PageAsync(Query(applicationId)
            .Where(x => x.StatusObj == status && (date == null || x.CreatedDate >= date))
            .OrderByDescending(x => x.CreatedDate), page, size);
}
