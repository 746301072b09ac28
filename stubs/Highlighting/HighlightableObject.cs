// Stand-in for the highlighting package's HighlightableObject and HighlightingEffect (third-party, not rebuilt): keeps the highlight state; nothing is rendered.
using UnityEngine;

/// An object that can glow in a colour; constantly/constantColor hold the current highlight.
public class HighlightableObject : MonoBehaviour
{
	public bool constantly;
	public Color constantColor;

	public void ConstantOn(Color color)
	{
		constantly = true;
		constantColor = color;
	}

	public void ConstantOnImmediate(Color color)
	{
		ConstantOn(color);
	}

	public void ConstantOff()
	{
		constantly = false;
	}

	public void Off()
	{
		constantly = false;
	}

	// Re-reads the renderers' materials; there are none to cache here.
	public void ReinitMaterials()
	{
	}

	public void Die()
	{
		Destroy(this);
	}
}

/// The camera component that draws the highlights.
public class HighlightingEffect : MonoBehaviour
{
}
