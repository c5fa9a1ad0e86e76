// Stand-in for the maker's sign-in service, which is not rebuilt: the signed-in user is read from
// the X-User-Id and X-Application-Id request headers, with no token check.
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Middlewares;

public static class AuthenticationMiddleware
{
    public static IApplicationBuilder UseAuthenticationMiddleware(this IApplicationBuilder app) => app.Use((context, next) =>
    {
        if (Guid.TryParse(context.Request.Headers["X-User-Id"], out var userId)
            && Guid.TryParse(context.Request.Headers["X-Application-Id"], out var applicationId))
        {
            context.Items[nameof(UserInfo)] = new UserInfo(userId, applicationId);
        }

        return next();
    });
}
