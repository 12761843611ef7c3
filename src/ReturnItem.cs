/*
 * Trigger zone where the player hands in a carried wreck item. On entry it flags the player as in
 * a cutscene, detaches, stows and destroys the grappled pickup, and starts the dialog chosen by
 * the pickup's name. Boom switches to the cutscene camera and broadcasts LaunchBomb, and Battery
 * changes scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ReturnItem : MonoBehaviour {

    public TextAsset ShipwreckItem;
    public TextAsset SubwreckItem;
    public GrappleHook grappleHook;
    public DialogSystem dialog;
    public List<GameObject> interactables;
    public GameObject cutSceneCam;
    public GameObject mainCam;

    void Start () {
        // Replaces any inspector-assigned grappleHook with the first GrappleHook found in the
        // scene.
        grappleHook = FindObjectOfType<GrappleHook>();        
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            
            if (grappleHook.pickup != null) {
                // Names are matched by substring in this order, so a pickup whose name contains
                // both words gets the Shipwreck dialog.
                if (grappleHook.pickup.name.Contains("Shipwreck")) {
                    other.gameObject.GetComponent<PlayerControler>().cutscene = true;

                    GameObject item = grappleHook.pickup;
                    grappleHook.UntatchItem(); 
                    grappleHook.Stow();
                    Destroy(item);
                    dialog.StartDialog(ShipwreckItem, interactables);

                } else if (grappleHook.pickup.name.Contains("Subwreck")) {
                    other.gameObject.GetComponent<PlayerControler>().cutscene = true;
                    GameObject item = grappleHook.pickup;
                    grappleHook.UntatchItem(); 
                    grappleHook.Stow();
                    Destroy(item); 
                    dialog.StartDialog(SubwreckItem, interactables);
                }
            }
        }
    }

    public void Boom() {
        Debug.Log("Boom!");
        cutSceneCam.SetActive(true);
        mainCam.GetComponent<Camera>().enabled = false;
        // Calls LaunchBomb on every component of this object and its children.
        BroadcastMessage("LaunchBomb");
    }

    public void Battery() {
        Debug.Log("Upgrades, people, Upgrades!");
        GetComponent<ChangeScene>().ChangeSceneTo();
    }
}
