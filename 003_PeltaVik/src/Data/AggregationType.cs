/*
 * Two aggregation modes listed by EnumConverterEx under descriptive names; the hidden MatchSchema
 * and ByPosition members are the same values, 0 and 1.
 */
using PeltaVik.ComponentModel;

namespace PeltaVik.Data {
	[System.ComponentModel.TypeConverter( typeof( EnumConverterEx ) )]
	public enum AggregationType {
		[System.ComponentModel.Description( "Aggregate Identical Schema" )]
		IdenticalSchema = MatchSchema,
		[System.ComponentModel.Description( "Aggregate By Table Position" )]
		ByTablePosition = ByPosition,

		[System.ComponentModel.Browsable( false )]
		MatchSchema = 0,
		[System.ComponentModel.Browsable( false )]
		ByPosition = 1
	}
}
