// Stand-in for Unity's Standard Assets image effects (not rebuilt): camera components the options menu switches on and off; nothing is rendered.
using UnityEngine;

public class ContrastEnhance : MonoBehaviour
{
}

public class ColorCorrectionCurves : MonoBehaviour
{
}

public class SSAOEffect : MonoBehaviour
{
}

public class GlobalFog : MonoBehaviour
{
}

public class Vignetting : MonoBehaviour
{
}

public class BlurEffect : MonoBehaviour
{
}
