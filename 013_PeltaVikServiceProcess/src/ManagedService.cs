using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceProcess;

namespace PeltaVik.ServiceProcess
{
	/// <summary>
	/// A managed service and its clients.
	/// </summary>
	public class ManagedService :
		IComparable<ManagedService>,
		IComparable
	{
		/// <summary>
		/// Null until UpdateServiceInfo succeeds; each successful call replaces it with a fresh
		/// snapshot.
		/// </summary>
		public ManagedServiceInfo ServiceInfo;

		private readonly List<IServiceClientInfo> clients;
		private readonly ManagedMachine machine;

		/// <summary>
		/// Gets a collection of the service clients for this service.
		/// </summary>
		public ReadOnlyCollection<IServiceClientInfo> Clients
		{
			get { return clients.AsReadOnly(); }
		}

		/// <summary>
		/// Gets the name of the service.
		/// </summary>
		public string Name { get; }

		public ManagedService(ManagedMachine machine, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			this.machine = machine ?? throw new ArgumentNullException("machine");
			Name = name;
			clients = new List<IServiceClientInfo>();
		}

		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as ManagedService);
		}

		#endregion IComparable Members

		#region IComparable<ManagedService> Members

		/// <summary>
		/// Implements interface IComparable&lt;ManagedService&gt;.CompareTo.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(ManagedService other)
		{
			if (other != null)
			{
				return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
			}
			return -1;
		}

		#endregion IComparable<ManagedService> Members

		/// <summary>
		/// Adds the specified client.
		/// </summary>
		/// <param name="client"></param>
		/// <exceptions cref="System.ArgumentNullException"></exceptions>
		public void AddClient(IServiceClientInfo client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			// only add unique clients
			if (-1 == IndexOfClient(client))
			{
				clients.Add(client);
			}
		}

		/// <summary>
		/// Removes the specified client.
		/// </summary>
		/// <param name="client"></param>
		/// <exceptions cref="System.ArgumentNullException"></exceptions>
		public void RemoveClient(IServiceClientInfo client)
		{
			if (client == null) { throw new ArgumentNullException("client"); }

			int clientIndex = IndexOfClient(client);
			if (-1 != clientIndex)
			{
				clients.RemoveAt(clientIndex);
			}
		}

		/// <summary>
		/// Gets the service information for this service.
		/// </summary>
		public void UpdateServiceInfo()
		{
			try
			{
				// The machine supplies "." for the local machine, which is the form
				// ServiceController expects.
				ServiceController service = new ServiceController(Name, machine.Name);
				ServiceInfo = new ManagedServiceInfo(service);
			}
			catch (InvalidOperationException exception)
			{
				// Only InvalidOperationException is wrapped; any other failure passes through
				// unchanged.
				throw new ServiceControlException("Error gathering information", exception);
			}
		}

		/// <summary>
		/// Finds the index of the specified client.
		/// </summary>
		/// <param name="client"></param>
		/// <returns></returns>
		private int IndexOfClient(IServiceClientInfo client)
		{
			for (int index = 0; index < clients.Count; index++)
			{
				// Reference identity is used on purpose, since the client type may not define
				// equality.
				if (ReferenceEquals(clients[index], client))
				{
					return index;
				}
			}
			return -1;
		}
	}
}
