// Stand-in for the licence server that the add-in's licence manager (FenroNor.Swp.LicenseManager)
// asks: an HTTP listener on a localhost URL that answers every request with a refusal (HTTP 403, the
// body a status name). It never grants.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace LicenseServer
{
	public sealed class Server : IDisposable
	{
		// The refusal that fits a request, by the last segment of its path; any other gets ProductNotLicensed.
		private static readonly Dictionary<string, string> Refusals = new Dictionary<string, string>
		{
			{ "import", "ProductFailedLicensesToImport" },
			{ "export", "FailedToExportLicense" },
			{ "borrow", "ProductFailedLicensesToBorrow" },
			{ "return", "NoBorrowedProductLicense" },
		};

		private readonly HttpListener _listener = new HttpListener();

		/// <summary>
		/// Starts listening on the URL (e.g. "http://localhost:48230/") until disposed.
		/// </summary>
		public Server(string url)
		{
			_listener.Prefixes.Add(url);
			_listener.Start();
			_listener.BeginGetContext(OnRequest, null);
		}

		public void Dispose()
		{
			_listener.Close();
		}

		private void OnRequest(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.EndGetContext(result);
				_listener.BeginGetContext(OnRequest, null);
			}
			catch (Exception)
			{
				return; // closed
			}

			string refusal;
			if (!Refusals.TryGetValue(context.Request.Url.Segments.Last().Trim('/'), out refusal))
			{
				refusal = "ProductNotLicensed";
			}
			Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url} -> {refusal}");
			byte[] body = Encoding.UTF8.GetBytes(refusal);
			context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
