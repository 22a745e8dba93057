using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaterLevel : MonoBehaviour
{
    //the lowest level the water can reach
    public float lowestLevel;
    //water speed per hole which gets increased/decreased per hole
    public float waterSpeedperHole;
    public float waterSpeed;
    private float waterLevel;
    //the highest level the water can reach
    private float highestLevel;
    //bool that tells the AI and characters when the water is rising
    public bool waterRising;
    private float startTime;
    private bool buttonTrigger = true;
    // Start is called before the first frame update
    void Start()
    {
        highestLevel = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        //increase the water speed based on the amount of holes
        waterSpeed = GameManager.instance.holeSpawner.openHoleCount * waterSpeedperHole;

        //listen for the button trigger to start
        if (buttonTrigger && !waterRising)
        {
            StartCoroutine("ChangeWaterLevel");
        }
        //if the trigger is activated again stop the water
        else if(!buttonTrigger && waterRising)
        {
            StopCoroutine("ChangeWaterLevel");
            waterRising = false;

        }

    }
   IEnumerator ChangeWaterLevel()
    {
        //set the bool
        waterRising = true;
        float elapsedTime = 0;
        float currentSpeed = waterSpeed;

        //get vvariables to change the transfrom values
        Vector3 startingPos = gameObject.transform.position;
        Vector3 newPosition = new Vector3(gameObject.transform.position.x, lowestLevel, gameObject.transform.position.z);
        //calculate how much time it would take to reach the lowest position
        float time = (startingPos.y - lowestLevel) / waterSpeed;
        //while the acctual time and the time we need to reach are not the same
        while (elapsedTime < time)
        {
            //Change the water 
            transform.position = Vector3.Lerp(startingPos, newPosition, Mathf.InverseLerp(0, time, elapsedTime));
            elapsedTime += Time.deltaTime;

            if (currentSpeed != waterSpeed)
            {
                waterRising = false;
                buttonTrigger = true;
                yield break;
            }



            yield return null;
        }



        GameManager.instance.LoseState();
        waterRising = false;
        yield return null;
    }
}
