/// <summary>Namespace of the multiplayer screens, opened by PlayerSelectionMultipGUI.</summary>
namespace Multiplayer
{
}
