using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Result-screen input: R reloads the "Prot" scene to restart and Escape quits the application.
/// </summary>
public class EndGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene("Prot");
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
