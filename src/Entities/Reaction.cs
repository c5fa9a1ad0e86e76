/*
 * A reaction on an object; TheReaction values that are numbers count as ratings.
 */
namespace GALREVAN.Communication.Entities;

public class Reaction : EntityBase
{
    public string TheReaction { get; set; }

    public string Icon { get; set; }
}
