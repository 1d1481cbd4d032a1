/*
 * The app's local web server, which serves its web screens (the pages of FilesRootPath) and the web
 * services that those pages call. It listens on http://127.0.0.1:<port>/ only; the port is the Port
 * key of the [WEBSERVICES] section of the application's settings file (8080 without one).
 *
 * A request names its web service by its path, case aside:
 *   /Read, /Subscribedata, /Write                      {"address":[…]} (Write also {"value":[…]})
 *   /ParameterInfo                                     {"paramName":…, "paramInfo":…}
 *   /GetEnumDescription                                {"paramName":…}
 *   /GetAlarms                                         {"getActive":true, "getHistory":true}
 *   /GetServerInfo, /GetDeviceInfo                     {"infoName":…}
 *   /GetLastCommunicationStatus, /Information          no field
 *   /OpenDisplay                                       {"displayName":…, "navBarTitle":…}
 *   /NavigateTo, /OpenDocument, /SetAppConfig, /EditParameter, /EditMultistateParameter, /InvokeCommand
 *                                                      the fields of their request types
 * The fields come as a JSON object in the body (POST) or, with no body, in the query string, where a
 * list is a field named with "[]" given once per item (?address[]=A&address[]=B). An address is a node
 * path whose last part is the parameter name. The answer is the service's response as JSON.
 * Any other path is a file of FilesRootPath; a path that is neither is answered 501 with
 * {"result":501,"description":"Unknown request: <path>"}, and a service that fails 500 with its error.
 */
using Newtonsoft.Json;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Unity;

namespace ObvaVex.Commissioning.WebServices
{
    /// <summary>
    /// Local web server of the web screens
    /// </summary>
    public class LocalServersManager
    {
        #region Fields / Attributes

        private const string SETTINGS_SECTION = "WEBSERVICES";
        private const int DEFAULT_PORT = 8080;

        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            [".htm"] = "text/html", [".html"] = "text/html", [".js"] = "application/javascript", [".css"] = "text/css",
            [".json"] = "application/json", [".svg"] = "image/svg+xml", [".png"] = "image/png", [".jpg"] = "image/jpeg",
        };

        private readonly Dictionary<string, Func<IAtviseResponseService>> services;
        private HttpListener listener;

        #endregion

        #region Constructors

        public LocalServersManager()
        {
            services = new Dictionary<string, Func<IAtviseResponseService>>(StringComparer.OrdinalIgnoreCase)
            {
                ["Read"] = () => new ReadService(Workspace),
                ["Subscribedata"] = () => new SubscribedataService(Workspace),
                ["Write"] = () => new WriteService(Workspace),
                ["ParameterInfo"] = () => new ParameterInfoService(Workspace, IoC.Instance.Resolve<ConversionService>()),
                ["GetEnumDescription"] = () => new GetEnumDescriptionService(Workspace),
                ["GetAlarms"] = () => new GetAlarmsService(Workspace),
                ["GetServerInfo"] = () => new GetServerInfoService(Workspace),
                ["GetDeviceInfo"] = () => new GetDeviceInfoService(Workspace),
                ["GetLastCommunicationStatus"] = () => new GetLastCommunicationStatusService(IoC.Instance.Resolve<CommunicationStatusService>()),
                ["Information"] = () => new InformationService(),
                ["OpenDisplay"] = () => new OpenDisplayService(IoC.Instance.Resolve<AtviseManager>()),
                ["NavigateTo"] = Resolve<BaseNavigateToService>,
                ["OpenDocument"] = Resolve<BaseOpenDocumentService>,
                ["SetAppConfig"] = Resolve<BaseSetAppConfigService>,
                ["EditParameter"] = Resolve<BaseEditParameterService>,
                ["EditMultistateParameter"] = Resolve<BaseEditMultistateParameterService>,
                ["InvokeCommand"] = Resolve<BaseInvokeCommandService>,
            };
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets the folder of the web screens' files
        /// </summary>
        public string FilesRootPath { get; set; }

        /// <summary>
        /// Gets whether the server is listening
        /// </summary>
        public bool IsActive => listener?.IsListening ?? false;

        /// <summary>
        /// Gets the address of the server, ending with '/'
        /// </summary>
        public string BaseUrl
        {
            get
            {
                string path = WorkspacePathsProvider.RendareltionSettingsPath;
                int port = File.Exists(path) ? new INIFile(path).GetField(SETTINGS_SECTION, "Port", DEFAULT_PORT) : DEFAULT_PORT;
                return $"http://127.0.0.1:{port}/";
            }
        }

        private static WorkspaceDesignerViewModel Workspace => IoC.Instance.Resolve<WorkspaceDesignerViewModel>();

        #endregion

        #region Methods

        /// <summary>
        /// Starts listening, unless the server already does
        /// </summary>
        public void StartListen()
        {
            if (IsActive)
            {
                return;
            }

            var newListener = new HttpListener();
            newListener.Prefixes.Add(BaseUrl);
            newListener.Start();
            listener = newListener;
            Task.Run(() => Listen(newListener));
        }

        /// <summary>
        /// Stops listening
        /// </summary>
        public void StopListen()
        {
            listener?.Close();
            listener = null;
        }

        private async Task Listen(HttpListener httpListener)
        {
            while (httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await httpListener.GetContextAsync();
                }
                catch (Exception) when (!httpListener.IsListening)
                {
                    return;
                }

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
                string file = FilesRootPath == null ? null : PathUtils.Combine(FilesRootPath, name);

                if (services.TryGetValue(name, out var create) && create() is IAtviseResponseService service)
                {
                    Write(context.Response, HttpStatusCode.OK, "application/json", JsonConvert.SerializeObject(service.ComposeAtviseResponse(context.Request)));
                }
                else if (File.Exists(file))
                {
                    Write(context.Response, HttpStatusCode.OK, ContentTypes.TryGetValue(Path.GetExtension(file), out string type) ? type : "application/octet-stream", File.ReadAllBytes(file));
                }
                else
                {
                    Write(context.Response, HttpStatusCode.NotImplemented, "application/json", JsonConvert.SerializeObject(new { result = 501, description = $"Unknown request: {name}" }));
                }
            }
            catch (Exception ex)
            {
                Write(context.Response, HttpStatusCode.InternalServerError, "application/json", JsonConvert.SerializeObject(new { result = 500, description = ex.Message }));
            }
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, string contentType, string text)
        {
            Write(response, status, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, string contentType, byte[] content)
        {
            response.StatusCode = (int)status;
            response.ContentType = contentType;
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
            response.Close();
        }

        /// <summary>
        /// Gets the web service that the app registers for a base, or null if it registers none
        /// </summary>
        private static IAtviseResponseService Resolve<T>() where T : IAtviseResponseService
        {
            try
            {
                return IoC.Instance.Resolve<T>();
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }

        #endregion
    }
}
