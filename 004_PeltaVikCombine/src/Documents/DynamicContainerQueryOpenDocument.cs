using System;
using PeltaVik.Containers;

namespace PeltaVik.Combine.Documents
{
	/// <summary>
	/// Wraps the query of a dynamic container as an editable document: it loads the query's text
	/// and saves the edited text back into the query (which writes it to the container's
	/// repository). The document is named after the container the query belongs to.
	/// </summary>
	public class DynamicContainerQueryOpenDocument : OpenDocument
	{
		#region Fields

		private readonly DynamicContainerQuery query;

		#endregion

		#region Constructor

		public DynamicContainerQueryOpenDocument(DynamicContainerQuery query)
		{
			if (query == null)
				throw new ArgumentNullException("query");

			this.query = query;
		}

		#endregion

		#region Properties

		[System.ComponentModel.Browsable(false)]
		public override bool Exists
		{
			get { return true; }
		}

		[System.ComponentModel.Browsable(false)]
		public override bool IsOutOfDate
		{
			get { return false; }
		}

		/// <summary>
		/// A query whose container has been removed has nothing to save into.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override bool IsOrphaned
		{
			get { return query.Parent == null; }
		}

		[System.ComponentModel.ReadOnly(true)]
		public override string Name
		{
			get
			{
				if (query.Parent != null)
					return query.Parent.Name + " " + query.Name;

				return query.Name;
			}
			set
			{
				// The query's name is fixed, like the query's own Name.
			}
		}

		[System.ComponentModel.Browsable(false)]
		public DynamicContainerQuery Query
		{
			get { return query; }
		}

		#endregion

		#region Methods

		public override string Load()
		{
			return query.Text;
		}

		public override bool Save(string text)
		{
			query.Text = text;

			Modified = false;

			return true;
		}

		#endregion
	}
}
