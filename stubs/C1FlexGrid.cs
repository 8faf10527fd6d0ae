// 代替（スタンドイン）: ComponentOne の C1FlexGrid は NuGet で入手できないため、
// Elrorex.Common.FlexGrid.FlexGrid の基底クラスとして使えるだけの素のコントロール。
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// C1FlexGrid の代替。グリッド機能は持たない。
	/// </summary>
	public class C1FlexGrid : System.Windows.Forms.Control
	{
	}
}
