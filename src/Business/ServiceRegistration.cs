/*
 * Wires up the communication data layer. It builds SQLite options from the "Communication"
 * connection string and creates the database once, during registration. It then registers the
 * options as a singleton and the context and services per scope.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Communication.Business.Comments;
using GALREVAN.Communication.Business.Reactions;
using GALREVAN.Communication.Entities;

namespace GALREVAN.Communication.Business;

public static class ServiceRegistration
{
    public static IServiceCollection RegisterCommunicationServiceComponents(this IServiceCollection services, IConfiguration configuration)
    {
        var options = new DbContextOptionsBuilder<CommunicationDbContext>()
            .UseSqlite(configuration.GetConnectionString("Communication")).Options;
        using (var dbContext = new CommunicationDbContext(options))
        {
            // EnsureCreated only creates a missing database; it applies no migrations to an
            // existing one.
            dbContext.Database.EnsureCreated();
        }

        return services.AddSingleton(options)
            .AddScoped<CommunicationDbContext>()
            .AddScoped<ICommentService, CommentService>()
            .AddScoped<IReactionService, ReactionService>()
            .AddScoped<IRateSummaryEntityService, RateSummaryEntityService>();
    }
}
