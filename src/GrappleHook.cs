/*
 * Drives a hook that rides with the player while stowed and is dropped below the player when Jump
 * is released, switching state on each release. Touching an Item while out attaches it, and the
 * held item is then moved onto the hook every frame until Stow detaches it.
 */
using UnityEngine;

public class GrappleHook : MonoBehaviour
{
    public GameObject player;
    public GameObject pickup;

    private bool stowed;

    // Start is called before the first frame update
    void Start()
    {
        Stow();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonUp("Jump"))
        {
            if(stowed)
            {
                Unstow();
            }
            else
            {
                Stow();
            }
        }

        if (stowed)
        {
            // Only while stowed, so an unstowed hook is not pulled back to the player.
            gameObject.transform.position = player.transform.position;
        }

        if(pickup != null)
        {
            pickup.transform.position = gameObject.transform.position;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Item")
        {
            AtatchItem(other.gameObject);
        }
    }

    public void AtatchItem(GameObject @object)
    {
        if(pickup == null)
        {
            // Both colliders go off so no further Item can trigger while one is held.
            gameObject.GetComponent<SphereCollider>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;

            pickup = @object;
        }
    }

    public void UntatchItem()
    {
        if(pickup != null)
        {
            gameObject.GetComponent<SphereCollider>().enabled = true;
            gameObject.GetComponent<BoxCollider>().enabled = true;

            pickup = null;
        }
    }

    public void Stow()
    {
        // Detaching first re-enables both colliders; the lines below turn them off again.
        UntatchItem();

        gameObject.transform.position = player.transform.position;
        gameObject.GetComponent<SphereCollider>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;

        stowed = true;
    }

    public void Unstow()
    {
        gameObject.transform.position = player.transform.position + Vector3.down;
        // Only the sphere collider comes back, one unit below the player.
        gameObject.GetComponent<SphereCollider>().enabled = true;

        // Clears leftover speed.
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        stowed = false;
    }

}
