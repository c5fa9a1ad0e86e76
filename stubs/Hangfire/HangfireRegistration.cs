// Stand-in for the maker's framework (GALREVAN.Framework.Hangfire), handing on to Hangfire with in-memory storage.
using Hangfire;
using Hangfire.Dashboard;

namespace GALREVAN.Framework.Hangfire;

public static class HangfireRegistration
{
    public static IServiceCollection RegisterHangfireComponents(this IServiceCollection services, IConfiguration configuration) =>
        services.AddHangfire(c => c.UseInMemoryStorage()).AddHangfireServer();

    public static IApplicationBuilder UseNoAuthorizedHangfireDashboard(this IApplicationBuilder app) =>
        app.UseHangfireDashboard("/hangfire", new DashboardOptions { Authorization = new[] { new AllowAllFilter() } });

    private class AllowAllFilter : IDashboardAuthorizationFilter
    {
        public bool Authorize(DashboardContext context) => true;
    }
}
