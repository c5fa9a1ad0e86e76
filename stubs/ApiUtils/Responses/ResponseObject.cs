// Stand-in for the maker's framework (GALREVAN.Framework.ApiUtils.Responses): the bodies the API answers with.
namespace GALREVAN.Framework.ApiUtils.Responses;

public abstract class ResponseBase
{
    public string Message { get; set; }
}

public class ResponseObject<T> : ResponseBase
{
    public T Data { get; set; }
}

public class ResponsePagination<T> : ResponseBase
{
    public List<T> Data { get; set; }

    public int Page { get; set; }

    public int Size { get; set; }

    public int TotalCount { get; set; }
}
