using System;

namespace FenroNor.Swp
{
	/// <summary>
	/// Raised by <see cref="LicenseManager.ProductStatusChanged"/> when the server's answer for the
	/// product differs from the one before.
	/// </summary>
	public class ProductStatusChangedEventArgs : EventArgs
	{
	}
}
