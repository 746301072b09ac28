/// <summary>The new-game screen where the player picks the starting followers.</summary>
public class FollowerSelectionGUI : DialogGUI
{
}
