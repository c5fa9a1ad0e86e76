/*
 * Builds the web host's configuration and registers framework, communication, Hangfire, Swagger
 * and logging services. It then sets up the request pipeline. Configure also schedules one
 * recurring Hangfire job that recalculates rate averages for the application named in
 * configuration. This happens before the controllers are mapped to endpoints.
 */
using AutoMapper;
using Hangfire;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Communication.Business;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.ApiUtils.Middlewares;
using GALREVAN.Framework.Hangfire;
using GALREVAN.Framework.Logging.Business;
using GALREVAN.Framework.LoggingConfiguration;

namespace GALREVAN.Communication.Apis;

public class Startup
{
    public IConfiguration Configuration { get; }

    public Startup(IWebHostEnvironment env)
    {
        var configBuilder = StartupHelpers.CreateDefaultConfigurationBuilder(env).AddLogging();

        if (env.IsDevelopment())
            configBuilder.AddUserSecrets<Startup>();

        Configuration = configBuilder.Build();
    }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddControllers();

        services.RegisterCommonServiceComponents(Configuration);
        services.RegisterApiVersioningComponents();
        services.AddHttpContextAccessor();

        services.RegisterCommunicationServiceComponents(Configuration);
        services.RegisterHangfireComponents(Configuration);
        services.RegisterSwaggerServiceComponents(Configuration, System.Reflection.Assembly.GetExecutingAssembly());
        services.RegisterLoggingComponents(Configuration);
    }

    public void Configure(IConfiguration configuration, IRateSummaryEntityService iRateSummaryEntityService,
        IApplicationBuilder app, IWebHostEnvironment env, IHttpContextAccessor contextAccessor)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        app.UseSwaggerConfig(Configuration);
        app.UseFrameworkLogging(Configuration, contextAccessor);
        app.UseAuthenticationMiddleware();
        app.UseNoAuthorizedHangfireDashboard();
        app.UseCommonConfig();
        // The job is registered during startup, so a missing or malformed ApplicationId setting
        // makes Guid.Parse throw and stops Configure from completing.
        RunCronJob(configuration, iRateSummaryEntityService);
        app.UseEndpoints(endpoints => { endpoints.MapControllers(); });
    }

    private void RunCronJob(IConfiguration configuration, IRateSummaryEntityService iRateSummaryEntityService)
    {
        // Reads ApplicationId from the injected IConfiguration parameter, not from the
        // Configuration property built in the constructor.
        var appId = Guid.Parse(configuration["ApplicationId"]);
        // AddOrUpdate under a fixed id replaces the same recurring job on each start instead of
        // adding another. The six-field cron, with seconds first, fires at minute 0 of every hour,
        // and appId is evaluated now and stored as the job's argument.
        RecurringJob.AddOrUpdate("UpdateAverageNumber",
            () => iRateSummaryEntityService.UpdateAverageNumber(appId),
            "0 0 * ? * *");
    }
}
