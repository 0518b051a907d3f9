using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Design;
using Container = PeltaVik.Containers.Container;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	/// <summary>
	/// The property grid's "..." on a Dynamic Container Reference's Container raises
	/// ObjectBase.ModifyObjectBase; the container tree answers with the select-container dialog.
	/// </summary>
	[Collection("Windows Forms")]
	public class DynamicContainerReferenceEditTests
	{
		/// <summary>
		/// The editor needs only Instance and PropertyDescriptor; no services or container are
		/// given.
		/// </summary>
		private sealed class Context : ITypeDescriptorContext
		{
			public Context(object instance, string property)
			{
				Instance = instance;
				PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
			}
			public object Instance { get; }
			public PropertyDescriptor PropertyDescriptor { get; }
			public System.ComponentModel.IContainer Container => null;
			public object GetService(Type serviceType) => null;
			public void OnComponentChanged() { }
			public bool OnComponentChanging() => true;
		}

		[Fact]
		public void EditingTheReferencedContainerOffersTheStaticContainersOfItsEnvironment()
		{
			TestHost.Ensure();
			var prod = new Environment { Name = "Prod" };
			var sales = new Container { Name = "Sales" };
			var dynamic = new DynamicContainer { Name = "Dynamic" };
			prod.Items.Add(sales);
			prod.Items.Add(dynamic);
			DynamicContainerReference reference = dynamic.Reference;
			// The container tree answers ModifyObjectBase; running its type initializer first
			// makes sure it is listening before the editor raises the event.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ContainerTreeEx).TypeHandle);
			// Starts true, so the assertion below fails if the dialog never opened.
			bool dynamicListed = true;

			using (var timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					var dialog = Application.OpenForms.OfType<SelectContainerForm>().FirstOrDefault();
					if (dialog == null || !dialog.Visible)
						return;
					timer.Stop();
					var tree = (ContainerTreeEx)typeof(SelectContainerForm).GetField("tree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
					// The dynamic container itself must not be offered as a reference.
					dynamicListed = null != tree.GetNodeByKey(dynamic.Key.ToString());
					tree.GetNodeByKey(sales.Key.ToString()).CheckedState = CheckState.Checked;
					dialog.AcceptButton.PerformClick();
				};
				timer.Start();

				object value = new ObjectBaseEditor().EditValue(new Context(reference, "Container"), null, null);

				Assert.Same(sales, value);
			}
			Assert.Same(sales, reference.Container);
			// The path is the container's name within the environment.
			Assert.Equal("Sales", reference.ReferencePath);
			Assert.False(dynamicListed);
		}
	}
}
