// Stands in for ActiproSoftware.SyntaxEditor.HitTestResult: what lies under a point of a view.
namespace ActiproSoftware.SyntaxEditor
{
	public class HitTestResult
	{
		internal HitTestResult(int offset, IToken token)
		{
			this.Offset = offset;
			this.Token = token;
		}

		/// <summary>The offset of the character under the point.</summary>
		public int Offset { get; private set; }

		/// <summary>The token under the point, or null.</summary>
		public IToken Token { get; private set; }
	}
}
