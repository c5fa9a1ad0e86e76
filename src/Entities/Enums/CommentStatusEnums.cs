/*
 * Comment moderation states. WaitingForApproval is 0, so a new comment has it unless set.
 */
namespace GALREVAN.Communication.Entities.Enums;

public enum CommentStatusEnums
{
    WaitingForApproval,
    Approved,
    Rejected
}
