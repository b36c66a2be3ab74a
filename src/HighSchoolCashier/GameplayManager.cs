using UnityEngine;

namespace HighSchoolCashier
{
    /// <summary>
    /// Start and Update are empty, so this component does nothing each frame.
    /// </summary>
    public class GameplayManager : MonoBehaviour
    {
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
