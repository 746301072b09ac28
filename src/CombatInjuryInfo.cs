/*
 * Serializable row of percentage chances for injury, each severity level and death.
 */
using System;

[Serializable()]
public class CombatInjuryInfo
{
    public float injuryRisk;
    public float level1;
    public float level2;
    public float level3;
    public float level4;
    public float level5;
    public float death;
}
