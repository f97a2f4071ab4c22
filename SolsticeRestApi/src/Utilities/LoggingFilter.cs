/*
 * An action filter that reads the request's query string before each action and then defers to the
 * base filter.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace SolsticeRestApi.Utilities
{
    public class LoggingFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var requestUrl = filterContext.HttpContext.Request.QueryString.Value;
            base.OnActionExecuting(filterContext);
        }
    }
}
