/*
 * Moves the player by its velocity every frame unless a cutscene is on. RegainControl ends the
 * cutscene and re-enables the camera it finds by name; GameObject.Find only sees active objects.
 */
using System;
using UnityEngine;

public class PlayerControler : MonoBehaviour
{
    public bool cutscene;
    public Vector3 velocity;
    public Action<bool> brokenSurface;

    void Update()
    {
        if (!cutscene)
        {
            transform.position += velocity * Time.deltaTime;
        }
    }

    public void RegainControl(string cameraName)
    {
        cutscene = false;
        GameObject.Find(cameraName).GetComponent<Camera>().enabled = true;
    }
}
