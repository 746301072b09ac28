using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the enemy's mode. EnemyChase reads these fields every frame to choose a movement
/// behaviour.
/// </summary>
public class AINavMesh : MonoBehaviour
{
    public List<GameObject> patrollingWayPoints;
    public enum EnemyState
    {
        Idle,
        Alert
    }

    public enum EnemyAlertState
    {
        Chasing, //Persigue habilidad
        Fleeing, // Huye comerciantes
        Intercepting // Para en seco ladrones
    }

    /// <summary>
    /// Wandering and Roaming move the same way. Roaming enemies also ignore trigger enters and
    /// exits, so those never put them on Alert.
    /// </summary>
    public enum EnemyIdleState
    {
        Patrolling, //Van dando vueltas solo gente que patrulle
        Wandering, //Se mueven dentro de un radio villano de aldea
        Guarding, // Solo se mueven cuando te detecta dentro de su aggro radius
        Roaming // NO COLISIONA valle de los dos caminos
    }

    public EnemyState EnemyActualState = EnemyState.Idle;
    public EnemyAlertState enemyAlertState;
    public EnemyIdleState enemyIdleState;
    public int aggroRadius;
    public Queue<Vector3> queuedmovements = new Queue<Vector3>();

    void Start()
    {
        
        EnemyState enemyInitialState = EnemyActualState;
        switch (enemyInitialState)
        {
            case EnemyState.Idle:
                break;
            case EnemyState.Alert:
                break;
        }
    }

    /// <summary>
    /// Changes only the top-level state; the alert and idle kinds keep their values.
    /// </summary>
    public void SwitchEnemyState(EnemyState enemystate)
    {
        EnemyActualState = enemystate;
    }
}
