/*
 * Declares an empty Unity component that has no fields or behavior.
 */
using UnityEngine;

public class CashRegister: MonoBehaviour
{
   
}
