/*
 * Builds and runs the web host, with Startup configuring its services and pipeline.
 */
using GALREVAN.Communication.Apis;

Host.CreateDefaultBuilder(args)
    .ConfigureWebHostDefaults(web => web.UseStartup<Startup>())
    .Build()
    .Run();
