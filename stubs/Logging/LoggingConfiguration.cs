// Stand-in for the maker's framework (GALREVAN.Framework.LoggingConfiguration), handing on to Microsoft.Extensions.Logging.
using GALREVAN.Framework.Logging.Business;

namespace GALREVAN.Framework.LoggingConfiguration;

public static class LoggingConfiguration
{
    // The logging settings are the "Logging" section of appsettings.json, which the builder already reads.
    public static IConfigurationBuilder AddLogging(this IConfigurationBuilder builder) => builder;

    public static IServiceCollection RegisterLoggingComponents(this IServiceCollection services, IConfiguration configuration) =>
        services.AddLogging(b => b.AddConfiguration(configuration.GetSection("Logging"))).AddSingleton<RequestLogger>();

    public static IApplicationBuilder UseFrameworkLogging(this IApplicationBuilder app, IConfiguration configuration, IHttpContextAccessor contextAccessor)
    {
        var requestLogger = app.ApplicationServices.GetRequiredService<RequestLogger>();
        return app.Use(async (context, next) =>
        {
            await next();
            requestLogger.Log(context);
        });
    }
}
