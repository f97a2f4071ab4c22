/*
 * Reports whether the manager responds, without any session check. AskManagerIsAlive sends the
 * IsAlive request through a new ManagerWorker and wraps the outcome in a Heartbeat serialized to
 * JSON. That method ends with true and 200 on every path, so a caller reads the Beating flag, not
 * the HTTP status, to learn the manager's state.
 */
using MelnoNia.Framework;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solstice.Common;

namespace SolsticeRestApi.Controllers.Solstice
{
    [Route("api/[controller]")]
    public class IsAliveController : SolsticeController
    {
        [HttpGet]
        public IActionResult GetIsAlive()
        {
            try
            {
                var (result, statusCode, payload, properties) = AskManagerIsAlive().Result;
                if (result)
                {
                    return Ok(payload);
                }
                return ReportFailure(properties, statusCode, payload);
            }
            catch (Exception)
            {
                return StatusCode(500);
            }
        }

        private string ResultString { get { return "Result of get is alive: "; } }

        private async Task<(bool, int, string, Dictionary<string, string>)> AskManagerIsAlive()
        {
            Heartbeat heartbeat = new Heartbeat();
            // Any exception from the worker is swallowed, leaving Beating at its default false, so
            // an unreachable manager shows up as not beating.
            try
            {
                ManagerWorker managerWorker = new ManagerWorker();
                (bool Result, int StatusCode, string Payload, Dictionary<string, string> Properties) result = await managerWorker.DoWork(new { uriPath = ManagerApi.IsAlive });
                heartbeat.Beating = result.Result;
            }
            catch (Exception)
            {
            }
            // Serializes to an object with a single Heartbeat key holding Beating and Message;
            // Message is never assigned here.
            Dictionary<string, object> payload = new Dictionary<string, object>()
            {
                ["Heartbeat"] = heartbeat
            };
            string payloadString = JsonConvert.SerializeObject(payload);
            return (true, 200, payloadString, new Dictionary<string, string>());
        }

        private class Heartbeat
        {
            public bool Beating { get; set; } = false;
            public string Message { get; set; } = string.Empty;
        }
    }
}
