/*
 * Provides helpers for variable replacement. One normalizes variable names. The other shifts
 * recorded offsets after replacing a name with a value of a different length.
 */
using System;

namespace PeltaVik.Containers.Variables {
	public class CombineVariable {

		/// <summary>
		/// Trims the name and turns every '$' and '=' into '_'. For example, " a$b=c " becomes
		/// "a_b_c". A null or empty name yields an empty string.
		/// </summary>
		public static string PrepareName(string name) { return (!String.IsNullOrEmpty(name)) ? name.Trim().Replace('$', '_').Replace('=','_') : string.Empty; }
		/// <summary>
		/// Only offsets strictly after valueOffset move. For example, if nameLength is 6 and
		/// valueLength is 10, the difference is 4, so a location at 20 moves to 24 while one at 5
		/// stays put.
		/// </summary>
		public static void UpdateResults(VariableReplacementResult results, int nameOffset, int nameLength, int valueOffset, int valueLength) {
			int lengthDiff = valueLength - nameLength;
			foreach (var replacedVariable in results.ReplacedVariables) {
				foreach (var location in replacedVariable.Locations) {
					if (location.ValueOffset > valueOffset) {
						location.ValueOffset += lengthDiff; }
				}
			}
			foreach(var missingVariable in results.MissingVariables) {
				foreach(var location in missingVariable.Locations) {
					if (location.Offset > valueOffset)
						location.Offset += lengthDiff;
				}
			}
		}
	} //CombineVariable
} //PeltaVik.Containers.Variables
