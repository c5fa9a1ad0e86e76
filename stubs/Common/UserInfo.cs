// Stand-in for the maker's framework (GALREVAN.Framework.Common): the signed-in user.
namespace GALREVAN.Framework.Common;

public record UserInfo(Guid Id, Guid ApplicationId);
