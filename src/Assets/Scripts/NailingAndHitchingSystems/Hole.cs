using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Water leak point. It stays inert until Break, then opens or closes depending on whether anything
/// is inside its trigger.
/// </summary>
public class Hole : MonoBehaviour
{
    public bool isOpen;
    public bool isBusted;
    //Size of the hole
    public Vector3 size;

    //Colliders
    public bool blocked { get; private set; }

    //Material for the cube
    private Material material;
    //Gameobject for the childed water
    private GameObject rushingWater;
    //Lis of Colliders in a hole
    List<Collider> collidersBlockingHole;
    // Start is called before the first frame update
    void Start()
    {
       
        // Needs a MeshRenderer and a first child holding the water effect.
        material = GetComponent<MeshRenderer>().material;
        size = transform.localScale;
        material.color = Color.clear;
           //child water 
        rushingWater = transform.GetChild(0).gameObject;
        rushingWater.SetActive(false);

        collidersBlockingHole = new List<Collider>(0);
  
    }
    void FixedUpdate()
    {
        if (isBusted)
        { //lsiten for objects
            // Any collider in the trigger closes the hole, and only an empty trigger reopens it.
            if (collidersBlockingHole.Count >= 1 && isOpen)
            {
                Close();
            }
            if (collidersBlockingHole.Count <= 0 && !isOpen)
            {
                // A busted hole with nothing blocking it opens on the next physics step.
                Open();
            }
        }
      

    }
    void OnTriggerEnter(Collider other)
    {
        // The Contains checks keep each collider in the list only once.
        if (!collidersBlockingHole.Contains(other))
        collidersBlockingHole.Add(other);
    }
    /// <summary>
    /// Re-adds colliders that are already inside when the hole gets busted.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (!collidersBlockingHole.Contains(other))
            collidersBlockingHole.Add(other);
    }
    void OnTriggerExit(Collider other)
    {
        if (collidersBlockingHole.Contains(other))
            collidersBlockingHole.Remove(other);
    }
   
    public void Break()
    {
        isBusted = true;
    }
    /// <summary>
    /// Open and Close run only on a state change, so the spawner lists never get the same hole
    /// twice.
    /// </summary>
    public void Open()
    {   //make the cube visible
        material.color = Color.black;
        //SetActive to show the rushing water
        rushingWater.SetActive(true);
        isOpen = true;
        //add hole to list of open holes
        GameManager.instance.holeSpawner.OpenHole(GetComponent<Hole>());
    }
    public void Close()
    {
        material.color = Color.clear;
        rushingWater.SetActive(false);
        isOpen = false;
        //remove hole from list of open holes
        GameManager.instance.holeSpawner.CloseHole(GetComponent<Hole>());
    }
     
}
