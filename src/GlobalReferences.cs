using UnityEngine;

public class GlobalReferences : MonoBehaviour
{
    public int waveCounter;

    //this is a list of bools that determine in the shader that a object is moving through the waves
    //this is indexed by the waveCounter

    public bool[] wavesIsMoving;


    //this is a list of time that determine how long it should take for a wave to go through
    //this is indexed by the waveCounter

    public float[] waveTimers;

    //this is a list of Vector4 that determine where the collision point is going to be

    public Vector4[] collisionVectors;

    private void Start()
    {
        waveCounter = 0;
        // All three arrays hold 20 entries, so waveCounter must stay between 0 and 19 to index
        // them. Start replaces any values set in the inspector.
        wavesIsMoving = new bool[20];
        waveTimers = new float[20];
        collisionVectors = new Vector4[20];
        for (int i = 0; i < collisionVectors.Length; i++)
        {
            collisionVectors[i] = new Vector4(0, 0, 0, 0);
        }
    }
}
