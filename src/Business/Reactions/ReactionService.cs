/*
 * Reactions use the generic entity operations unchanged, with no queries of their own.
 */
using GALREVAN.Communication.Entities;

namespace GALREVAN.Communication.Business.Reactions;

public interface IReactionService : IEntityService<Reaction>
{
}

public class ReactionService : EntityService<Reaction>, IReactionService
{
    public ReactionService(CommunicationDbContext dbContext) : base(dbContext)
    {
    }
}
