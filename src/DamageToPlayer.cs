/*
 * Unity component that only stores a damage amount, editable in the Inspector.
 */
using UnityEngine;

public class DamageToPlayer : MonoBehaviour
{
    /// <summary>
    /// No range check; any float, including negatives, is kept.
    /// </summary>
    public float damageAmount;
}
