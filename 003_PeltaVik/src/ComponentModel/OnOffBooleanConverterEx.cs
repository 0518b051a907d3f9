/*
 * Shows booleans as "ON" or "OFF"; the base parser reads trimmed "on" in any case as true and any
 * other text as false.
 */
namespace PeltaVik.ComponentModel
{
    public class OnOffBooleanConverterEx : BooleanConverterEx
    {
        public override string FalseText
        {
	        get
	        {
        		return "OFF";
	        }
        }

        public override string TrueText
        {
	        get
	        {
        		return "ON";
	        }
        }
    }
}
