/*
 * Body of the comment status endpoint, holding only the new status.
 */
using GALREVAN.Communication.Entities.Enums;

namespace GALREVAN.Communication.Apis.Models;

public class CommentStatusRequestModel
{
    public virtual CommentStatusEnums StatusObj { get; set; }

}
