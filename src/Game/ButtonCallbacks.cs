/*
 * Targets for UI buttons: one reloads the scene at build index 1, the other only logs "Move" and
 * ignores its position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class ButtonCallbacks : MonoBehaviour
    {
        public void reloadScene()
        {
            SceneManager.LoadScene(1);
        }
        public void testFunction(Vector2 _pos)
        {
            Debug.Log("Move");
        }
    }
}
