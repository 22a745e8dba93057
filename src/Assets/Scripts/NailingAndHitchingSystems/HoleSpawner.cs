using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Breaks wall holes over time and tracks which holes are open. Each repeated StartSpawningHole
/// call schedules SpawnHole after a random delay, and SpawnHole breaks a hole that has not been
/// picked before. Holes report through OpenHole and CloseHole, and Update copies the open count out
/// for other scripts.
/// </summary>
public class HoleSpawner : MonoBehaviour
{
    
    //The rate at which holes are spawned
    public float rateOfHoles;
    public float randomVariation = 0;

    public List<Hole> wallSpawns;

    List<Hole> avaiableWallSpawns;
    List<Hole> openHoles;
    List<Hole> closedHoles;
    public int openHoleCount; // Amount of open holes to calculate how fast the water should be rising

    // Start is called before the first frame update 
    void Start()
    {
      
        // Assigns the same list instance, so every removal below also shrinks wallSpawns.
        avaiableWallSpawns = wallSpawns;
        openHoles = new List<Hole>(0);
        closedHoles = new List<Hole>(0);
        InvokeRepeating("StartSpawningHole", 1f, rateOfHoles+randomVariation);
    } 
    void Update()
    {
        openHoleCount = openHoles.Count;
    }
    void StartSpawningHole()
    {
        // For example, a rate of 5 and a variation of 1 give a delay between 4 and 6 seconds.
        float nextSpawnTime = Random.Range(rateOfHoles-randomVariation, rateOfHoles+randomVariation);
        
        Invoke("SpawnHole", nextSpawnTime);
    }

    public void SpawnHole()
    {
        if (avaiableWallSpawns.Count == 0)
            return;
        Hole avaiableWallSpawn;
        avaiableWallSpawn = avaiableWallSpawns[UnityEngine.Random.Range(0, wallSpawns.Count)];

        avaiableWallSpawns.Remove(avaiableWallSpawn);
        avaiableWallSpawn.Break();
    }

    public void CloseHole(Hole hole)
    {
        openHoles.Remove(hole);
        closedHoles.Add(hole);
    }

    public void OpenHole(Hole hole)
    {
        openHoles.Add(hole);
        closedHoles.Remove(hole);
    }
}
