// Stand-in for the I2 MiniGames prize wheel (outside code): a small working replacement written
// from its callers in src/ (WheelGamePopup, LuckyWheelGamePopup), not from its maker's code.
// The event is a UnityEvent<int>: the game's UnityEventInt (src/I2) lives in the game assembly.
using UnityEngine;
using UnityEngine.Events;

namespace I2.MiniGames
{
    public class MiniGame_Reward : MonoBehaviour
    {
    }

    /// One slice of the wheel: a child of the wheel's Elements, drawn by its Probability (a weight).
    public class PrizeWheel_Reward : MiniGame_Reward
    {
        public float Probability = 1;
    }

    /// The wheel turns its own transform; slice i of Elements sits at i * 360 / count degrees and
    /// the wheel stops with it at the top (angle 0), then raises OnRewardSelected with i.
    public class PrizeWheel : MonoBehaviour
    {
        public Transform Elements;
        public float SpinTime = 3;
        public int Turns = 4;
        public UnityEvent<int> OnRewardSelected = new UnityEvent<int>();

        bool m_Spinning;
        int m_Index;
        float m_Time, m_From, m_To;

        /// Draws a slice by the rewards' Probability, then spins to it.
        public void StartSpinning()
        {
            float total = 0;
            for (int i = 0; i < Elements.childCount; i++) total += Weight(i);
            float draw = Random.Range(0f, total);
            int index = 0;
            for (int i = 0; i < Elements.childCount; i++)
            {
                index = i;
                draw -= Weight(i);
                if (draw < 0 && Weight(i) > 0) break;
            }
            StartSpinning(index);
        }

        /// Spins and stops on slice index.
        public void StartSpinning(int index)
        {
            if (m_Spinning) return;
            m_Spinning = true;
            m_Index = index;
            m_Time = 0;
            m_From = transform.localEulerAngles.z;
            float slice = 360f / Mathf.Max(1, Elements.childCount);
            m_To = m_From - Turns * 360 - Mathf.Repeat(m_From + index * slice, 360);
        }

        float Weight(int i)
        {
            PrizeWheel_Reward reward = Elements.GetChild(i).GetComponent<PrizeWheel_Reward>();
            return reward == null ? 0 : Mathf.Max(0, reward.Probability);
        }

        void Update()
        {
            if (!m_Spinning) return;
            m_Time += Time.deltaTime;
            float t = Mathf.Clamp01(m_Time / SpinTime);
            // Eases out: fast at first, slowing to a stop on the slice.
            float z = Mathf.Lerp(m_From, m_To, 1 - (1 - t) * (1 - t) * (1 - t));
            transform.localEulerAngles = new Vector3(0, 0, z);
            if (t < 1) return;
            m_Spinning = false;
            OnRewardSelected.Invoke(m_Index);
        }
    }
}
