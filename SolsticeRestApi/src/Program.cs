/*
 * Starts the web host and configures it. Main builds a host from the default builder and Startup,
 * then runs it. ConfigureServices builds a list of allowed CORS origins from localhost, this
 * machine's short and fully qualified names and its IPv4 addresses, then registers a Production
 * policy limited to those origins and a Development policy open to any origin. It also registers
 * controllers with camelCase Newtonsoft JSON and Swagger docs read from the XML file, and it lifts
 * the upload size caps. Configure then orders the middleware: error page, static files, CORS,
 * routing and endpoints, with Swagger last.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Swashbuckle.AspNetCore.SwaggerUI;
using SolsticeRestApi.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SolsticeRestApi
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Run blocks until the host shuts down.
            BuildWebHost(args).Run();
        }

        public static IWebHost BuildWebHost(string[] args)
        {
            // CreateDefaultBuilder sets up Kestrel, configuration from appsettings, environment
            // variables and args, and logging; UseStartup hands service registration and the
            // pipeline to Startup.
            return WebHost.CreateDefaultBuilder(args)
                .UseStartup<Startup>()
                .Build();
        }
    }

    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // These are the origins the Production policy accepts; localhost is always in the list
            // for both schemes.
            var origins = new List<string>();
            origins.Add("http://localhost");
            origins.Add("https://localhost");

            var properties = IPGlobalProperties.GetIPGlobalProperties();
            // This is empty when the machine has no DNS domain, and then only localhost and the IP
            // origins are added.
            var domainName = properties.DomainName;

            if (!string.IsNullOrEmpty(domainName))
            {
                var hostName = Dns.GetHostName();
                origins.Add("http://" + hostName);
                origins.Add("https://" + hostName);
                // Example: host "srv1" in domain "corp.local" adds both "srv1" and
                // "srv1.corp.local"; a host name that already ends in ".corp.local" gets no second
                // suffix.
                domainName = "." + domainName;
                if (!hostName.EndsWith(domainName))
                {
                    hostName += domainName;
                }
                origins.Add("http://" + hostName);
                origins.Add("https://" + hostName);
            }

            // Only IPv4 addresses of this machine's own name are kept below. Origins carry no
            // port, so they match only pages served on the scheme's default port.
            IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());

            foreach (IPAddress hostAddress in hostAddresses)
            {
                if (hostAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    origins.Add("http://" + hostAddress.ToString());
                    origins.Add("https://" + hostAddress.ToString());
                }
            }

            services.AddCors(options =>
            {
                options.AddPolicy("Production",
                    builder =>
                    {
                        // Any method and header is allowed, but only from the listed origins;
                        // AllowCredentials is not called, so credentialed cross-origin requests
                        // are refused.
                        builder.WithOrigins(origins.ToArray()).AllowAnyMethod().AllowAnyHeader();
                    });

                options.AddPolicy("Development",
                    builder =>
                    {
                        // This policy is used only when the environment name is exactly
                        // "Development", as Configure chooses.
                        builder.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader();
                    });
            });

            // Newtonsoft.Json replaces System.Text.Json for model binding and responses.
            services.AddControllersWithViews(options =>
            {
            }).AddNewtonsoftJson();

            // PostConfigure runs after every Configure call, so these settings take effect over
            // any that AddNewtonsoftJson applied.
            services.PostConfigure<MvcNewtonsoftJsonOptions>(options =>
            {
                // Responses use camelCase names, so a property named Settings is written as
                // "settings".
                options.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
                // A reference cycle in a response object is skipped instead of raising an error.
                options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            });

            services.AddSwaggerGen(options =>
            {
                options.SwaggerDoc("v1", new OpenApiInfo { Title = "Welvitec SageVue REST API", Version = "v1" });
                // The build must put "<entry assembly name>.xml" next to the binaries for the docs
                // to load.
                var filePath = Assembly.GetEntryAssembly().GetName().Name + ".xml";
                var xmlPath = Path.Combine(AppContext.BaseDirectory, filePath);
                options.IncludeXmlComments(xmlPath);
            });

            // Lifts the host's request body cap and the form and multipart size caps to
            // int.MaxValue (about 2 GB), so large uploads such as firmware are not rejected.
            services.Configure<KestrelServerOptions>(options => options.Limits.MaxRequestBodySize = int.MaxValue);
            services.Configure<FormOptions>(options =>
            {
                options.ValueLengthLimit = int.MaxValue;
                options.MultipartBodyLengthLimit = int.MaxValue;
                // With this threshold at int.MaxValue, a form body stays buffered in memory up to
                // that size and is not moved to a temporary file.
                options.MemoryBufferThreshold = int.MaxValue;
            });
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // The developer error page comes first, so it wraps every later step in Development.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // UseDefaultFiles only rewrites a folder request to an index file, so it must run
            // before UseStaticFiles, which then serves that file.
            app.UseDefaultFiles();
            app.UseStaticFiles();

            // Static files are served before CORS runs, so their responses get no CORS headers.
            if (env.EnvironmentName == "Development")
            {
                app.UseCors("Development");
            }
            else
            {
                app.UseCors("Production");
            }

            // Because the named CORS policy runs ahead of routing, it applies to every request
            // that reaches a controller.
            app.UseRouting();
            app.UseEndpoints(endpoints =>
            {
                // Only attribute-routed controller actions are mapped; no conventional route is
                // set.
                endpoints.MapControllers();
            });

            // Swagger is added only in Development and after the endpoints, so it handles only
            // requests no endpoint matched.
            if (env.IsDevelopment())
            {
                app.UseSwagger();
                app.UseSwaggerUI(options =>
                {
                    // The relative path resolves against the UI page under /swagger/, which gives
                    // /swagger/v1/swagger.json, the default route of UseSwagger.
                    options.SwaggerEndpoint("v1/swagger.json", "Welvitec SageVue REST API");
                });
            }
        }
    }
}
