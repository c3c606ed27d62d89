using UnityEngine;

namespace Game
{
    public class PinballGamePaddle : GamePaddle
    {
        [SerializeField] private Transform[] paddles;

        public void Init()
        {
            // Setting the pinball joints to null after the paddle prefab has been instantiated to avoid shaking (due to unkown reasons but 100% sure)
            for (int i = 0; i < paddles.Length; i++)
            {
                // Detaching sends the joints to the scene root so they stop following the paddle
                // transform. This needs the instantiated prefab.
                paddles[i].SetParent(null);
            }
        }
    }
}
