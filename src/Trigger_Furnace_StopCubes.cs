/*
 * Sets the velocity of any toy entering this trigger to zero, leaving gravity untouched.
 */
using UnityEngine;

public class Trigger_Furnace_StopCubes : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.GetComponent<Toy>())
        {
            other.transform.GetComponent<Toy>().StopMovement();
        }
    }
}
