using System.Reflection;
using Microsoft.AspNetCore.Mvc;

namespace SolsticeRestApi.Controllers
{
	/// <summary>
	/// This controller will provide basic API info for verification and testing purposes.
	/// </summary>
	[ApiExplorerSettings(IgnoreApi = true)]
	[Route("api/[controller]")]
	public class StartupController : Controller
	{
		/// <summary>
		/// Receives an HTTP request and returns API version info.
		/// </summary>
		/// <returns>HTTP response info</returns>
		[HttpGet]
		public IActionResult Get()
		{
			string line = Environment.NewLine;
			string version = typeof(Startup).GetTypeInfo().Assembly.GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>().Version;
			string copyright = typeof(Startup).GetTypeInfo().Assembly.GetCustomAttribute<System.Reflection.AssemblyCopyrightAttribute>().Copyright;
			return Ok($"SageVue REST API v{version}{line}{line}{copyright}{line}Confidential. All rights reserved.");
		}
	}
}
