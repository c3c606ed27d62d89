/*
 * A fever meter. Each onFixedUpdate call drains feverDecrement, never going below zero, and
 * increaseFever adds multiplier × feverIncrement. With the defaults, a multiplier of 2 adds 300.
 * The three level thresholds are not read here.
 */
using UnityEngine;

namespace Game
{
    public class FeverControl : MonoBehaviour
    {

        public int feverLevelOne = 1000, feverLevelTwo = 2000, feverLevelThree = 3000, feverDecrement = 2, feverIncrement = 150;
        private int _currentFever = 0;

        public void onFixedUpdate()
        {
            _currentFever -= feverDecrement;
            if (_currentFever < 0)
                _currentFever = 0;
        }

        public void increaseFever(int _multiplier)
        {
            _currentFever += (_multiplier * feverIncrement);
        }
    }
}
