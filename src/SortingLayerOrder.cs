/*
 * Moves this particle system's renderer onto the "Particle" sorting layer when the scene starts.
 */
using UnityEngine;
using DG.Tweening;

public class SortingLayerOrder : MonoBehaviour
{
    void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Particle";
    }
}
