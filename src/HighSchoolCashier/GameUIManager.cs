/*
 * Declares an empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace HighSchoolCashier
{
    public class GameUIManager : MonoBehaviour
    {
    }
}
