using UnityEngine;

namespace HighSchoolCashier
{
    /// <summary>
    /// Holds a whole-number money value.
    /// </summary>
    public class Money : MonoBehaviour
    {
        public int value;
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
