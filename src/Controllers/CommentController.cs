/*
 * Exposes version 1.0 HTTP endpoints to read, query, create, update, delete and change the status
 * of comments, each forwarding to ICommentService. Every action runs its body through the base
 * class's ExecuteFunction, which hands in the calling user and an optional application id. When
 * that id is null, the user's own ApplicationId is used, so every service call is scoped to one
 * application. Update and Delete look the comment up first and throw when it is absent.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Communication.Apis.Models;
using GALREVAN.Communication.Business.Comments;
using GALREVAN.Communication.Business.Comments.Models;
using GALREVAN.Communication.Entities;
using GALREVAN.Communication.Entities.Enums;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;

namespace GALREVAN.Communication.Apis.Controllers;

[ApiVersion("1.0")]
[Route("v{api-version:apiVersion}/comment")]
[ApiController]
public class CommentController : ApiControllerBase
{
    private readonly ICommentService _commentService;

    public CommentController(ICommentService commentService, ILogger<CommentController> logger) : base(logger)
    {
        _commentService = commentService;
    }

    [HttpGet("{id}")]
    [ProducesResponseType(typeof(ResponseObject<Comment>), 200)]
    public async Task<IActionResult> Get(Guid id)
    {

        return await ExecuteFunction(async (user, applicationId) =>
        {
            return await _commentService.GetAsync(applicationId ?? user.ApplicationId, id);
        });
    }

    [HttpGet]
    [ProducesResponseType(typeof(ResponsePagination<Comment>), 200)]
    public async Task<IActionResult> GetAll([FromQuery] string objectId,[FromQuery] string objectIds,
        [FromQuery] int? page = 1, [FromQuery] int? size = 20, [FromQuery] string sort = "", [FromQuery] string queryString = "{ }", [FromQuery] string filter = "")
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            // With the default queryString of "{ }", this yields a CommentQueryModel holding
            // default values, so there is always a request object to adjust below.
            var request = System.Text.Json.JsonSerializer.Deserialize<CommentQueryModel>(queryString);

            // A non-blank filter replaces the whole request parsed from queryString rather than
            // merging into it, so fields sent only in queryString are lost when filter is also
            // given.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                request = System.Text.Json.JsonSerializer.Deserialize<CommentQueryModel>(filter);
            }

            // ObjectId and ObjectIds always come from the query parameters and overwrite any JSON
            // value, even with null when a parameter is absent.
            request.ObjectId = objectId;
            request.ObjectIds = objectIds;

            // A sort value from the JSON survives only when the sort parameter is blank; for
            // example, a filter with its own sort plus sort=name ends with name.
            if (!string.IsNullOrWhiteSpace(sort))
                request.Sort = sort;

            // page and size default to 1 and 20 when omitted, so these assignments normally
            // override any paging values set in the JSON.
            if (size != null)
                request.PageSize = size;

            if (page != null)
                request.CurrentPage = page;

            return await _commentService.GetAllAsync(applicationId ?? user.ApplicationId, request);
        });
    }

    [HttpPost]
    [ProducesResponseType(typeof(ResponseObject<Comment>), 200)]
    public async Task<IActionResult> Create([FromBody] CommentRequestModel model)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            // The request model is mapped into a new Comment entity, which SaveAsync stores
            // together with the acting user.
            var iMapper = AutoMapperUtils.GetIgnoreNullMapper<CommentRequestModel, Comment>();

            var comment = iMapper.Map<CommentRequestModel, Comment>(model);

            return await _commentService.SaveAsync(applicationId ?? user.ApplicationId, comment, user);
        });
    }

    [HttpPut("{id}")]
    [ProducesResponseType(typeof(ResponseObject<Comment>), 200)]
    public async Task<IActionResult> Update(Guid id, [FromBody] CommentRequestModel model)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            var entity = await _commentService.GetAsync(applicationId ?? user.ApplicationId, id);

            // Looking the comment up first scopes the update to the caller's application and turns
            // an unknown id into an ArgumentException with the key CommentNotFound.
            if (entity == null)
            {
                throw new ArgumentException("CommentNotFound");
            }

            var iMapper = AutoMapperUtils.GetIgnoreNullMapper<CommentRequestModel, Comment>();
            // Mapping onto the loaded entity, rather than into a new one, keeps its identity and
            // any fields the mapper leaves untouched before the save.
            entity = iMapper.Map(model, entity);

            return await _commentService.SaveAsync(applicationId ?? user.ApplicationId, entity, user);
        });
    }

    [HttpDelete("{id}")]
    [ProducesResponseType(typeof(ResponseObject<Comment>), 200)]
    public async Task<IActionResult> Delete(Guid id)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            var entity = await _commentService.GetAsync(applicationId ?? user.ApplicationId, id);

            // Existence is checked before deleting, so an id not found in this application raises
            // CommentNotFound instead of reaching DeleteAsync.
            if (entity == null)
            {
                throw new ArgumentException("CommentNotFound");
            }

            return await _commentService.DeleteAsync(applicationId ?? user.ApplicationId, id);
        });
    }

    [HttpPost("delete")]
    [ProducesResponseType(typeof(ResponseObject<bool>), 200)]
    public async Task<IActionResult> DeleteMany([FromBody] Guid[] deleteIds)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            // Unlike Delete, no per-id existence check is made; the whole array goes straight to
            // the service.
            return await _commentService.DeleteManyAsync(applicationId ?? user.ApplicationId, deleteIds);
        });
    }

    [HttpPost("{id}/status")]
    [ProducesResponseType(typeof(ResponseObject<Comment>), 200)]
    public async Task<IActionResult> ApproveComment(Guid id,[FromBody] CommentStatusRequestModel statusRequest)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            // StatusObj is non-nullable, so a body that omits it sends the enum's zero value as
            // the new status.
            return await _commentService.UpdateStatusAsync(applicationId ?? user.ApplicationId, id, statusRequest.StatusObj);
        });
    }

    [HttpGet("latest")]
    [ProducesResponseType(typeof(ResponsePagination<Comment>), 200)]
    public async Task<IActionResult> GetLatestComment([FromQuery] DateTime? date,
        [FromQuery] int? page = 1, [FromQuery] int? size = 20, [FromQuery] string status = "")
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            // The TryParse result is ignored: when status is empty or not a member name,
            // commentStatus stays at the enum's default value, and that is what the service
            // receives.
            Enum.TryParse(status, out CommentStatusEnums commentStatus);

            // A null page or size falls back to 1 and 20; date is forwarded as given, null
            // included.
            return await _commentService.GetLatestCommentsAsync(applicationId ?? user.ApplicationId, date, commentStatus, page ?? 1, size ?? 20);
        });
    }
}
