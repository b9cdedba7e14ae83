/*
 * Is the container that toys parent themselves to. ToyCount reports its current number of
 * children.
 */
using UnityEngine;

public class TOYS : MonoBehaviour
{
    public static TOYS instance;

    void Awake()
    {
        instance = this;
    }

    public int ToyCount()
    {
        return transform.childCount;
    }
}
