/*
 * Reloads the active scene by its build index, or loads the scene at build index 0.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;

public class EndScreen : MonoBehaviour
{
	public void RestartLevel()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
	public void MainMenu()
	{
		SceneManager.LoadScene(0);
	}
}
