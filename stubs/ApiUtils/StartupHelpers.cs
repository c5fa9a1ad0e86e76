// Stand-in for the maker's framework (GALREVAN.Framework.ApiUtils), handing on to
// ASP.NET Core, API versioning and Swashbuckle.
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.OpenApi;

namespace GALREVAN.Framework.ApiUtils;

public static class StartupHelpers
{
    public static IConfigurationBuilder CreateDefaultConfigurationBuilder(IWebHostEnvironment env) => new ConfigurationBuilder()
        .SetBasePath(env.ContentRootPath)
        .AddJsonFile("appsettings.json", optional: true)
        .AddJsonFile($"appsettings.{env.EnvironmentName}.json", optional: true)
        .AddEnvironmentVariables();

    public static IServiceCollection RegisterCommonServiceComponents(this IServiceCollection services, IConfiguration configuration) =>
        services.AddRouting();

    public static IServiceCollection RegisterApiVersioningComponents(this IServiceCollection services) =>
        services.AddApiVersioning(o =>
        {
            o.DefaultApiVersion = new ApiVersion(1, 0);
            o.AssumeDefaultVersionWhenUnspecified = true;
        });

    public static IServiceCollection RegisterSwaggerServiceComponents(this IServiceCollection services, IConfiguration configuration, Assembly assembly) =>
        services.AddSwaggerGen(o => o.SwaggerDoc("v1", new OpenApiInfo { Title = assembly.GetName().Name, Version = "v1" }));

    public static IApplicationBuilder UseSwaggerConfig(this IApplicationBuilder app, IConfiguration configuration) =>
        app.UseSwagger().UseSwaggerUI();

    public static IApplicationBuilder UseCommonConfig(this IApplicationBuilder app) => app.UseRouting();
}
