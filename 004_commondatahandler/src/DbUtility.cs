/*
 * Copies a database file to a backup location and returns whether it worked, logging any exception
 * instead of throwing it. With no destination given, the copy goes to a folder named by the
 * DB_BACKUP_DIR setting, resolved against the source file's folder and created if missing, and
 * gets a timestamped name. With a destination given, the copy keeps the source file name, and that
 * folder must already exist.
 */
using System;
using System.IO;
using pelvozo;

namespace commondatahandler
{
	public class DbUtility
	{
		public static Boolean		Backup(String srcFilePath, String destDirPath = "")
		{
			try
			{
				if (String.IsNullOrEmpty(srcFilePath) ||
				    !File.Exists(srcFilePath))
				{
					return false;
				}

				String	destFilePath;
				String	srcDirPath;

				if (String.IsNullOrEmpty(destDirPath))
				{
					// backup to the backup directory resolved relative to the folder where the db is stored
					srcDirPath = Path.GetDirectoryName(srcFilePath);
					if (String.IsNullOrEmpty(srcDirPath))
					{
						return false;
					}

					destDirPath = Path.GetFullPath(Path.Combine(srcDirPath, GlobalStringSettingsHandler.GetValue("DB_BACKUP_DIR")));

					if (!Directory.Exists(destDirPath))
					{
						Directory.CreateDirectory(destDirPath);
					}
					// For example, "app.db" becomes "app_<yyyyMMdd>_<HHmmss>.db", so backups taken
					// in different seconds do not collide.
					destFilePath = Path.GetFullPath(Path.Combine(destDirPath, String.Format("{0}_{1}_{2}{3}", Path.GetFileNameWithoutExtension(srcFilePath), DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmmss"), Path.GetExtension(srcFilePath))));
				}
				else
				{
					if (String.IsNullOrEmpty(destDirPath) ||
					    !Directory.Exists(destDirPath))
					{
						return false;
					}
					// Without a timestamp, repeated backups to the same folder replace the
					// previous copy, because the copy below overwrites existing files.
					destFilePath = Path.Combine(destDirPath, Path.GetFileName(srcFilePath));
				}

				if (String.IsNullOrEmpty(destFilePath))
				{
					return false;
				}

				// copy db file to the backup location
				File.Copy(srcFilePath, destFilePath, true);

				return true;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				return false;
			}
		}
	}
}
