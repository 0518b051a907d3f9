/*
 * Records one location, with Length and Offset at -1 until they are set.
 */
namespace PeltaVik.Containers.Variables {
	public class MissingVariableLocation {
		public int Length { get; set; }
		public int Offset { get; set; }

		public MissingVariableLocation() {
			Length = -1;
			Offset = -1;
		}
	} //MissingVariableLocation
} //PeltaVik.Containers.Variables
