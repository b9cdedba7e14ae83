/*
 * Burning any toy destroys it, adds score and plays the burn sound at the furnace. The first burn
 * spawns one monster and shows a hint, and the second starts the spawner waves; later burns only
 * score. The two flags make each of these steps run once and in that order.
 */
using UnityEngine;

public class Trigger_Furnace_Fire : MonoBehaviour
{
    private bool hasGottenFirst;
    private bool hasGottenSecond;

    public AudioClip toyBurn;
    public UnityEngine.Audio.AudioMixerGroup group;

    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.GetComponent<Toy>())
        {
            other.transform.GetComponent<Toy>().BurnInFurnace();
            MANAGER_SOUND.instance.SoundAtPoint(transform.position,toyBurn,1,0.9f,group);
            if(hasGottenFirst==false)
            {
                hasGottenFirst = true;
                SpawnFirstMonster();
            }
            else if (hasGottenSecond==false)
            {
                hasGottenSecond = true;
                MONSTERS_SPAWNERS.instance.Begin();
            }
        }
    }

    void SpawnFirstMonster()
    {
        MONSTERS_SPAWNERS.instance.SpawnMonster();
        // The menu's language flag picks the hint text. Both versions are shown with the same
        // duration argument.
        if (MENUS_MainAndPause.instance.english == true)
        {
            CANVAS_Player.instance.Tutorial("Throw a toy to kill the monster.", 4);
        }
        else 
        {
            CANVAS_Player.instance.Tutorial("Wirf ein Spielzeug um das Monster zu töten.", 4);
        }
    }
}
