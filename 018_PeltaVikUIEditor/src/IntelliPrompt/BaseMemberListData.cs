/*
 * Gathers completion items for a member list. A subclass creates each item through
 * CreateMemberListItem, and the Add methods set the item's insertion text, description and image
 * for environment and system variables before appending it to Items. The three wrap flags are read
 * only by PrepareAutoCompletePreText, which subclasses can apply to their own item text.
 */
using System;
using System.Collections.Generic;

using PeltaVik.Collections;
using PeltaVik.Containers;
using PeltaVik.Containers.Variables;
using PeltaVik.ObjectBrowser;

namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public abstract class BaseMemberListData
	{
		#region Properties

		private CharacterRange characterRange = new CharacterRange(CharacterRange.Empty);
		public CharacterRange CharacterRange
		{
			get { return characterRange; }
			set { characterRange = value; }
		}

		public bool FilterSystemObjects { get; set; }

		public bool FilterUserObjects { get; set; }

		private List<IMemberListItem> items = new List<IMemberListItem>();
		public List<IMemberListItem> Items
		{
			get { return items; }
			set { items = value; }
		}

		public bool WrapInDoubleQuotes { get; set; }

		public bool WrapInParenthesis { get; set; }

		public bool WrapInSingleQuotes { get; set; }

		#endregion

		#region Methods

		public void AddEnvironmentVariable(EnvironmentVariable var, bool addPreMarker)
		{
			if (var == null) { return; }

			// A null variable adds nothing; otherwise the description becomes "Value: " followed
			// by the variable's value.
			this.AddEnvironmentVariable(var.Name, String.Format("Value: {0}", var.Value), addPreMarker);
		}

		public void AddEnvironmentVariable(string name, string description, bool addPreMarker)
		{
			// The subclass may return null, and then no item is added.
			IMemberListItem item = this.CreateMemberListItem(name);
			if (item != null)
			{
				// For name X the insertion text is "<$X$>" when addPreMarker is true and "X$>"
				// when it is false; the closing marker is added in both cases.
				item.AutoCompletePreText = (addPreMarker ? "<$" : string.Empty) + name + "$>";
				item.Description = description;
				item.ImageIndex = BaseImageList.CombineEnvironmentVariable;
				this.Items.Add(item);
			}
		}

		public void AddEnvironmentVariables(PeltaVik.Containers.Environment env, bool addPreMarker)
		{
			if (null == env) { return; }

			foreach (EnvironmentVariable var in env.Variables)
			{
				this.AddEnvironmentVariable(var, addPreMarker);
			}
		}

		public void AddSystemVariable(string name, string description, bool addPreMarker)
		{
			IMemberListItem item = this.CreateMemberListItem(name);
			if (item != null)
			{
				// Same shape as environment variables but with percent markers: X gives "<%X%>" or
				// "X%>".
				item.AutoCompletePreText = (addPreMarker ? "<%" : string.Empty) + name + "%>";
				item.Description = description;
				item.ImageIndex = BaseImageList.CombineSystemVariable;
				this.Items.Add(item);
			}
		}

		public void AddSystemVariables(bool addPreMarker)
		{
			foreach (SystemVariable var in SystemVariable.GetValues())
			{
				this.AddSystemVariable(var.Name, var.Description, addPreMarker);
			}
		}

		protected abstract IMemberListItem CreateMemberListItem(string text);

		protected virtual string PrepareAutoCompletePreText(string text)
		{
			// The wraps apply in the order double quotes, single quotes, parentheses, so with all
			// three set the text a becomes ('"a"').
			if (this.WrapInDoubleQuotes) { text = "\"" + text + "\""; }
			if (this.WrapInSingleQuotes) { text = "'" + text + "'"; }
			if (this.WrapInParenthesis) { text = "(" + text + ")"; }

			return text;
		}

		#endregion
	}
}
