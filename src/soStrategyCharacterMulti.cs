/*
 * Skips the base character startup on network clients, running it only in hotseat mode or on the
 * server, and separately assigns animations and starts an idle loop.
 */
using UnityEngine;

public partial class soStrategyCharacterMulti : soStrategyCharacter
{
    public bool clientCharacterWasIncapped;

    protected override void Start()
    {
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            base.Start();
            return;
        }

        // Network clients fall through without calling base.Start.
        if (Network.isServer)
        {
            base.Start();
            return;
        }
    }

    public void InitAnimationsAfterSpawning()
    {
        Debug.Log("In the Start() function of soStrategyCharacter");
        TimingLibrary.Instance.AssignAnimations(this);
        // Focus above zero plays the normal idle; zero or below plays the incapacitated idle.
        if (focus > 0)
        {
            currentanimation = "Idle" + AnimationSuffix();
            // A random start time keeps several characters' idle loops out of step.
            anim["Idle" + AnimationSuffix()].time = Random.Range(0f, anim["Idle" + AnimationSuffix()].length);
            anim.CrossFade(currentanimation);
        }
        else
        {
            currentanimation = "IncapIdle" + AnimationSuffix();
            Debug.Log("In the Start() function of soStrategyCharacter");
            anim["IncapIdle" + AnimationSuffix()].time = Random.Range(0f, anim["IncapIdle" + AnimationSuffix()].length);
            anim.CrossFade(currentanimation);
        }
    }
}
