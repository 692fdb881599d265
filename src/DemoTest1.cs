using UnityEngine;
using UnityEngine.SceneManagement;
using CalneTix;
using UnityEngine.UI;

public class DemoTest1 : MonoBehaviour {
    /// <summary>
    /// Cumstom method for Unity's Event System for loading different scenes.
    /// </summary>
    /// <param name="sceneName">Name of the scene which we want to be loaded.</param>
    public void LoadScene(string sceneName) {
        // The name must match a scene added to the build, otherwise Unity logs an error and
        // nothing loads.
        SceneManager.LoadScene(sceneName);
    }
}
