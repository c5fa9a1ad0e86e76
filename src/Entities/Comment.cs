/*
 * A comment on an object, with its moderation status and an attachment string.
 */
using GALREVAN.Communication.Entities.Enums;

namespace GALREVAN.Communication.Entities;

public class Comment : EntityBase
{
    public string Message { get; set; }

    public CommentStatusEnums StatusObj { get; set; }

    public string Attachment { get; set; }
}
