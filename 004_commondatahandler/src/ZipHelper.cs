using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using pelvozo;
using Ionic.Zip;

namespace commondatahandler
{
	public static class ZipHelper
	{
		/// <summary>
		/// Add specified file(s) or directory(ies) to specified location within .zip file.
		/// </summary>
		/// <param name="zipFilePath">the .zip compressed file path</param>
		/// <param name="pwd">Password for .zip file</param>
		/// <param name="deleteOriginal">Whether to delete go=riginal item(s) or no</param>
		/// <param name="itemsToAdd">file(s) or dir(s) to add</param>
		/// <returns>whether operation ended successfully or no</returns>
		public static Boolean		AddItem(String zipFilePath, String pwd, Boolean deleteOriginal = false, params String[] itemsToAdd)
		{
			if (String.IsNullOrEmpty(zipFilePath) ||
			    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			String	destDir = Path.GetDirectoryName(zipFilePath);
			if (!String.IsNullOrEmpty(destDir) && !Directory.Exists(destDir))
			{
				Directory.CreateDirectory(destDir);
			}

			// Ensures the archive exists on disk first, because the constructor below opens an
			// existing file.
			if (!Create(zipFilePath, pwd))
			{
				return false;
			}

			try
			{
				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					foreach (String item in itemsToAdd)
					{
						if (File.Exists(item))
						{
							// Files go to the archive root, so a file of the same name already
							// there is replaced rather than duplicated.
							if (zFile.ContainsEntry(Path.GetFileName(item)))
							{
								// remove existing entry
								zFile.RemoveEntry(Path.GetFileName(item));
							}

							zFile.AddItem(item, String.Empty);
						}
						else if (Directory.Exists(item))
						{
							if (zFile.ContainsEntry(new DirectoryInfo(item).Name+"/"))
							{
								// remove existing directory entry and all subentries it contains
								zFile.RemoveEntries(zFile.EntryFileNames.Where(e => e.StartsWith(new DirectoryInfo(item).Name + "/", StringComparison.OrdinalIgnoreCase)).ToList());
							}

							// A directory is stored under its own folder name, e.g. C:\in\logs
							// becomes logs/... in the archive.
							zFile.AddItem(item, new DirectoryInfo(item).Name);
						}
					}

					zFile.Save(zipFilePath);

					// Originals are deleted only after Save has succeeded, so a failed save leaves
					// them on disk.
					if (!deleteOriginal)
					{
						return true;
					}
					else
					{
						// delete hard disk copy of files added
						foreach (String item in itemsToAdd)
						{
							if (File.Exists(item))
							{
								File.Delete(item);
							}
							else if (Directory.Exists(item))
							{
								Directory.Delete(item, true);
							}
						}
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Creates a .zip compressed file containing any files or directories passed in
		/// </summary>
		/// <param name="zipFilePath"></param>
		/// <param name="pwd"></param>
		/// <returns></returns>
		public static Boolean		Create(String zipFilePath, String pwd = "")
		{
			if (File.Exists(zipFilePath))
			{
				return true;
			}

			try
			{
				// Saving an empty ZipFile writes a valid archive with no entries.
				using (ZipFile zFile = new ZipFile())
				{
					zFile.Save(zipFilePath);
				}
				// The password is set only on this instance, which is never saved, so the file on
				// disk holds nothing of it.
				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					if (!String.IsNullOrEmpty(pwd))
					{
						zFile.Password = pwd;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				return false;
			}
		}

		/// <summary>
		/// Extracts entries from a .zip compressed archive
		/// </summary>
		/// <param name="zipFilePath"></param>
		/// <param name="pwd"></param>
		/// <param name="outputDir"></param>
		/// <param name="match"></param>
		/// <returns>list of saved output files</returns>
		public static List<String>	ExtractEntries(String zipFilePath, String pwd, String outputDir, String match)
		{
			List<String> result = new List<String>();

			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return result;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					List<String> items = FindItems(zipFilePath, match);

					foreach (String item in items)
					{
						ZipEntry ze = zFile[item];
						if (!IsWithinDirectory(outputDir, ze.FileName))
						{
							TraceLogger.Instance.Warning("Skipping entry '{0}' in zip '{1}': it resolves outside '{2}'", ze.FileName, zipFilePath, outputDir);
							continue;
						}
						ze.ExtractWithPassword(outputDir, ExtractExistingFileAction.OverwriteSilently, pwd);
						// Zip names use '/', so they are converted before building the returned
						// local path.
						result.Add(Path.GetFullPath(Path.Combine(outputDir, ze.FileName.Replace(@"/", @"\"))));
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// An empty baseDir means the current directory; the trailing separator stops "C:\out" from
		/// matching "C:\output\x".
		/// </summary>
		private static Boolean		IsWithinDirectory(String baseDir, String entryName)
		{
			String fullBase = Path.GetFullPath(String.IsNullOrEmpty(baseDir) ? "." : baseDir);
			if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				fullBase += Path.DirectorySeparatorChar;
			}
			String target = Path.GetFullPath(Path.Combine(fullBase, entryName.Replace('/', Path.DirectorySeparatorChar)));
			// Case-insensitive, matching Windows paths; an entry such as "../x" resolves above the
			// base and fails.
			return target.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Extracts entries from a .zip compressed archive to a System.IO.Stream
		/// </summary>
		/// <remarks>
		/// This returns the first entry found only. Once exhausted, returns Stream.Null
		/// </remarks>
		/// <param name="zipFilePath"></param>
		/// <param name="pwd"></param>
		/// <param name="match"></param>
		/// <returns>A Stream, or Stream.Null if not found</returns>
		public static Stream		ExtractToStream(String zipFilePath, String pwd, String match)
		{
			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return Stream.Null;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					List<String> items = FindItems(zipFilePath, match);

					foreach (String item in items)
					{
						ZipEntry ze = zFile[item];
						MemoryStream ms = new MemoryStream();
						// Extraction leaves the position at the end, so readers must seek to 0
						// first.
						ze.Extract(ms);
						return ms;
					}
				}

				TraceLogger.Instance.Warning("Cannot find file matching '{0}' in zip '{1}'", match, zipFilePath);
				return Stream.Null;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			} 
		}

		/// <summary>
		/// Searches zip contents.
		/// </summary>
		public static List<String>	FindItems(String zipFilePath, String match)
		{
			List<String> result = new List<String>();
			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return result;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					List<String> tmpList = new List<String>(zFile.EntryFileNames);
					result.AddRange(from e in tmpList where e.Contains(match, StringComparison.InvariantCultureIgnoreCase) select e);
				}

				return result;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Searches zip contents.
		/// </summary>
		public static List<String>	FindItems(String zipFilePath, String match, params String[] extensions)
		{
			List<String> result = new List<String>();
			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return result;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					List<String> tmpList = new List<String>(zFile.EntryFileNames);

					// One pass per extension, so an entry matching two extensions appears twice;
					// no extensions gives an empty list.
					foreach (String ext in extensions)
					{
						result.AddRange(from e in tmpList
						                where string.IsNullOrEmpty(match)
						                			? e.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase)
						                			: e.Contains(match, StringComparison.InvariantCultureIgnoreCase) && e.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase)
						                select e);
					}
				}
				// Sorted ordinally, which is not the archive order the other overload keeps.
				result.Sort();
				return result;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Tests .zip compressed file to see if empty or no
		/// </summary>
		/// <returns>whether empty or no</returns>
		public static Boolean		IsEmpty(String zipFilePath)
		{
			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !File.Exists(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					return zFile.Entries.Count == 0;
				}
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Remove specified subentries or subdirectories from zip file.
		/// To remove directory and all its subentries, specify with tailing slash: 'dir/'
		/// </summary>
		/// <param name="zipFilePath">the .zip compressed file path</param>
		/// <param name="entriesToRemove">array of fully-qualified zip file entries or subdirectories to remove</param>
		/// <returns>whether operation was success or failure</returns>
		public static Boolean		RemoveEntries(String zipFilePath, params String[] entriesToRemove)
		{
			Boolean result = true;
			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !File.Exists(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					try
					{
						foreach (String item in entriesToRemove)
						{
							// A name with no extension is treated as a directory and matched with
							// a trailing '/', so a file without an extension is never found.
							Boolean isDir = String.IsNullOrEmpty(Path.GetExtension(item));
							if (isDir)
							{
								String dirName = item.TrimEnd('/');
								if (zFile.ContainsEntry(dirName + "/"))
								{
									// Removes the directory entry and all entries under it.
									zFile.RemoveEntries(zFile.EntryFileNames.Where(e => e.StartsWith(dirName + "/", StringComparison.OrdinalIgnoreCase)).ToList());
								}
							}
							else if (zFile.ContainsEntry(item))
							{
								zFile.RemoveEntry(item);
							}
						}

						zFile.Save();
						// Failures while removing or saving give false without logging; only
						// failures while opening reach the outer handler.
						result &= true;
					}
					catch
					{
						result = false;
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Rename specified subentry or subdirectory from zip file.
		/// </summary>
		/// <param name="zipFilePath">the .zip compressed file path</param>
		/// <param name="name">the fully-qualified zip file entry or subdirectory to rename</param>
		/// <param name="newName">the new file entry name to assign</param>
		/// <returns>whether operation was success or failure</returns>
		public static Boolean		RenameEntry(String zipFilePath, String name, String newName)
		{
			try
			{
				if (String.IsNullOrEmpty(zipFilePath) ||
				    !File.Exists(zipFilePath) ||
				    !Path.GetExtension(zipFilePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}

				using (ZipFile zFile = new ZipFile(zipFilePath))
				{
					try
					{
						// Both branches can run, so a directory entry and a same-named file entry
						// can both be renamed.
						Boolean isDir = String.IsNullOrEmpty(Path.GetExtension(name));
						if (isDir && zFile.ContainsEntry(name + "/"))
						{
							zFile[name + "/"].FileName = newName;
						}
						if (zFile.ContainsEntry(name))
						{
							zFile[name].FileName = newName;
						}

						// Save also runs when nothing matched, and still returns true.
						zFile.Save();
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				throw;
			}
		}
	}
}
