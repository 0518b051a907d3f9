/*
 * Deadlock priority choices, Normal being 0 and Low 1, displayed through EnumConverterEx.
 */
using PeltaVik.ComponentModel;

namespace PeltaVik.Data
{
	[System.ComponentModel.TypeConverter( typeof( EnumConverterEx ) )]
	public enum DeadlockPriority
	{
        /// <summary>Normal</summary>
        [System.ComponentModel.Description( "Normal" )]
		Normal,

        /// <summary>Low</summary>
        [System.ComponentModel.Description( "Low" )]
		Low,
	}
}
