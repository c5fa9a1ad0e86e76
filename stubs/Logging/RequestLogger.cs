// Stand-in for the maker's framework (GALREVAN.Framework.Logging.Business): logs each request through ILogger.
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.Logging.Business;

public class RequestLogger
{
    private readonly ILogger<RequestLogger> _logger;

    public RequestLogger(ILogger<RequestLogger> logger)
    {
        _logger = logger;
    }

    public void Log(HttpContext context) => _logger.LogInformation("{Method} {Path} {StatusCode} user {User}",
        context.Request.Method, context.Request.Path, context.Response.StatusCode, (context.Items[nameof(UserInfo)] as UserInfo)?.Id);
}
