using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// Manages machines and their services.
	/// </summary>
	public class ServiceManager
	{
		/// <summary>
		/// Kept sorted by name on every insert, with case ignored.
		/// </summary>
		private readonly List<ManagedMachine> machines;

		/// <summary>
		/// Gets a collection of managed machines.
		/// </summary>
		public ReadOnlyCollection<ManagedMachine> Machines
		{
			get { return machines.AsReadOnly(); }
		}

		public ServiceManager()
		{
			machines = new List<ManagedMachine>();
		}

		/// <summary>
		/// Adds the specified client establishing new machines and services as needed.
		/// </summary>
		/// <param name="client"></param>
		public void AddClient(IServiceClientInfo client)
		{
			if (client == null)
			{
				throw new ArgumentNullException("client");
			}

			// A null machine name throws here; an empty name is accepted and means the local
			// machine.
			GetMachine(client.MachineName, true).AddClient(client);
		}

		/// <summary>
		/// Counts services in total across all machines; services with no clients left are still
		/// counted.
		/// </summary>
		public int GetServiceCount()
		{
			int count = 0;
			foreach (ManagedMachine machine in machines)
			{
				count += machine.Services.Count;
			}
			return count;
		}

		/// <summary>
		/// Removes the specified client from the corresponding machine and service.
		/// </summary>
		/// <param name="client"></param>
		/// <exceptions cref="System.ArgumentNullException"></exceptions>
		public void RemoveClient(IServiceClientInfo client)
		{
			if (client == null)
			{
				throw new ArgumentNullException("client");
			}

			// An unknown machine is ignored instead of being created.
			GetMachine(client.MachineName, false)?.RemoveClient(client);
		}

		/// <summary>
		/// Gets a managed machine, optionally creating the machine if it doesn't exist.
		/// </summary>
		/// <param name="machineName"></param>
		/// <param name="addIfMissing">Added the machine if it's missing.</param>
		/// <returns></returns>
		private ManagedMachine GetMachine(string machineName, bool addIfMissing)
		{
			if (machineName == null)
			{
				// Only null is rejected; empty is a valid name that means the local machine.
				throw new ArgumentNullException("machineName");
			}

			foreach (ManagedMachine machine in machines)
			{
				// Compares on Name, so "." and an empty name resolve to the same machine.
				if (string.Compare(machine.Name, (machineName.Length == 0 ? "." : machineName), StringComparison.OrdinalIgnoreCase) == 0)
				{
					return machine;
				}
			}

			if (addIfMissing)
			{
				ManagedMachine newMachine = new ManagedMachine(machineName);
				machines.Add(newMachine);
				machines.Sort();
				return newMachine;
			}

			return null;
		}
	}
}
