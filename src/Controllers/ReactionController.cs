/*
 * Exposes version 1.0 HTTP endpoints to read, query, create, update and delete reactions through
 * IReactionService. Each action runs inside ExecuteFunction, which hands in the calling user and
 * an optional application id. A null id falls back to the user's ApplicationId. Queries are shaped
 * the same way as in the comment endpoints, and Update and Delete look the reaction up before
 * acting.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Communication.Apis.Models;
using GALREVAN.Communication.Business.Reactions;
using GALREVAN.Communication.Business.Reactions.Models;
using GALREVAN.Communication.Entities;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;

namespace GALREVAN.Communication.Apis.Controllers;

[ApiVersion("1.0")]
[Route("v{api-version:apiVersion}/reaction")]
[ApiController]
public class ReactionController : ApiControllerBase
{
    private readonly IReactionService _reactionService;

    public ReactionController(IReactionService reactionService, ILogger<ReactionController> logger) : base(logger)
    {
        _reactionService = reactionService;
    }

    [HttpGet("{id}")]
    [ProducesResponseType(typeof(ResponseObject<Reaction>), 200)]
    public async Task<IActionResult> Get(Guid id)
    {

        return await ExecuteFunction(async (user, applicationId) =>
        {
            return await _reactionService.GetAsync(applicationId ?? user.ApplicationId, id);
        });
    }

    [HttpGet]
    [ProducesResponseType(typeof(ResponsePagination<Reaction>), 200)]
    public async Task<IActionResult> GetAll([FromQuery] string objectId,[FromQuery] string objectIds,
        [FromQuery] int? page = 1, [FromQuery] int? size = 20, [FromQuery] string sort = "", [FromQuery] string queryString = "{ }", [FromQuery] string filter = "")
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            // With the default queryString of "{ }", this yields a ReactionQueryModel with default
            // values; a non-blank filter then replaces it entirely instead of merging.
            var request = System.Text.Json.JsonSerializer.Deserialize<ReactionQueryModel>(queryString);

            if (!string.IsNullOrWhiteSpace(filter))
            {
                request = System.Text.Json.JsonSerializer.Deserialize<ReactionQueryModel>(filter);
            }

            // ObjectId and ObjectIds always come from the query parameters and overwrite JSON
            // values, with null when a parameter is absent.
            request.ObjectId = objectId;
            request.ObjectIds = objectIds;

            // The sort parameter wins only when it is non-blank; otherwise the JSON's sort is
            // kept.
            if (!string.IsNullOrWhiteSpace(sort))
                request.Sort = sort;

            // Because page and size default to 1 and 20, these normally override any paging set in
            // the JSON.
            if (size != null)
                request.PageSize = size;

            if (page != null)
                request.CurrentPage = page;

            return await _reactionService.GetAllAsync(applicationId ?? user.ApplicationId, request);
        });
    }

    [HttpPost]
    [ProducesResponseType(typeof(ResponseObject<Reaction>), 200)]
    public async Task<IActionResult> Create([FromBody] ReactionRequestModel model)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            var iMapper = AutoMapperUtils.GetIgnoreNullMapper<ReactionRequestModel, Reaction>();

            // The request model becomes a new Reaction, which SaveAsync stores along with the
            // acting user.
            var reaction = iMapper.Map<ReactionRequestModel, Reaction>(model);

            return await _reactionService.SaveAsync(applicationId ?? user.ApplicationId, reaction, user);
        });
    }

    [HttpPut("{id}")]
    [ProducesResponseType(typeof(ResponseObject<Reaction>), 200)]
    public async Task<IActionResult> Update(Guid id, [FromBody] ReactionRequestModel model)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            var entity = await _reactionService.GetAsync(applicationId ?? user.ApplicationId, id);

            // An id not found in the caller's application raises ReactionNotFound before any
            // mapping happens.
            if (entity == null)
            {
                throw new ArgumentException("ReactionNotFound");
            }

            var iMapper = AutoMapperUtils.GetIgnoreNullMapper<ReactionRequestModel, Reaction>();
            // Mapping onto the loaded entity keeps its identity and any fields the mapper does not
            // set; the same SaveAsync used by Create then persists it.
            entity = iMapper.Map(model, entity);

            return await _reactionService.SaveAsync(applicationId ?? user.ApplicationId, entity, user);
        });
    }

    [HttpDelete("{id}")]
    [ProducesResponseType(typeof(ResponseObject<Reaction>), 200)]
    public async Task<IActionResult> Delete(Guid id)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            var entity = await _reactionService.GetAsync(applicationId ?? user.ApplicationId, id);

            // Checking existence first turns an unknown id into ReactionNotFound rather than
            // passing it to DeleteAsync.
            if (entity == null)
            {
                throw new ArgumentException("ReactionNotFound");
            }

            return await _reactionService.DeleteAsync(applicationId ?? user.ApplicationId, id);
        });
    }

    /// <summary>
    /// This bulk route is delete/many, unlike the comment controller's delete route, and it does no
    /// per-id existence check.
    /// </summary>
    [HttpPost("delete/many")]
    [ProducesResponseType(typeof(ResponseObject<bool>), 200)]
    public async Task<IActionResult> DeleteMany([FromBody] Guid[] deleteIds)
    {
        return await ExecuteFunction(async (user, applicationId) =>
        {
            return await _reactionService.DeleteManyAsync(applicationId ?? user.ApplicationId, deleteIds);
        });
    }
}
