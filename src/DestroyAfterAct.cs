/*
 * Removes this object at Start once the saved act has passed actNumber, so with actNumber 2 it
 * survives at act 2 and is gone at act 3.
 */
using UnityEngine;

public class DestroyAfterAct : MonoBehaviour
{
    public int actNumber;
    void Start()
    {
        if (CheckPoint.savedData.act > actNumber)
        {
            Destroy(gameObject);
        }
    }
}
