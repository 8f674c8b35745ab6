using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using log4net;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using System.Runtime.InteropServices;
using FenroNor.PlantToolResources;
using System.Linq;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;

namespace FenroNor.BelvoVia
{
    /// <summary>
    /// A static class containing some plant specific tools.
    /// </summary>
    [CLSCompliant(false)]
    public static class BelvoVia
    {
        #region Private handles

        private static ILog Log => LogHelper.Log();

        #endregion

        /// <summary>
        /// The handler used by <see cref="BelvoVia.PETGuidEvent"/>
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="param">A PETGuidEventArgs object containing the parameter passed by the invoking object.</param>
        /// <seealso cref="Project.PETGuidEventArgs"/>
        public delegate void PETGuidEventHandler(object sender, Project.PETGuidEventArgs param);

        /// <summary>
        /// The event emitted when an object have a need to pass PET Guid back to the PET-command
        /// </summary>
        /// <seealso cref="Project.PETGuidEventArgs"/>, <seealso cref="PETGuidEventHandler"/>
        public static event PETGuidEventHandler PETGuidEvent;

        /// <summary>
        /// The handler used by the <see cref="BelvoVia.FilesInMiscEvent"/>
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="param">A FilesInMiscAvailableEventArgs containing the parameters given by the invoking object.</param>
        /// <seealso cref="Project.FilesInMiscEventArgs"/>
        public delegate void FilesInMiscEventHandler(object sender, Project.FilesInMiscEventArgs param);

        /// <summary>
        /// The even emitted when an object have the need to add or remove files to Misc
        /// </summary>
        /// <seealso cref="Project.FilesInMiscEventArgs"/>, <seealso cref="FilesInMiscEventHandler"/>
        public static event FilesInMiscEventHandler FilesInMiscEvent;

        /// <summary>
        /// Raises an PETGuidEvent with the given parameter to current listeners.
        /// </summary>
        /// <param name="param">The PETGuidEventArgs containing information to be passed.</param>
        public static void RaisePETGuidEvent(Project.PETGuidEventArgs param)
        {
            // A null argument is dropped without raising, so subscribers never receive null.
            if (param != null)
            {
                // The sender is always null. With no subscribers nothing happens.
                PETGuidEvent?.Invoke(null, param);
            }
        }

        /// <summary>
        /// Blank or whitespace-only names raise nothing. The false flag marks an addition, and the
        /// remove overloads pass true.
        /// </summary>
        public static void RaiseAddFilesInMiscEvent(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName)) { return; }

            FilesInMiscEvent?.Invoke(null, new Project.FilesInMiscEventArgs(fileName, false));
        }

        public static void RaiseAddFilesInMiscEvent(List<string> fileNames)
        {
            // Null or empty lists raise nothing. Entries inside the list are passed on without
            // being checked.
            if (fileNames == null || fileNames.Count <= 0) { return; }

            FilesInMiscEvent?.Invoke(null, new Project.FilesInMiscEventArgs(fileNames, false));
        }

        public static void RaiseRemoveFilesFromMiscEvent(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName)) { return; }

            FilesInMiscEvent?.Invoke(null, new Project.FilesInMiscEventArgs(fileName, true));
        }

        public static void RaiseRemoveFilesFromMiscEvent(List<string> fileNames)
        {
            if (fileNames == null || fileNames.Count <= 0) { return; }

            FilesInMiscEvent?.Invoke(null, new Project.FilesInMiscEventArgs(fileNames, true));
        }

        /// <summary>
        /// Adds a column to classPnpTable and sets its attributes by column name. The two known
        /// names get fixed definitions. Any other name is still added with default string
        /// properties and a logged warning, so the returned column is never null.
        /// </summary>
        public static PnPColumn CreateSpecialColumn(PnPTable classPnpTable, string columnName)
        {
            PnPColumn newColumn = null;

            switch (columnName)
            {
                case "PT_ObjectType":
                    // Object type text is capped at 25, against 255 for columns with no known
                    // definition.
                    newColumn = new PnPColumn(columnName, typeof(string), 25);
                    classPnpTable.Columns.Add(newColumn);

                    // Only this column takes a localized display name. The other cases show the
                    // raw column name.
                    classPnpTable.SetColumnAttribute(columnName, "DISPLAYNAME", PlantToolsResources.PT_ObjectTypeProperty_DisplayText);
                    classPnpTable.SetColumnAttribute(columnName, "ISHIDDEN", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "ISREADONLY", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "ISREMOVABLE", "FALSE");
                    classPnpTable.SetColumnAttribute(columnName, "ISNEWCREATION", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "TYPE", "PnPStringType");

                    break;

                case "PSD_IsSegmentBreaker":
                    newColumn = new PnPColumn(columnName, typeof(bool), 10);
                    classPnpTable.Columns.Add(newColumn);

                    classPnpTable.SetColumnAttribute(columnName, "DESCRIPTION", "System property which can not be removed");
                    classPnpTable.SetColumnAttribute(columnName, "DISPLAYNAME", columnName);
                    classPnpTable.SetColumnAttribute(columnName, "ISHIDDEN", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "ISREADONLY", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "ISREMOVABLE", "FALSE");
                    classPnpTable.SetColumnAttribute(columnName, "ISNEWCREATION", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "TYPE", "PnPBooleanType");

                    break;

                // Unlike the known columns, this one is left visible and ISREMOVABLE is not set.
                default:
                    newColumn = new PnPColumn(columnName, typeof(string), 255);
                    classPnpTable.Columns.Add(newColumn);

                    classPnpTable.SetColumnAttribute(columnName, "DISPLAYNAME", columnName);
                    classPnpTable.SetColumnAttribute(columnName, "ISREADONLY", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "ISNEWCREATION", "TRUE");
                    classPnpTable.SetColumnAttribute(columnName, "TYPE", "PnPStringType");

                    Log.Warn("Special column definition <" + columnName + "> not found. Column added with default properties");
                    break;
            }
            return newColumn;
        }

    }
}
