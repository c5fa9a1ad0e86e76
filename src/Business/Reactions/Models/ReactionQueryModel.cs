/*
 * Reaction list filters, adding nothing to the shared QueryModel fields.
 */
namespace GALREVAN.Communication.Business.Reactions.Models;

public class ReactionQueryModel : QueryModel
{
}
