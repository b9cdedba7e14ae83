/*
 * Holds the single return point. ReturnToy moves a toy there and starts it falling at 3 units per
 * second.
 */
using UnityEngine;

public class TOYRETURN : MonoBehaviour
{
    public static TOYRETURN instance;

    void Awake()
    {
        instance = this;
    }
    
    public void ReturnToy(Toy t)
    {
        t.transform.position = transform.position;
        t.GetComponent<Rigidbody>().velocity = Vector3.up * -3;
    }
}
