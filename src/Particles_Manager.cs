/*
 * Holds the game's particle systems and plays, stops or clears each on request, placing the hit,
 * gem-collect and confetti effects where the caller asks.
 */
using UnityEngine;

public class Particles_Manager : MonoBehaviour
{
    public static Particles_Manager instance;
    public GameObject CubeParticleRef;
    public ParticleSystem SnowFallParticle;
    public ParticleSystem SplashLongParticle;
    public ParticleSystem RightHitParticle;
    public ParticleSystem DiamondCollectParticle;
    public ParticleSystem ConfettiParticle;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void Play_SnowFallParticle ()
    {
        SnowFallParticle.Play();
    }

    public void Stop_SnowParticle ()
    {
        SnowFallParticle.Stop();
    }

    public void ClearSplashLongParticle ()
    {
        SplashLongParticle.Clear();
    }

    public void Play_RightHit_Particle (Mesh _mesh, Color _color, float _yAngle, Vector3 _position, Vector3 _scale)
    {
        // The hit effect takes the given mesh, colour, turn, position and scale before it plays.
        RightHitParticle.GetComponent<MeshFilter>().sharedMesh = _mesh;
        // Reading .material gives this renderer its own copy, so the colour change leaves the
        // shared material alone.
        RightHitParticle.GetComponent<Renderer>().material.color = _color;
        // Only the y angle is kept; x and z are set to zero.
        RightHitParticle.transform.eulerAngles = new Vector3(0, _yAngle, 0);
        RightHitParticle.transform.position = _position;
        RightHitParticle.transform.localScale = _scale;
        RightHitParticle.Play();
    }

    public void Play_DiamondCollect (Vector3 _position)
    {
        DiamondCollectParticle.transform.position = _position;
        DiamondCollectParticle.Play();
    }

    public void Play_ConfettiParticles (Transform _pos)
    {
        // Only the target's position is taken, not its rotation.
        ConfettiParticle.transform.position = _pos.position;
        ConfettiParticle.Play();
    }
}
