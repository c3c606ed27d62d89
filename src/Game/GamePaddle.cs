/*
 * Places the paddle at a given height, keeping its x and forcing z to 0.
 */
using UnityEngine;

namespace Game
{
    public class GamePaddle : MonoBehaviour
    {
        public void SetFirstPosition(float fY)
        {
            Debug.Log("SetFirstPosition");
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, fY, 0);
            Debug.Log("z : " + gameObject.transform.position.z);
        }
    }
}
