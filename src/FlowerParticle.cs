/*
 * Keeps a set of particle systems hidden on an object that survives scene loads, then shows and
 * plays them all when PlayFlowerParticle is called.
 */
using UnityEngine;

public class FlowerParticle : MonoBehaviour
{
    public ParticleSystem[] FlowerP;

    
    void Start()
    {

    }

    void Awake()
    {
        for (int i = 0; i < FlowerP.Length; i++)
        {
            FlowerP[i].gameObject.SetActive(false);
        }
        DontDestroyOnLoad(gameObject);

        GameObject[] objs = GameObject.FindGameObjectsWithTag("Respawn");

        // When two or more objects carry the Respawn tag, this object destroys itself.
        if (objs.Length > 1)
        {

            for (int i = 0; i < objs.Length; i++)
            {
                if (i != 0)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    public void PlayFlowerParticle()
    {
        for (int i = 0; i < FlowerP.Length; i++)
        {
            // Activate first, since Awake hid these objects and an inactive particle system cannot
            // play.
            FlowerP[i].gameObject.SetActive(true);
            FlowerP[i].Play();
        }
    }


}
