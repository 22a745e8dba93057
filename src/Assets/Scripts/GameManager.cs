using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reached by Hole through GameManager.instance.holeSpawner.
    /// </summary>
    public static GameManager instance;
    //Gameobject section
    public GameObject failUI;
    //Public elements
    public Slider WaterLevelSlider;
    public HoleSpawner holeSpawner;
    //Private elements

    private int level = 3;

    /// <summary>
    /// The first GameManager keeps the instance; any later one destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        //Define the Game Manager as a Singleton
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (instance != this)
                Destroy(gameObject);
        }
        //once Defined initisalise the Manager
        InitGame();
    }
    void InitGame()
    {
        // HoleSpawner must sit on the same GameObject, or this is null and Hole.Open and
        // Hole.Close will fail.
        holeSpawner = GetComponent<HoleSpawner>();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
       
    }
    void OutputTime()
    { }
   
    internal void LoseState()
    {
        failUI.SetActive(true);
       
    }
}
