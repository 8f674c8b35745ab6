/*
 * Exposes the active category settings through one static, publicly settable property, so a single
 * instance is shared by every caller in the process.
 */
using log4net;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantProjectConfig
{
    public class PlantProjectSetupMain
    {
        #region apis
        public static ICategorySettings CurrentCategoriesConfiguration { get; set; }

        #endregion
    }
}
