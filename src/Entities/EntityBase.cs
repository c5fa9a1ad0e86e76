/*
 * Columns shared by comments and reactions: the ids, the owning application and object, a
 * reference, and the creation and modification stamps set by EntityService.SaveAsync.
 */
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.Communication.Entities;

public abstract class EntityBase
{
    public Guid Id { get; set; }

    public Guid ApplicationId { get; set; }

    public Guid ObjectId { get; set; }

    [StringLength(20)]
    public string ObjectType { get; set; }

    public string Ref { get; set; }

    public Guid CreatedBy { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? ModifiedBy { get; set; }

    public DateTime? ModifiedDate { get; set; }
}
