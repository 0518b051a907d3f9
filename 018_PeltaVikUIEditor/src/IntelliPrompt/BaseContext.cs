using System.Collections.Generic;
using System.Threading;

namespace PeltaVik.UI.Editor.IntelliPrompt
{
	/// <summary>
	/// Represents IntelliPrompt base context.
	/// </summary>
	public class BaseContext
	{
		#region Class Fields

		/// <summary>
		/// Shared counter across all contexts; the first id given out is 1, so -1 means no id was
		/// assigned.
		/// </summary>
		private static int nextId;

		#endregion

		#region Instance Properties

		/// <summary>
		/// Gets or sets the associated base scope context.
		/// </summary>
		public BaseScopeContext ScopeContext { get; set; }

		/// <summary>
		/// Gets or sets the associated base start context.
		/// </summary>
		public BaseStartContext StartContext { get; set; }

		/// <summary>
		/// Gets the id.
		/// </summary>
		public int Id { get; } = -1;

		/// <summary>
		/// Gets or sets the character range.
		/// </summary>
		public virtual CharacterRange CharacterRange { get; set; } = new CharacterRange(CharacterRange.Empty);

		/// <summary>
		/// Gets or sets the member list markers.
		/// </summary>
		public List<MemberListMarker> MemberListMarkers { get; set; } = new List<MemberListMarker>();

		/// <summary>
		/// Gets or sets the list items.
		/// </summary>
		public List<BaseContext> Items { get; set; } = new List<BaseContext>();

		/// <summary>
		/// Gets or sets tag.
		/// </summary>
		public virtual object Tag { get; set; }

		#endregion

		#region Instance Methods

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public BaseContext()
		{
			// Interlocked keeps ids unique when contexts are built on several threads.
			this.Id = Interlocked.Increment(ref nextId);
		}

		/// <summary>
		/// Returns the first context of the specified type.
		/// </summary>
		public T FindFirstContext<T>()
			where T : BaseContext
		{
			return this.FindFirstContext<T>(null, true);
		}

		/// <summary>
		/// Returns the first context of the specified type.
		/// </summary>
		/// <param name="position">The point it which the context must be found.</param>
		public T FindFirstContext<T>(CharacterPosition position)
			where T : BaseContext
		{
			return this.FindFirstContext<T>(position, true);
		}

		/// <summary>
		/// Returns the first context of the specified type.
		/// </summary>
		/// <param name="searchDecendants">Indicates if the search should occur on decendants.</param>
		public T FindFirstContext<T>(bool searchDecendants)
			where T : BaseContext
		{
			return this.FindFirstContext<T>(null, searchDecendants);
		}

		/// <summary>
		/// Returns the first context of the specified type.
		/// </summary>
		/// <param name="position">The position to look for.</param>
		/// <param name="searchDecendants">Indicates if the search should occur on decendants.</param>
		public T FindFirstContext<T>(CharacterPosition position, bool searchDecendants)
			where T : BaseContext
		{

			// Depth-first in item order: a matching item wins over anything inside it, and a
			// parent's earlier child wins over later siblings.
			foreach (BaseContext context in this.Items)
			{
				// A null position matches every item; otherwise items whose range lacks the
				// position are skipped along with all their descendants.
				if ((null == position) || context.CharacterRange.Contains(position))
				{
					if (context as T != null)
						return context as T;

					if (searchDecendants)
					{
						T tmpContext = context.FindFirstContext<T>(position, searchDecendants);
						if (tmpContext != null)
							return tmpContext;
					}
				}
			}

			return default(T);
		}

		/// <summary>
		/// Returns the last context of the specified type.
		/// </summary>
		public T FindLastContext<T>(CharacterPosition position)
			where T : BaseContext
		{
			return this.FindLastContext<T>(position, true);
		}

		/// <summary>
		/// Returns the last context of the specified type.
		/// </summary>
		public T FindLastContext<T>(bool searchDecendants)
			where T : BaseContext
		{
			return this.FindLastContext<T>(null, searchDecendants);
		}

		/// <summary>
		/// Returns the last context of the specified type.
		/// </summary>
		/// <param name="position">The position the last context must contain.</param>
		/// <param name="searchDecendants">Indicates if the search should occur on decendants.</param>
		public T FindLastContext<T>(CharacterPosition position, bool searchDecendants)
			where T : BaseContext
		{
			// Returns null when nothing matches.
			T lastContext = null;
			foreach (BaseContext context in this.Items)
			{
				if (context as T != null)
				{
					if ((null == position) || context.CharacterRange.Contains(position))
						lastContext = context as T;
				}

				// Unlike FindFirstContext, descendants are searched even when the parent's range
				// lacks the position, and a later match replaces an earlier one.
				if (searchDecendants)
				{
					T tmpContext = context.FindLastContext<T>(position, searchDecendants);
					if (tmpContext != null)
						lastContext = tmpContext;
				}

			}

			return lastContext;
		}

		/// <summary>
		/// Returns a list of all contexts of the specified type.
		/// </summary>
		public List<T> FindContexts<T>()
			where T : BaseContext
		{
			return this.FindContexts<T>(true);
		}

		/// <summary>
		/// Returns a list of all contexts of the specified type.
		/// </summary>
		/// <param name="searchDecendants">Indicates if the search should occur on decendants.</param>
		public List<T> FindContexts<T>(bool searchDecendants)
			where T : BaseContext
		{
			return this.FindContexts<T>(null, searchDecendants);
		}

		/// <summary>
		/// Returns a list of all contexts of the specified type.
		/// </summary>
		/// <param name="position">The position to look for.</param>
		/// <param name="searchDecendants">Indicates if the search should occur on decendants.</param>
		public List<T> FindContexts<T>(CharacterPosition position, bool searchDecendants)
			where T : BaseContext
		{
			// Results come in pre-order: each item before its descendants, and always a new list,
			// empty when nothing matches.
			List<T> contexts = new List<T>();
			foreach (BaseContext context in this.Items)
			{
				if (context as T != null)
				{
					if ((null == position) || context.CharacterRange.Contains(position))
						contexts.Add(context as T);
				}

				if (searchDecendants)
					contexts.AddRange(context.FindContexts<T>(position, searchDecendants));
			}

			return contexts;
		}
		#endregion
	}
}
