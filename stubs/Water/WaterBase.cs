// Stand-in for Unity's Standard Assets water (not rebuilt): the water component's quality setting; nothing is rendered.
using UnityEngine;

public enum WaterQuality
{
	High = 2,
	Medium = 1,
	Low = 0
}

public class WaterBase : MonoBehaviour
{
	public WaterQuality waterQuality = WaterQuality.High;
}
