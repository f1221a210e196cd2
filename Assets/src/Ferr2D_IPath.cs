/// <summary>
/// Single-method contract; the boolean asks for a full rebuild.
/// </summary>
public interface Ferr2D_IPath {

	void Build( bool aFullRebuild );
}
