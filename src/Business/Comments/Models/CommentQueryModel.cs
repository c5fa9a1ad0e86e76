/*
 * Comment list filters, adding nothing to the shared QueryModel fields.
 */
namespace GALREVAN.Communication.Business.Comments.Models;

public class CommentQueryModel : QueryModel
{
}
