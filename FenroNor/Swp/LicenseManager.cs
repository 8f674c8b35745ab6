using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

using log4net;

using FenroNor.PlantToolLogger;

namespace FenroNor.Swp
{
	/// <summary>
	/// Asks the licence server whether this product (key and version) may run and passes the user's
	/// licence requests to it. Each request is an HTTP POST to
	/// "{server URL}/{operation}?product={key}&amp;version={version}" whose body is the request's content
	/// (the licence file for an import). The first line of the answer is a <see cref="StatusCode"/>
	/// (name or number); a granted answer may carry text after it (an exported licence, an info).
	/// A server that cannot be reached answers <see cref="StatusCode.ServerUnreachable"/>.
	/// </summary>
	public class LicenseManager
	{
		#region --- Private Definitions ---

		private static ILog Log => LogHelper.Log();
		private static bool _doNotShowSoonAgain;
		private readonly string _serverUrl;
		private readonly string _productKey;
		private readonly string _productVersion;
		private StatusCode _status = StatusCode.None;

		#endregion

		#region --- Constructor ---

		/// <summary>
		/// Asks nothing yet; the first <see cref="CheckLicense(bool)"/> does.
		/// </summary>
		/// <param name="swpDllPath">Not loaded: the server is asked over HTTP.</param>
		/// <param name="owner">The window that refusals are shown to (see <see cref="Owner"/>).</param>
		public LicenseManager(string serverUrl, string productKey, string productVersion, string swpDllPath,
		                      ConnectionSettings connectionSettings, IWin32Window owner)
		{
			_serverUrl = serverUrl;
			_productKey = productKey;
			_productVersion = productVersion;
			ConnectionSettings = connectionSettings;
			Owner = owner;
		}

		#endregion

		#region --- Events ---

		/// <summary>
		/// A network licence that the server had assigned is no longer granted.
		/// </summary>
		public event EventHandler NetworkLicenseLost;

		/// <summary>
		/// The server's answer for the product changed (the first answer counts as a change).
		/// </summary>
		public event EventHandler<ProductStatusChangedEventArgs> ProductStatusChanged;

		#endregion

		#region --- Properties ---

		public static string FileDialogLicenseFilter => "Licence files (*.lic)|*.lic|All files (*.*)|*.*";

		/// <summary>
		/// The window that a non-silent check shows a refusal to; null shows nothing.
		/// </summary>
		public IWin32Window Owner { get; set; }

		public ConnectionSettings ConnectionSettings { get; set; }

		/// <summary>
		/// True only when the server granted the last check.
		/// </summary>
		public bool IsLicenseValid => IsGranted(_status);

		public bool IsActivationAllowed => IsAllowed("activate");
		public bool IsImportAllowed => IsAllowed("import");
		public bool IsExportAllowed => IsAllowed("export");
		public bool IsBorrowLicenseAllowed => IsAllowed("borrow");
		public bool IsReturnBorrowLicenseAllowed => IsAllowed("return");

		public string LicenseInfo => Info("licence");
		public string ExpirationDateInfo => Info("expiration");
		public string RentalPeriod => Info("rental");
		public string BorrowPeriod => Info("borrow");
		public string SupportedVersionsInfo => Info("versions");

		#endregion

		#region --- Methods ---

		/// <summary>
		/// A refusal shown to the owner is not shown again until this is called.
		/// </summary>
		public static void ClearDoNotShowSoonAgainDialog()
		{
			_doNotShowSoonAgain = false;
		}

		public void CheckLicense(bool silent)
		{
			CheckLicense(silent, false, false);
		}

		/// <summary>
		/// Asks the server for the product's status and keeps it (<see cref="IsLicenseValid"/>).
		/// </summary>
		/// <param name="silent">A refusal is not shown to the <see cref="Owner"/>.</param>
		/// <param name="acquire">The server may assign a network licence to this check.</param>
		/// <param name="throwOnRefusal">A refusal is thrown as <see cref="SwpException"/>.</param>
		public void CheckLicense(bool silent, bool acquire, bool throwOnRefusal)
		{
			StatusCode status = Ask(acquire ? "acquire" : "check", null, out _);
			SetStatus(status);
			if (IsGranted(status))
			{
				return;
			}

			var refusal = new SwpException(status);
			Log.Info(refusal.Message);
			if (!silent && (Owner != null) && !_doNotShowSoonAgain)
			{
				_doNotShowSoonAgain = true;
				MessageBox.Show(Owner, refusal.Message, _productKey, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			if (throwOnRefusal)
			{
				throw refusal;
			}
		}

		public void Activate()
		{
			Require("activate");
		}

		public void BorrowLicense()
		{
			Require("borrow");
		}

		public void ReturnBorrowedLicense()
		{
			Require("return");
		}

		/// <summary>
		/// Sends the licence file's content to the server.
		/// </summary>
		public void ImportLicense(string file)
		{
			Require("import", File.ReadAllText(file));
		}

		/// <summary>
		/// Writes the licence that the server hands out to the file.
		/// </summary>
		public void ExportLicense(string file)
		{
			File.WriteAllText(file, Require("export"));
		}

		public void ReleaseNetworkLicenseIfUsed()
		{
			if (IsNetworkLicense(_status))
			{
				Ask("release", null, out _);
				_status = StatusCode.None;
			}
		}

		#endregion

		#region --- Private Methods ---

		private static bool IsNetworkLicense(StatusCode status)
		{
			return (status == StatusCode.Acquired) || (status == StatusCode.AcquireSucceeded);
		}

		private static bool IsGranted(StatusCode status)
		{
			return (status == StatusCode.Ok) || (status == StatusCode.Activated) || IsNetworkLicense(status);
		}

		private bool IsAllowed(string operation)
		{
			return IsGranted(Ask("allowed/" + operation, null, out _));
		}

		/// <summary>
		/// The server's text, or the name of its refusal.
		/// </summary>
		private string Info(string topic)
		{
			StatusCode status = Ask("info/" + topic, null, out string text);
			return IsGranted(status) ? text : status.ToString();
		}

		/// <summary>
		/// Returns the text of a granted answer; a refusal is thrown.
		/// </summary>
		private string Require(string operation, string content = null)
		{
			StatusCode status = Ask(operation, content, out string text);
			if (!IsGranted(status))
			{
				throw new SwpException(status);
			}
			return text;
		}

		private void SetStatus(StatusCode status)
		{
			StatusCode previous = _status;
			if (status == previous)
			{
				return;
			}

			_status = status;
			ProductStatusChanged?.Invoke(this, new ProductStatusChangedEventArgs());
			if (IsNetworkLicense(previous) && !IsGranted(status))
			{
				NetworkLicenseLost?.Invoke(this, EventArgs.Empty);
			}
		}

		private StatusCode Ask(string operation, string content, out string text)
		{
			string answer;
			text = string.Empty;
			try
			{
				using (var client = new WebClient())
				{
					client.QueryString["product"] = _productKey;
					client.QueryString["version"] = _productVersion;
					answer = client.UploadString(_serverUrl.TrimEnd('/') + "/" + operation, content ?? string.Empty);
				}
			}
			catch (WebException ex) when (ex.Response != null)
			{
				// A refusal comes with an HTTP error status; its body is the answer all the same.
				using (var reader = new StreamReader(ex.Response.GetResponseStream()))
				{
					answer = reader.ReadToEnd();
				}
			}
			catch (Exception ex)
			{
				Log.Warn($"Licence server '{_serverUrl}' not reached: {ex.Message}");
				return StatusCode.ServerUnreachable;
			}

			string[] lines = answer.Split(new[] { '\n' }, 2);
			if (lines.Length > 1)
			{
				text = lines[1];
			}
			return Enum.TryParse(lines[0].Trim(), out StatusCode status) && Enum.IsDefined(typeof(StatusCode), status)
				       ? status
				       : StatusCode.UndefinedError;
		}

		#endregion
	}
}
