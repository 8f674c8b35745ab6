/*
 * Defines the status codes reported across the library as named integer values grouped into
 * numbered bands: activation and swap codes in the 210s–240s, network codes from 250, and generic
 * codes from 260 up to 299. Each band starts at an explicit value, and the members after it count
 * up by one.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenroNor.Swp
{
    /// <summary>
    /// List of all possible status codes which can come from this DLL
    /// </summary>
    public enum StatusCode
    {
        /// <summary>
        /// Activation/swap codes
        /// </summary>
        InvalidSerialNumber = 210,
        /// <summary>
        /// Members without an explicit value take the previous value plus one, so this is 211 and
        /// OutOfRentalPeriod ends the run at 218; inserting a member mid-run renumbers every later
        /// member up to the next explicit value.
        /// </summary>
        InvalidVersion,
        InvalidProduct,
        UnknownSerialNumber,
        InvalidHardwareId,
        SwappedActivationExists,
        NotSupportedVersion,
        InactiveLicense,
        OutOfRentalPeriod,
        /// <summary>
        /// Explicit starts leave unused gaps such as 219, 224 and 229.
        /// </summary>
        AcquireSucceeded = 220,
        AcquireFailed,
        AcquireLost,
        NoLicenseAvailable,
        NotActivated = 225,
        Activated,
        Swapped,
        Disabled,
        /// <summary>
        /// This run counts up without a break from 230 to RentalExpired at 242.
        /// </summary>
        ProductNotLicensed = 230,
        NoFreeLicense,
        NewLicenseAvailable,
        ACPServerUnreachable,
        LicenseActivatedForAnotherHwd,
        InvalidMasterNwLicenseSerialNumber,
        MasterNwLicenseNotActivated,
        SerialNumberAlreadyExported,
        NoMasterNwLicense,
        BorrowedLicenseInvalid,
        ProductHasNoLicensesToBorrow,
        ProductVersionNotLicensed,
        RentalExpired,
        /// <summary>
        /// Network codes
        /// </summary>
        Acquired = 250,
        ServerError,
        ServerUnreachable,
        Lost,
        ProductFailedLicensesToBorrow,
        ProductFailedLicensesToImport,
        /// <summary>
        /// Generic codes
        /// </summary>
        CheckUpdateStarted = 260,
        CheckUpdateCompleted,
        CheckUpdateFailed,
        DownloadStarted,
        DownloadCompleted,
        DownloadFailed,
        LicenseDisabled,
        Available = 270,
        NotAvailableForProduct = 271,
        Confirmed,
        NewAvailable,
        /// <summary>
        /// This run goes from 275 to InvalidVersionForActivation at 288.
        /// </summary>
        EmptySerialNumber = 275,
        LicensesServerUnreachable,
        FailedToExportLicense,
        ProductLicenseNotInitialized,
        ActivationProblem,
        BorrowingProductLicenseNotPossible,
        NoBorrowedProductLicense,
        CheckUpdateError,
        ServerNotAvailable,
        ProxyAuthenticationRequired,
        ServerConnectionError,
        CurrentSerialNumberEqualsSerialNumber,
        NotSupportedVersionForActivation,
        InvalidVersionForActivation,
        /// <summary>
        /// Ok, UndefinedError and None keep fixed values at the top of the range, so adding members
        /// above does not shift them.
        /// </summary>
        Ok = 296,
        UndefinedError = 298,
        None = 299

    }

}
