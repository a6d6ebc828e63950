/*
 * Unity component that stores a single integer letterValue on a game object.
 */
using UnityEngine;

public class AkutoLetter : MonoBehaviour
{
    public int letterValue;
}
