/*
 * Carries the client's fields for creating or updating a comment; ObjectType has a StringLength
 * limit of 20 characters.
 */
using System.ComponentModel.DataAnnotations;
using GALREVAN.Communication.Entities.Enums;

namespace GALREVAN.Communication.Apis.Models;

public class CommentRequestModel
{
    public Guid? ObjectId { get; set; }

    [StringLength(20)]
    public string ObjectType { get; set; }

    public string Ref { get; set; }

    public string Message { get; set; }

    public virtual CommentStatusEnums? StatusObj { get; set; }

    public string Attachment { get; set; }
}
