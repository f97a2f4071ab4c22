/*
 * Accepts POST api/Activation with any JSON body and needs no SessionId header. It forwards the
 * body, re-serialized into a JSON string under Data, to AskManagerToDoWork. Success gives 200 with
 * the result; otherwise ReportFailure decides the response.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;

namespace SolsticeRestApi.Controllers.Solstice
{
    // This is invisible to swagger.
    [ApiExplorerSettings(IgnoreApi = true)]
    [Route("api/[controller]")]
    public class ActivationController : SolsticeController
    {
        private string ResultString => "Result of activation: ";

        [HttpPost]
        public IActionResult Activate([FromBody] object data)
        {
            try
            {
                // Only a null body is refused here; any JSON shape is passed on.
                if (data == null)
                {
                    return BadRequest("forgot data");
                }
                var (success, status, result, headers) = AskManagerToDoWork(new { Command = HttpMethod.Post.ToString() + " /api/Activation", Data = JsonConvert.SerializeObject(data) }).Result;
                if (success)
                    return Ok(result);

                return ReportFailure(headers, status, result);
            }
            catch (Exception ex)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);

            }
        }
    }
}
