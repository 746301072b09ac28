/// <summary>The prop type CombatGUIManagerMulti takes a hovered GameProp as before reading its soStrategyCharacter.</summary>
public class soStrategyProp : GameProp
{
}
