/*
 * Client fields for creating or updating a reaction; ObjectType is capped at 20 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.Communication.Apis.Models;

public class ReactionRequestModel
{
    public Guid? ObjectId { get; set; }

    [StringLength(20)]
    public string ObjectType { get; set; }

    public string Ref { get; set; }

    public string TheReaction { get; set; }

    public string Icon { get; set; }
}
