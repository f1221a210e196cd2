// The namespace of the game's Advanced Inspector extensions, which the swappers import; none of them runs outside the editor.
namespace Module.AdvancedInspector.ext {}
