// Stands in for Infragistics.Win.Misc.SplitButtonDisplayStyle: whether a drop-down button is split
// into a button and an arrow (Default), or is only the arrow part (every click opens the popup).
namespace Infragistics.Win.Misc
{
	public enum SplitButtonDisplayStyle
	{
		Default,
		DropDownButtonOnly
	}
}
