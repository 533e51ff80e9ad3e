// Stand-in for the game's servers: the resource server (the files of data/) and the web API (https, with a certificate made at start), on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public sealed class Http
	{
		WebApplication app;
		public int HttpPort { get; private set; }
		public int HttpsPort { get; private set; }

		public static Http Start(ServerHost host, int httpPort, int httpsPort)
		{
			var builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			X509Certificate2 certificate = MakeCertificate();
			builder.WebHost.ConfigureKestrel(k =>
			{
				k.Listen(IPAddress.Loopback, httpPort);
				k.Listen(IPAddress.Loopback, httpsPort, o => o.UseHttps(certificate));
			});
			var http = new Http { app = builder.Build() };
			string root = Path.GetFullPath(host.Options.DataDir);

			http.app.MapGet("/assets/{**file}", async (HttpContext context, string file) =>
			{
				string path = Path.GetFullPath(Path.Combine(root, file ?? ""));
				if(!path.StartsWith(root, StringComparison.Ordinal) || !File.Exists(path))
				{
					host.Log("[Resource] 404 " + file);
					context.Response.StatusCode = 404;
					return;
				}
				host.Log("[Resource] " + file);
				byte[] bytes = File.ReadAllBytes(path);
				if(file == "environment.pack") { bytes = Encoding.UTF8.GetBytes(host.WithPorts(Encoding.UTF8.GetString(bytes))); }
				await context.Response.Body.WriteAsync(bytes);
			});
			http.app.MapPost("/web/{**api}", async (HttpContext context, string api) => await WebApi.Answer(host, context, api));

			http.app.StartAsync().GetAwaiter().GetResult();
			var ports = http.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses
				.Select(a => new Uri(a.Replace("[::]", "127.0.0.1"))).ToArray();
			http.HttpPort = ports.First(u => u.Scheme == "http").Port;
			http.HttpsPort = ports.First(u => u.Scheme == "https").Port;
			return http;
		}

		static X509Certificate2 MakeCertificate()
		{
			using(RSA rsa = RSA.Create(2048))
			{
				var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				var san = new SubjectAlternativeNameBuilder();
				san.AddIpAddress(IPAddress.Loopback);
				request.CertificateExtensions.Add(san.Build());
				using(X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30)))
				{
					return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
				}
			}
		}

		public void Stop() { this.app.StopAsync().GetAwaiter().GetResult(); }
	}
}
