/*
 * EF Core context for comments, reactions and rate summaries; the tables follow the entity classes
 * by convention.
 */
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Communication.Entities;

public class CommunicationDbContext : DbContext
{
    public CommunicationDbContext(DbContextOptions<CommunicationDbContext> options) : base(options)
    {
    }

    public DbSet<Comment> Comments { get; set; }

    public DbSet<Reaction> Reactions { get; set; }

    public DbSet<RateSummary> RateSummaries { get; set; }
}
