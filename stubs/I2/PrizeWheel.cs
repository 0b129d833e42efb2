// Stand-in for the I2 MiniGames prize wheel (outside code): written from its callers in src/.
using System;
using UnityEngine;

namespace I2.MiniGames
{
    public class MiniGame_Reward : MonoBehaviour
    {
    }

    public class PrizeWheel_Reward : MiniGame_Reward
    {
        public float Probability = 1;
    }

    public class PrizeWheel : MonoBehaviour
    {
        public void StartSpinning() { throw new NotImplementedException("Mini games"); }
        public void StartSpinning(int index) { throw new NotImplementedException("Mini games"); }
    }
}
