using System;

namespace PeltaVik.Combine
{
	public enum FindReplaceDirection
	{
		Next,
		Previous
	}

	/// <summary>
	/// Flags may combine. Check ReachedSearchStart to detect a full wrap-around with no match.
	/// </summary>
	[Flags]
	public enum FindReplaceResult
	{
		//In all cases except ReplaceAll and MarkAll, if
		//any bits in FindReplaceResult are set, this means
		//that the Find or Replace operation succeeded

		None				= 0x00,
		//nothing was found (no bits set)

		Found				= 0x01,
		//^indicates that something which matched the Find request was
		//found and scrolled to/selected (shown on screen)
		//if Found is not set, nothing else is set.

		ReachedSearchStart	= 0x02,
		//This indicates that the search has wrapped around and has
		//crossed the original start point for the search.
		//This happens whenever we search to the end of the document, or
		//search to the document start position.
		//-	When searching next, we have crossed the original start point
		//	when we have widened our selection to encompass it (even if we
		//	haven't found anything yet).  For example, 
		//	if we first search for "foo" with start at (10,3), then
		//	we search for foo and wrap around to (0,0), we have crossed
		//	the original start point.
		//-	When searching backwards, we have crossed the
		//	original start point when our selection anchor (the start) has
		//	moved.  For example,
		//	if we search forward for "foo" with start at (10,3) then wrap
		//	around to (0,0), we will have widened our selection to exactly
		//	include line 10. Then if we search again for foo until we wrap
		//	back around to end of document, and then the search wraps
		//	around to (0,0) again - we have now crossed the original 
		//	start point -as we were aiming to reach the start point
		//	(10,3) but couldn't due to our search wrapping.

		PastEndOfDocument	= 0x04,
		//This indicates that if a Find or Replace operation was
		//to have happened, which would have moved the cursor further
		//down or up the document, the search would have stopped
		//at the top or end of the document.
		//For example, this would mean the search reached the
		//document end and stopped there, or the search reached
		//the document start and stopped at the position (0,0)
		//-Note that a combination of ReachedSearchStart +
		// PastEndOfDocument will always happen at least once
		// before a complete wrap-around.  The caller should check
		// for the ReachedSearchStart to see when a complete wrap-
		// around has occurred, and hence detect a failure to find.

		DocumentIsReadOnly	= 0x08,
		//This indicates that the active document is read-only
		//Only Replace and ReplaceAll will return this status code.

		NotSupported		= 0x10,
		//This indicates that the active document does not
		//implement IFindReplaceHandler and so cannot be participate in 
		//Find and Replace operations.
	}

	/// <summary>
	/// Implemented by documents that take part in find and replace. A document without it reports
	/// NotSupported.
	/// </summary>
	public interface IFindReplaceHandler
	{
		bool UpdateOptions();
		string GetSelectedText();
		FindReplaceResult Find(FindReplaceDirection direction);
		FindReplaceResult Replace(FindReplaceDirection direction);
		FindReplaceResult ReplaceAll();
		FindReplaceResult MarkAll();
	}

	#region Search Option Enumerations
	public enum SearchTypes
	{
		Normal = 0,
		RegEx = 1,
		Wildcard = 2,
	}

	public enum SearchDirections
	{
		Down = 0,
		Up = 1
	}
	#endregion
}
