/*
 * Builds the variable set used by backup path templates (PP, PN, SCF, FN) and resolves a template,
 * either to check its syntax or to compute a real backup path.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSyncCommon
{
    public static class Helpers
    {
        /// <summary>
        /// PP is registered with DefinePathVariable and the other three with DefineVariable; both
        /// methods below start from this set.
        /// </summary>
        public static PathVariables CreatePathVariablesForPS()
        {
            PathVariables pathVariables = new PathVariables();
            pathVariables.DefinePathVariable("PP");
            pathVariables.DefineVariable("PN");
            pathVariables.DefineVariable("SCF");
            pathVariables.DefineVariable("FN");
            return pathVariables;
        }

        /// <summary>
        /// Resolves path against fixed values for every variable and discards the result, so its
        /// only effect is that a SyntaxException from SolvePath reaches the caller.
        /// </summary>
        public static void ValidatePathVariables(string path, bool isFile)
        {
            PathVariables pathVariables = CreatePathVariablesForPS();
            pathVariables.SetVariableValue("PP", "C:\\PP");
            pathVariables.SetVariableValue("PN", "PN");
            pathVariables.SetVariableValue("SCF", "SCF");
            pathVariables.SetVariableValue("FN", "BackupFiles");

            try
            {
                pathVariables.SolvePath(path, isFile, "zip");
            }
            catch (SyntaxException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Fills the variables from the target project and config file, with FN always
        /// "BackupFiles", and returns what SolvePath produces for variablePath.
        /// </summary>
        public static string ComputeBackupPath(string variablePath, string targetProjectPath, string targetProjectName,
            string configFileName, bool isFile)
        {
            PathVariables pathVariables = Helpers.CreatePathVariablesForPS();
            pathVariables.SetVariableValue("PP", targetProjectPath);
            pathVariables.SetVariableValue("PN", targetProjectName);
            pathVariables.SetVariableValue("SCF", configFileName);
            pathVariables.SetVariableValue("FN", "BackupFiles");

            try
            {
                return pathVariables.SolvePath(variablePath, isFile, "zip");
            }
            catch (SyntaxException e)
            {
                throw e;
            }
        }
    }
}
