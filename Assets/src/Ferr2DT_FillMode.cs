/// <summary>
/// Lists the fill choices; values follow declaration order, with Closed being 0.
/// </summary>
public enum Ferr2DT_FillMode {
	Closed,
	Skirt,
	None,
	InvertedClosed,
	FillOnlyClosed,
	FillOnlySkirt
}
