// Stand-in for the maker's framework (GALREVAN.Framework.ApiUtils.Controllers).
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Controllers;

public abstract class ApiControllerBase : ControllerBase
{
    private readonly ILogger _logger;

    protected ApiControllerBase(ILogger logger)
    {
        _logger = logger;
    }

    // Runs the function for the signed-in user and the application that the request names in ?applicationId=, if any.
    protected async Task<IActionResult> ExecuteFunction<T>(Func<UserInfo, Guid?, Task<T>> function)
    {
        if (HttpContext.Items[nameof(UserInfo)] is not UserInfo user)
            return Unauthorized();

        try
        {
            var result = await function(user, Guid.TryParse(Request.Query["applicationId"], out var applicationId) ? applicationId : null);
            return Ok(result is ResponseBase ? result : new ResponseObject<T> { Data = result });
        }
        catch (ArgumentException e)
        {
            return BadRequest(new ResponseObject<T> { Message = e.Message });
        }
        catch (Exception e)
        {
            _logger.LogError(e, "{Method} {Path} failed", Request.Method, Request.Path);
            return StatusCode(500);
        }
    }
}
