using UnityEngine;

/// <summary>The network lobby panel of the title screen (list of hosted games to join).</summary>
public class LobbyGUI : MonoBehaviour
{
}
