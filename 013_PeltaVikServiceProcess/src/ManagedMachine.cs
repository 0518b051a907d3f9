using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// A machine whose services are managed.
	/// </summary>
	public class ManagedMachine :
		IComparable<ManagedMachine>,
		IComparable
	{
		private readonly string name;
		private readonly List<ManagedService> services;

		/// <summary>
		/// Gets the name of the machine used for display.
		/// </summary>
		public string DisplayName
		{
			// An empty name stands for the local machine; this form is only for showing to users.
			get { return (string.IsNullOrEmpty(name) ? "(local)" : name); }
		}

		/// <summary>
		/// Gets the name of the machine used for API calls (i.e., local machine is referred to as ".").
		/// </summary>
		public string Name
		{
			// The service control API expects "." for the local machine, so an empty name is
			// mapped to it here.
			get { return (string.IsNullOrEmpty(name) ? "." : name); }
		}

		/// <summary>
		/// Gets a collection of the services on this machine.
		/// </summary>
		public ReadOnlyCollection<ManagedService> Services
		{
			get { return services.AsReadOnly(); }
		}

		/// <summary>
		/// A null name is rejected, but an empty name is allowed and means the local machine.
		/// </summary>
		public ManagedMachine(string name)
		{
			this.name = name ?? throw new ArgumentNullException("name");
			services = new List<ManagedService>();
		}

		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as ManagedMachine);
		}

		#endregion IComparable Members

		#region IComparable<ManagedMachine> Members

		/// <summary>
		/// Implements interface IComparable&lt;ManagedMachine&gt;.CompareTo.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(ManagedMachine other)
		{
			if (other != null)
			{
				// Comparing on Name rather than the raw field makes an empty name and "." sort as
				// the same machine.
				return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
			}
			// A null or non-machine argument sorts after this instance.
			return -1;
		}

		#endregion IComparable<ManagedMachine> Members

		/// <summary>
		/// Adds the specified client to its corresponding machine and service.
		/// </summary>
		/// <param name="client"></param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public void AddClient(IServiceClientInfo client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			// The service entry is created on demand, so adding a client never fails for an unseen
			// service name.
			GetService(client.ServiceName, true).AddClient(client);
		}

		/// <summary>
		/// Removes the specified client from the corresponding machine and service.
		/// </summary>
		/// <param name="client"></param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public void RemoveClient(IServiceClientInfo client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			// Removing a client of an unknown service does nothing instead of creating an empty
			// entry.
			GetService(client.ServiceName, false)?.RemoveClient(client);
		}

		/// <summary>
		/// Gets a mananged service, optionally creating the service if it doesn't exist.
		/// </summary>
		/// <param name="serviceName"></param>
		/// <param name="addIfMissing">Added the service if it's missing.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		private ManagedService GetService(string serviceName, bool addIfMissing)
		{
			if (string.IsNullOrEmpty(serviceName))
			{
				// An empty service name is reported as a null argument as well.
				throw new ArgumentNullException("serviceName");
			}

			// A linear search is used; service names match ignoring case, so "Spooler" and
			// "spooler" share one entry.
			foreach (ManagedService service in services)
			{
				if (string.Compare(service.Name, serviceName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return service;
				}
			}

			if (addIfMissing)
			{
				ManagedService newService = new ManagedService(this, serviceName);
				services.Add(newService);
				// The list is re-sorted after every insert so that Services is always kept in name
				// order.
				services.Sort();
				return newService;
			}

			return null;
		}
	}
}
