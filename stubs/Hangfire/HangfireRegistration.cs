// Stand-in for the maker's framework (GALREVAN.Framework.Hangfire), handing on to Hangfire with in-memory storage.
using Hangfire;

namespace GALREVAN.Framework.Hangfire;

public static class HangfireRegistration
{
    public static IServiceCollection RegisterHangfireComponents(this IServiceCollection services, IConfiguration configuration) =>
        services.AddHangfire(c => c.UseInMemoryStorage()).AddHangfireServer();

    // No sign-in is asked for; Hangfire's default filter lets only requests from this machine in.
    public static IApplicationBuilder UseNoAuthorizedHangfireDashboard(this IApplicationBuilder app) =>
        app.UseHangfireDashboard("/hangfire");
}
