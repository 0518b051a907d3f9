// Stand-in for the Windows task scheduler (mstask's CTaskScheduler: ITaskScheduler and IEnumWorkItems), which
// these machines lack. It implements the interfaces of 003's PeltaVik.Scheduling in managed code and keeps each task
// as a file "<name>.job" in the folder that PELTAVIK_TASKSCHEDULER_FOLDER names (by default "Tasks" in the user's
// local application data). The wrapper creates it where PELTAVIK_TASKSCHEDULER names this type:
//   PELTAVIK_TASKSCHEDULER="TaskSchedulerStandIn.TaskScheduler, TaskScheduler"
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PeltaVik.Scheduling;

namespace TaskSchedulerStandIn
{
	internal class TaskScheduler : ITaskScheduler
	{
		/// <summary>
		/// HRESULT_FROM_WIN32(ERROR_FILE_EXISTS): NewWorkItem of a name already taken.
		/// </summary>
		private const int ERROR_FILE_EXISTS = unchecked((int)0x80070050);

		internal static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("PELTAVIK_TASKSCHEDULER_FOLDER");
				return string.IsNullOrEmpty(folder)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Tasks")
					: folder;
			}
		}

		internal static string GetPath(string name)
		{
			return Path.Combine(Folder, name + ".job");
		}

		public void Enum(out IEnumWorkItems enumWorkItems)
		{
			List<string> names = new List<string>();
			if (Directory.Exists(Folder))
			{
				foreach (string path in Directory.GetFiles(Folder, "*.job"))
				{
					names.Add(Path.GetFileName(path));
				}
			}
			names.Sort(StringComparer.OrdinalIgnoreCase);
			enumWorkItems = new EnumWorkItems(names);
		}

		public int Activate(string name, ref Guid riid, out object unknown)
		{
			unknown = null;
			if (!File.Exists(GetPath(name)))
			{
				return TaskSchedulerInterop.COR_E_FILENOTFOUND;
			}
			unknown = WorkItem.Load(GetPath(name));
			return 0;
		}

		public int Delete(string name)
		{
			if (!File.Exists(GetPath(name)))
			{
				return TaskSchedulerInterop.COR_E_FILENOTFOUND;
			}
			File.Delete(GetPath(name));
			return 0;
		}

		/// <summary>
		/// A new task of the running user, kept once it is saved.
		/// </summary>
		public void NewWorkItem(string name, ref Guid rclsid, ref Guid riid, out object unknown)
		{
			if (File.Exists(GetPath(name)))
			{
				throw new COMException("A task named '" + name + "' already exists", ERROR_FILE_EXISTS);
			}
			WorkItem task = new WorkItem(GetPath(name));
			task.Creator = Environment.UserName;
			unknown = task;
		}

		public void SetTargetComputer(string computer) => throw new NotImplementedException();
		public void GetTargetComputer(out string computer) => throw new NotImplementedException();
		public void AddWorkItem(string name, object workItem) => throw new NotImplementedException();
		public void IsOfType(string name, ref Guid riid) => throw new NotImplementedException();
	}

	/// <summary>
	/// The task names, each handed out in memory the caller frees (CoTaskMem), as the scheduler does.
	/// </summary>
	internal class EnumWorkItems : IEnumWorkItems
	{
		private readonly List<string> names;
		private int next;

		internal EnumWorkItems(List<string> names)
		{
			this.names = names;
		}

		public int Next(uint celt, out IntPtr namesPtr, out uint fetched)
		{
			fetched = (uint)Math.Min(celt, names.Count - next);
			namesPtr = IntPtr.Zero;
			if (fetched > 0)
			{
				namesPtr = Marshal.AllocCoTaskMem(IntPtr.Size * (int)fetched);
				for (int i = 0; i < fetched; i++)
				{
					Marshal.WriteIntPtr(namesPtr, i * IntPtr.Size, Marshal.StringToCoTaskMemUni(names[next++]));
				}
			}
			return fetched == celt ? 0 : 1;
		}

		public void Skip(uint celt)
		{
			next = (int)Math.Min(names.Count, next + celt);
		}

		public void Reset()
		{
			next = 0;
		}

		public void Clone(out IEnumWorkItems enumWorkItems) => throw new NotImplementedException();
	}
}
