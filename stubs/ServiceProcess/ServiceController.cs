// Stand-in for System.ServiceProcess (ServiceController, ServiceControllerStatus, TimeoutException), the client of the
// Windows service manager, whose Mono build throws NotImplementedException off Windows. The services of each machine
// are the lines of a state file named by the environment variable PELTAVIK_SERVICES, one service a line:
//     machine | service name | display name | status | what it can do | services it depends on
// for example "localhost | SQLSERVERAGENT | SQL Server Agent | Stopped | Stop | MSSQLSERVER". The status is a
// ServiceControllerStatus name; what it can do is a comma list of Stop, PauseAndContinue and Shutdown (or nothing); the
// services it depends on are names of the same machine, comma separated (no cycles). Empty lines and lines starting
// with # are kept as they are. A control request writes the new status at once (no pending states); the names ".",
// "localhost" and this machine's name are one machine.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		StartPending = 2,
		StopPending = 3,
		Running = 4,
		ContinuePending = 5,
		PausePending = 6,
		Paused = 7
	}

	/// <summary>
	/// Thrown by WaitForStatus when the service does not reach the status in time.
	/// </summary>
	public class TimeoutException : SystemException
	{
		public TimeoutException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// A service of a machine of the state file; every member reads the file afresh, and every control request
	/// rewrites the service's status in it.
	/// </summary>
	public class ServiceController : Component
	{
		private const int NameField = 1, DisplayNameField = 2, StatusField = 3, CanField = 4, DependsOnField = 5;

		/// <summary>
		/// Serializes the reads and writes of the state file within this process.
		/// </summary>
		private static readonly object fileLock = new object();

		private readonly string name;

		public string MachineName { get; }

		public ServiceController(string name, string machineName)
		{
			this.name = name;
			MachineName = machineName;
		}

		public bool CanPauseAndContinue
		{
			get { return Can("PauseAndContinue"); }
		}

		public bool CanShutdown
		{
			get { return Can("Shutdown"); }
		}

		public bool CanStop
		{
			get { return Can("Stop"); }
		}

		public ServiceController[] DependentServices
		{
			get
			{
				lock (fileLock)
				{
					List<string> lines = ReadLines();
					string serviceName = Fields(lines[Find(lines, name)])[NameField];
					List<ServiceController> dependents = new List<ServiceController>();
					foreach (string line in lines)
					{
						string[] fields = Fields(line);
						if (fields != null && SameMachine(fields[0], MachineName)
							&& Array.Exists(List(fields[DependsOnField]), n => string.Equals(n, serviceName, StringComparison.OrdinalIgnoreCase)))
						{
							dependents.Add(new ServiceController(fields[NameField], MachineName));
						}
					}
					return dependents.ToArray();
				}
			}
		}

		public string DisplayName
		{
			get { return Field(DisplayNameField); }
		}

		public string ServiceName
		{
			get { return Field(NameField); }
		}

		public ServiceController[] ServicesDependedOn
		{
			get
			{
				return Array.ConvertAll(List(Field(DependsOnField)), n => new ServiceController(n, MachineName));
			}
		}

		public ServiceControllerStatus Status
		{
			get { return ParseStatus(Field(StatusField)); }
		}

		public void Continue()
		{
			Control(lines => SetStatus(lines, Find(lines, name), ServiceControllerStatus.Paused, ServiceControllerStatus.Running,
				"Cannot resume {0} service on computer '{1}'."));
		}

		public void Pause()
		{
			Control(lines => SetStatus(lines, Find(lines, name), ServiceControllerStatus.Running, ServiceControllerStatus.Paused,
				"Cannot pause {0} service on computer '{1}'."));
		}

		/// <summary>
		/// Starts the services this one depends on first, as the service manager does.
		/// </summary>
		public void Start()
		{
			Control(lines => Start(lines, Find(lines, name)));
		}

		/// <summary>
		/// Stops the services that depend on this one first, as ServiceController.Stop does.
		/// </summary>
		public void Stop()
		{
			Control(lines => Stop(lines, Find(lines, name)));
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
		{
			DateTime end = DateTime.Now + timeout;
			while (Status != desiredStatus)
			{
				if (DateTime.Now >= end)
				{
					throw new TimeoutException("Time out has expired and the operation has not been completed.");
				}
				Thread.Sleep(250);
			}
		}

		private bool Can(string what)
		{
			return Array.Exists(List(Field(CanField)), n => string.Equals(n, what, StringComparison.OrdinalIgnoreCase));
		}

		private void Control(Action<List<string>> change)
		{
			lock (fileLock)
			{
				List<string> lines = ReadLines();
				change(lines);
				string path = Environment.GetEnvironmentVariable("PELTAVIK_SERVICES");
				File.WriteAllLines(path + ".tmp", lines);
				File.Replace(path + ".tmp", path, null);
			}
		}

		private string Field(int field)
		{
			lock (fileLock)
			{
				List<string> lines = ReadLines();
				string[] fields = Fields(lines[Find(lines, name)]);
				// A line without a display name shows the service name, as the service manager does.
				return (field == DisplayNameField && fields[field].Length == 0) ? fields[NameField] : fields[field];
			}
		}

		/// <summary>
		/// The index of the service's line, or the exception ServiceController gives for an unknown machine or service.
		/// </summary>
		private int Find(List<string> lines, string serviceName)
		{
			bool machineFound = false;
			for (int index = 0; index < lines.Count; index++)
			{
				string[] fields = Fields(lines[index]);
				if (fields != null && SameMachine(fields[0], MachineName))
				{
					machineFound = true;
					if (string.Equals(fields[NameField], serviceName, StringComparison.OrdinalIgnoreCase))
					{
						return index;
					}
				}
			}
			if (!machineFound)
			{
				throw new InvalidOperationException(string.Format("Cannot open Service Control Manager on computer '{0}'. This operation might require other privileges.", MachineName),
					new Win32Exception(53, "The network path was not found"));
			}
			throw new InvalidOperationException(string.Format("Service '{0}' was not found on computer '{1}'.", serviceName, MachineName),
				new Win32Exception(1060, "The specified service does not exist as an installed service"));
		}

		private void SetStatus(List<string> lines, int index, ServiceControllerStatus from, ServiceControllerStatus to, string failure)
		{
			string[] fields = Fields(lines[index]);
			ServiceControllerStatus status = ParseStatus(fields[StatusField]);
			Win32Exception error = null;
			if (to == ServiceControllerStatus.Stopped && !Array.Exists(List(fields[CanField]), n => string.Equals(n, "Stop", StringComparison.OrdinalIgnoreCase))
				|| to == ServiceControllerStatus.Paused && !Array.Exists(List(fields[CanField]), n => string.Equals(n, "PauseAndContinue", StringComparison.OrdinalIgnoreCase)))
			{
				error = new Win32Exception(1052, "The requested control is not valid for this service");
			}
			else if (status == ServiceControllerStatus.Stopped)
			{
				error = new Win32Exception(1062, "The service has not been started");
			}
			else if (status != from)
			{
				error = new Win32Exception(1061, "The service cannot accept control messages at this time");
			}
			if (error != null)
			{
				throw new InvalidOperationException(string.Format(failure, fields[NameField], MachineName), error);
			}
			fields[StatusField] = to.ToString();
			lines[index] = string.Join(" | ", fields).TrimEnd();
		}

		private void Start(List<string> lines, int index)
		{
			string[] fields = Fields(lines[index]);
			if (ParseStatus(fields[StatusField]) != ServiceControllerStatus.Stopped)
			{
				throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '{1}'.", fields[NameField], MachineName),
					new Win32Exception(1056, "An instance of the service is already running"));
			}
			foreach (string dependency in List(fields[DependsOnField]))
			{
				int dependencyIndex;
				try
				{
					dependencyIndex = Find(lines, dependency);
					ServiceControllerStatus status = ParseStatus(Fields(lines[dependencyIndex])[StatusField]);
					if (status == ServiceControllerStatus.Stopped)
					{
						Start(lines, dependencyIndex);
					}
					else if (status != ServiceControllerStatus.Running)
					{
						throw new InvalidOperationException(dependency + " is " + status);
					}
				}
				catch (InvalidOperationException exception)
				{
					throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '{1}'.", fields[NameField], MachineName),
						new Win32Exception(1068, "The dependency service or group failed to start: " + exception.Message));
				}
			}
			fields[StatusField] = ServiceControllerStatus.Running.ToString();
			lines[index] = string.Join(" | ", fields).TrimEnd();
		}

		private void Stop(List<string> lines, int index)
		{
			string serviceName = Fields(lines[index])[NameField];
			for (int other = 0; other < lines.Count; other++)
			{
				string[] fields = Fields(lines[other]);
				if (fields != null && SameMachine(fields[0], MachineName)
					&& Array.Exists(List(fields[DependsOnField]), n => string.Equals(n, serviceName, StringComparison.OrdinalIgnoreCase))
					&& ParseStatus(fields[StatusField]) != ServiceControllerStatus.Stopped)
				{
					Stop(lines, other);
				}
			}
			SetStatus(lines, index, ParseStatus(Fields(lines[index])[StatusField]), ServiceControllerStatus.Stopped,
				"Cannot stop {0} service on computer '{1}'.");
		}

		/// <summary>
		/// The lines of the state file; none where PELTAVIK_SERVICES names no file.
		/// </summary>
		private static List<string> ReadLines()
		{
			string path = Environment.GetEnvironmentVariable("PELTAVIK_SERVICES");
			return new List<string>((string.IsNullOrEmpty(path) || !File.Exists(path)) ? new string[0] : File.ReadAllLines(path));
		}

		/// <summary>
		/// The six fields of a service's line, or null for an empty line or a comment.
		/// </summary>
		private static string[] Fields(string line)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
			{
				return null;
			}
			string[] fields = new string[6];
			string[] values = line.Split('|');
			for (int index = 0; index < fields.Length; index++)
			{
				fields[index] = (index < values.Length) ? values[index].Trim() : string.Empty;
			}
			return fields;
		}

		private static string[] List(string field)
		{
			return Array.ConvertAll(field.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), n => n.Trim());
		}

		private static ServiceControllerStatus ParseStatus(string status)
		{
			return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), status, true);
		}

		private static bool SameMachine(string name, string other)
		{
			return string.Equals(name, other, StringComparison.OrdinalIgnoreCase) || (IsLocal(name) && IsLocal(other));
		}

		private static bool IsLocal(string machineName)
		{
			return machineName == "." || string.Equals(machineName, "localhost", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
		}
	}
}
