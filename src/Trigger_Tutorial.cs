/*
 * When the player enters, shows the furnace hint in the menu's language. It then destroys this
 * trigger, so the hint appears only once.
 */
using UnityEngine;

public class Trigger_Tutorial : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            if(MENUS_MainAndPause.instance.english == true)
            {
                CANVAS_Player.instance.Tutorial("Throw a toy into the furnace.", 5);
            }
            else
            {
                CANVAS_Player.instance.Tutorial("Wirf ein Spielzeug in den Ofen.", 5);
            }
            Destroy(gameObject);
        }
    }
}
