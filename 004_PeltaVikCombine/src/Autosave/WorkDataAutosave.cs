using System;
using System.IO;
using System.Threading;
using log4net;
using PeltaVik.Combine.Autosave;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Security.Cryptography;
using System.Runtime.Serialization;

namespace PeltaVik.Combine.Autosave
{
	/// <summary>
	/// Reads the HResult through serialization data, because IOException does not expose it
	/// publicly on this framework.
	/// </summary>
	internal static class IOExceptionExtensions
	{
		public static int GetHResult(this IOException ex)
		{
			SerializationInfo info = new SerializationInfo(typeof(IOException), new FormatterConverter());
			ex.GetObjectData(info, default(StreamingContext));
			return info.GetInt32("HResult");
		}
	}
	internal class WorkDataAutosave
	{
		private const int AUTOSAVE_RETRY_COUNT = 10;
		private const int ERROR_SHARING_VIOLATION = 0x20;

		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType); 

		#region Save methods
		public enum AutosaveType
		{
			OnExit,
			Periodical
		}

		/// <summary>
		/// Tries up to ten names, each one second later than the last, because GetFileName adds i
		/// seconds to the timestamp. Saving happens at the first name that does not yet exist. Only
		/// a sharing violation moves on to the next try. Any other error ends the attempt silently.
		/// </summary>
		public static void SafeSave(AutosaveType type)
		{
			//Hack for the sharing violation exceptions we sometimes see.
			for (int i = 0; i < AUTOSAVE_RETRY_COUNT; i++)
			{
				try
				{
					string filename = Path.Combine(WorkDataAutosaveSettings.Instance.SavingFolder, GetFileName(type, i));
					if (!File.Exists(filename))
					{
						Save(filename);
						return;
					}
				}
				catch (IOException ex)
				{
					// The low 16 bits hold the Win32 error code. 0x20 is the sharing violation.
					var e = ex.GetHResult() & 0xFFFF;
					if (e != ERROR_SHARING_VIOLATION)
					{
						return;
					}
				}
				catch (Exception)
				{
					return;
				}
			}
			// This is reached only when all ten candidate names either existed or were locked.
			Log.Error("An error occurred while autoexporting the data. Unable to create file after " + AUTOSAVE_RETRY_COUNT + " tries.");
		}
		
		public static void Save(string filename)
		{
			Save(filename, WorkDataAutosaveSettings.Instance.Password);
		}
		public static void Save(string filename, string password)
		{
			WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;

		
			FileInfo info = new FileInfo(filename);			
			TotalDataStoreManager manager = new TotalDataStoreManager();
			TotalDataFileStore store = new TotalDataFileStore(manager);
			manager.Stores.Add(store);
			store.FileName = filename;
			// The target folder is created first, so the first autosave works on a fresh profile.
			Directory.CreateDirectory(info.Directory.FullName);
			store.StoredObjectBase = new TotalData { Name = "Data" };
			ObjectBase environmentFolder = new ObjectBase {Name = NameEnvironmets()};
			store.StoredObjectBase.Items.Add(environmentFolder);

			ObjectBase serverFolder = new ObjectBase {Name = NameServers()};
			store.StoredObjectBase.Items.Add(serverFolder);

			#region save environments
			ContainerStoreManager containerStoreMng = ContainerSettings.Instance.StoreManager;

            // Only the first container store's environments are autosaved.
            ObjectBaseCollection envs = containerStoreMng.Stores[0].StoredObjectBase.Items;
            
			foreach (ObjectBase item in envs)
			{
				// Environments are cloned so that saving does not change the live tree.
				environmentFolder.Items.Add(item.Clone(true, false) as ObjectBase);
			}
			#endregion
			#region save Servers
			CombineServersLoader combinedServers = new CombineServersLoader();
			combinedServers.Load();

			var combined = new CombineServerInfo();
            combined.Name = typeof(PeltaVik.ObjectBrowser.CombineServers).Name;

            foreach (ObjectBase o in combinedServers.Items)
			{
				// The type match is exact, so subclasses are skipped.
				if (typeof(CombineGroup)== o.GetType())
				{
					combined.Items.Add(PeltaVik.ObjectBrowser.CombineServerInfo.Create(o as CombineGroup));
				}
				else if (typeof(Server)== o.GetType())
				{
					combined.Items.Add(PeltaVik.ObjectBrowser.CombineServerInfo.Create(o as Server));
				}
			}
			serverFolder.Items.Add(combined);

			RegisteredServersLoader combinedRegisteredServers = new RegisteredServersLoader();
			combinedRegisteredServers.Load();

			combined = new CombineServerInfo();
			combined.Name = typeof (RegisteredServersBase).Name;
            
			// These checks are separate ifs on exact types. Each item matches at most one of them.
			foreach (ObjectBase o in combinedRegisteredServers.Items)
			{
				
				if (typeof(Server)== o.GetType())
				{
					combined.Items.Add(PeltaVik.ObjectBrowser.CombineServerInfo.Create(o as Server));
				}
				if (typeof(PeltaVik.ObjectBrowser.MsSql.RegisteredServerGroup2005) == o.GetType())
				{
					combined.Items.Add(PeltaVik.ObjectBrowser.CombineServerInfo.Create(o as PeltaVik.ObjectBrowser.MsSql.RegisteredServerGroup2005));
				}
                if (typeof(PeltaVik.ObjectBrowser.MsSql.RegisteredServerGroup) == o.GetType())
                {
                    combined.Items.Add(PeltaVik.ObjectBrowser.CombineServerInfo.Create(o as PeltaVik.ObjectBrowser.MsSql.RegisteredServerGroup));
                }
			}

			serverFolder.Items.Add(combined);

			#endregion
			// The items are encrypted with the password before writing, so the file cannot be
			// restored without it.
			store.StoredObjectBase.ShouldEncryptItems = true;
			store.StoredObjectBase.Encrypt(EncryptionType.SymmetricAlgorithm, password);
			
			store.Save();
		}

		public static string GetFileName(AutosaveType type)
		{
			return GetFileName(type, 0);
		}
		public static string GetFileName(AutosaveType type, int delta)
		{
			WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;

			string newFile="";
			switch (type)
			{
			 		case AutosaveType.OnExit:
						newFile = settings.SavingSubPathOnExit;
						break;
					case AutosaveType.Periodical:
						newFile = settings.SavingSubPathPeriodic;
						break;
			}	

			// delta shifts the timestamp in seconds. With an example pattern such as
			// yyyy_MM_dd_HH-mm-ss, delta 3 yields a name 3 seconds after now.
			newFile = Path.Combine(newFile, DateTime.Now.AddSeconds(delta).ToString(settings.SavingPatternPeriodic));			
			newFile += settings.SavingFileExtension;
			return newFile;
		}
		#endregion
		#region Restore methods

		//this method has to throw exception if the combine file is wrong or password is wrong
		public static void Restore(string filename, string password)
		{
			TotalDataStoreManager manager = new TotalDataStoreManager();
			TotalDataFileStore store = new TotalDataFileStore();
			manager.Stores.Add(store);
			store.FileName = filename;
			store.Load();

			if (store.StoredObjectBase != null)
			{
				store.StoredObjectBase.ShouldEncryptItems = true;
				var encryptedItems = store.StoredObjectBase.EncryptedItems;
				// Decryption happens only when the loaded items are still encrypted.
				if (store.StoredObjectBase.AreItemsEncrypted)
				{
					store.StoredObjectBase.Decrypt(password);
				}

				// An empty item list is taken to mean a wrong password or a foreign file.
				if (store.StoredObjectBase.Items.Count == 0)
				{
					//Item loading is one of the first things that happens when a store is loaded.
					//We're assuming that if the items container is empty after item loading
					//happens, the object is not a properly saved file.
					throw new ApplicationException("The wrong password or the file is not in a valid format.");
				}

				RestoreData(store);
				return;
			}
			else
			{
				throw new ApplicationException("The file is not in a valid format.");
			}
		}
		#endregion

		#region helper methods
		  
		/// <summary>
		/// Returns the name of the environments container node
		/// </summary>
		/// <returns></returns>
		private static string NameEnvironmets()
		{
			return "Environments";
		}
		/// <summary>
		/// Returns the name of the server container node
		/// </summary>
		/// <returns></returns>
		private static string  NameServers()
		{
			return "Servers";
		}

		/// <summary>
		/// Starts thread that cleans up the folders and removes too old autosaves
		/// </summary>
		public static void RunAutosaveCleanup()
		{
			//Running the cleanup in a low priority thread to avoid possible problems
			Thread thread = new Thread(AutosaveThreadProc);
			// As a background thread, the cleanup never keeps the process alive at exit.
			thread.IsBackground = true;
			thread.Priority = ThreadPriority.BelowNormal;
			thread.Start();
		}

		private static void AutosaveThreadProc()
		{
			CleanupOldAutosaves();
			CleanupAutosaves();
		}

		/// <summary>
		/// Deletes old autosaves from older versions of the tool from the root Autosaves folder.
		/// </summary>
		private static void CleanupOldAutosaves()
		{
			try
			{
				WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;
				DirectoryInfo dir = new DirectoryInfo(settings.SavingFolder);

				//deleting files with definitely old autosave file name pattern
				foreach (FileInfo file in dir.GetFiles("??_??-??-??" + settings.SavingFileExtension, SearchOption.AllDirectories))
				{
					file.Delete();
				}
			}
			catch (Exception)
			{	
				//This is the cleanup, so them being thrown will not affect the end user.	
				//There should be possibly only e.g. "access denied" errors when different 
				//user of the same computer runs the appication. This errors will occur any time
				//differebt user runs the application, so there's little sense to log them.
			}
		}

		/// <summary>
		/// Deletes autosaves older then specified time
		/// </summary>
		private static void CleanupAutosaves()
		{
			WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;
		
			string file = Path.Combine(settings.SavingFolder, settings.SavingSubPathPeriodic);
			// Periodic autosaves are kept for one month. On-exit autosaves are kept for one year,
			// and both are named with the periodic pattern.
			string oldestSavingName = DateTime.Now.AddMonths(-1).ToString(settings.SavingPatternPeriodic);
			CleanupProcessFolder(file, oldestSavingName);

			file = Path.Combine(settings.SavingFolder, settings.SavingSubPathOnExit);
			oldestSavingName = DateTime.Now.AddYears(-1).ToString(settings.SavingPatternPeriodic);
			CleanupProcessFolder(file, oldestSavingName);
		}
	
		/// <summary>
		/// Deletes old autosaves from folder if they are too old, using autosave names as criterion.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="oldestAutosaveName"></param>
		private static void CleanupProcessFolder(string path, string oldestAutosaveName)
		{
			try
			{
				string fileTemplate = "????_??_??_??-??-??" + WorkDataAutosaveSettings.Instance.SavingFileExtension;
				DirectoryInfo dir = new DirectoryInfo(path);

				foreach (FileInfo file in dir.GetFiles(fileTemplate, SearchOption.AllDirectories))
				{
					// Ordinal comparison orders the names by time only if the pattern puts the
					// largest units first at fixed width. A file that sorts below the cutoff name
					// is deleted.
					if (String.Compare(file.Name, oldestAutosaveName, StringComparison.Ordinal) < 0)
					{
						file.Delete();
					}
				}
			}
			catch (Exception)
			{
				//This is the cleanup, so them being thrown will not affect the end user.			
				//There should be possibly only e.g. "access denied" errors when different 
				//user of the same computer runs the application. This errors will occur any time
				//different user runs the application, so there's little sense to log them.
				
			}
		}

		private static void RestoreData(TotalDataFileStore store)
		{
			ContainerManagerControl containerTree = MainForm.Instance.ContainerManager;
			ObjectBrowserControl serversTree = MainForm.Instance.ObjectBrowser;

			foreach (ObjectBase node in store.StoredObjectBase.Items)
			{
				// Folders are matched by the fixed names used by Save. Any other top-level node is
				// ignored.
				if (node.Name == NameEnvironmets())
				{
					containerTree.ImportEnvironments(node);
				}
				else if (node.Name == NameServers())
				{
					serversTree.ImportServersData(node);
				}
			}
		}

		#endregion
	}
}
