/*
 * Collects files and folders to back up and, on Commit, copies them either into a destination
 * folder or into a single zip archive, wrapping any failure in BackupException. Callers queue
 * sources with AddFileForBackup and AddFolderForBackup. Each source is recorded as a BackupInfo
 * pair: the source path and the relative target path inside the backup. Commit then walks both
 * lists, files first. The queues are never cleared, so a second Commit repeats every copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using FenroNor.PlantToolsCommon;
using Ionic.Zip;

namespace FenroNor.PlantSyncCommon
{
	/// <summary>
	/// Thrown by Commit for any failure while copying or zipping; the original exception becomes
	/// InnerException and its message is reused.
	/// </summary>
	[Serializable]
	public class BackupException : Exception
	{
		public BackupException()
		{
		}

		public BackupException(string message) : base(message)
		{
		}

		public BackupException(string message, Exception inner) : base(message, inner)
		{
		}

		protected BackupException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}

	public class Backup
	{
		readonly bool m_createZip;
        readonly string m_backupPath;
		/// <summary>
		/// Entries are compared with what Path.GetExtension returns, leading dot included, using
		/// the case-sensitive matching of StringCollection.Contains; null turns filtering off.
		/// </summary>
		StringCollection m_extensionsBlackList;

		List<BackupInfo> m_files = new List<BackupInfo>();
		List<BackupInfo> m_folders = new List<BackupInfo>();

		public Backup()
		{
		}

		/// <summary>
		/// backupPath is the target folder in folder mode and the full zip file path in zip mode.
		/// </summary>
		public Backup(string backupPath, bool createZip, StringCollection extensionsBlackList = null)
		{
			m_backupPath = backupPath;
			m_createZip = createZip;
			m_extensionsBlackList = extensionsBlackList;
		}

        public bool CreateZip => m_createZip;

        public string BackupPath => m_backupPath;

        public void Commit()
		{
			if (m_createZip)
			{
				CommitBackupToZip();
			}
			else
			{
				CommitBackupToFolder();
			}
		}

		/// <summary>
		/// A blacklisted extension makes this a no-op, e.g. blacklist ".bak" skips "a.bak" but not
		/// "a.BAK"; an empty backupPath puts the file at the backup root.
		/// </summary>
		public void AddFileForBackup(string filePath, string backupPath = "")
		{
			if (m_extensionsBlackList != null)
			{
				if (m_extensionsBlackList.Contains(Path.GetExtension(filePath)))
				{
					return;
				}
			}

			var fileInfo = new BackupInfo { SourcePath = filePath, InBackupPath = backupPath };
			m_files.Add(fileInfo);
		}

		/// <summary>
		/// The folder is listed only at commit time and only its top-level files are taken, without
		/// subfolders; the extension blacklist does not apply to them.
		/// </summary>
		public void AddFolderForBackup(string folderPath, string backupPath)
		{
			var folderInfo = new BackupInfo { SourcePath = folderPath, InBackupPath = backupPath };
			m_folders.Add(folderInfo);
		}

		void CommitBackupToFolder()
		{
			try
			{
				foreach (BackupInfo fileInfo in m_files)
				{
					string destFolder = m_backupPath;
                    string destFileName = Path.GetFileName(fileInfo.SourcePath);
					if (string.IsNullOrEmpty(fileInfo.InBackupPath) == false)
					{
						destFolder = Path.Combine(destFolder, fileInfo.InBackupPath);
					}

					if (!Directory.Exists(destFolder))
					{
						Directory.CreateDirectory(destFolder);
					}

					string destPath = Path.Combine(destFolder, destFileName);
					// File.Copy without the overwrite flag fails on an existing target, so the old
					// copy is removed first; two sources with the same name and target folder
					// leave the later one.
					if (File.Exists(destPath))
					{
						File.Delete(destPath);
					}

					File.Copy(fileInfo.SourcePath, destPath);
				}

				foreach (BackupInfo folderInfo in m_folders)
				{
					string destFolder = m_backupPath;
					if (string.IsNullOrEmpty(folderInfo.InBackupPath) == false)
					{
						destFolder = Path.Combine(destFolder, folderInfo.InBackupPath);
					}

					if (!Directory.Exists(destFolder))
					{
						Directory.CreateDirectory(destFolder);
					}

					string[] files = Directory.GetFiles(folderInfo.SourcePath, "*", SearchOption.TopDirectoryOnly);
					if (files != null && files.Length > 0)
					{
						foreach (string file in files)
						{
                            string fileName = Path.GetFileName(file);
                            string destPath = Path.Combine(destFolder, fileName);
							if (File.Exists(destPath))
							{
								File.Delete(destPath);
							}
							File.Copy(file, destPath);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Copies made before the failure stay in place; the caller sees only a
				// BackupException.
				throw new BackupException(e.Message, e);
			}
		}

		void CommitBackupToZip()
		{
			try
			{
				using (ZipFile zip = new ZipFile())
				{
					// The old archive is removed before any entry is added, so if a later step
					// fails no archive remains at this path.
					if (File.Exists(m_backupPath))
					{
						File.Delete(m_backupPath);
					}

                    string zipDir = PathHelper.RemoveLastComponent(m_backupPath);
					if(!Directory.Exists(zipDir))
					{
						Directory.CreateDirectory(zipDir);
					}

					foreach (BackupInfo fileInfo in m_files)
					{
						// The second argument is the directory inside the archive; an empty
						// InBackupPath places the entry at the archive root.
						zip.AddFile(fileInfo.SourcePath, fileInfo.InBackupPath);
					}

					foreach (BackupInfo folderInfo in m_folders)
					{
						string[] files = Directory.GetFiles(folderInfo.SourcePath, "*", SearchOption.TopDirectoryOnly);
						if (files != null && files.Length > 0)
						{
							foreach (string file in files)
							{
								zip.AddFile(file, folderInfo.InBackupPath);
							}
						}
					}

					// Nothing is written to disk until Save, which creates the archive at
					// m_backupPath.
					zip.Save(m_backupPath);
				}
			}
			catch (Exception e)
			{
				throw new BackupException(e.Message, e);
			}
		}

        /// <summary>
        /// Source path on disk and relative folder under the backup root or inside the archive.
        /// </summary>
        private class BackupInfo
        {
            public string SourcePath;
            public string InBackupPath;
        }
    }
}
